using System.IO;
using Xunit;

namespace Gardener.Tests
{
    /// <summary>
    /// Playing a stage through the real loop. Entrance 1-3 (stage 2) room 1: start (2,12), gap at
    /// columns 8-9; Entrance 1-2 (stage 1) room 1: start (2,12), a pass-through floor
    /// (8..10,11), left door (15,12), goal post (27,12). The ground's top is at y 400, so a
    /// standing player is at y 384. Entrance 1-1 room 2 has a pool at (20..22,11..12).
    /// </summary>
    public class StageTests
    {
        [Fact]
        public void The_player_starts_on_the_ground_walks_jumps_and_lands_again()
        {
            var g = Game.Enter(0, 1);
            var obj = g.Obj;
            Assert.Equal(64, obj.x[0]);
            Assert.Equal(384, obj.y[0]);
            Assert.True(obj.land[0]);

            g.Play("RIGHT *20\n");
            Assert.True(obj.x[0] > 100);
            Assert.Equal(1, obj.direct[0]);

            g.Play("Z *5\n");
            Assert.True(obj.y[0] < 384 - 32);
            Assert.False(obj.land[0]);
            g.Play("*40\n");
            Assert.Equal(384, obj.y[0]);
            Assert.True(obj.land[0]);
        }

        [Fact]
        public void A_pass_through_floor_is_jumped_onto_from_below_and_left_with_down()
        {
            var g = Game.Enter(0, 1);
            g.Play("RIGHT *70\n*5\nZ *8\n*30\n");
            Assert.Equal(320, g.Obj.y[0]);      // on the floor at (8..10,11)
            Assert.True(g.Obj.land[0]);
            g.Play("DOWN\n*30\n");
            Assert.Equal(384, g.Obj.y[0]);
        }

        [Fact]
        public void The_goal_post_shows_the_result_and_returns_to_the_stage_select_with_the_clear_saved()
        {
            var g = Game.Enter(0, 1);
            byte[] before = File.ReadAllBytes("save.sav");
            g.Play("RIGHT *291\n*5\nUP\n*70\n");
            Assert.True(g.Get<bool>("result_draw"));
            Assert.Contains("りざると", g.Text);
            Assert.Contains("ひょうか", g.Text);
            Assert.True(g.Get<bool[]>("stage_clear")[1]);
            Assert.NotEqual(before, File.ReadAllBytes("save.sav"));

            g.Play("Z\n*70\n");
            Assert.Equal(3, g.Scene);
            Assert.Equal(1, g.Get<short>("stage_nest"));
            Assert.Contains("1-2", g.LastText);
            Assert.Contains("★", g.LastText);
        }

        [Fact]
        public void Falling_into_a_gap_counts_a_death_and_restarts_the_room()
        {
            var g = Game.Enter(0, 2);
            g.Play("RIGHT *100\n");
            Assert.True(g.Get<bool>("map_restart"));
            Assert.Equal(1, g.Get<int>("deth_count"));
            g.Play("*40\n");
            Assert.False(g.Get<bool>("map_restart"));
            Assert.Equal(64, g.Obj.x[0]);
            Assert.Equal(384, g.Obj.y[0]);
            Assert.Equal(1, g.Obj.hp[0]);
        }

        [Fact]
        public void Up_at_a_door_moves_to_the_next_room()
        {
            var g = Game.Enter(0, 1);
            g.Play("RIGHT *151\n*10\n");
            Assert.Equal(1, g.Get<int>("stage_room"));
            g.Play("UP\n*40\n");
            Assert.Equal(2, g.Get<int>("stage_room"));
            Assert.True(g.Get<bool>("boss_room"));
            Assert.Equal(64, g.Obj.x[0]);
        }

        [Fact]
        public void S_opens_the_pause_menu_which_continues_or_quits()
        {
            var g = Game.Enter(0, 1);
            g.Play("S\n*30\n");
            Assert.Equal(4, g.Scene);
            Assert.Contains("つづける | やめる", g.LastText);
            g.Play("Z\n*30\n");
            Assert.Equal(1, g.Scene);
            Assert.Equal(0, g.Get<int>("fade_type"));

            g.Play("S\n*30\nDOWN\nZ\n*40\n");
            Assert.Equal(3, g.Scene);
        }

        [Fact]
        public void Elsapa_swims_comes_to_rest_when_let_go_and_spins_on_X_with_no_arrow_held()
        {
            var g = Game.Enter(0, 0, 2, chara: 1);
            g.Obj.x[0] = 21 * 32;
            g.Play("*5\nRIGHT *3\n*15\n");
            Assert.Equal(3, g.Obj.mode[0]);
            Assert.Equal(0, g.Obj.vx[0]);
            g.Play("X\n");
            Assert.Equal(29, g.Obj.stat[0]);
        }
    }
}
