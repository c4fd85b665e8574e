/*
 * Spawns enemies and runs them each frame. Action_enemy_set claims the lowest free object slot and
 * fills it from en_data. Action_enemy_move dispatches by state to the damage, knockout or routine
 * handler, then applies gravity and Action_object_step and turns the enemy at walls.
 * Action_enemy_act works through the enemy's order table one line at a time, keeping its place in
 * order_line and the time spent on the line in rutain_count. Event objects also use
 * Action_enemy_act for scripted walking.
 */
using System;
using DxLibDLL;

namespace Gardener
{
    partial class Garden
    {
        //敵の追加
        int Action_enemy_set(int id, double x, double y, double _colx, double _coly)
        {
            // Takes the lowest free slot, so slots are reused once their objects are gone.
            int num = -1;
            int i;
            for (i = 0; i < object_max; i++)
            {
                if (obj.exist[i]) continue;
                num = i;
                break;
            }

            // 空きがなければギミックと同じく255を返す
            if (i == object_max)
            {
                // A full pool logs a message and returns 255 instead of a slot.
                C_write("object_full!!");
                return 255;
            }

            obj.exist[num] = true;
            obj.element[num] = (int)Elements_name.Enemy;
            obj.id[num] = id;
            // The enemy's graphics index is looked up by its graphic name among the character
            // images.
            obj.g_id[num] = pl_data.chara_grafic_name(en_data.grafic_name[id]);
            obj.x[num] = x;
            obj.y[num] = y;
            obj.vx[num] = 0;
            obj.vy[num] = 0;
            obj.col_x[num] = _colx;
            obj.col_y[num] = _coly;
            obj.hp[num] = en_data.hp[id];
            obj.gravity[num] = en_data.gravity[id];
            obj.collide[num] = true;
            // 最初の向き（0なら左）
            obj.direct[num] = en_data.close_dir[id];
            if (obj.direct[num] == 0) obj.direct[num] = (int)Object_Direct.left;
            obj.stat[num] = (int)Stat_type.Certainly;
            obj.dmgcnt[num] = 0;
            obj.order_line[num] = 0;
            obj.rutain_count[num] = 0;
            obj.rutain_wait[num] = 0;
            obj.action_excute[num] = false;
            obj.Boss[num] = en_data.Boss[id];
            // A boss enemy marks the room as a boss room and records its slot in boss_num.
            if (en_data.Boss[id])
            {
                boss_room = true;
                boss_num = num;
            }
            return num;
        }

        //敵の1フレーム
        void Action_enemy_move(int num)
        {
            // Exactly one state handler runs. Knockout can remove the object, and the rest of the
            // frame is skipped when the slot no longer exists.
            if (obj.stat[num] == (int)Object_Stat.damage) Action_enemy_damage(num);
            else if (obj.stat[num] == (int)Object_Stat.dead) Action_enemy_knockout(num);
            else Action_enemy_act(num);
            if (!obj.exist[num]) return;

            Action_gravity_control(num);

            Action_object_step(num);

            // 壁に当たったら向きを変える
            if (obj.wallflag[num] == 1) obj.direct[num] = (int)Object_Direct.left;
            if (obj.wallflag[num] == 2) obj.direct[num] = (int)Object_Direct.right;

            Action_landeffect(num);
            Action_chara_animation(num);
        }

        /// <summary>
        /// ルーチンを1フレーム進める（イベントオブジェクトの歩行もここ）
        /// </summary>
        void Action_enemy_act(int num)
        {
            // イベントの歩行（ev_walk）
            if (obj.walking[num])
            {
                // Scripted walking moves 2 px per frame in the facing direction and skips the
                // routine table entirely.
                obj.vx[num] = 2 * obj.direct[num];
                obj.rutain_count[num]++;
                return;
            }
            if (obj.element[num] != (int)Elements_name.Enemy) return;

            int id = obj.id[num];
            // An enemy with no routine lines keeps whatever vx it already has.
            if (en_data.line[id] == 0) return;
            int line = obj.order_line[num];

            switch (en_data.order[id, line])
            {
                case -1://end 最初から
                    obj.order_line[num] = 0;
                    obj.rutain_count[num] = 0;
                    obj.rutain_wait[num] = 0;
                    return;
                case 1://move
                case 4://walk
                    // The duration is read from param only on the line's first frame; on later
                    // frames only the velocity is set.
                    if (obj.rutain_count[num] == 0)
                    {
                        obj.rutain_wait[num] = Convert.ToInt32(en_data.param[id, line, 0]);
                        obj.stat[num] = (int)Stat_type.Run;
                        obj.move_count[num] = 0;
                    }
                    obj.vx[num] = en_data.speed[id] * obj.direct[num];
                    break;
                case 3://wait
                    if (obj.rutain_count[num] == 0)
                    {
                        obj.rutain_wait[num] = Convert.ToInt32(en_data.param[id, line, 0]);
                        obj.stat[num] = (int)Stat_type.Certainly;
                        obj.move_count[num] = 0;
                    }
                    obj.vx[num] = 0;
                    break;
                case 5://jump
                    if (obj.land[num])
                    {
                        // The jump fires only when the enemy is landed. Jump, back and direct set
                        // no wait, so the check below moves to the next line in the same frame,
                        // and an enemy in the air passes a jump line without jumping.
                        obj.vy[num] = -Convert.ToDouble(en_data.param[id, line, 0]);
                        obj.stat[num] = (int)Stat_type.Jump;
                        obj.move_count[num] = 0;
                    }
                    break;
                case 6://back
                    obj.direct[num] = -obj.direct[num];
                    break;
                case 7://direct プレイヤーの方を向く
                    // Faces the player by comparing x positions; an equal x turns the enemy right.
                    obj.close_dir[num] = (obj.x[current_player] < obj.x[num]) ? (int)Object_Direct.left : (int)Object_Direct.right;
                    obj.direct[num] = obj.close_dir[num];
                    break;
                case 2://action 攻撃
                    if (obj.rutain_count[num] == 0)
                    {
                        // The attack lasts ex_time frames. An effect appears 32 px ahead and
                        // follows the enemy, and a hitbox the enemy's size, 32 px ahead, gets
                        // el_vx of 10 × direction and el_vy of -4.
                        obj.rutain_wait[num] = en_data.ex_time[id];
                        obj.action_excute[num] = true;
                        obj.stat[num] = (int)Act_status.Act_atk1;
                        obj.move_count[num] = 0;
                        obj.vx[num] = 0;
                        int efa = Action_effect_appear(num, en_data.param[id, line, 0], 0, obj.x[num] + 32 * obj.direct[num], obj.y[num], 0, 0, obj.direct[num]);
                        if (efa >= 0)
                        {
                            ef.follow[efa] = true;
                            ef.follow_x[efa] = 32;
                        }
                        int hitnum = Action_hit_appear(obj.element[num], num, obj.element[num], 32, 0, obj.col_x[num], obj.col_y[num], en_data.ex_time[id]);
                        hit.el_vx[hitnum] = 10 * obj.direct[num];
                        hit.el_vy[hitnum] = -4;
                    }
                    break;
            }

            // With a wait of 60, counts 1 to 59 stay on the line, and the routine moves on when
            // the count reaches 60.
            obj.rutain_count[num]++;
            // 時間が来たら次の行へ
            if (obj.rutain_count[num] >= obj.rutain_wait[num])
            {
                obj.order_line[num]++;
                obj.rutain_count[num] = 0;
                obj.rutain_wait[num] = 0;
                obj.action_excute[num] = false;
            }
        }

        //敵のダメージ
        void Action_enemy_damage(int num)
        {
            // On the ground, vx moves 0.5 toward zero each frame (3 becomes 2.5) and snaps to 0
            // once it is within ±0.5; in the air it is kept.
            obj.dmgcnt[num]++;
            if (obj.land[num])
            {
                if (obj.vx[num] > Friction) obj.vx[num] -= Friction;
                else if (obj.vx[num] < -Friction) obj.vx[num] += Friction;
                else obj.vx[num] = 0;
            }
            // 15フレームでルーチンに戻る
            if (obj.dmgcnt[num] == 15)
            {
                // On the 15th damage frame the enemy returns to state 0 and continues its routine
                // from where order_line left off.
                obj.dmgcnt[num] = 0;
                obj.stat[num] = (int)Object_Stat.certain;
                obj.move_count[num] = 0;
            }
        }

        //敵のノックアウト
        void Action_enemy_knockout(int num)
        {
            // An enemy is removed on the 15th frame after defeat, with a sound and a burst effect
            // that doesn't follow it. Non-enemy objects in this state only count up.
            obj.dmgcnt[num]++;
            if (obj.dmgcnt[num] == 15 && obj.element[num] == (int)Elements_name.Enemy)
            {
                Action_se_player("parn.wav");
                int efa = Action_effect_appear(num, "bomb_1.png", 0, obj.x[num], obj.y[num], 0, 0, obj.direct[num]);
                ef.follow[efa] = false;

                // 落とし物のギミック
                int drop = en_data.gimic_drop[obj.id[num]];
                // A drop id of 0 or less drops nothing; the dropped gimic uses its own collision
                // size from gm_data.
                if (drop > 0)
                {
                    Action_gimic_set(drop, obj.x[num], obj.y[num], gm_data.col_x[drop], gm_data.col_y[drop]);
                }

                // Boss handling runs before Action_deth removes the object.
                if (obj.Boss[num]) Action_boss_beatdown();

                Action_deth(num);
            }
        }
    }
}
