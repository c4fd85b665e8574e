/*
 * Bullet slots add blend mode and parameter, speed, angle and deletion time to the inherited
 * object arrays, in 256 slots indexed like objects.
 */
namespace Gardener
{
    class bullet : objects
    {
        // メイン弾構造体
        public const int bullet_max = 256;

        public int[] blender = new int[bullet_max];     // ブレンドモード
        public int[] blend_pal = new int[bullet_max];   // ブレンドモードのパラメータ

        public double[] speed = new double[bullet_max]; // 速度
        public double[] theta = new double[bullet_max]; // 角度

        public int[] deltime = new int[bullet_max];     // 削除時間
    }
}
