/*
 * Effect slots extend objects with animation range, loop control, blending, an end value and
 * parent-following data. Index i in every array describes the same effect, and its 256 slots match
 * objects.object_max.
 */
namespace Gardener
{
    class effect : objects
    {
        // エフェクト構造体
        public const int effect_max = 256;

        public int[] anima_max = new int[effect_max];   // 描画する最大枚数
        public int[] anima_ini = new int[effect_max];   // 描画の開始地点

        public bool[] animanual = new bool[effect_max]; // アニメーションマニュアル描画
        public bool[] aniloop = new bool[effect_max];   // アニメーションループとして何度も再生されるか
        public int[] loop_num = new int[effect_max];    // loopカウンターのカウントを保持する
        public int[] loop_max = new int[effect_max];    // ループアニメーションになるまでの時間
        public int[] blender = new int[effect_max];     // ブレンドモード
        public int[] blend_pal = new int[effect_max];   // ブレンドモードのパラメータ
        public bool[] pal_decrece = new bool[effect_max];  // 透明度を高くすると終了

        public int[] end = new int[effect_max];         // エフェクトの終了

        public int[] parent_elem = new int[effect_max]; // エレメントの引き継ぎ

        /// <summary>
        /// parent, follow, follow_x and follow_y at the same index together describe how an effect
        /// is tied to its parent.
        /// </summary>
        public int[] parent = new int[effect_max];      // 親id

        public bool[] follow = new bool[effect_max];    // 親追従
        public double[] follow_x = new double[effect_max];       // 親追従情報
        public double[] follow_y = new double[effect_max];       // 親追従情報
    }
}
