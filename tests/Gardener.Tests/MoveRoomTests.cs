using System;
using Xunit;

namespace Gardener.Tests
{
    /// <summary>
    /// Moves and blocks that only these rooms reach, played by Dolce: Entrance 1-1 (stage 0) room
    /// 7, entered at its start (2,12), with the goal post at (27,12).
    /// Room 7: material 7 at (4,12), a pit at columns 10..16.
    /// </summary>
    public class MoveRoomTests
    {
        [Fact]
        public void Z_again_in_the_air_with_material_7_dashes_the_player_across_the_pit()
        {
            var g = Game.Enter(0, 0, 7);
            g.Play("RIGHT *80\nZ RIGHT *4\nRIGHT\nZ RIGHT\n");
            Assert.Equal(1, g.Obj.mode[0]);
            Assert.Equal(4, g.Obj.stat[0]);
            g.Play("RIGHT *40\n");
            Assert.True(g.Obj.x[0] > 17 * 32);
            Assert.Equal(384, g.Obj.y[0]);
            Assert.False(g.Get<bool>("map_restart"));
        }
    }
}
