/*
 * Holds one counter per material slot in material_num; the 256 limit is private to the class.
 */
namespace Gardener
{
    //画像情報を格納する構造体
    class material
    {
        private const short material_max = 256;                 // ファイルマテリアル最大数

        public int[] material_num = new int[material_max];      // 枚数数え上げ
    }
}
