/*
 * Attack-hit slots add an end value, parent link, following data and a per-pair flag table to the
 * inherited object arrays.
 */
namespace Gardener
{
    class hit : objects
    {
        // 攻撃判定構造体
        public const int hit_max = 256;

        public int[] end = new int[hit_max];    // 攻撃判定の終了
        public int[] parent_elem = new int[hit_max]; // エレメントの引き継ぎ

        public int[] parent = new int[hit_max];  // 親id

        public bool[] follow = new bool[hit_max]; // 親追従
        public double[] follow_x = new double[hit_max];     // 親追従情報
        public double[] follow_y = new double[hit_max];     // 親追従情報

        /// <summary>
        /// A 256x256 table, so hit_object[i, j] pairs hit slot i with a second index j from 0 to
        /// 255.
        /// </summary>
        public bool[,] hit_object = new bool[hit_max,hit_max];  // すり抜けたら処理を切るフラグ
    }
}
