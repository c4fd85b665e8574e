using System.IO;
using Xunit;

namespace Gardener.Tests
{
    /// <summary>Start, title, key config and the scenes between stages.</summary>
    public class SceneTests
    {
        [Fact]
        public void Main_shows_the_title_makes_save_and_config_and_ends_with_its_input()
        {
            Harness.Clean();
            string frames = Harness.Frames(Harness.RunMain("*5\n"));
            Assert.Equal("[frame 2] →はじめる | キーコンフィグ", frames.Trim());
            Assert.True(File.Exists("save.sav"));
            Assert.Equal("16,32,64,128,256,512,", File.ReadAllText("config.txt"));
        }

        [Fact]
        public void Main_walks_title_character_select_area_map_stage_select_into_a_stage()
        {
            Harness.Clean();
            string frames = Harness.Frames(Harness.RunMain(
                "*40\nZ\n*70\nRIGHT\n*10\nZ\n*70\nZ\n*20\nZ\n*70\n"));
            Assert.Contains("ドルチェ", frames);
            Assert.Contains("エルサーパ", frames);     // RIGHT changed the character
            Assert.Contains("] Entrance", frames);      // the area map
            Assert.Contains("1-1 Entrance 1", frames);  // the stage select
            Assert.EndsWith("]", frames.Trim());        // the stage shows no text
        }

        [Fact]
        public void X_goes_back_from_the_stage_select_the_area_map_and_character_select()
        {
            var g = new Game().Play("*5\nZ\n*70\nZ\n*70\nZ\n*20\nX\n*5\n");
            Assert.Equal(3, g.Scene);
            Assert.Equal(0, g.Get<short>("stage_nest"));
            g.Play("X\n*70\n");
            Assert.Equal(0, g.Scene);
            g.Play("Z\n*70\nX\n*70\n");
            Assert.Equal(0, g.Scene);
            Assert.Contains("はじめる", g.LastText);
        }

        [Fact]
        public void Character_select_left_wraps_and_the_choice_enters_the_stage()
        {
            var g = new Game().Play("*5\nZ\n*70\nLEFT\n*5\n");
            Assert.Contains("クロウサ：", g.LastText);   // slot 3
            g.Play("Z\n*70\nZ\n*20\nZ\n*70\n");
            Assert.Equal(1, g.Scene);
            Assert.Equal(3, g.Obj.id[0]);
        }

        [Fact]
        public void Areas_open_one_by_one_as_the_last_stage_of_the_one_before_is_cleared()
        {
            var g = new Game();
            var clear = g.Get<bool[]>("stage_clear");
            var ini = g.Get<int[]>("stage_ini");
            g.Set("scene", (short)3);
            g.Play("*2\n");
            Assert.Equal(1, g.Get<int>("area_num"));

            clear[ini[0] + 2] = true;
            clear[ini[2] + 5] = true;       // area 3 cleared while area 2 is not
            g.Set("initialize", false);
            g.Play("*2\n");
            Assert.Equal(2, g.Get<int>("area_num"));
            // the cursor refuses an area past area_num
            g.Play("UP\nUP\n*2\nZ\n*2\n");
            Assert.Equal(0, g.Get<short>("stage_nest"));

            clear[ini[1] + 5] = true;
            g.Set("initialize", false);
            g.Play("*2\n");
            Assert.Equal(4, g.Get<int>("area_num"));
        }

        [Fact]
        public void Key_config_takes_the_next_pad_button_for_the_chosen_key_and_saves_it()
        {
            var g = new Game().Play("*5\nDOWN\nZ\n*3\nDOWN\nPAD_6\n*3\n");
            Assert.Equal(new[] { 16, 512, 64, 128, 256 }, g.Get<int[]>("joy_key"));
            Assert.Equal("16,512,64,128,256", File.ReadAllText("config.txt"));
            Assert.Contains("X：512", g.Text);
            g.Play("X\n*3\n");
            Assert.Equal(0, g.Get<short>("title_mode"));
        }

        [Fact]
        public void Arcade_shows_once_the_front_side_is_cleared_and_walks_into_a_stage_by_itself()
        {
            var g = new Game();
            Assert.DoesNotContain("アーケード", g.Play("*3\n").Text);

            var clear = g.Get<bool[]>("stage_clear");
            for (int i = 0; i <= g.Get<int[]>("stage_ini")[4] + 7; i++) clear[i] = true;
            g.Set("initialize", false);
            g.Play("*3\n");
            Assert.Contains("アーケード", g.LastText);
            g.Play("DOWN\nZ\n*265\n");
            Assert.True(g.Get<bool>("arcade_play"));
            Assert.Equal(1, g.Scene);
            Assert.Equal(1, g.Get<int>("stage_id"));

            // 1-2 and 1-3 (over its gap) to their goal posts, then on into the next area
            g.Play("RIGHT *291\n*5\nUP\n*100\nZ\n*300\nRIGHT *60\nRIGHT Z *14\nRIGHT *215\n*5\nUP\n*100\nZ\n*300\n");
            Assert.Equal(0, g.Get<int>("deth_count"));
            Assert.Equal("SpringPlain", g.Get<string>("area"));
            Assert.Equal(1, g.Scene);
            Assert.Equal(1, g.Get<int>("stage_id"));
        }

        [Fact]
        public void Choosing_another_area_drops_the_after_clear_replay_of_the_stage_left()
        {
            var g = new Game();
            var clear = g.Get<bool[]>("stage_clear");
            for (int i = 0; i < 4; i++) clear[i] = true;      // Entrance and 2-1
            g.Set("scene", (short)3);
            g.Play("*2\nZ\n*2\nRIGHT\n*2\nRIGHT\n*2\n");
            Assert.Contains("回想", g.LastText);           // 1-3 has an after-clear room
            g.Play("X\n*2\nRIGHT\n*2\nZ\n*2\n");
            Assert.Contains("2-1 SpringPlain 1", g.LastText);
            Assert.DoesNotContain("回想", g.LastText);
            g.Play("S\n*40\n");
            Assert.Equal(3, g.Scene);
        }
    }
}
