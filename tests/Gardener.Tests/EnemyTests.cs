/*
 * Plays stages through Game, finds the first enemy slot, and checks the walker's routine by
 * sampling its x each frame. Also checks contact damage, an attack's knock-out and drop, and a
 * boss beaten through Action_damage_deal that leads to the boss script, the result and a cleared
 * stage.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Gardener.Tests
{
    /// <summary>
    /// Enemies. Entrance 1-1 room 2 holds a walker (2 life, drops a life-up) at (9,12) whose
    /// routine is "walk 60, wait 30, back"; Entrance 1-2 room 2 is the boss room.
    /// </summary>
    public class EnemyTests
    {
        /// <summary>
        /// Linear scan of the object table; returns the first live slot of that element, or -1 when
        /// there is none.
        /// </summary>
        static int Find(Game g, int element)
        {
            for (int i = 0; i < objects.object_max; i++)
                if (g.Obj.exist[i] && g.Obj.element[i] == element) return i;
            return -1;
        }

        [Fact]
        public void The_walker_walks_waits_and_turns_back_as_its_routine_says()
        {
            var g = Game.Enter(0, 0, 2);
            int e = Find(g, (int)Elements_name.Enemy);
            // Above 0 because slot 0 holds the player.
            Assert.True(e > 0);
            var xs = new List<double>();
            for (int f = 0; f < 130; f++)
            {
                xs.Add(g.Obj.x[e]);
                g.Play("\n");
            }
            // IndexOf gives the first frame at the leftmost x, so xs[turn + 29] being equal to it
            // means 30 samples at rest.
            int turn = xs.IndexOf(xs.Min());
            Assert.True(xs[0] > xs[turn]);                          // walked left
            Assert.Equal(xs[turn], xs[turn + 29]);                 // waited 30 frames
            Assert.True(xs[xs.Count - 1] > xs[turn + 29]);         // turned back
            Assert.Equal(1, g.Obj.direct[e]);
            // the table's first enemy, a walker too, has the same routine
            var en = g.Get<Enemy_data>("en_data");
            Assert.NotEqual(0, en.line[0]);
            Assert.Equal(en.line[1], en.line[0]);
        }

        [Fact]
        public void Touching_an_enemy_costs_the_player_its_life_and_hurts_the_enemy()
        {
            var g = Game.Enter(0, 0, 2);
            int e = Find(g, (int)Elements_name.Enemy);
            // Walking right brings the player into the walker at (9,12): the map restarts with one
            // death, and the walker keeps 1 of its 2 life.
            g.Play("RIGHT *60\n");
            Assert.True(g.Get<bool>("map_restart"));
            Assert.Equal(1, g.Get<int>("deth_count"));
            Assert.Equal(1, g.Obj.hp[e]);
        }

        [Fact]
        public void An_attack_knocks_the_walker_out_and_its_drop_appears()
        {
            var g = Game.Enter(0, 0, 2, chara: 3);
            int e = Find(g, (int)Elements_name.Enemy);
            // Character 3 attacks with X; state 9 is the zero-life state that Action_damage_deal
            // sets.
            g.Play("RIGHT *30\nX\n*10\n");
            Assert.Equal(9, g.Obj.stat[e]);
            g.Play("*20\n");
            Assert.Equal(-1, Find(g, (int)Elements_name.Enemy));
            int drop = Enumerable.Range(0, objects.object_max).First(i => g.Obj.exist[i] && g.Obj.element[i] == (int)Elements_name.Gimic && g.Obj.id[i] == (int)Gimic_name.lifeup);
            // 64 is two 32 px tiles, so the drop lies right of column 2.
            Assert.True(g.Obj.x[drop] > 64);
        }

        [Fact]
        public void Beating_the_boss_plays_the_boss_script()
        {
            var g = Game.Enter(0, 1, 2);
            int boss = g.Get<int>("boss_num");
            Assert.True(g.Get<bool>("boss_room"));
            Assert.True(g.Obj.Boss[boss]);
            Assert.Equal(5, g.Obj.hp[boss]);

            // Dealing exactly the boss's 5 life ends the fight without playing it.
            g.Call("Action_damage_deal", boss, 5);
            g.Play("*20\n");
            Assert.False(g.Obj.exist[boss]);
            Assert.True(g.Get<bool>("boss_event"));
            g.Play("*40\n");
            Assert.Contains("ボスをたおした！", g.LastText);
            g.Play("Z\n*70\n");
            Assert.True(g.Get<bool>("result_draw"));
            Assert.True(g.Get<bool[]>("stage_clear")[1]);
        }
    }
}
