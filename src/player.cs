/*
 * Player slots add no fields and use only the arrays inherited from objects.
 */
namespace Gardener
{
    class player : objects
    {
        // プレイヤー構造体
    }
}
