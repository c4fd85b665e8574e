/*
 * Feeds key scripts through stages and reads Garden's fields after each run. It covers a character
 * script (message, picture, wait, recipe), a spring, picking up materials and crafting, a blue
 * switch, and two ways into the ending roll.
 */
using System.Linq;
using Xunit;

namespace Gardener.Tests
{
    /// <summary>
    /// Events, gimmicks, materials and crafting. Entrance 1-1 room 1: start (2,12), a character
    /// at (4,12) whose script shows a message and a picture, waits and gives recipe 0 (a spring
    /// from two material 1), materials at (6,12) and (7,12), a spring at (10,12). Room 2: a blue
    /// switch at (12,12) that swaps the blue tiles at (15..18,10). Entrance 1-3's character calls
    /// the ending; so does the one at (27,12) in GimicCastle's last stage, after the result.
    /// </summary>
    public class EventGimmickTests
    {
        /// <summary>
        /// Walks right onto the character at (4,12), presses Z to talk and lets the script reach
        /// its first message.
        /// </summary>
        static Game Talk(Game g)
        {
            g.Play("RIGHT *20\nZ\n*40\n");
            Assert.True(g.Get<bool>("event_run"));
            return g;
        }

        [Fact]
        public void Talking_to_a_character_runs_its_message_picture_and_wait_and_gives_control_back()
        {
            var g = Talk(Game.Enter(0, 0));
            // " | " is where a line break in the message shows up in the printed frame text.
            Assert.Contains("こんにちは、テスト | です", g.LastText);
            Assert.True(g.Get<bool>("control_stop"));

            // Z closes the message and lets the script go on to its picture.
            g.Play("Z\n*5\n");
            Assert.True(g.Get<picture>("pict").exist[0]);
            Assert.True(g.Get<bool>("event_run"));
            g.Play("*40\n");
            Assert.False(g.Get<bool>("event_run"));
            Assert.False(g.Get<bool>("control_stop"));
            Assert.False(g.Get<picture>("pict").exist[0]);
            Assert.True(g.Get<bool[]>("recipe")[0]);
        }

        [Fact]
        public void Talking_again_starts_the_script_at_its_first_message()
        {
            var g = Talk(Game.Enter(0, 0));
            // Z and 45 frames finish the first run, so the second talk must begin again at the
            // message, before the picture.
            g.Play("Z\n*45\n");
            Assert.False(g.Get<bool>("event_run"));
            g.Play("Z\n*5\n");
            Assert.True(g.Get<bool>("event_run"));
            Assert.False(g.Get<picture>("pict").exist[0]);
        }

        [Fact]
        public void A_spring_launches_the_player()
        {
            var g = Game.Enter(0, 0);
            g.Play("RIGHT *90\nZ *8\n*12\n");
            // 384 is the player's y when standing on row 12 (12 × 32); the launch must lift it
            // more than 96 px, three tiles.
            double top = 384;
            for (int f = 0; f < 40; f++)
            {
                g.Play("\n");
                top = System.Math.Min(top, g.Obj.y[0]);
            }
            Assert.True(top < 384 - 96, $"highest y {top}");
        }

        [Fact]
        public void Materials_are_picked_up_and_a_known_recipe_crafts_its_gimmick_from_them()
        {
            var g = Talk(Game.Enter(0, 0));
            g.Play("Z\n*45\n");
            // Walks over the materials at (6,12) and (7,12), giving two of material 1, which is
            // recipe 0's full cost.
            g.Play("RIGHT *40\n*5\n");
            var mat = g.Get<material>("mat");
            Assert.Equal(2, mat.material_num[1]);
            Assert.Contains("x2", g.LastText);

            g.Play("A\n*3\n");
            Assert.True(g.Obj.crafting[0]);
            g.Play("Z\n*20\n");
            Assert.Equal(0, mat.material_num[1]);
            Assert.False(g.Obj.crafting[0]);
            int springs = Enumerable.Range(0, objects.object_max).Count(i => g.Obj.exist[i] && g.Obj.element[i] == (int)Elements_name.Gimic && g.Obj.id[i] == (int)Gimic_name.spring);
            // The room's own spring plus the crafted one.
            Assert.Equal(2, springs);
        }

        [Fact]
        public void Stepping_on_a_blue_switch_swaps_the_blue_tiles()
        {
            var g = Game.Enter(0, 0, 2, chara: 3);
            var map = g.Get<short[,]>("map_collision");
            // map_collision is indexed [column, row]; the switch trades 11 and 12 between these
            // tiles.
            Assert.Equal(11, map[15, 10]);
            Assert.Equal(12, map[17, 10]);
            // X knocks out the walker at (9,12) before the walk right reaches the switch at
            // (12,12).
            g.Play("RIGHT *30\nX\n*30\nRIGHT *70\n");
            Assert.Equal(12, map[15, 10]);
            Assert.Equal(11, map[17, 10]);
        }

        [Fact]
        public void A_script_that_calls_the_ending_ends_the_stage_in_the_ending_roll()
        {
            var g = Talk(Game.Enter(0, 2));
            g.Play("Z\n*40\n");
            // Scene 5 is the ending roll.
            Assert.Equal(5, g.Scene);
            g.Play("*300\n");
            Assert.Contains("ひょうか：", g.Text);
            Assert.Contains("Entrance 1", g.Text);
        }

        [Fact]
        public void The_front_sides_last_stage_ends_in_its_result_the_ending_roll_and_the_title()
        {
            var g = Game.Enter(4, 7);
            g.Play("RIGHT *293\n*5\nZ\n*60\nZ\n*100\n");
            Assert.Contains("りざると", g.LastText);
            // stage_ini[4] is area 4's first index in the flat stage_clear array, so + 7 is its
            // stage 7.
            Assert.True(g.Get<bool[]>("stage_clear")[g.Get<int[]>("stage_ini")[4] + 7]);
            g.Play("Z\n*40\n");
            Assert.Equal(5, g.Scene);
            g.Play("C *800\n*300\nZ\n*160\n");
            // Scene 0 and the arcade menu text show the game is back at the title.
            Assert.Equal(0, g.Scene);
            Assert.Contains("アーケード", g.LastText);
        }
    }
}
