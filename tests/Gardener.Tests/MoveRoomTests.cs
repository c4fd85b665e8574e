using System;
using Xunit;

namespace Gardener.Tests
{
    /// <summary>
    /// Moves and blocks that only these rooms reach, played by Dolce: Entrance 1-1 (stage 0) rooms
    /// 3 to 7, each entered at its start (2,12) and left by a left door at (27,12) to the next one
    /// (room 6: at (27,4); room 7 has the goal post there). Room 2's left door at (6,12) leads to
    /// room 3.
    /// Room 3: rail (8) on the floor at (8..13,13) and (18..21,13), a rail slope down (10) at
    /// (14,13) and up (9) at (17,13), rail at (14..17,14) under them.
    /// Room 4: a red switch at (6,12), a red bridge (14) at (10..11,13) over a pit, a red wall (13)
    /// at (16,10..12).
    /// Room 5: material 8 at (5,12), lock 17 at (9,12) under its 18s at (9,10..11); material 9 at
    /// (13,12), lock 19 at (17,12) under its 20s at (17,10..11).
    /// Room 6: material 5 at (4,12), magnet 15 at (7..12,6) over a ledge at (11..18,9..12), magnet
    /// 16 at (15..20,2) over a ledge at (19..29,5..12).
    /// Room 7: material 7 at (4,12), a pit at columns 10..16.
    /// </summary>
    public class MoveRoomTests
    {
        [Fact]
        public void A_rail_carries_the_player_down_and_up_its_slopes_and_throws_it_off_at_its_end()
        {
            var g = Game.Enter(0, 0, 3);
            g.Play("RIGHT *70\n");
            Assert.Equal(4, g.Obj.mode[0]);
            double low = 384;
            for (int f = 0; f < 180; f++)
            {
                g.Play("\n");
                low = Math.Max(low, g.Obj.y[0]);
            }
            Assert.InRange(low, 416, 424);          // down on the rail at row 14
            Assert.True(g.Obj.x[0] > 22 * 32);
            Assert.Equal(384, g.Obj.y[0]);
            Assert.NotEqual(4, g.Obj.mode[0]);
        }

        [Fact]
        public void The_player_jumps_off_a_rail_it_landed_on_from_the_air()
        {
            var g = Game.Enter(0, 0, 3);
            g.Play("RIGHT *45\nRIGHT Z *14\nRIGHT *20\n");
            Assert.Equal(4, g.Obj.mode[0]);
            Assert.Equal(384, g.Obj.y[0]);
            g.Play("RIGHT Z *5\n");
            Assert.True(g.Obj.y[0] < 384 - 16);
        }

        [Fact]
        public void The_red_switch_opens_the_red_wall_and_shuts_the_red_bridge()
        {
            var g = Game.Enter(0, 0, 4);
            var map = g.Get<short[,]>("map_collision");
            Assert.Equal(13, map[16, 12]);
            Assert.Equal(14, map[10, 13]);
            g.Play("RIGHT *200\n");
            Assert.Equal(14, map[16, 12]);
            Assert.Equal(13, map[10, 13]);
            Assert.True(g.Obj.x[0] > 17 * 32);
            Assert.Equal(384, g.Obj.y[0]);
        }

        [Fact]
        public void Materials_8_and_9_open_locks_17_and_19_with_the_parts_above_them()
        {
            var g = Game.Enter(0, 0, 5);
            var map = g.Get<short[,]>("map_collision");
            var mat = g.Get<material>("mat");
            g.Play("RIGHT *230\n");
            Assert.Equal(new short[] { 0, 0 }, new[] { map[9, 12], map[9, 10] });
            Assert.Equal(new short[] { 0, 0 }, new[] { map[17, 12], map[17, 10] });
            Assert.Equal(0, mat.material_num[8] + mat.material_num[9]);
            Assert.True(g.Obj.x[0] > 18 * 32);
        }

        [Fact]
        public void X_with_material_5_floats_to_magnet_15_and_letting_go_makes_it_6_for_magnet_16()
        {
            var g = Game.Enter(0, 0, 6);
            var mat = g.Get<material>("mat");
            g.Play("RIGHT *62\n*5\nX *40\n");
            Assert.Equal(26, g.Obj.stat[0]);
            Assert.Equal(224, g.Obj.y[0]);          // under magnet 15 at row 6
            g.Play("X RIGHT *45\n*30\n");
            Assert.Equal(256, g.Obj.y[0]);          // on the first ledge
            Assert.Equal(0, mat.material_num[5]);
            Assert.Equal(1, mat.material_num[6]);
            g.Play("RIGHT *45\n*5\nX *40\n");
            Assert.Equal(96, g.Obj.y[0]);           // under magnet 16 at row 2
        }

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
