/*
 * Each test gets a new Garden, as xUnit builds the class anew per test. Fields and object slots
 * are set by reflection, a private rule method runs, and the fields it changed are asserted.
 * Script tests write commands straight into ev_data instead of loading a file.
 */
using System.Reflection;
using DxLibDLL;
using Xunit;

namespace Gardener.Tests
{
    /// <summary>
    /// Game rules, on a Garden with no stage loaded: damage and death, falls, the
    /// dead line, restarts, the event script, the effect and hit pools, stage unlocking and the
    /// ending's stars.
    /// </summary>
    public class RuleTests
    {
        readonly Garden g;
        /// <summary>
        /// Writes to its arrays reach the Garden's object table, because arrays are references.
        /// </summary>
        readonly objects obj;

        public RuleTests()
        {
            Harness.Clean();
            DX.DxLib_Init();
            g = new Garden();
            obj = Get<objects>("obj");
        }

        T Get<T>(string name) => (T)F(name).GetValue(g);
        void Set(string name, object v) => F(name).SetValue(g, v);
        /// <summary>
        /// Only non-public instance fields; an unknown name yields null and then a
        /// NullReferenceException at the use.
        /// </summary>
        static FieldInfo F(string name) => typeof(Garden).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
        /// <summary>
        /// Returns the method's result boxed; an exception thrown inside arrives wrapped in
        /// TargetInvocationException.
        /// </summary>
        object Call(string name, params object[] args) =>
            typeof(Garden).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(g, args);

        /// <summary>
        /// Sets only exist, element and hp; position, state and the rest stay as the new Garden
        /// left them.
        /// </summary>
        void Place(int num, int element, int hp)
        {
            obj.exist[num] = true;
            obj.element[num] = element;
            obj.hp[num] = hp;
        }

        [Fact]
        public void Damage_sets_state_8_then_9_at_zero_and_only_a_surviving_player_turns_invincible()
        {
            Place(3, (int)Elements_name.Enemy, 2);
            // Enemy at 2 life: the first hit leaves 1 life and state 8, with no invincibility.
            Call("Action_damage_deal", 3, 1);
            Assert.Equal(8, obj.stat[3]);
            Assert.Equal(1, obj.hp[3]);
            Assert.False(obj.invinsible[3]);
            Call("Action_damage_deal", 3, 1);
            Assert.Equal(9, obj.stat[3]);

            Place(0, (int)Elements_name.Player, 2);
            Call("Action_damage_deal", 0, 1);
            Assert.True(obj.invinsible[0]);
            Assert.Equal(1, obj.dmgcnt[0]);
            // Cleared by hand before the second hit, which takes the player from 1 to 0 life.
            obj.invinsible[0] = false;
            Call("Action_damage_deal", 0, 1);
            Assert.Equal(9, obj.stat[0]);
            Assert.False(obj.invinsible[0]);
        }

        [Fact]
        public void A_fall_below_the_stage_costs_life_and_a_death_but_arcade_spares_the_death_while_life_remains()
        {
            Set("stage_height", 10);
            Place(0, (int)Elements_name.Player, 3);
            Place(5, (int)Elements_name.Enemy, 1);
            // 11 × 32 + 1 = 353 px, below the 10-row stage's 320 px height.
            obj.y[0] = 11 * 32 + 1;
            obj.y[5] = 11 * 32 + 1;
            Call("Action_fall");
            Assert.True(Get<bool>("map_restart"));
            Assert.True(Get<bool>("control_stop"));
            Assert.Equal(2, obj.hp[0]);
            Assert.Equal(1, Get<int>("deth_count"));
            Assert.False(obj.exist[5]);     // a fallen enemy is removed

            // a second frame below the stage costs nothing more
            Call("Action_fall");
            Assert.Equal(2, obj.hp[0]);

            // Cleared so the fall counts again; in arcade it costs 1 more life (2 to 1) while
            // deth_count stays 1.
            Set("map_restart", false);
            Set("arcade_play", true);
            Call("Action_fall");
            Assert.Equal(1, obj.hp[0]);
            Assert.Equal(1, Get<int>("deth_count"));
        }

        [Fact]
        public void The_dead_line_hurts_what_it_passes_and_in_arcade_restarts_a_player_with_life()
        {
            Set("dead_line_exist", true);
            Set("dead_line_speed", 2.0);
            Set("dead_line_x", 100.0);
            Place(0, (int)Elements_name.Player, 3);
            obj.x[0] = 101;
            Place(4, (int)Elements_name.Enemy, 5);
            obj.x[4] = 300;
            Call("Action_stagim_general");
            Assert.Equal(102.0, Get<double>("dead_line_x"));
            Assert.Equal(-1, obj.hp[0]);    // 4 damage
            Assert.Equal(5, obj.hp[4]);

            Place(0, (int)Elements_name.Player, 3);
            // State reset along with life, since the first pass took the player to zero life.
            obj.stat[0] = 0;
            Set("arcade_play", true);
            Call("Action_stagim_general");
            // In arcade the same pass costs only 1 life (3 to 2) and restarts the map instead.
            Assert.Equal(2, obj.hp[0]);
            Assert.True(Get<bool>("map_restart"));
        }

        [Fact]
        public void A_restart_waits_for_the_fade_and_arcade_ends_the_run_at_the_first_death()
        {
            Set("map_restart", true);
            // Without fade_end the call only requests fade type 1 and keeps map_restart set.
            Call("Action_restart");
            Assert.Equal(1, Get<int>("fade_type"));
            Assert.True(Get<bool>("map_restart"));

            Set("arcade_play", true);
            Set("deth_count", 1);
            Set("fade_end", true);
            // With the fade over, an arcade run with 1 death changes scene and drops the restart.
            Call("Action_restart");
            Assert.True(Get<bool>("scene_change"));
            Assert.False(Get<bool>("map_restart"));
        }

        Event_data Script(params string[] lines)
        {
            var ev = Get<Event_data>("ev_data");
            for (int i = 0; i < lines.Length; i++)
            {
                var parts = lines[i].Split(' ');
                ev.order[i] = parts[0];
                if (parts.Length > 1)
                {
                    var ps = parts[1].Split(',');
                    for (int j = 0; j < ps.Length; j++) ev.param[i, j] = ps[j];
                }
            }
            ev.line = 0;
            Set("event_run", true);
            Set("event_read", true);
            return ev;
        }

        [Fact]
        public void If_runs_the_block_when_true_and_skips_to_its_closing_brace_when_false()
        {
            // player_id starts at 0, so the condition is false: reading jumps past the outer
            // block's closing brace, nested block included, and only recipe_add 3 runs.
            Script("if (player_id==1)", "{", "recipe_add 1", "{", "recipe_add 2", "}", "}", "recipe_add 3", "end");
            Call("Event_excute");
            var recipe = Get<bool[]>("recipe");
            Assert.False(recipe[1]);
            Assert.False(recipe[2]);
            Assert.True(recipe[3]);
            Assert.Equal(1, Get<int>("recipe_num"));
            Assert.False(Get<bool>("event_run"));

            // Now true: recipe 1 is added and recipe_num reaches 2, counting recipe 3 from the
            // first script.
            Set("player_id", 1);
            Script("if (player_id==1)", "{", "recipe_add 1", "}", "end");
            Call("Event_excute");
            Assert.True(recipe[1]);
            Assert.Equal(2, Get<int>("recipe_num"));
        }

        [Fact]
        public void Wait_stops_reading_until_its_frames_have_passed_and_unknown_tags_are_skipped()
        {
            Script("no_such_tag 1", "wait 3", "recipe_add 4", "end");
            // no_such_tag is passed over, and wait 3 stops reading with wait_limit 3 before
            // recipe_add 4.
            Call("Event_excute");
            Assert.Equal(3, Get<int>("wait_limit"));
            Assert.False(Get<bool[]>("recipe")[4]);
            for (int i = 0; i < 3; i++) Call("Event_general");
            Assert.False(Get<bool[]>("recipe")[4]);
            // Three Event_general calls are not enough; by the fifth the wait is over, recipe_add
            // 4 runs and end stops the script.
            Call("Event_general");
            Call("Event_general");
            Assert.True(Get<bool[]>("recipe")[4]);
            Assert.False(Get<bool>("event_run"));
        }

        [Fact]
        public void Mes_shows_a_message_and_stops_until_the_decide_key()
        {
            Script("mes やあ", "recipe_add 5", "end");
            // Reading halts at mes until the decide key, so recipe_add 5 is not reached.
            Call("Event_excute");
            Assert.Equal("やあ", Get<string>("message_str"));
            Assert.True(Get<bool>("message_reading"));
            Assert.True(Get<bool>("control_stop"));
            Assert.False(Get<bool>("event_read"));
            Assert.False(Get<bool[]>("recipe")[5]);
        }

        [Fact]
        public void A_full_effect_pool_answers_minus_one_a_full_object_table_255_and_a_hit_lasts_end_minus_one_frames()
        {
            // Slots come back in order from 0 to effect_max - 1; once all of them are taken the
            // call returns -1.
            for (int i = 0; i < effect.effect_max; i++) Assert.Equal(i, (int)Call("Action_effect_appear", 0, "x", 0, 0.0, 0.0, 0.0, 0.0, 1));
            Assert.Equal(-1, (int)Call("Action_effect_appear", 0, "x", 0, 0.0, 0.0, 0.0, 0.0, 1));

            // A hit with end 3 is still alive after two Action_hit_general calls and gone after
            // the third.
            int h = (int)Call("Action_hit_appear", 1, 0, 1, 0.0, 0.0, 32.0, 32.0, 3);
            var hit = Get<hit>("hit");
            Call("Action_hit_general");
            Call("Action_hit_general");
            Assert.True(hit.exist[h]);
            Call("Action_hit_general");
            Assert.False(hit.exist[h]);

            // a full object table answers 255 to an event object, as to a gimmick
            for (int i = 0; i < objects.object_max; i++) obj.exist[i] = true;
            Assert.Equal(255, (int)Call("Action_event_spawn", 7, 0.0, 0.0, 32.0, 32.0, 0));
        }

        [Fact]
        public void A_recipe_of_five_materials_loads_whole_and_crafts_only_from_all_of_them()
        {
            // Replaced for one load and restored from the saved bytes in finally, even if loading
            // throws. The row is type 4, id 10, then five material,count pairs: 1×1, 2×1, 3×1,
            // 4×2, 5×1.
            const string path = "data/database/craft.csv";
            var kept = System.IO.File.ReadAllBytes(path);
            System.IO.File.WriteAllText(path, "craft_type,craft_id,material,count\n4,10,1,1,2,1,3,1,4,2,5,1\n");
            var mt = Get<material_data>("mt_data");
            try { mt.Craft_dataload(); }
            finally { System.IO.File.WriteAllBytes(path, kept); }
            // The fifth pair's material is kept, so the loader reads all five pairs.
            Assert.Equal(5, mt.craft_material[0, 4]);

            var mat = Get<material>("mat");
            for (int m = 1; m <= 4; m++) mat.material_num[m] = 2;
            // With 2 of each of materials 1 to 4 but none of 5 the check fails; one of 5 makes it
            // pass.
            Assert.False((bool)Call("Action_craft_chcecker", 0));
            mat.material_num[5] = 1;
            Assert.True((bool)Call("Action_craft_chcecker", 0));
            Call("Action_craft_consapt", 0);
            // Consuming takes each pair's count: 2-1 for materials 1 to 3, 2-2 for 4, and 1-1 for
            // 5.
            Assert.Equal(new[] { 1, 1, 1, 0, 0 }, new[] { mat.material_num[1], mat.material_num[2], mat.material_num[3], mat.material_num[4], mat.material_num[5] });
        }

        [Fact]
        public void Playable_stages_stop_at_the_first_recorded_stage_not_cleared()
        {
            var st = Get<stage_data>("st_data");
            for (int i = 0; i < 10; i++) st.stage_recode[i] = true;
            var clear = Get<bool[]>("stage_clear");
            Set("area_cursor", (short)1);
            // Area 1's stages start at flat index 3 in stage_clear and stage_recode.
            Get<int[]>("stage_ini")[1] = 3;
            Assert.Equal(0, (int)Call("Stage_playable_counter"));
            clear[3] = true;
            clear[4] = true;
            // With 3 and 4 cleared, the count stops at recorded, uncleared stage 5, giving 2.
            Assert.Equal(2, (int)Call("Stage_playable_counter"));
            // an unrecorded stage does not stop the count, which ends at the area's last stage
            for (int i = 5; i < 9; i++) st.stage_recode[i] = false;
            Assert.Equal(5, (int)Call("Stage_playable_counter"));
        }

        [Fact]
        public void The_ending_gives_a_star_each_for_the_clear_the_distance_and_the_resources()
        {
            var st = Get<stage_data>("st_data");
            // Stage 1 is unrecorded and skipped, so B lands in slot 1 of the ending lists.
            st.stage_recode[0] = true;
            st.stage_recode[2] = true;
            st.stage_name[0] = "A";
            st.stage_name[2] = "B";
            st.stage_recdir[0] = 500;
            st.stage_recres[0] = 3;
            st.stage_recdir[2] = 500;
            st.stage_recres[2] = 3;
            Get<bool[]>("stage_clear")[0] = true;
            Get<int[]>("recode_direct")[0] = 400;
            Get<int[]>("recode_resource")[0] = 3;
            Get<int[]>("recode_direct")[2] = 900;
            // A is cleared, with distance 400 against a record of 500 and resources 3 against 3,
            // for three stars. B is not cleared, with 900 against 500 and resources 0 against 3,
            // for none. Value_sum totals the three stars.
            Call("Endroll_initialize");
            var names = Get<string[]>("endstage_name");
            var stars = Get<string[]>("endstage_value");
            Assert.Equal("A", names[0]);
            Assert.Equal("★★★", stars[0]);
            Assert.Equal("B", names[1]);
            Assert.Equal("☆☆☆", stars[1]);
            Assert.Equal(3, Get<int>("Value_sum"));
        }
    }
}
