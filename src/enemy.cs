/*
 * Enemy slots add no fields of their own and use only those inherited from objects.
 */
namespace Gardener
{
    class enemy : objects
    {
        // 敵構造体
    }
}
