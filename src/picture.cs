/*
 * Picture slots add a blend mode and its parameter, sized by objects.object_max so they line up
 * with the inherited arrays.
 */
namespace Gardener
{
    class picture : objects
    {
        // ピクチャ構造体

        public int[] blender = new int[objects.object_max];     // ブレンドモード
        public int[] blend_pal = new int[objects.object_max];   // ブレンドモードのパラメータ
    }
}
