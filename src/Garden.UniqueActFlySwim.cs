/*
 * Runs the per-frame actions for the main game's characters. Each routine takes the character
 * index num and reads and writes that slot of the shared obj arrays. The three uniqueact handlers
 * branch on obj.stat[num] and move attacks along by comparing move_count or slidecnt with fixed
 * steps; they mostly return -1 for a stat they act on and 0 otherwise. Attacks spawn effects in
 * the ef arrays and hit elements in the hit arrays, often with an effect as the hit's owner so the
 * hit travels with it, and a held effect per character is kept in child_ef and disposed before it
 * is replaced. Act_walkobserver turns landings into ground stats, applies Action_gravity_control
 * and runs the wall glide, while the fly and swim routines choose their behaviour by obj.id.
 */
using System;
using System.Linq;
using DxLibDLL;	//DKシャープのライブラリのインポート(ヘッダファイルインクルードのようなもの)

namespace Gardener
{
    //Garden.cs,unique.cs
    //maingame
    partial class Garden
    {
        #region 個別キャラアクション
        //アクション関数4
        private int Action_mw_uniqueact_3(int num)
        {

            // Runs one frame of the charged shot (26), its recovery (27), the triple lob (28) and
            // the steerable shot (30); each of these branches returns -1, and the final else
            // returns 0 for any other stat.
            if (obj.stat[num] == 26)//ユニークパイプ
            {
                //キーが入力されているか(もしくはカウント)で処理が異なる
                if (hitkey[DX.KEY_INPUT_X] == 1)
                {

                    if (obj.move_count[num] == 1)
                    {
                        //エフェクトを登録する
                        Action_se_player("charge_bullet.wav");
                        // X held at step 1: the charge ball is attached to the character as
                        // its child effect, so every later branch disposes it through child_ef
                        // before replacing or ending the shot.
                        obj.child_ef[num] = Action_effect_appear(num, "Energy_ball.png", 0, obj.x[num], obj.y[num] + 2, 0, 0, obj.direct[num]);
                        ef.follow[obj.child_ef[num]] = true;
                        ef.follow_x[obj.child_ef[num]] = 32;
                        ef.follow_y[obj.child_ef[num]] = 0;
                        ef.blender[obj.child_ef[num]] = 1;
                        ef.blend_pal[obj.child_ef[num]] = 255;
                    }

                    // At step 16 with X still held, the starter ball is swapped for the
                    // full-charge ball, which loops its animation (loop_max 60). A release before
                    // step 15 fires the small shot; release from step 15 on fires the large one,
                    // which is one step before this swap.
                    if (obj.move_count[num] == 16)
                    {
                        //エフェクトを登録する
                        if (obj.child_ef[num] >= 0)
                        {
                            Action_effect_dispose(obj.child_ef[num]);
                            obj.child_ef[num] = -1;
                        }
                        obj.child_ef[num] = Action_effect_appear(num, "Energy_ball_2.png", 0, obj.x[num], obj.y[num] + 2, 0, 0, obj.direct[num]);
                        ef.follow[obj.child_ef[num]] = true;
                        ef.aniloop[obj.child_ef[num]] = true;
                        ef.follow_x[obj.child_ef[num]] = 32;
                        ef.follow_y[obj.child_ef[num]] = 0;
                        ef.loop_max[obj.child_ef[num]] = 60;
                        ef.blender[obj.child_ef[num]] = 1;
                        ef.blend_pal[obj.child_ef[num]] = 255;
                    }
                }
                else//キーが押されていない場合
                {
                    // Released before step 15: any held ball is removed, stat moves to 6, and a
                    // plain ball is fired from 32 px ahead, with speed arguments direct*12 and 12.
                    if (obj.move_count[num] < 15)
                    {
                        
                        //エフェクトを登録する
                        if (obj.child_ef[num] >= 0)
                        {
                            Action_effect_dispose(obj.child_ef[num]);
                            obj.child_ef[num] = -1;
                        }
                        obj.child_ef[num] = -1;
                        obj.stat[num] = 6;

                        int ef_num_1 = Action_effect_appear(num,"Energy_ball.png",0,obj.x[num]+32*obj.direct[num],obj.y[num]+2,obj.direct[num]*12,12,obj.direct[num]);
                        ef.blender[ef_num_1] = 1;
                        ef.blend_pal[ef_num_1] = 255;
                        ef.animanual[ef_num_1] = true;
                        // The hit element is tied to effect ef_num_1, so it follows the flying
                        // ball, and it lives 16 frames.
                        int el_num = Action_hit_appear(obj.element[num], ef_num_1, (int)Elements_name.Effect, 0, 0, 32, 32, 16);
                        hit.el_vx[el_num] = 10 * obj.direct[num];
                        hit.el_vy[el_num] = 5;
                        Action_se_stop("charge_bullet.wav");
                        Action_se_player("shot.wav");
                        //キャラクターの反動
                        obj.vx[num] = -obj.direct[num];
                        obj.vy[num] = -4;

                    }
                    else
                    {
                        // Released at step 15 or later: the shot moves to stat 27 with move_count
                        // 0, so the stat 27 branch holds the character for 16 steps. The large
                        // ball gets a 64 by 64 hit with power 4 and a lower blend of 192.
                        obj.stat[num] = 27;
                        obj.move_count[num] = 0;
                        //エフェクトを登録する
                        if (obj.child_ef[num] >= 0)
                        {
                            Action_effect_dispose(obj.child_ef[num]);
                            obj.child_ef[num] = -1;
                        }
                        obj.child_ef[num] = -1;
                        int ef_num_1 = Action_effect_appear(num, "Energy_ball_2.png", 0, obj.x[num] + 32 * obj.direct[num], obj.y[num] + 2, obj.direct[num] * Max_speed, Max_speed, obj.direct[num]);
                        ef.blender[ef_num_1] = 1;
                        ef.blend_pal[ef_num_1] = 192;
                        ef.aniloop[ef_num_1] = true;
                        ef.loop_max[ef_num_1] = 10;
                        int el_num = Action_hit_appear(obj.element[num], ef_num_1, (int)Elements_name.Effect, 0, 0, 64, 64, 16);
                        hit.el_vx[el_num] = 10 * obj.direct[num];
                        hit.el_vy[el_num] = -5;
                        hit.power[el_num] = 4;
                        Action_se_stop("charge_bullet.wav");
                        Action_se_player("beat.wav");
                        //キャラクターの反動
                        obj.vx[num] = obj.direct[num] * (1 / 2.0) * -15;
                        obj.vy[num] = -20;

                    }
                }

               
                //着地したら終了
                if (obj.land[num] == true)
                {
                    //エフェクトを登録する
                    Action_se_stop("charge_bullet.wav");
                    // This test runs after the key branches, so on a frame where land is set it
                    // replaces the stat 6 or 27 just chosen with stat 0. It also stops the charge
                    // sound and removes any held ball.
                    obj.stat[num] = 0;
                    obj.move_count[num] = 0;
                    if (obj.child_ef[num] >= 0)
                    {
                        Action_effect_dispose(obj.child_ef[num]);
                        obj.child_ef[num] = -1;
                    }
                    obj.child_ef[num] = -1;
                }
                return -1;
            }
            else if (obj.stat[num] == 27)
            {
                // Stat 27 only holds the character still until move_count reaches 16, then
                // returns to stat 0.
                if (obj.move_count[num] >= 16)
                {
                    obj.stat[num] = 0;
                    obj.move_count[num] = 0;
                }
                return -1;
            }
                //ユニークパイプ
            else if (obj.stat[num] == 28)
            {
                // Three balls are thrown at steps 1, 7 and 13, each lobbed higher: vertical speed
                // -2, then -5, then -8. All three have gravity enabled on the effect and the same
                // forward speed of 15.
                if (obj.move_count[num] == 1 || obj.move_count[num] == 7 || obj.move_count[num] == 13)
                {
                    double plus_y = -2;
                    if (obj.move_count[num] == 7) plus_y = -5;
                    if (obj.move_count[num] == 13) plus_y = -8;
                    int ef_num_1 = Action_effect_appear(num, "Energy_ball.png", 0, obj.x[num] + 12 * obj.direct[num], obj.y[num], obj.direct[num] * 15,plus_y, obj.direct[num]);
                    ef.blender[ef_num_1] = 1;
                    ef.blend_pal[ef_num_1] = 255;
                    ef.animanual[ef_num_1] = true;
                    ef.gravity[ef_num_1] = true;
                    int el_num = Action_hit_appear(obj.element[num], ef_num_1, (int)Elements_name.Effect, 0, 0, 32, 32, 16);
                    hit.el_vx[el_num] = 10 * obj.direct[num];
                    hit.el_vy[el_num] = 5;
                    Action_se_player("shot.wav");
                }
                if (obj.move_count[num] == 13)
                {
                    // Recoil after the third ball: direct * 0.5 * -10 is -5 for direct 1, and
                    // flict is raised.
                    obj.vx[num] = obj.direct[num] * (1 / 2d) * -10;//キャラクターの反動
                    obj.flict[num] = true;
                }
                if (obj.move_count[num] == 16)
                {
                    // Step 16 ends the lob and returns to stat 0.
                    obj.stat[num] = 0;
                    obj.move_count[num] = 0;
                }
                return -1;
            }

            else if (obj.stat[num] == 30)
            {
                //生成
                if (obj.move_count[num] == 1)
                {
                    // While X stays held, move_count is reset to 0 each frame, so the shot is not
                    // spawned and the character keeps slowing by a factor of 1.5 per frame until
                    // the key is released.
                    if (hitkey[DX.KEY_INPUT_X] == 1)
                    {
                        obj.move_count[num] = 0;
                        obj.vx[num] = obj.vx[num] / 1.5;
                        
                        return -1;
                    }

                    // Once X is up at step 1, the charge sound stops and the steerable ball is
                    // spawned as the child effect, with blend_pal 0 and forward speed 10. The
                    // trail and the final blast read its position through child_ef.
                    Action_se_stop("charge_bullet.wav");
                    //エフェクトを登録する
                    obj.child_ef[num] = Action_effect_appear(num, "Energy_ball.png", 0, obj.x[num] + 12 * obj.direct[num], obj.y[num], obj.direct[num] * 10, 0, obj.direct[num]);
                    ef.blender[obj.child_ef[num]] = 1;
                    ef.blend_pal[obj.child_ef[num]] = 0;
                    ef.animanual[obj.child_ef[num]] = true;
                    Action_se_player("shot.wav");
                }

                //残像
                if (1 <= obj.move_count[num] && obj.move_count[num] <= 16 && obj.move_count[num] % 2 == 0)
                {
                    //エフェクトを登録する
                    int ef_num_1 = Action_effect_appear(num, "Energy_ball.png", 0, ef.x[obj.child_ef[num]], ef.y[obj.child_ef[num]], 0, 0, 1);
                    // Each afterimage is a fixed copy at the ball's current spot, and pal_decrece
                    // fades it.
                    ef.blender[ef_num_1] = 1;
                    ef.blend_pal[ef_num_1] = 255;
                    ef.pal_decrece[ef_num_1] = true;
                    ef.animanual[ef_num_1] = true;
                    // On each even step from 2 to 16 (eight frames), the arrow keys change the
                    // ball's velocity by 2 per axis. Holding one direction for the whole shot
                    // therefore adds up to 16 to that component.
                    if (hitkey[DX.KEY_INPUT_UP] == 1) ef.vy[obj.child_ef[num]] -= 2;
                    if (hitkey[DX.KEY_INPUT_DOWN] == 1) ef.vy[obj.child_ef[num]] += 2;
                    if (hitkey[DX.KEY_INPUT_LEFT] == 1) ef.vx[obj.child_ef[num]] -= 2;
                    if (hitkey[DX.KEY_INPUT_RIGHT] == 1) ef.vx[obj.child_ef[num]] += 2;
                }

                // The recoil comes after the X check above, so it applies only on the step the
                // ball is really released: -5 for direct 1.
                if (obj.move_count[num] == 1)    //キャラクターの反動
                {
                    obj.vx[num] = obj.direct[num] * (1 / 2.0) * -10;
                    obj.flict[num] = true;
                }

                //発射と終了
                if (obj.move_count[num] == 16)
                {
                    //エフェクトを登録する
                    int ef_num_1 = Action_effect_appear(num, "bomb_1.png", 0, ef.x[obj.child_ef[num]], ef.y[obj.child_ef[num]], 0, 0, 1);
                    ef.blender[ef_num_1] = 1;
                    ef.blend_pal[ef_num_1] = 255;
                    // The blast at step 16 is set where the steered ball has got to; it is the
                    // widest hit here (80 by 80) and lasts 8 frames.
                    int el_num = Action_hit_appear(obj.element[num], ef_num_1, (int)Elements_name.Effect, 0, 0, 80, 80, 8);
                    hit.el_vx[el_num] = 10 * obj.direct[num];
                    hit.el_vy[el_num] = -5;
                    hit.power[el_num] = 4;
                    Action_se_player("parn.wav");
                    // The stat returns to 0 on the same frame as the blast.
                    obj.stat[num] = 0;
                    obj.move_count[num] = 0;
                }
                return -1;
            }

            else
            {
                // Any other stat is left untouched and reported with 0 instead of -1.
                return 0;
            }
        }




        //アクション関数4
        private int Action_mw_uniqueact_4(int num)
        {
            // Handles the slide (7), brake (25), back step (12), punch (26), second punch (27),
            // rising slash (28) and diving slash (29). Each returns -1 except stat 25, which
            // returns 0 until it ends, and stats outside this set also return 0.
            if (obj.stat[num] == 7)
            {
                // vx is read from svx before this frame's decrement below, so each slowdown
                // reaches movement one frame later.
                obj.vx[num] = obj.svx[num];

                if (obj.slidecnt[num] == 1)
                {

                    // On the first slide frame, a hit is attached to the character itself, with
                    // position arguments 22 and 18, size 32 by 32, and a life of 20 frames. Its id
                    // is kept in s_hit_id so that the end of the slide can dispose it.
                    obj.s_hit_id[num] = Action_hit_appear(obj.element[num], num, obj.element[num], 22, 18, 32, 32, 20);
                    obj.invinsible[num] = true;
                    obj.inv_count[num] = 1;
                    obj.inv_limit[num] = 20;
                    hit.el_vx[obj.s_hit_id[num]] = Max_speed * obj.direct[num];
                    hit.el_vy[obj.s_hit_id[num]] = 0;
                    hit.power[obj.s_hit_id[num]] = 2;

                    Action_se_player("sand_slide.wav");
                }

                if (1 <= obj.slidecnt[num] && obj.slidecnt[num] <= 5)
                {
                    // For slidecnt 1 to 5, svx loses 1 against the facing each frame, 5 in total;
                    // a slide starting at svx 12 facing right would fall to 7.
                    obj.svx[num] -= 1d * obj.direct[num];
                }

                // The slide ends after 20 counts or as soon as the ground is lost. Mode 0 goes to
                // stat 1 and mode 2 to stat 2; any other mode leaves stat at 7, although the
                // counters are still reset.
                if (obj.slidecnt[num] >= 20 || obj.land[num] == false)
                {
                    Action_hit_dispose(obj.s_hit_id[num]);

                    if (obj.mode[num] == 0)
                    {
                        obj.stat[num] = 1;
                    }
                    else if (obj.mode[num] == 2)
                    {
                        obj.stat[num] = 2;
                    }

                    obj.svx[num] = 0;
                    obj.slidecnt[num] = 0;
                    obj.s_hit_id[num] = 0;
                    // Invincibility is cleared only when dmg_count is 0, so it stays on while
                    // dmg_count is non-zero.
                    if (obj.dmg_count[num] == 0) obj.invinsible[num] = false;
                    obj.inv_limit[num] = 0;
                    obj.inv_count[num] = 0;
                    return -1;
                }
                else
                {
                    obj.slidecnt[num]++;
                    return -1;
                }
            }

                //ユニークスラング
            else if (obj.stat[num] == 25)
            {
                if (1 <= obj.slidecnt[num] && obj.slidecnt[num] <= 10)
                {
                    // For slidecnt 1 to 10, vx shrinks to two thirds each frame; for example 9, 6,
                    // 4, then about 2.67.
                    obj.vx[num] = (obj.vx[num] / 3) * 2;
                }

                // The brake ends at slidecnt 10 or when airborne, going to stat 1 with vx 0. This
                // branch compares slidecnt but does not advance it.
                if (obj.slidecnt[num] >= 10 || obj.land[num] == false)
                {
                    obj.stat[num] = 1;


                    obj.vx[num] = 0;
                    obj.slidecnt[num] = 0;
                    obj.s_hit_id[num] = 0;
                    return -1;
                }
                // Unlike the other branches, an unfinished stat 25 returns 0.
                return 0;
            }

            //ユニークバック
            else if (obj.stat[num] == 12)
            {
                // Step 1 clears the slide, mode and step counters, launches upward at -20 and
                // returns, so the per-step block below first runs at step 2.
                if (obj.move_count[num] == 1)
                {
                    obj.slidecnt[num] = 0;
                    obj.mode[num] = 0;
                    obj.stepcnt[num] = 0;
                    obj.vy[num] = -20;
                    Action_se_player("arrow.wav");

                    return -1;
                }

                if (1 <= obj.move_count[num] && obj.move_count[num] <= 15)
                {
                    // From step 2 to step 15, vy grows by 2 each step while vx is held at 10
                    // backwards. Starting from -20, this reaches +8 by step 15, which gives an arc
                    // up and down.
                    obj.vy[num] += 2;
                    obj.vx[num] = -10 * obj.direct[num];
                }

                //カウントオーバ
                if (obj.move_count[num] >= 16)
                {
                    // At step 16 or later the back step hands over to stat 6; the landing check
                    // below still runs on that frame.
                    obj.stat[num] = 6;
                }

                //ヒット判定
                if (obj.landing[num] == true)
                {
                    // On landing the backward speed is kept and a log line is written. The
                    // move_count log runs on every back-step frame after step 1.
                    obj.vx[num] = -10 * obj.direct[num];
                    C_write("step in\n");
                }

                C_write("back:" + obj.move_count[num] + "\n");
                return -1;
            }

                //ユニークパンチ
            else if (obj.stat[num] == 26)
            {
                // Step 1 opens the punch. It places a following punch effect 32 px ahead and
                // grants 20 frames of invincibility. It adds a 64 by 64 hit carried by the effect
                // for 16 frames, with a light knockback of 1 forward and 5 up, and lunges forward
                // at 8.
                if (obj.move_count[num] == 1)
                {
                    int time_limit = 16;

                    //エフェクト表示
                    int ef_num_1 = Action_effect_appear(num, "punch.png", 0, obj.x[num], obj.y[num], 0, 0, obj.direct[num]);
                    ef.follow[ef_num_1] = true;
                    ef.follow_x[ef_num_1] = 32;
                    ef.follow_y[ef_num_1] = 0;
                    obj.invinsible[num] = true;
                    obj.inv_count[num] = 1;
                    obj.inv_limit[num] = 20;
                    C_write("ef.follow_x[" + ef_num_1 + "] = " + ef.follow_x[ef_num_1] + "\n");
                    ef.blender[ef_num_1] = 1;
                    ef.blend_pal[ef_num_1] = 255;

                    //ヒットエレメント生成
                    int el_num = Action_hit_appear(obj.element[num], ef_num_1, (int)Elements_name.Effect, 0, 0, 64, 64, time_limit);
                    hit.el_vx[el_num] = 1 * obj.direct[num];
                    hit.el_vy[el_num] = -5;
                    hit.power[el_num] = 2;

                    //サウンド再生
                    Action_se_player("slash_2.wav");

                    //キャラクターの反動
                    obj.vx[num] = 8 * obj.direct[num];

                }

                if (2 <= obj.move_count[num] && obj.move_count[num] <= 5)
                {
                    // Steps 2 to 5 take 0.5 off the lunge each, from 8 down to 6, and step 10
                    // stops the character.
                    obj.vx[num] -= (0.5d) * obj.direct[num];
                }
                if (obj.move_count[num] == 10) obj.vx[num] = 0;

                //回避可能な行動(判定優先度?)
                if (hitkey[DX.KEY_INPUT_X] == 1 && trigger[DX.KEY_INPUT_X] == 1 && hitkey[DX.KEY_INPUT_Z] == 0 && obj.land[num])
                {
                    // A fresh X press on the ground, with trigger set as well as hitkey and Z up,
                    // chains into stat 27 at any step before the punch ends.
                    obj.stat[num] = 27;
                    obj.move_count[num] = 0;
                    return -1;
                }

                //回転終了して後ろを向いて移動が可能である
                if (obj.move_count[num] == 19)
                {
                    // At step 19 the punch returns to stat 1 or 2 according to mode; any other
                    // mode keeps stat 26 with move_count back at 0.
                    if (obj.mode[num] == 0)
                    {
                        obj.stat[num] = 1;
                    }
                    else if (obj.mode[num] == 2)
                    {
                        obj.stat[num] = 2;
                    }
                    obj.move_count[num] = 0;
                }
                return -1;
            }
            //ユニークパンチ拡張
            else if (obj.stat[num] == 27)
            {
                if (obj.move_count[num] == 1)
                {
                    // Same shape as the punch, but with knockback 8 forward instead of 1 and a
                    // lunge of 4 instead of 8, so steps 2 to 5 bring vx from 4 to 2.
                    int time_limit = 16;

                    //エフェクト表示
                    int ef_num_1 = Action_effect_appear(num, "punch.png", 0, obj.x[num], obj.y[num], 0, 0, obj.direct[num]);
                    ef.follow[ef_num_1] = true;
                    ef.follow_x[ef_num_1] = 32;
                    ef.follow_y[ef_num_1] = 0;
                    obj.invinsible[num] = true;
                    obj.inv_count[num] = 1;
                    obj.inv_limit[num] = 20;
                    C_write("ef.follow_x[" + ef_num_1 + "] = " + ef.follow_x[ef_num_1] + "\n");
                    ef.blender[ef_num_1] = 1;
                    ef.blend_pal[ef_num_1] = 255;

                    //ヒットエレメント生成
                    int el_num = Action_hit_appear(obj.element[num], ef_num_1, (int)Elements_name.Effect, 0, 0, 64, 64, time_limit);
                    hit.el_vx[el_num] = 8 * obj.direct[num];
                    hit.el_vy[el_num] = -5;
                    hit.power[el_num] = 2;

                    //サウンド再生
                    Action_se_player("slash_2.wav");

                    //キャラクターの反動
                    obj.vx[num] = 4 * obj.direct[num];
                }

                if (2 <= obj.move_count[num] && obj.move_count[num] <= 5)
                {
                    obj.vx[num] -= (0.5d) * obj.direct[num];
                }
                if (obj.move_count[num] == 10) obj.vx[num] = 0;

                //コマンド入力
                
                if (hitkey[DX.KEY_INPUT_X] == 1 && trigger[DX.KEY_INPUT_X] == 1 && hitkey[DX.KEY_INPUT_Z] == 0 && hitkey[DX.KEY_INPUT_UP] == 1 && obj.land[num])
                {
                    // Holding UP with a fresh X press on the ground chains into the rising slash
                    // (stat 28) and turns gravity off for it.
                    obj.stat[num] = 28;
                    obj.move_count[num] = 0;
                    obj.gravity[num] = false;
                    return -1;
                }

                //回転終了して後ろを向いて移動が可能である
                if (obj.move_count[num] == 19)
                {
                    if (obj.mode[num] == 0)
                    {
                        obj.stat[num] = 1;
                    }
                    else if (obj.mode[num] == 2)
                    {
                        obj.stat[num] = 2;
                    }
                    obj.move_count[num] = 0;
                }
                return -1;
            }
        
            //一定時間着地不能になるが、ほぼ無敵になる訳だし実質アップ
            else if (obj.stat[num] == 28)
            {
                if (obj.move_count[num] == 1)
                {
                    // Step 1 adds a forward push of 3 to vx and zeroes vertical speed. It grants
                    // 22 frames of invincibility and adds a short 4-frame hit on the character.
                    Action_se_player("slash_1.wav");
                    obj.vx[num] += obj.direct[num] * 3;
                    obj.vy[num] = 0;
                    obj.invinsible[num] = true;
                    obj.inv_count[num] = 1;
                    obj.inv_limit[num] = 22;

                    int time_limit = 4;

                    //ヒットエレメント生成
                    int el_num = Action_hit_appear(obj.element[num], num, obj.element[num], 12, 0, 64, 64, time_limit);
                    hit.el_vx[el_num] = 6 * obj.direct[num];
                    hit.el_vy[el_num] = -5;


                }

                // Step 5 lifts the character with vy -16 and sets a tall 48 by 128 hit offset by
                // 16 px, lasting 18 frames.
                if (obj.move_count[num] == 5)
                {
                    obj.vx[num] = obj.direct[num]*2;
                    // With gravity false, Action_gravity_control adds no fall speed, so the -16
                    // lift holds until step 15 zeroes vy.
                    obj.vy[num] = -16;

                    double stand_point = 16;
                    int time_limit = 18;

                    //ヒットエレメント生成
                    int el_num = Action_hit_appear(obj.element[num], num, obj.element[num], 24, stand_point, 48, 128, time_limit);
                    hit.el_vx[el_num] = 10 * obj.direct[num];
                    hit.el_vy[el_num] = -10;
                    hit.power[el_num] = 3;
                }

                if (obj.move_count[num] == 15)
                {
                    // At step 15 the climb stops, and a slash effect is shown 16 px ahead,
                    // following with a vertical offset of 16.
                    obj.vy[num] = 0;

                    double stand_point = 16;

                    int ef_num_1 = Action_effect_appear(num, "slash_2.png", 0, obj.x[num] +stand_point*obj.direct[num], obj.y[num], 0, 0, obj.direct[num]);
                    ef.follow[ef_num_1] = true;
                    ef.follow_y[ef_num_1] = stand_point;
                    ef.blender[ef_num_1] = 1;
                    ef.blend_pal[ef_num_1] = 192;

                }
                
                //コマンド入力
                if (hitkey[DX.KEY_INPUT_X] == 1 && trigger[DX.KEY_INPUT_X] == 1 && hitkey[DX.KEY_INPUT_Z] == 0 && hitkey[DX.KEY_INPUT_UP] == 1 && obj.land[num] && obj.move_count[num] >= 15)
                {
                    // From step 15 on, another UP plus X press on the ground restarts the rising
                    // slash from step 0.
                    obj.stat[num] = 28;
                    obj.move_count[num] = 0;
                    obj.gravity[num] = false;
                    return -1;
                }


                //回転終了して後ろを向いて移動が可能である
                if (obj.move_count[num] == 22)
                {
                    // At step 22 the move falls back to stat 6 and gravity returns; invincibility
                    // is cleared only when dmg_count is 0.
                    obj.stat[num] = 6;
                    obj.gravity[num] = true;
                    if (obj.dmg_count[num] == 0) obj.invinsible[num] = false;
                    obj.inv_count[num] = 0;
                    obj.inv_limit[num] = 0;
                    obj.move_count[num] = 0;
                }
                return -1;
            }
        
            //空中斬り
            else if (obj.stat[num] == 29)
            {
                
                // The dive starts only in the air. At step 1 it sets vy 32 and vx 8 forward,
                // grants invincibility, and adds a 32 by 32 hit on the character with power 3,
                // whose id is kept in s_hit_id.
                if (obj.land[num] == false && obj.move_count[num] == 1)
                {
                    Action_se_player("swing.wav");
                    obj.vy[num] = 32;
                    obj.vx[num] = 8*obj.direct[num];
                    obj.invinsible[num] = true;
                    obj.inv_count[num] = 1;
                    obj.inv_limit[num] = 20;

                    //ヒットエレメント生成
                    obj.s_hit_id[num] = Action_hit_appear(obj.element[num], num, obj.element[num], 18, 18, 32, 32, 20);
                    hit.el_vx[obj.s_hit_id[num]] = 10 * obj.direct[num];
                    hit.el_vy[obj.s_hit_id[num]] = 0;
                    hit.power[obj.s_hit_id[num]] = 3;
                }

                if (obj.land[num] == false)
                {
                    // While airborne, the dive holds move_count and inv_count at 1 and reapplies
                    // the dive velocity every frame.
                    obj.move_count[num] = 1;
                    obj.inv_count[num] = 1;
                    obj.vy[num] = 32;
                    obj.vx[num] = 8*obj.direct[num];

                }

                if (obj.landing[num] == true)
                {
                    // Setting land here lets the end block below run on the same frame that
                    // landing is seen.
                    obj.land[num] = true;
                    Action_se_player("swing.wav");
                }

                if (obj.land[num] == true)
                {
                    // On the ground the dive ends at stat 0, with invincibility and horizontal
                    // speed cleared.
                    obj.stat[num] = 0;
                    obj.invinsible[num] = false;
                    obj.inv_count[num] = 0;
                    obj.inv_limit[num] = 0;
                    obj.move_count[num] = 0;
                    obj.vx[num] = 0;
                }

                return -1;
            }
            else
            {
                return 0;
            }
        }
        //アクション関数5
        private int Action_mw_uniqueact_5(int num)
        {
            // Handles the launched slide (stat 2) and the held step that launches it (stat 7).
            // Stat 7 returns -1, while stat 2 falls through the second test and, like any other
            // stat, returns 0.
            if (obj.stat[num] == 2)
            {
                //回避動作をしていなかった場合リセット
                if (obj.invinsible[num] == false) obj.slidecnt[num] = 0;

                //初期化
                if (obj.slidecnt[num] == 0)
                {
                    // slidecnt is set to 0 whenever invincibility is off, so the 40 by 40 hit and
                    // 20 invincibility frames are set up again at that point. Setting slidecnt to
                    // 1 marks the setup as done.
                    obj.s_hit_id[num] = Action_hit_appear(obj.element[num], num, obj.element[num], 0, 0, 40, 40, 20);
                    obj.invinsible[num] = true;
                    obj.inv_count[num] = 1;
                    obj.inv_limit[num] = 20;
                    obj.slidecnt[num] = 1;
                    hit.el_vx[obj.s_hit_id[num]] = Max_speed * obj.direct[num];
                    hit.el_vy[obj.s_hit_id[num]] = 0;
                    hit.power[obj.s_hit_id[num]] = 2;
                }

                //スライディング動作
                if (hitkey[DX.KEY_INPUT_RIGHT] == 0 && hitkey[DX.KEY_INPUT_LEFT] == 0)
                {
                    // With no horizontal key held, the slide loses 0.2 per frame against its
                    // facing; from the launch speed of 12 it takes about 45 frames to drop below
                    // 3.
                    obj.vx[num] -= (0.2d)*obj.direct[num];
                }
                if (Math.Abs(obj.vx[num]) < 3)
                {
                    // Below a speed of 3 in either direction, the slide ends in stat 1 with mode
                    // 0, whether or not a key is held.
                    obj.stat[num] = 1;
                    obj.mode[num] = 0;
                }
            }

                //ユニークステップ
            if (obj.stat[num] == 7)
            {
                if (obj.slidecnt[num] == 1)
                {
                    Action_se_player("sand_slide.wav");
                }

                // On the ground, the held step loses an eighth of vx each frame; for example 8,
                // then 7, then 6.125.
                if (obj.land[num]) obj.vx[num] -= obj.vx[num] * ((1.0) / 8);

                // Releasing Z launches a dash at speed 12 in stat 2 and mode 2.
                if (hitkey[DX.KEY_INPUT_Z] == 0)
                {
                    obj.stat[num] = 2;
                    obj.vx[num] = 12 * obj.direct[num];
                    obj.mode[num] = 2;
                    obj.svx[num] = 0;
                    // Leaving slidecnt at 0 lets the stat 2 branch set up its hit when it runs for
                    // this character.
                    obj.slidecnt[num] = 0;
                    obj.s_hit_id[num] = 0;
                    if (hitkey[DX.KEY_INPUT_Z] == 0) Action_se_player("beat.wav");
                    return -1;
                }
                else
                {
                    // While Z stays down slidecnt counts up, so the slide sound above plays only
                    // when slidecnt is 1.
                    obj.slidecnt[num]++;
                    return -1;
                }
            }
            else
            {
                return 0;
            }
        }
        //ウォークオブザーバー
        private void Act_walkobserver(int num)
        {
            // On a landing frame below stat 26, this picks the ground stat. Id 4 keeps a running
            // stat 7 or 2; id 1 or mode 0 gives stat 1; mode 2 gives stat 2; any other mode keeps
            // the stat. In each case gravity is restored and the landing flag is cleared.
            if (obj.landing[num] && obj.stat[num] < 26)
            {
                if (obj.id[num]==4&&(obj.stat[num]==7||obj.stat[num]==2))
                {
                }
                else if (obj.mode[num] == 0 || obj.id[num] == 1)
                {
                    obj.stat[num] = 1;
                }
                else if (obj.mode[num] == 2 && obj.id[num] != 1)
                {
                    obj.stat[num] = 2;
                }
                obj.gravity[num] = true;
                obj.landing[num] = false;

            }

            // Gravity is applied after the landing reset, so the restored gravity flag already
            // counts on this frame.
            Action_gravity_control(num);
            

            //ウォールグライド
            if (obj.id[num] == 3 && obj.wallflag[num] >= 1 && obj.vy[num] >= 0 && !obj.land[num] && obj.stat[num] < 26)
            {
                // Wall glide for id 3, which needs a wall flag, falling or zero vy, being airborne
                // and a stat below 26: the fall is held at 1 per frame.
                obj.vy[num] = 1;

                if (obj.stat[num] != 10)
                {
                    // flict and the control lock are cleared only on the frame the glide begins,
                    // before stat becomes 10.
                    obj.flict[num] = false;
                    obj.control_stop[num] = false;
                    obj.control_count[num] = 0;
                }
                obj.stat[num] = 10;

                obj.mode[num] = 0;

                // The character turns away from the wall: wallflag 1 sets direct to -1 and
                // wallflag 2 sets it to 1.
                if (obj.wallflag[num] == 1) obj.direct[num] = -1;
                if (obj.wallflag[num] == 2) obj.direct[num] = 1;

            }
            else if(obj.stat[num] == 10)
            {
                // When the glide conditions stop holding, stat 10 changes to 6.
                obj.stat[num] = 6;
            }
        }

        /// <summary>
        /// Adds fall speed for one frame. In air, vy gains 1 while it is at most 8, so it caps at
        /// 9; for example 8 becomes 9 and then stays there.
        /// </summary>
        private void Action_gravity_control(int num)
        {
            //アクション関数3(スウィム)
            if (obj.in_water[num])
            {

                //通常の場合
                if (obj.vy[num] <= 2 && obj.gravity[num]) obj.vy[num] += (0.5d);

                //指定以上の場合
                if (obj.vy[num] >= 2)
                {
                    // In water, any vy of 2 or more loses 1 even with gravity off. A sinking
                    // character therefore alternates between 1 and 1.5 (1.5 plus 0.5 is 2, minus 1
                    // is 1), and faster entry speeds drop by 1 per frame.
                    obj.vy[num]--;
                }
            }
            else
            {
                //通常の場合
                if (obj.vy[num] <= 8 && obj.gravity[num]) obj.vy[num] += (1);	//空中での重力
            }
        }



        private void Action_movefly(int num)
        {
            // Picks the flight routine by id: ids 0 and 2 share Action_unique_fly1, id 1 uses
            // Action_unique_fly2, and any other id does nothing here.
            switch (obj.id[num])
            {
                case 0:
                    Action_unique_fly1(num);
                    break;
                case 1:
                    Action_unique_fly2(num);
                    break;
                case 2:
                    Action_unique_fly1(num);
                    break;
            }
        }

        //リュック用
        private void Action_unique_fly1(int num)
        {
            if (obj.land[num])
            {
                // Landing ends flight: stat 0, mode 0, gravity on, modechange raised and vx
                // stopped.
                obj.stat[num] = 0;
                obj.mode[num] = 0;
                obj.gravity[num] = true;
                obj.modechange[num] = true;

                obj.vx[num] = 0;
            }
            else
            {

                
                if (obj.stat[num] == 3)
                {
                    //通常の場合
                    if (obj.vy[num] <= 8 && obj.gravity[num]) obj.vy[num] += (0.5d);
                }
                if (hitkey[DX.KEY_INPUT_RIGHT] == 1)
                {
                    // The arrow keys steer by 0.5 per frame, within plus or minus 3.
                    obj.vx[num] += 0.5d;
                    obj.vx[num] = Math.Min(3, obj.vx[num]);
                }
                else if (hitkey[DX.KEY_INPUT_LEFT] == 1)
                {
                    obj.vx[num] += -0.5d;
                    obj.vx[num] = Math.Max(-3, obj.vx[num]);
                }

                //プロペラ動作
                if (obj.flycnt[num] >= 1)
                {
                    // A non-zero flycnt runs the propeller burst: it counts up and replaces the
                    // velocity with fvx and fvy, overriding the steering above. From count 5 the
                    // vertical part is a tenth, so fvy -10 gives -1.
                    obj.flycnt[num]++;
                    obj.vx[num] = obj.fvx[num];
                    obj.vy[num] = obj.fvy[num];

                    if (obj.flycnt[num] >= 5)
                    {
                        obj.vy[num] = obj.fvy[num] / 10;
                    }

                    if (obj.flycnt[num] >= 20)
                    {
                        // At count 20 the burst ends, vx is clamped back into plus or minus 3, and
                        // stat returns to 3.
                        obj.flycnt[num] = 0;
                        obj.vx[num] = Math.Min(3, obj.vx[num]);
                        obj.vx[num] = Math.Max(-3, obj.vx[num]);
                        obj.stat[num] = 3;
                    }
                }
                
            }
        }

        private void Action_unique_fly2(int num)
        {
            if (obj.stat[num] == 28)
            {
                // Stat 28 is a short stop: step 1 zeroes all motion, step 10 zeroes vx again, and
                // step 15 returns to stat 3. Land and steering are not checked while it runs.
                if (obj.move_count[num] == 1)
                {
                    obj.vx[num] = 0;
                    obj.vy[num] = 0;
                }
                if (obj.move_count[num] == 10) obj.vx[num] = 0;

                //動作終了して後ろを向いて移動が可能である
                if (obj.move_count[num] == 15)
                {
                    obj.stat[num] = 3;
                    obj.move_count[num] = 0;
                }
            }
            else if (obj.land[num])
            {
                // Landing: stat 0, mode 0, gravity on, with flict and modechange raised.
                obj.stat[num] = 0;
                obj.mode[num] = 0;
                obj.gravity[num] = true;
                obj.flict[num] = true;
                obj.modechange[num] = true;
            }
            else
            {

                // Airborne descent is a constant 1 per frame, replacing any gravity.
                obj.vy[num] = 1;

                // Only the key opposite the facing acts, adding 0.5 against the current motion;
                // with neither key, a speed within Friction snaps to 0.
                if (hitkey[DX.KEY_INPUT_RIGHT] == 1 && obj.direct[num] == -1)
                {
                    obj.vx[num] += 0.5d;
                }
                else if (hitkey[DX.KEY_INPUT_LEFT] == 1 && obj.direct[num] == 1)
                {
                    obj.vx[num] += -0.5d;
                }
                else
                {
                    //反発係数考慮済摩擦処理
                    if (Math.Abs(obj.vx[num]) <= Friction) obj.vx[num] = 0;
                }

                //魔法使いが回転終了して後ろを向いて移動が可能である
                if ((obj.direct[num] == -1 && obj.vx[num] >= 0) || (obj.direct[num] == 1 && obj.vx[num] <= 0))
                {
                    // Once vx reaches 0 or points against the facing, flight ends in stat 5 with
                    // mode 0. For example, facing right at vx 1, one LEFT frame gives 0.5 and the
                    // next gives 0, which ends it.
                    obj.stat[num] = 5;
                    obj.mode[num] = 0;
                    obj.modechange[num] = true;
                }

                //遷移
                if (hitkey[DX.KEY_INPUT_Z] == 1 && trigger[DX.KEY_INPUT_Z] == 1)
                {
                    // A fresh Z press also ends flight into stat 5.
                    obj.stat[num] = 5;
                    obj.mode[num] = 0;
                    obj.modechange[num] = true;
                }

            }
        }

        //アクション関数4
        private void Action_unique_fly3(int num)
        {

            
            if (obj.land[num])
            {
                // Landing ends flight at stat 0 and mode 0 and removes the charge orb.
                obj.stat[num] = 0;
                obj.mode[num] = 0;
                obj.flict[num] = true;
                obj.modechange[num] = true;
                if (obj.child_ef[num] >= 0)
                {
                    Action_effect_dispose(obj.child_ef[num]);
                    obj.child_ef[num] = -1;
                }
            }
            else if (obj.in_water[num])
            {
                //モードスウィムに遷移(着地のみの処理へ)
                //着地はしていなので燃料リセットはしない
                obj.mode[num] = 3;
                obj.modechange[num] = true;
                if (obj.child_ef[num] >= 0)
                {
                    Action_effect_dispose(obj.child_ef[num]);
                    obj.child_ef[num] = -1;
                }
            }
            else//空中の場合
            {
                
                if (obj.child_ef[num] >= 0)
                {
                    // Keeps the orb animation looping: once loop_num comes within 2 of loop_max
                    // (58 for 60), it is set back to 0.
                    if (ef.loop_num[obj.child_ef[num]] >= ef.loop_max[obj.child_ef[num]] - 2)
                    {
                        ef.loop_num[obj.child_ef[num]] = 0;
                    }
                }
                
                //重力処理
                if (obj.stat[num] != 6)
                {
                    //通常なら1
                    if (obj.vy[num] <= 1 && obj.gravity[num]) obj.vy[num] += (0.5d);
                }
                else
                {
                    //小ジャンプなら4
                    if (obj.vy[num] <= 4 && obj.gravity[num]) obj.vy[num]++;
                }

                // After the fall speed is added (at most 1.5, or 5 in stat 6), stat 26 fires the
                // charges. Balls go downward on steps 1, 6, 11 and so on, one charge from jumpcnt
                // each, so 3 charges fire at 1, 6 and 11 and the burst ends at 11.
                if (obj.stat[num] == 26)
                {
                    if (obj.move_count[num] % 5 == 1)
                    {
                        //エフェクトを登録する
                        int ef_num_1 = Action_effect_appear(num, "Energy_ball.png", 0, obj.x[num]+4*obj.direct[num], obj.y[num], 4 * obj.direct[num], Max_speed, obj.direct[num]);
                        ef.blender[ef_num_1] = 1;
                        ef.blend_pal[ef_num_1] = 255;
                        ef.animanual[ef_num_1] = true;

                        int el_num = Action_hit_appear(obj.element[num], ef_num_1, (int)Elements_name.Effect, 0, 0, 32, 32, 16);
                        hit.el_vx[el_num] = 10 * obj.direct[num];
                        hit.el_vy[el_num] = 5;

                        // Each shot pushes the character up by 4, clamped to plus or minus
                        // Max_speed.
                        obj.vy[num] -= 4;

                        obj.vy[num] = Math.Min(Max_speed, obj.vy[num]);
                        obj.vy[num] = Math.Max(-Max_speed, obj.vy[num]);

                        // The orb dims with the step, using integer division: 128 at step 1, 112
                        // at step 6, 96 at step 11 and 64 at step 16.
                        ef.blend_pal[obj.child_ef[num]] = 128 - 16 * (obj.move_count[num] / 4);

                        Action_se_player("shot.wav");

                        obj.jumpcnt[num]--;
                    }
                    if (obj.jumpcnt[num] == 0)
                    {
                        // Out of charges: stat 6, counters cleared and the orb removed.
                        obj.stat[num] = 6;
                        obj.move_count[num] = 0;
                        obj.jumpcnt[num] = 0;
                        if (obj.child_ef[num] >= 0)
                        {
                            Action_effect_dispose(obj.child_ef[num]);
                            obj.child_ef[num] = -1;
                        }
                    }
                }
                else
                {
                    //キー入力ごとに向きを変更
                    if (hitkey[DX.KEY_INPUT_RIGHT] == 1)
                    {
                        // Steering adds 0.5 within plus or minus 3 and also turns the character to
                        // face the key.
                        obj.vx[num] += 0.5d;
                        obj.vx[num] = Math.Min(3, obj.vx[num]);


                        obj.direct[num] = 1;
                    }
                    else if (hitkey[DX.KEY_INPUT_LEFT] == 1)
                    {
                        obj.vx[num] += -0.5d;
                        obj.vx[num] = Math.Max(-3, obj.vx[num]);

                        obj.direct[num] = -1;
                    }

                    //エナジーボール飛ばし変更専用のキーのチェック
                    if (hitkey[DX.KEY_INPUT_Z] == 1 && trigger[DX.KEY_INPUT_Z] == 1)
                    {
                        // A fresh Z press is a small hop (vy -2) into stat 3 that also adds a
                        // charge.
                        obj.vy[num] -= 2;
                        obj.stat[num] = 3;
                        obj.move_count[num] = 0;
                        Action_se_player("jump.wav");
                        if (obj.jumpcnt[num] == 0)
                        {
                            if (obj.child_ef[num] >= 0)
                            {
                                Action_effect_dispose(obj.child_ef[num]);
                                obj.child_ef[num] = -1;
                            }
                            // The first charge creates the looping orb at the character with
                            // blend_pal 0 and stores it in child_ef, after removing any previous
                            // orb.
                            int ef_num_1 = Action_effect_appear(num, "Energy_ball_2.png", 0, obj.x[num], obj.y[num], 0, 0, obj.direct[num]);
                            ef.blender[ef_num_1] = 1;
                            ef.blend_pal[ef_num_1] = 0;
                            ef.follow[ef_num_1] = true;
                            ef.aniloop[ef_num_1] = true;
                            ef.follow_x[ef_num_1] = 0;
                            ef.follow_y[ef_num_1] = 0;
                            ef.loop_max[ef_num_1] = 60;
                            obj.child_ef[num] = ef_num_1;
                        }

                        // Charges stop at 5, and the orb brightens by 32 per charge, so 5 charges
                        // give 160.
                        if (obj.jumpcnt[num] < 5)
                        {
                            obj.jumpcnt[num]++;
                            ef.blend_pal[obj.child_ef[num]] = 32 * obj.jumpcnt[num];
                        }
                    }

                    // Pressing X with at least one charge starts the shot burst.
                    if (trigger[DX.KEY_INPUT_X] == 1 && obj.jumpcnt[num] >= 1)
                    {
                        // This check runs after the Z check, so a Z press and an X press on the
                        // same frame add the charge before the burst starts.
                        obj.stat[num] = 26;
                        obj.move_count[num] = 0;
                    }
                    // Stat 3 lasts 20 steps before falling back to stat 6.
                    if (obj.stat[num] == 3 && obj.move_count[num] >= 20)
                    {
                        obj.stat[num] = 6;
                        obj.move_count[num] = 0;
                    }
                }
            }
        }

        //スウィム
        private void Action_moveswim(int num)
        {
            // Runs the id-specific swim routine for ids 1 and 2 first, then Action_take. A take
            // result of -1 ends the frame before any swim steering; hit_id starts at 0 because it
            // is passed by ref.
            int take_result;
            int hit_id = 0;
            switch (obj.id[num])
            {
                case 1:
                    Action_unique_swim2(num);
                    break;
                case 2:
                    Action_unique_swim3(num);
                    break;
            }

            take_result = Action_take(num, ref hit_id);
            if (take_result == -1) return;

            //移動開始
            if (hitkey[DX.KEY_INPUT_LEFT] == 1 || hitkey[DX.KEY_INPUT_RIGHT] == 1)
            {
                if (obj.stat[num] == 0)
                {
                    // Starting to move from stat 0: id 1 enters stat 17 with move_count reset, and
                    // other ids enter stat 1.
                    if (obj.id[num] != 1) obj.stat[num] = 1;
                    if (obj.id[num] == 1)
                    {
                        obj.move_count[num] = 0;
                        obj.stat[num] = 17;
                    }
                }
            }

            //キー入力ごとに向きを変更
            if (hitkey[DX.KEY_INPUT_RIGHT] == 1)
            {
                // Each key faces that way and adds 0.5 toward its side; stat 17 allows up to 6 and
                // other stats up to 3, for example 2.5 becoming 3 and then staying at 3.
                obj.direct[num] = 1;
                obj.vx[num] += 0.5d;
                if (obj.stat[num] == 17)
                {
                    obj.vx[num] = Math.Min(6, obj.vx[num]);
                }
                else
                {
                    obj.vx[num] = Math.Min(3, obj.vx[num]);
                }
            }
            else if (hitkey[DX.KEY_INPUT_LEFT] == 1)
            {
                obj.direct[num] = -1;
                obj.vx[num] += -0.5d;
                if (obj.stat[num] == 17)
                {
                    obj.vx[num] = Math.Max(-6, obj.vx[num]);
                }
                else
                {
                    obj.vx[num] = Math.Max(-3, obj.vx[num]);
                }
            }
            else
            {
                // With no horizontal key held, slowing is left to Action_wFrict.
                Action_wFrict(num);
            }
        }
        #endregion

    }
}
