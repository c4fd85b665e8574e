/*
 * Runs the action scene. Action_initialized resets per-stage state once. After that, Action_loop
 * runs each frame: it advances objects through Action_frame, turns the door, restart, stage-end
 * and menu flags into fade_type changes, and draws through Action_draw. Action_stage_reset loads a
 * room into the tile layers and the object pool, puts the player in slot current_player, spawns
 * events from per-room files and picks the music. Players move through Action_player_move, whose
 * Action_object_step calls Action_collide and writes its result back through
 * Action_colresult_insert. All objects live in the parallel arrays of obj, indexed by slot.
 */
using System;
using DxLibDLL;

namespace Gardener
{
    partial class Garden
    {
        #region ACTION_SCENE
        /// <summary>
        /// ステージに入る時の初期化
        /// </summary>
        private void Action_initialized()
        {
            // 部屋1から（クリア後のイベントは部屋2から）
            if (stage_room == 1) clear_event = false;
            // point_num picks the start point Action_stage_reset uses, so entering a stage always
            // starts at entry 0.
            point_num = 0;
            // アーケードは体力と死亡数を持ち越す
            if (!arcade_play)
            {
                // Outside arcade play the player starts at full Player_hp and deaths count from
                // zero; arcade carries both over between stages.
                pl_hp = Player_hp;
                deth_count = 0;
            }
            // g_direct adds up the player's movement length each frame in Action_player_move, so
            // it restarts at zero for each stage.
            g_direct = 0;
            check_point = 0;
            resource = 0;
            // Gathered materials are cleared and the owned-recipe list is rebuilt before
            // craft_cursor is reset, so the cursor points at entry 0 of the fresh table.
            for (int i = 0; i < mat.material_num.Length; i++) mat.material_num[i] = 0;
            Recipe_table_make();
            craft_cursor = 0;

            // Every transition and message flag is cleared so that no request from the previous
            // stage reaches the first frame of this one.
            new_map = false;
            next_stage = false;
            map_restart = false;
            scene_change = false;
            result_draw = false;
            control_stop = false;
            ending_excute = false;
            back_to_title = false;
            event_run = false;
            event_read = false;
            message_reading = false;
            mes_window_pop = false;
            mes_window_Hide = false;
            player_draw = true;
            cam_move = false;

            // Loads the current room and places every object; it resets the boss and dead-line
            // state itself.
            Action_stage_reset();
            // クリアタイマーは最初の部屋から
            Start_time = DX.GetNowCount();

            // アイリスで開く
            if (fade_type == 3) fade_type = 2;
            // Marks setup as done, so Mainloop calls only Action_loop until a scene change clears
            // initialize.
            initialize = true;
        }

        /// <summary>
        /// ステージ中のループ
        /// </summary>
        private void Action_loop()
        {
            // メニューを開く白フラッシュ中は止める
            if (fade_type != 8 && fade_type != 6) Action_frame();

            //扉・ワープ
            if (next_stage)
            {
                // A door or warp first starts a fade (type 0 to 1). Only when the fade is at type
                // 3 and finished is the map moved and the screen reopened with type 2 from count
                // 0.
                if (fade_type == 3 && fade_end)
                {
                    Action_mapmove();
                    fade_type = 2;
                    fade_count = 0;
                }
                else if (fade_type == 0) fade_type = 1;
            }
            //やり直し
            if (map_restart)
            {
                // Action_restart may keep map_restart set across several frames; the screen
                // reopens only once neither a restart nor a stage end is pending.
                Action_restart();
                if (!map_restart && !scene_change)
                {
                    fade_type = 2;
                    fade_count = 0;
                }
            }
            //ステージ終了
            if (scene_change)
            {
                // If Action_end has left the action scene while an ending is pending, the ending
                // scene replaces the target scene and the flag is consumed.
                Action_end();
                if (scene != Scene_action && ending_excute)
                {
                    ending_excute = false;
                    scene = Scene_ending;
                }
            }
            //メニューを開く
            if (fade_type == 6 && fade_end)
            {
                // Clearing initialize makes Mainloop run Menu_initialized on the next frame.
                scene = Scene_menu;
                initialize = false;
            }

            // Drawing runs every frame, even while Action_frame is paused for fade types 6 and 8,
            // so the stage stays visible under the flash.
            Action_draw();
        }

        /// <summary>
        /// ステージの1フレーム分の動作
        /// </summary>
        private void Action_frame()
        {
            // The menu can't be opened while the result is shown or while the stage is ending.
            if (!result_draw && !scene_change) Action_menu_open();

            // 画面に入ったオブジェクトを出す
            Action_object_flamein();

            // Objects update in slot order. Gimics also collide, run their function while
            // obj.function is set, and then animate.
            for (int i = 0; i < object_max; i++)
            {
                if (!obj.exist[i]) continue;
                switch (obj.element[i])
                {
                    case (int)Elements_name.Player:
                        Action_player_move(i);
                        break;
                    case (int)Elements_name.Enemy:
                        Action_enemy_move(i);
                        break;
                    case (int)Elements_name.Gimic:
                        Action_gimic_move(i);
                        Action_gimic_collide(i);
                        if (obj.function[i]) Action_gimic_run(i, obj.func_num[i]);
                        Action_gimic_animation(i);
                        break;
                    case (int)Elements_name.Material:
                        Action_material_move(i);
                        break;
                    case (int)Elements_name.Event:
                        Action_event_base(i);
                        Action_event_move(i);
                        Action_chara_animation(i);
                        break;
                }
            }

            // オブジェクト同士の接触と乗り
            for (int i = 0; i < object_max; i++) obj.hit_check[i] = false;
            // hit_check is cleared before each of the two collision passes, so
            // Action_object_colride starts with no marks left over from Action_object_collide.
            for (int i = 0; i < object_max; i++) Action_object_collide(i);
            for (int i = 0; i < object_max; i++) obj.hit_check[i] = false;
            for (int i = 0; i < object_max; i++) Action_object_colride(i);
            // Only the player gathers materials, and only after both collision passes have run.
            Action_material_gain(current_player);

            // Hitboxes, effects and falls are handled after every object has moved; after that,
            // objects that left the screen are erased.
            Action_hit_general();
            Action_effect_general();
            Action_fall();
            for (int i = 0; i < object_max; i++)
            {
                if (obj.exist[i]) Action_flameout_elaser(i);
            }
            Action_stagim_general();

            // リザルトとステージ終了のフェード中はイベントを始めない
            if (!scene_change && !result_draw) Event_general();
            // The camera is updated last, so it uses the final positions of this frame.
            Action_camera();

            // リザルトはキーで閉じる
            if (result_draw && !scene_change && result_pal >= 255 && trigger[DX.KEY_INPUT_Z] == 1)
            {
                // Reached only once the result has fully faded in (result_pal at 255) and the Z
                // trigger reads 1.
                Action_se_player("decide.wav");
                // With clear_event set, the result leads to the post-clear event room: control
                // returns to the player, next_stage starts the door fade, and the stage music
                // restarts, using the ura track in the ura area.
                if (clear_event)
                {
                    // クリア後のイベントの部屋へ
                    result_draw = false;
                    control_stop = false;
                    next_stage = true;
                    if (area_ura) Action_sound_player((int)AreaMusic.Stage_ura, true);
                    else Action_sound_player((int)AreaMusic.Stage, true);
                }
                else
                {
                    // The stage end is handled later in this same Action_loop call, after
                    // Action_frame returns.
                    scene_change = true;
                }
            }
        }

        //カメラ
        private void Action_camera()
        {
            if (cam_move)
            {
                // イベントのカメラ移動
                if (cam_movetime > 0) cam_movetime--;
                // The event camera moves backward from its target. With cam_enx 400, cam_vx 5 and
                // 20 frames left, the next frame gives 400 - 5*19 = 305, and at 0 frames the
                // camera sits exactly on 400.
                cam_x = cam_enx - (int)(cam_vx * cam_movetime);
                cam_y = cam_eny - (int)(cam_vy * cam_movetime);
                // The event move holds the camera until the event ends; following the player
                // resumes on a later frame.
                if (!event_run) cam_move = false;
                return;
            }

            // プレイヤーを中心にステージ内で追う（マスは中心が32の倍数）
            cam_x = (int)obj.x[current_player] - window_x / 2;
            cam_y = (int)obj.y[current_player] - window_y / 2;
            // Clamps the view to the stage. Tile centers sit on multiples of 32, so the left edge
            // is at -16, and with stage_width 40 the right limit is 1280 - 16 - 640 = 624. Min is
            // applied first, so a stage narrower than the window gives a negative limit and Max
            // then pins the camera at -16.
            cam_x = Math.Max(-16, Math.Min(cam_x, stage_width * 32 - 16 - window_x));
            cam_y = Math.Max(-16, Math.Min(cam_y, stage_height * 32 - 16 - window_y));
        }

        //持っているレシピの一覧を作る
        private void Recipe_table_make()
        {
            // Packs the owned recipes into recipe_table. With recipe {true, false, true} the table
            // becomes {0, 2} and recipe_num becomes 2, so craft_cursor only indexes owned recipes.
            recipe_num = 0;
            for (int j = 0; j < recipe.Length; ++j)
            {
                if (recipe[j])
                {
                    recipe_table[recipe_num] = j;
                    recipe_num++;
                }
            }
        }
        #endregion ACTION_SCENE

        #region STAGE_RESET
        /// <summary>
        /// 部屋を読み込み、プレイヤーとオブジェクトを配置する
        /// </summary>
        private void Action_stage_reset()
        {
            // The post-clear event room is loaded as a separate "clear" variant of the same room.
            if (clear_event) st_data.stage_load(area, stage_id, stage_room, "clear");
            else st_data.stage_load(area, stage_id, stage_room);

            stage_width = st_data.stage_size_x;
            stage_height = st_data.stage_size_y;

            // タイル層とコリジョン
            Array.Clear(stage_chip, 0, stage_chip.Length);
            Array.Clear(mask_layer, 0, mask_layer.Length);
            Array.Clear(cover_layer, 0, cover_layer.Length);
            Array.Clear(map_collision, 0, map_collision.Length);
            // Only the new width × height is copied, so the full clears above keep tiles of a
            // larger previous room from staying behind.
            for (int x = 0; x < stage_width; x++)
            {
                for (int y = 0; y < stage_height; y++)
                {
                    map_collision[x, y] = (short)st_data.stage_collide[x, y];
                    // Each of the 8 layers is routed by name. "Mask" and "Cover" go to their own
                    // arrays, and every other layer keeps its index in stage_chip, whose slots for
                    // the routed layers stay zero.
                    for (int layer = 0; layer < 8; layer++)
                    {
                        short chip = (short)st_data.stage_strcture[layer, x, y];
                        if (st_data.layer_name[layer] == "Mask") mask_layer[x, y] = chip;
                        else if (st_data.layer_name[layer] == "Cover") cover_layer[x, y] = chip;
                        else stage_chip[layer, x, y] = chip;
                    }
                }
            }
            // The background is loaded only when the room names one; Action_draw checks the same
            // name before drawing it.
            if (st_data.stage_bg_name != "") bg_id = graf_data.background_load(st_data.stage_bg_name);

            // オブジェクト・エフェクト・判定・ピクチャを消す
            for (int i = 0; i < object_max; i++)
            {
                // Every object, effect, hit and picture slot up to object_max is emptied, together
                // with the spawn bookkeeping, before anything is placed.
                Action_object_dispose(i);
                Action_effect_dispose(i);
                Action_hit_dispose(i);
                picture_reset(i);
                enemy_respone[i] = false;
                gimic_spone[i] = false;
                event_spone_id[i] = 0;
            }
            // Boss and dead-line state start off; Action_enemy_set or the boss-file check below
            // can turn boss_room back on.
            dead_line_exist = false;
            boss_room = false;
            boss_num = 0;
            boss_event = false;

            // スタート地点にプレイヤー
            start_x = st_data.start_x[point_num] * 32;
            start_y = st_data.start_y[point_num] * 32;
            // Action_player_set gives full Player_hp, so the carried-over pl_hp is written right
            // after it.
            Action_player_set(player_id, start_x, start_y);
            obj.hp[current_player] = pl_hp;

            // 敵・ギミック・素材
            Action_object_allin();

            // イベントオブジェクト（<部屋>_<イベント番号>.txt）
            for (int e = 0; e < 64; e++)
            {
                // Tries event numbers 0 to 63 as files <stage_id>/<room>_<e>. A missing number is
                // skipped rather than ending the loop, so gaps are allowed.
                if (!ev_data.event_objdata_set(area, stage_id + "/" + stage_room + "_" + e)) continue;
                int chara = ev_data.chara_id;
                // The spawn point is raised by a quarter of the character's div_y, e.g. 16 px for
                // a cell 64 px tall.
                int num = Action_event_spawn(chara, ev_data.x * 32, ev_data.y * 32 - pl_data.div_y[chara] / 4, pl_data.div_x[chara], pl_data.div_y[chara], e);
                obj.trigger_key[num] = ev_data.key_type;
                obj.fukidashi_pop[num] = ev_data.fukidashi;
                obj.illust[num] = ev_data.illust;
                obj.no_grafic[num] = (ev_data.chara_gnum == -1);
                // event_spone_id maps each event number to the object slot it spawned in.
                event_spone_id[e] = (short)num;
            }

            // ボスの部屋はボスの曲、ほかの部屋はステージの曲
            if (DX.FileRead_size("data/stage/" + area + "/stage_" + stage_id + "/" + stage_room + "_boss.txt") != -1)
            {
                // A readable <room>_boss.txt marks a boss room; DX.FileRead_size returns -1 when
                // the file can't be read.
                boss_room = true;
                Action_sound_player((int)AreaMusic.Boss, true);
            }
            else if (area_ura) Action_sound_player((int)AreaMusic.Stage_ura, true);
            else Action_sound_player((int)AreaMusic.Stage, true);

            // The camera is set here once, so the first drawn frame is already placed on the new
            // start point.
            Action_camera();
        }
        #endregion STAGE_RESET

        #region PLAYER
        /// <summary>
        /// プレイヤーを作る（呼ぶ側が先にスロットを空けておく）
        /// </summary>
        private void Action_player_set(int id, double x, double y)
        {
            // Always builds into slot current_player and overwrites it; the character-specific
            // fields are set afterwards by Action_player_change.
            int num = current_player;
            obj.exist[num] = true;
            obj.element[num] = (int)Elements_name.Player;
            obj.x[num] = x;
            obj.y[num] = y;
            obj.hp[num] = Player_hp;
            obj.gravity[num] = true;
            obj.collide[num] = true;
            obj.direct[num] = 1;
            obj.dmgcnt[num] = 0;
            obj.inv_count[num] = 0;
            obj.control_stop[num] = false;
            obj.pratform_down[num] = false;
            Action_player_change(id, num);
        }

        /// <summary>
        /// オブジェクトnumをキャラcharaに変える
        /// </summary>
        private void Action_player_change(int chara, int num)
        {
            // For players, g_id is the character id itself, whereas enemies look theirs up by
            // name. The collision size comes from pl_data, and the animation restarts at frame 0.
            obj.id[num] = chara;
            obj.g_id[num] = chara;
            obj.col_x[num] = pl_data.col_x[chara];
            obj.col_y[num] = pl_data.col_y[chara];
            obj.fase[num] = true;
            obj.anima_num[num] = 0;
            obj.move_count[num] = 0;
        }

        /// <summary>
        /// プレイヤーの1フレーム
        /// </summary>
        private void Action_player_move(int num)
        {
            // The timers run before any state branch, so invincibility and control locks run out
            // even while the player is damaged or dead.
            Action_player_timer(num);

            if (obj.stat[num] == (int)Object_Stat.dead)
            {
                // 体力が尽きたらやり直し（落下は続ける）
                obj.vx[num] = 0;
                // A dead player keeps falling under gravity with no horizontal speed.
                Action_gravity_control(num);
                // The guard makes the restart request and the deth_count increment happen once per
                // death, not on every frame the player stays dead.
                if (!map_restart && !result_draw)
                {
                    map_restart = true;
                    control_stop = true;
                    deth_count++;
                }
            }
            else if (obj.stat[num] == (int)Object_Stat.damage)
            {
                // のけぞり
                obj.flict[num] = true;
                // While knocked back the player is slowed by friction and still falls; no movement
                // mode runs.
                Action_Frict(num);
                Action_gravity_control(num);
            }
            else
            {
                //モード切替
                if (obj.modechange[num])
                {
                    // Mode setup runs only on a frame where modechange is set: mode 1 is flight, 3
                    // is swimming, and any other value falls back to walking.
                    switch (obj.mode[num])
                    {
                        case 1: Action_flyset(num); break;
                        case 3: Action_swimset(num); break;
                        default: Action_walkset(num); break;
                    }
                }

                switch (obj.mode[num])
                {
                    case 1://飛行
                        // Character id 3 has its own flight routine.
                        if (obj.id[num] == 3) Action_unique_fly3(num);
                        else Action_movefly(num);
                        break;
                    case 3://水泳
                        Action_moveswim(num);
                        break;
                    case 4://レール
                        Action_moverail(num);
                        // Rail mode clears landing every frame and still applies gravity after
                        // Action_moverail.
                        obj.landing[num] = false;
                        Action_gravity_control(num);
                        break;
                    default://歩行・ダッシュ
                        Action_movewalk(num);
                        Act_walkobserver(num);
                        break;
                }
            }

            // いどうきょり
            g_direct += Action_object_step(num);

            // The step above added this frame's movement length to g_direct; the landing effect
            // and animation then use the state after collision.
            Action_landeffect(num);
            Action_chara_animation(num);
        }

        //ダメージ後の無敵・操作停止・すり抜けの時間
        private void Action_player_timer(int num)
        {
            // dmgcnt counts up from 1 to 60 and then returns to 0, where it stays idle until
            // something sets it to 1 again. Invincibility ends here only if the inv_count timer is
            // also idle.
            if (obj.dmgcnt[num] >= 1)
            {
                obj.dmgcnt[num]++;
                if (obj.dmgcnt[num] >= 60)
                {
                    obj.dmgcnt[num] = 0;
                    if (obj.inv_count[num] == 0) obj.invinsible[num] = false;
                }
            }
            // inv_count works the same way but with the object's own inv_limit; each of the two
            // timers clears invinsible only when the other is idle.
            if (obj.inv_count[num] >= 1)
            {
                if (obj.inv_count[num] >= obj.inv_limit[num])
                {
                    if (obj.dmgcnt[num] == 0) obj.invinsible[num] = false;
                    obj.inv_count[num] = 0;
                }
                else obj.inv_count[num]++;
            }
            // control_count lifts control_stop once it reaches control_limit.
            if (obj.control_count[num] >= 1)
            {
                if (obj.control_count[num] >= obj.control_limit[num])
                {
                    obj.control_stop[num] = false;
                    obj.control_count[num] = 0;
                }
                else obj.control_count[num]++;
            }
            // Dropping through a platform lasts 16 frames.
            if (obj.pratform_down[num])
            {
                obj.pratform_cnt[num]++;
                if (obj.pratform_cnt[num] >= 16)
                {
                    obj.pratform_down[num] = false;
                    obj.pratform_cnt[num] = 0;
                }
            }
        }

        /// <summary>
        /// 当たり判定つきで1フレーム動かし、動いた距離を返す
        /// </summary>
        private double Action_object_step(int num)
        {
            // The total motion is the object's own velocity plus the el_ and r velocities. Those
            // two are zeroed after the step, so they have to be set again every frame to keep
            // acting.
            double new_x = obj.vx[num] + obj.el_vx[num] + obj.rvx[num];
            double new_y = obj.vy[num] + obj.el_vy[num] + obj.rvy[num];
            // Action_collide takes the current position and the intended motion and returns a
            // status array, which Action_colresult_insert unpacks.
            double[] status = Action_collide(obj.x[num], obj.y[num], new_x, new_y, obj.stat[num], obj.col_x[num], obj.col_y[num], obj.element[num], obj.pratform_down[num]);
            Action_colresult_insert(num, status, ref new_x, ref new_y);
            obj.x[num] += new_x;
            obj.y[num] += new_y;
            obj.rvx[num] = 0;
            obj.rvy[num] = 0;
            obj.el_vx[num] = 0;
            obj.el_vy[num] = 0;
            // A landed object loses its vertical speed, so gravity doesn't build up while it
            // stands on the ground.
            if (obj.land[num]) obj.vy[num] = 0;
            // Returns the length of the corrected motion; a move of (3, 4) returns 5.
            return Math.Sqrt(new_x * new_x + new_y * new_y);
        }

        /// <summary>
        /// Action_collideの結果をオブジェクトに入れる
        /// </summary>
        private void Action_colresult_insert(int num, double[] status, ref double new_x, ref double new_y)
        {
            // Indices 0-1 are the corrected position and 2-3 the corrected motion added to it
            // afterwards; index 4 isn't read here.
            obj.x[num] = status[0];
            obj.y[num] = status[1];
            new_x = status[2];
            new_y = status[3];

            //接地
            if (status[5] == 1)
            {
                // landing is set only on the frame where land changes from false to true, and it
                // isn't cleared here.
                if (!obj.land[num]) obj.landing[num] = true;
                obj.land[num] = true;
            }
            else
            {
                obj.land[num] = false;
            }
            //浮遊リセット
            if (status[6] == 1) obj.flycnt[num] = 0;
            //壁
            obj.wallflag[num] = (int)status[7];
            //すり抜け床
            if (status[8] == 1 && !obj.pratform_down[num])
            {
                // Index 6 at 1 resets flycnt and index 7 gives the wall side. Index 8 at 1 starts
                // the 16-frame drop-through only if none is running, so a drop already in progress
                // keeps its count.
                obj.pratform_down[num] = true;
                obj.pratform_cnt[num] = 0;
            }
        }
        #endregion PLAYER

        #region ACTION_DRAW
        /// <summary>
        /// ステージの描画（奥から順に）
        /// </summary>
        private void Action_draw()
        {
            // Draws from back to front: background, tiles, gimics, materials and events, then
            // enemies, the player, effects, mask, overlays, messages, interface and result. The
            // blend mode is reset to opaque between groups, since the called methods may change
            // it.
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
            //背景
            if (st_data.stage_bg_name != "")
            {
                // Only the first background position entry is used, offset by the camera.
                DX.DrawGraph(st_data.stage_bg_x[0] - cam_x, st_data.stage_bg_y[0] - cam_y, graf_data.background[bg_id], 0);
            }
            Action_stage_draw();

            for (int i = 0; i < object_max; i++)
            {
                if (!obj.exist[i]) continue;
                // Gimics with carried at 0 or more are skipped here; a gimic the player holds
                // through take_id is drawn in Action_player_draw.
                if (obj.element[i] == (int)Elements_name.Gimic && obj.carried[i] < 0) Action_object_draw(i, gm_data.handle);
                if (obj.element[i] == (int)Elements_name.Material) Action_object_draw(i, mt_data.handle);
                if (obj.element[i] == (int)Elements_name.Event) Action_event_draw(i);
            }
            for (int i = 0; i < object_max; i++)
            {
                if (obj.element[i] == (int)Elements_name.Enemy) Action_enemy_draw(i);
            }
            if (player_draw) Action_player_draw(current_player);

            for (int i = 0; i < object_max; i++) Action_effect_draw(i);
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);

            Action_mask_draw();
            Action_deadline_draw();
            if (debug)
            {
                for (int i = 0; i < object_max; i++) Action_hit_draw(i);
            }
            picture_draw();
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
            for (int i = 0; i < object_max; i++)
            {
                if (obj.exist[i] && obj.illust_show[i]) Action_illust_draw(i);
            }
            Message_draw();
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);

            Action_interfase_draw();
            Action_material_draw();
            // The recipe panel shows the entry at craft_cursor only while the player is crafting
            // and owns at least one recipe.
            if (obj.crafting[current_player] && recipe_num > 0) Action_material_quest(recipe_table[craft_cursor]);
            Action_result_draw();
        }

        //ギミック・素材の描画
        private void Action_object_draw(int num, int[,] handle)
        {
            // Facing 1 sets DxLib's turn flag, so the image is drawn mirrored. The handle array is
            // indexed by graphics id and the object's current animation handle.
            int reverse = 0;
            if (obj.direct[num] == 1) reverse = 1;
            DX.DrawRotaGraph((int)obj.x[num] - cam_x, (int)obj.y[num] - cam_y, 1, 0, handle[obj.g_id[num], obj.handle[num]], 1, reverse);
        }

        //イベントオブジェクトと吹き出し
        private void Action_event_draw(int num)
        {
            // Events spawned with chara_gnum -1 have no_grafic set and draw only their balloon.
            if (!obj.no_grafic[num]) Action_object_draw(num, pl_data.handle);

            // 差し絵はふれている間にフェードイン
            if (obj.illust_show[num]) { if (obj.illust_cnt[num] < 30) obj.illust_cnt[num]++; }
            else obj.illust_cnt[num] = 0;

            // illust_cnt climbs to 30 while illust_show is set and drops to 0 as soon as it isn't,
            // so the fade-in starts over on the next contact. The balloon needs fukidashi_pop, a
            // fukidashi of 1 or more and an image index of 0 or more, and it is drawn 16 px above
            // half the collision height.
            if (obj.fukidashi_pop[num] && obj.fukidashi[num] >= 1 && obj.fuki_graf[num] >= 0)
            {
                DX.DrawRotaGraph((int)obj.x[num] - cam_x, (int)(obj.y[num] - obj.col_y[num] / 2) - 16 - cam_y, 1, 0, system.fukidashi[obj.fuki_graf[num]], 1);
            }
        }

        //プレイヤーの描画（顔と持っている物も）
        private void Action_player_draw(int num)
        {
            if (!obj.exist[num]) return;
            int x = (int)obj.x[num] - cam_x;
            int y = (int)obj.y[num] - cam_y;
            int reverse = 0;
            if (obj.direct[num] == 1) reverse = 1;

            // 無敵中は点滅
            if (obj.invinsible[num] && obj.dmgcnt[num] % 4 >= 2) DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 128);
            // While the player is invincible, dmgcnt % 4 puts counts 2 and 3 of every four at half
            // alpha, which gives a two-frame blink.
            DX.DrawRotaGraph(x, y, 1, 0, pl_data.handle[obj.g_id[num], obj.handle[num]], 1, reverse);
            if (obj.fase[num])
            {
                // The face offset is mirrored when the body is turned, so the face stays on the
                // same side of the body.
                int fx = obj.fase_x[num];
                if (reverse == 1) fx = -fx;
                DX.DrawRotaGraph(x + fx, y + obj.fase_y[num], 1, 0, pl_data.fase_handle[obj.g_id[num], obj.f_handle[num]], 1, reverse);
            }
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);

            // The held gimic is drawn at its own position, on top of the player.
            if (obj.take_id[num] >= 0 && obj.exist[obj.take_id[num]]) Action_object_draw(obj.take_id[num], gm_data.handle);

            // クラフト中は考える吹き出しにレシピのギミック
            if (obj.crafting[num] && recipe_num > 0)
            {
                // The thought balloon fades with think_fade: 30 gives alpha 255 and 15 gives 127.
                // The crafted result is drawn as a gimic or a material image, depending on
                // craft_type.
                DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, obj.think_fade[num] * 255 / 30);
                DX.DrawRotaGraph(x, y - 64, 1, 0, system.think, 1);
                int recipe_id = recipe_table[craft_cursor];
                if (mt_data.craft_type[recipe_id] == (int)Elements_name.Gimic) DX.DrawRotaGraph(x, y - 64, 1, 0, gm_data.handle[mt_data.craft_id[recipe_id], 0], 1);
                if (mt_data.craft_type[recipe_id] == (int)Elements_name.Material) DX.DrawRotaGraph(x, y - 64, 1, 0, mt_data.handle[mt_data.craft_id[recipe_id], 0], 1);
                DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
            }
        }
        #endregion ACTION_DRAW
    }
}
