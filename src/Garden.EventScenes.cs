using System;
using DxLibDLL;

namespace Gardener
{
    partial class Garden
    {
        /// <summary>
        /// クリア記録のデータベースに代入
        /// </summary>
        void Action_clear_recoder()
        {
            // Arcade play returns before any record array, the resource total or the save is
            // touched. Otherwise the per-stage index is stage_cursor + stage_ini[area_cursor]. For
            // example, stage_ini[area_cursor] = 10 and stage_cursor = 3 give index 13 into every
            // record array used below.
            if (arcade_play) return;

            // 現在のエリアとステージ番号から単独の労番号を作る
            int num = stage_cursor + stage_ini[area_cursor];

            // エリア内ステージorエリア外ステージは考慮しない
            // 現在の素材数を代入
            resource = 0;
            // Sums material_num slots 1 through 4; slot 0 is left out of the total. The sum is
            // stored in the resource field itself, so resource holds this stage's total after the
            // call.
            for(int i = 1; i < 5; ++i)
            {
                resource += mat.material_num[i];
            }
            // A resource record only grows: it is replaced when the new sum is strictly greater,
            // so an equal total leaves it unchanged.
            if (resource > recode_resource[num])
            {
                recode_resource[num] = resource;
            }

            // クリアフラグを立てる
            stage_clear[num] = true;

            // 同じ状態での1upやデス数で比較
            if (recode_deth[num] > deth_count)
            {
                // Fewer deaths always wins, and the remaining hp is overwritten along with it,
                // even if it is lower. For example, a record of 2 deaths with life 3 becomes 1
                // death with life 1.
                recode_life[num] = obj.hp[current_player];
                recode_deth[num] = deth_count;
            }
            else if (recode_deth[num] == deth_count
                    && recode_life[num] < obj.hp[current_player])
            {
                // On an equal death count, only strictly higher remaining hp replaces the record;
                // writing the death count again keeps the pair in step.
                recode_life[num] = obj.hp[current_player];
                recode_deth[num] = deth_count;
            }

            // 直線距離とクリアタイムはどこかでチェック必要
            if (recode_direct[num] > g_direct)
            {
                // The comparison uses the uncast g_direct, but the stored value is truncated to
                // int. Lower is better, so a stored record can only shrink.
                recode_direct[num] = (int)g_direct;
            }
            // Clear time, like distance, keeps the minimum. A stored value that is already at or
            // below every possible time is never replaced.
            if (recode_time[num] > clear_time)
            {
                recode_time[num] = clear_time;
            }

            //データセーブ
            Save_datasave();
        }
        
        /// <summary>
        /// stageの途中でメニューを開く処理
        /// </summary>
        void Action_menu_open()
        {
            // 決定要求で開始
            if (trigger[DX.KEY_INPUT_S] == 1 && !map_restart)
            {
                // エリア遷移ではないフェードアウトで
                fade_type = 8;
                // Fires only on the first frame the S key is down (trigger equals 1) and not while
                // map_restart is set. It only starts the fade with a reset counter; no scene is
                // switched here.
                fade_count = 0;
            }
        }

        #region イベントスクリプト系

        /// <summary>
        /// ゲーム内イベント処理全体
        /// </summary>
        void Event_general()
        {
            // プレイ中のブロック実行
            Action_event_play();

            // 的評価行動
            if (event_run)
            {
                // グラフィックウインドウの動作
                picture_move();

                // 残りウエイトがあるか
                if (wait_limit >= 1)
                {
                    // ウェイトが上限をカウントした
                    if (wait_limit <= wait_timer)
                    {
                        // イベントの読み込み始点へ
                        event_read = true;
                        // Worked case: a "wait" of 3 leaves timer 0, and the timer then counts
                        // 0→1→2→3 over three frames. On the fourth frame 3 <= 3 sets event_read
                        // and zeroes wait_limit, so script reading resumes on the following frame
                        // through the else branch.
                        wait_limit = 0;
                    }
                    // The timer is still incremented on the frame the wait ends. The next "wait"
                    // tag sets it back to 0, so the extra count has no effect.
                    wait_timer++;

                    // デバッグ出力
                    C_write("wait" + wait_timer + "/" + wait_limit + "\n");
                }
                else
                {
                    // Scripts and messages advance only when no wait is pending. They run in the
                    // same frame, so a "mes" tag read here has its first character counted by
                    // message_controll immediately.
                    Event_excute();             //イベントスクリプトの動作

                    // メッセージの動作
                    message_controll();
                }
            }
        }
        
        /// <summary>
        /// ゲーム内イベント処理のうちスクリプト解釈
        /// </summary>
        void Event_excute()
        {
            // 読み込み要求があれば
            if (event_read)
            {
                // 対応していないタグを読んだとき
                // 実行動作から外れ、イベント待機へ移る
                bool run = true;

                // 最初に読み込む列番号を取得
                short i = ev_data.line;		//イベント列番号

                // 実行する間
                while (run)
                {
                    // イベントタグを見て分岐
                    C_write("order:" + ev_data.order[i] + "\n");
                    // The loop runs consecutive tags within one frame until a tag clears run: mes,
                    // wait, keywait, stage_end, title, stage_clear or end. Every other tag,
                    // including unknown ones that hit default, falls through to the next tag in
                    // the same frame.
                    switch (ev_data.order[i])
                    {
                        #region メッセージ関連

                        case "mes":
                            // The window is opened only if it is not already up, so consecutive
                            // "mes" tags reuse it, and mes_window_start is raised only on opening.
                            // control_stop set here stays on until an "end" tag clears it.
                            if (!message_reading) message_reading = true;
                            if (!mes_window_pop)
                            {
                                mes_window_pop = true;
                                mes_window_Hide = false;
                                mes_window_start = true;
                            }
                            // メッセージ初期化
                            message_count = 0;
                            // Parameter 0 is the whole message text; message_count starts at 0 so
                            // message_controll reveals it from the first character.
                            message_str = ev_data.param[i, 0];
                            control_stop = true;
                            event_read = false;
                            run = false;
                            C_write("message:" + message_str + "\n");
                            break;

                        // This tag does not stop the loop, so the tag after it is executed in the
                        // same frame.
                        case "mes_dispose":
                            // 選択肢かメッセージを消去できる
                            mes_window_Hide = true;
                            mes_window_pop = false;
                            mes_window_end = true;
                            break;

                        case "wait":
                            // Parsed as Int16. A value of 0 or less never satisfies wait_limit >=
                            // 1 in Event_general, so no countdown starts, and this tag by itself
                            // does not set event_read again.
                            wait_limit = Convert.ToInt16(ev_data.param[i, 0]);
                            wait_timer = 0;
                            run = false;
                            event_read = false;
                            break;

                        // 現仕様では使われない
                        case "keywait":		// キーウエイトへ移動
                            // Reading resumes only when message_wait clears key_wait. message_wait
                            // is reached only through message_controll, which runs only while
                            // message_reading is set.
                            key_wait = true;
                            run = false;
                            event_read = false;
                            break;

                        case "player_draw":
                            // Convert.ToBoolean accepts "True" or "False" in any letter case; any
                            // other text throws FormatException.
                            player_draw = System.Convert.ToBoolean(ev_data.param[i, 0]);
                            break;

                        case "cammera_move":
                            cam_move = true;
                            cam_stx = cam_x;
                            cam_sty = cam_y;
                            cam_enx = Convert.ToInt32(ev_data.param[i, 0]);
                            cam_eny = Convert.ToInt32(ev_data.param[i, 1]);
                            cam_movetime = Convert.ToInt32(ev_data.param[i, 2]);
                            // Per-frame camera velocity is distance divided by frames. For
                            // example, cam_x 0 to 320 over 40 frames gives 8 per frame. The
                            // division is in double, so a time of 0 gives an infinite or NaN
                            // velocity rather than an exception.
                            cam_vx = (double)(cam_enx - cam_stx) / cam_movetime;
                            cam_vy = (double)(cam_eny - cam_sty) / cam_movetime;
                            break;

                        case "recipe_add":
                            // Parameter 0 indexes the recipe flags. The table is rebuilt after
                            // each single addition, so several "recipe_add" tags rebuild it
                            // several times.
                            short r = Convert.ToInt16(ev_data.param[i, 0]);
                            recipe[r] = true;
                            Recipe_table_make();
                            break;
                        #endregion

                        #region 画像系
                        case "picture":
                            // Let "ind" be index of picture array.
                            short ind = Convert.ToInt16(ev_data.param[i, 0]);
                            string name = ev_data.param[i, 1];

                            // Load graphic from library via "ev_data".
                            // It depends on "name", which is a name of 
                            // picture recorded at event script. 
                            pict.handle[ind] =ev_data.picture_handle(name);
                            // Parameters 2 to 5 are x, y, blend value and direction. All are
                            // parsed as Int16, so text outside -32768..32767 throws
                            // OverflowException.
                            pict.x[ind] = Convert.ToInt16(ev_data.param[i, 2]);
                            pict.y[ind] = Convert.ToInt16(ev_data.param[i, 3]);
                            pict.blend_pal[ind] = Convert.ToInt16(ev_data.param[i, 4]);
                            // if "direct" is 0, apply HorizonFlag
                            pict.direct[ind] = Convert.ToInt16(ev_data.param[i, 5]);
                            // exist is raised after every field is filled, so the slot is marked
                            // live only once it is complete.
                            pict.exist[ind] = true;
                            break;

                        case "pict_pal":
                            short p = Convert.ToInt16(ev_data.param[i, 0]);
                            // Only the blend value of slot p changes; the slot's exist flag is not
                            // checked.
                            pict.blend_pal[p] = Convert.ToInt16(ev_data.param[i, 1]);
                            break;

                        case "pict_bright":
                            short b = Convert.ToInt16(ev_data.param[i, 0]);
                            // Parameters 1 to 3 set the red, green and blue brightness of slot b
                            // separately.
                            pict.bright_r[b] = Convert.ToInt16(ev_data.param[i, 1]);
                            pict.bright_g[b] = Convert.ToInt16(ev_data.param[i, 2]);
                            pict.bright_b[b] = Convert.ToInt16(ev_data.param[i, 3]);
                            break;

                        case "pict_move":

                            // Parameters: 0 is the slot, 1 is the movement-function name, 2 and 3
                            // are the end point, and 4 is the frame count.
                            short em = Convert.ToInt16(ev_data.param[i, 0]); 	// 移動対象
                            pict.moving[em] = true;													// 移動中
                            pict.move_count[em] = 0;													// 画素移動カウンタ
                            pict.move_endf[em] = Convert.ToInt16(ev_data.param[i, 4]);				// 移動にかかるフレーム数
                            int move_frames = pict.move_endf[em];
                            pict.move_type[em] = ev_data.param[i, 1];									// 移動関数の名前
                            // t_x is start minus end, so it is the negative of the displacement.
                            // For example, x = 100 moving to 300 gives t_x = -200, and the
                            // velocity and acceleration below carry that sign.
                            double t_x = pict.x[em] - Convert.ToDouble(ev_data.param[i, 2]);	// 参照用x差分 t_x
                            double t_y = pict.y[em] - Convert.ToDouble(ev_data.param[i, 3]);	// 参照用y差分 t_y

                            // These values give a movement that starts at speed 2d/T and slows at
                            // a constant 2d/T² to stop at frame T, so the whole distance d is
                            // covered. For example, d=100 and T=10 give 20 per frame and 2 per
                            // frame². move_frames*move_frames is computed in int.
                            pict.move_ivx[em] = 2.0 * (t_x) / (move_frames);					// 初速度
                            pict.move_ivy[em] = 2.0 * (t_y) / (move_frames);
                            // move_endf is parsed as Int16, so T*T is at most 32767², about
                            // 1.07e9, which stays under the int limit. A T of 0 divides a double
                            // by zero and gives an infinite or NaN value.
                            pict.move_acx[em] = 2.0 * (t_x) / (move_frames * move_frames);   //加速度
                            pict.move_acy[em] = 2.0 * (t_y) / (move_frames * move_frames);

                            // The start point is recorded from the current position; pict.x itself
                            // is not changed by this tag.
                            pict.move_stx[em] = pict.x[em];							// 始点x
                            pict.move_sty[em] = pict.y[em];							// 始点y
                            pict.move_enx[em] = Convert.ToDouble(ev_data.param[i, 2]);		// 終点x
                            pict.move_eny[em] = Convert.ToDouble(ev_data.param[i, 3]);		// 終点y

                            C_write("move to(" + pict.move_enx[em]
                                                            + ", " + pict.move_eny[em] + ")\n");

                            break;

                        case "pict_del":
                            short del = Convert.ToInt16(ev_data.param[i, 0]);
                            // Resets only the one slot named by parameter 0.
                            picture_reset(del);
                            break;

                        case "pict_clear":
                            // Clears slots 0 up to object_max - 1, so object_max is the bound used
                            // for the picture slots here.
                            for (short j = 0; j < object_max; ++j)
                            {
                                picture_reset(j);
                            }
                            break;
                        #endregion
                            
                        #region シーン系

                        case "warp_stage":
                            // 現在のスクリプトを終わらせ、ステージスクリプトへ飛ぶ
                            stage_id = Convert.ToInt32(ev_data.param[i,0]); 	// ステージ
                            stage_room = Convert.ToInt32(ev_data.param[i, 1]); 	// シーン
                            point_num = Convert.ToInt32(ev_data.param[i, 2]); 	// ポイント
                            next_stage = true;

                            break;

                        case "stage_end":

                            // Ends script reading and running in one step. control_stop stays set,
                            // unlike the "end" tag, which clears it.
                            scene_change = true;			// シーン切替フラグ
                            control_stop = true;
                            // クリアフェードアウト開始
                            fade_type = 4;
                            event_read = false;
                            event_run = false;
                            run = false;

                            break;

                        case "title":

                            // Same shutdown as stage_end, plus back_to_title, so both flags are up
                            // when the fade finishes.
                            scene_change = true;
                            back_to_title = true;			// タイトルへ戻る
                            control_stop = true;
                            fade_type = 4;
                            event_read = false;
                            event_run = false;
                            run = false;

                            break;

                        case "stage_clear":

                            // The result display is reset to brightness 0 and a zero frame count
                            // before the clear is recorded.
                            result_draw = true;
                            control_stop = true;
                            result_pal = 0;						// 明度初期化
                            result_flame_cnt = 0;			// リザルト画面で止まる時間初期化

                            // Clear_timer runs before the recorder, which reads clear_time and
                            // then saves. In arcade play the recorder returns early, so the result
                            // screen still appears but no record is written.
                            Clear_timer();					// クリアタイム
                            Action_clear_recoder();		// 記録を記入

                            event_read = false;
                            event_run = false;
                            run = false;

                            break;

                        #endregion

                        #region 行動系

                        case "dead_line_set":

                            dead_line_exist = true;
                            // Parameter 0 is the speed and parameter 1 is the starting x, both
                            // parsed as double.
                            dead_line_speed = System.Convert.ToDouble(ev_data.param[i, 0]);
                            dead_line_x = System.Convert.ToDouble(ev_data.param[i, 1]);
                            break;

                        case "dead_line_delete":
                            dead_line_exist = false;
                            break;

                        #endregion

                        #region サウンド系

                        case "playsound":
                            // C# switch sections share one scope, so the num declared here is the
                            // same variable that "stopsound" assigns without declaring it again.
                            short num = Convert.ToInt16(ev_data.param[i, 0]);
                            bool from_top = Convert.ToBoolean(ev_data.param[i, 1]);
                            Action_sound_player(num, from_top);
                            break;

                        case "stopsound":
                            num = Convert.ToInt16(ev_data.param[i, 0]);
                            // Parameter 0 indexes bgm_data.handle directly; no range check is made
                            // before the stop call.
                            DX.StopSoundMem(bgm_data.handle[num]);
                            break;

                        case "play_position":
                            // Parameter 0 is the playback position handed to DxLib, and parameter
                            // 1 picks the track handle in bgm_data.
                            int position = Convert.ToInt32(ev_data.param[i, 0]);
                            int track = Convert.ToInt32(ev_data.param[i, 1]);
                            DX.SetCurrentPositionSoundMem(position, bgm_data.handle[track]);
                            break;

                        #endregion

                        #region 制御系(インスタンス更新)

                        // ev_wait(id:Byte, direct:Byte, wait:Int32(フレーム), wait_flag:Boolean)
                        case "ev_wait":
                            // Parameter 0 is an event-side id that event_spone_id maps to an
                            // object slot. Only parameters 0 and 1 are read, even though the tag
                            // takes more.
                            short ev_w = Convert.ToInt16(ev_data.param[i, 0]); //イベント用IDをelemに記録
                            short id_w = event_spone_id[ev_w];
                            obj.order_name[id_w] = "wait";
                            obj.direct[id_w] = Convert.ToInt32(ev_data.param[i, 1]);
                            obj.event_order[id_w] = true;
                            break;

                            // ev_walk(id:Byte, direct:Byte, interval:Int32, auto_move:Boolean)
                        case "ev_walk":
                            // Reads parameters 0 to 2 only. The walk interval goes into
                            // rutain_wait, and its counter and mode restart from 0 so the routine
                            // begins fresh.
                            short ev_w2 = Convert.ToInt16(ev_data.param[i, 0]); //イベント用IDをelemに記録
                            short id_w2 = event_spone_id[ev_w2];
                            obj.order_name[id_w2] = "walk";
                            obj.direct[id_w2] = Convert.ToInt32(ev_data.param[i, 1]);
                            obj.rutain_wait[id_w2] = Convert.ToInt32(ev_data.param[i, 2]);
                            obj.rutain_count[id_w2] = 0;
                            obj.walking[id_w2] = true;
                            obj.moving[id_w2] = true;
                            obj.event_order[id_w2] = true;
                            obj.mode[id_w2] = 0;
                            break;

                            // ev_erase(id:Byte)
                        case "ev_erase":
                            // The event-side id is mapped to an object slot the same way as in
                            // ev_wait before that object is disposed.
                            short ev_e = Convert.ToInt16(ev_data.param[i, 0]); //イベント用IDをelemに記録
                            short id_e = event_spone_id[ev_e];

                            Action_object_dispose(id_e);
                            C_write("けし");
                            break;

                        #endregion

                        // 条件分岐if,条件 (op, id, int枚)(op, id, str枚)(op, int, int枚)(op, str, id)
                        // (op, str, int)(op, str, Byte)(op, str, boolean)(op, Byte, int)(op, int, Byte)
                        case "if":

                            // 分岐
                            int count = ev_data.param[i, 0].Length;
                            // Removes the first and last characters, such as the brackets around
                            // the condition. For example, "(player_id==3)" becomes "player_id==3".
                            // Text shorter than two characters throws ArgumentOutOfRangeException.
                            string ope = ev_data.param[i, 0].Substring(1, count - 2);
                            string[] order = Event_operand_separate(ope);
                            // order holds strings, so the string overload is chosen and the test
                            // is exact text equality: "3" and "03" are unequal. block_run is read
                            // by the next "{" tag.
                            block_run = Event_operand_culcurate(order[0], order[1]);
                            break;

                        // {
                        case "{":
                            // When the condition held, the flag is consumed and the body's tags
                            // run next. Its closing "}" then matches no case and is passed over by
                            // default.
                            if (block_run)
                            {
                                block_run = false;
                                break;
                            }
                            else
                            {
                                // When the condition failed, the scan looks ahead for the matching
                                // "}", counting nested "{". Trace: "{" at i, "{" at i+2, "}" at
                                // i+4 and "}" at i+5 give depth 1 then 0, so i += 5, and the
                                // loop's i++ lands after the block. If "end" comes first, i is not
                                // moved and the body runs.
                                short stack_depth = 0;
                                for(int j = 1;j < 65535; ++j)
                                {
                                    
                                    if( ev_data.order[i+j] == "end")
                                    {
                                        break;
                                    }
                                    if( ev_data.order[i+j] == "{")
                                    {
                                        stack_depth++;
                                    }
                                    if( ev_data.order[i+j] == "}")
                                    {
                                        if(stack_depth == 0)
                                        {
                                            i +=(short) j;
                                            break;
                                        }
                                        stack_depth--;
                                    }
                                }
                                break;
                            }

                        #region Debug機能

                        // 動作確認で利用する、debug機能
                        case "debug":
                            break;

                        case "check_reset":
                            // check_point can be tested by "if" conditions through
                            // Event_value_replace, so these debug tags steer script branches.
                            check_point = 0;
                            break;

                        case "check_end":
                            check_point = 2;
                            break;
                        case "call_ending":
                            // Only raises ending_excute; reading continues with the next tag in
                            // the same frame.
                            ending_excute = true;
                            break;

                        #endregion

                        case "end":
                            // 動作を終了
                            event_read = false;
                            event_run = false;
                            // Returns control to the player and wipes every picture slot.
                            // ev_data.line is still stored after the loop, pointing past the "end"
                            // tag.
                            control_stop = false;
                            run = false;

                            // 画像デバッグ
                            for (short j = 0; j < object_max; ++j)
                            {
                                picture_reset(j);
                            }
                            break;

                        default:
                            break;
                    }
                    // i advances after every tag, including those that stop the loop. The saved
                    // line therefore resumes at the tag after a "mes" or "wait", not at that tag
                    // again.
                    i++;
                }	// ループ終わり

                //イベント列位置を記録する
                ev_data.line = i;
            }
        }

        /// <summary>
        /// イベントスクリプトの分岐を解析しひな形にして返す
        /// </summary>
        /// <param name="str">分岐スクリプト</param>
        /// <returns></returns>
        string[] Event_operand_separate(string str)
        {
            // strの中身を返す配列
            string[] sepa = new string[2];

            // equalの場所を調べて...
            int eq_pos = str.IndexOf("==");
            // Worked case: "a==b" gives eq_pos 1 and len 4 - 1 - 2 = 1, so the parts are "a" and
            // "b". Spaces are kept, so "a == b" yields "a " and " b", which match no variable
            // name. Without "==" IndexOf returns -1 and the Substring below throws.
            int len = str.Length - eq_pos - 2;
            sepa[0] = str.Substring(0, eq_pos);
            sepa[1] = str.Substring(eq_pos + 2, len);

            for (int i = 0; i < 2; ++i)
            {
                // Both sides are passed through replacement, so a variable name may stand on
                // either side of "==".
                sepa[i] = Event_value_replace(sepa[i]);
            }
            return sepa;
        }

        // 既存enumを置き換えする
        string Event_value_replace(string value)
        {
            // なにもなければ、与えられた文字列のまま
            string rein = value;

            // Only these three exact, case-sensitive names are swapped for their current value as
            // a decimal string; any other text is compared literally.
            switch (value)
            {
                case "player_id":
                    rein = "" + player_id;
                    break;
                case "deth_count":
                    rein = "" + deth_count;
                    break;
                case "check_point":
                    rein = "" + check_point;
                    break;
                default:
                    break;
            }
            return rein;
        }

        bool Event_operand_culcurate(int a, int b)
        {
            bool deter = false;
            if (a == b)
            {
                deter = true;
            }
            return deter;
        }

        bool Event_operand_culcurate(string a, string b)
        {
            bool deter = false;
            // Uses string equality, which compares ordinally; equal contents give true and null
            // equals only null.
            if (a == b)
            {
                deter = true;
            }
            return deter;
        }

        // メッセージ表示判定
        void message_controll()
        {
            // メッセージ読み込み中のみ動作
            if (message_reading)
            {
                // Reveals one more character each frame. Z on its first frame, or C by hitkey,
                // jumps to the full length. message_count counts characters of the raw string, so
                // any escape sequences count too.
                if (message_count < message_str.Length)	//最後まで表示していなければ
                {
                    message_count++;						// メッセージ表示を延長
                    if (trigger[DX.KEY_INPUT_Z] == 1 || hitkey[DX.KEY_INPUT_C] == 1)			// 決定キーが押されたら
                    {
                        message_count = message_str.Length;	// メッセージ表示数が最大値になる
                    }
                }
                else
                {
                    // key_wait is set only on a frame after the text is complete, so the press
                    // that finished the reveal cannot also resume the script that frame.
                    message_count = message_str.Length;
                    key_wait = true;							// キー入力待機をON
                }

                // 決定キー待機なら
                if (key_wait)
                {
                    message_wait();		// コントローラ入力を受付
                }
            }
        }

        // キー待機動作
        void message_wait()
        {
            // Event_excute runs before message_controll in Event_general, so event_read set here
            // is acted on in the next frame.
            if (trigger[DX.KEY_INPUT_Z] == 1 || hitkey[DX.KEY_INPUT_C] == 1)
            {
                key_wait = false;					// キー入力待機を解除
                event_read = true;					// 動作から抜け出して、イベント再開
                Action_se_player("select_3.wav");
            }
        }

        #endregion


        #region メニュー周り

        /// <summary>
        /// メニュー画面へ入る初期化動作
        /// </summary>
        void Menu_initialized()
        {
            // Starts at the first option and the stage-selection view (menu_scene 0); initialize
            // marks that the menu has been set up.
            menu_selector = 0;
            menu_scene = 0;

            fade_type = 7;              // フェードイン実行
            fade_count = 0;
            initialize = true;
        }

        void Menu_loop()
        {
            // フェードアウト完了
            if( fade_type == 6 && fade_end)
            {
                // After fade 6 completes, the scene returns to action and a new fade is started;
                // controls stay locked until fade_type reaches 0 again.
                scene = Scene_action;                      // シーン切替
                fade_type = 7;                  // フェードイン実行
            }


            // 描画
            Menu_draw();

            // フェードが完了したら、コントローラ受付
            if (fade_type == 0)
            {
                // コントロール操作
                Menu_control();
            }
        }

    // GardenメソッドのMenu_draw
        void Menu_draw()
        {
            // 背景
            DX.DrawGraph(0, 0, system.menu[0], 0);

            int x, y;
            string name;

            // ステージ選択画面の場合
            if(menu_scene == 0)
            {
                x = 52;
                y = 48;
                name = st_data.area_explain[area_cursor];

                Draw_string(name, x, y, name.Length);
            }

            // 特定ステージ表示の場合
            if(menu_scene == 1)
            {
                x = 52;
                y = 48;
                name = st_data.stage_explain[stage_id];

                Draw_string(name, x, y, name.Length);
            }

            // エリア図形の表示
            x = 480;
            y = 360;
            if (!area_ura)
            {
                // Icons for the normal side are indexed by area_cursor directly.
                DX.DrawRotaGraph(x, y, 1.0, 0.0, system.stage_icon[area_cursor], 1);
            }
            else
            {
                // The other side reads the icon table in reverse: area_cursor 6 gives icon 3.
                DX.DrawRotaGraph(x, y, 1.0, 0.0, system.stage_icon[9 - area_cursor], 1);
            }

            x = 96;
            y = 384;
            // The backslash is escaped, so Draw_string receives the two characters backslash and
            // n, not a newline character.
            name = "つづける\\nやめる";

            Draw_string(name, x, y, name.Length);

            x = 72;
            // The arrow's y moves one Fontsize per option: selector 1 gives 384 + Fontsize, beside
            // the second line.
            y = 384 + menu_selector * Fontsize;
            name = "→";
            Draw_string(name, x, y, name.Length);


            // The blend mode is set to full alpha before the character picture is drawn, so
            // earlier blend settings do not affect it.
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 0xff);
            DX.DrawRotaGraph(520, 300, 1.0, 0.0, system.menu_graafic[player_id], 1);
        }

        /// <summary>
        /// メニューのコントロール
        /// </summary>
        void Menu_control()
        {
            // とうふく
            if (trigger[DX.KEY_INPUT_X] == 1)
            {
                // 元の画面へ
                fade_type = 8;
                // Cancel starts the same fade as choosing continue, so both return the same way.
                fade_count = 0;

                Action_se_player("cansel_1.wav");
            }

            // けってい
            if (trigger[DX.KEY_INPUT_Z] == 1)
            {
                // Option 0 resumes through a fade. Option 1 switches the scene at once with no
                // fade and clears initialize so the next scene runs its set-up.
                switch (menu_selector)
                {
                    case 0:
                        // つづける
                        fade_type = 8;
                        fade_count = 0;
                        break;

                    case 1:
                        // やめる
                        scene = Scene_stage;						// タイトルへ
                        // In arcade play, quitting goes to the title instead.
                        if (arcade_play) scene = Scene_title;
                        initialize = false;		// 初期化状態をリファレンス
                        break;
                }
                // The decide sound plays for either option, and also for any other selector value.
                Action_se_player("decide.wav");		// 決定音
            }

            // じょうげ
            if (hitkey[DX.KEY_INPUT_UP] == 1 || hitkey[DX.KEY_INPUT_DOWN] == 1)
            {
                // Up and down go through the same call over two entries.
                menu_selector = choose(menu_selector, 2);
            }
        }

        #endregion

        #region エンドロール

        /// <summary>
        /// The set-up runs once, guarded by ending_ini, which is cleared again when the roll ends.
        /// </summary>
        void Endroll()
        {
            // 初期化
            if (!ending_ini) Endroll_initialize();

            // フェードアウト完了したら、ゲームへ戻る
            if (fade_type == 3 && fade_end)
            {
                // When fade 3 finishes, the flags are cleared, stage_nest returns to 0 and the
                // title scene follows; nothing is drawn that frame.
                initialize = false;
                fade_end = false;
                ending_ini = false;
                stage_nest = 0;
                scene = Scene_title;
            }
            else
            {
                // 描画
                Endroll_draw();

                // Input is accepted only after any fade finishes.
                if (fade_type != 0) return;
                // Control
                Endroll_control();
            }
        }

        /// <summary>
        /// エンドロールを開始する
        /// </summary>
        void Endroll_initialize()
        {
            string stars = "";
            int recordcount = 0;
            Value_sum = 0;
            endroll_head = 0;
            ending_result = false;

            // Scans stage indexes 0 to 58. Only stages with stage_recode set are listed, packed
            // densely by recordcount. Each gets three marks: cleared, distance at or under target,
            // and resources at or over target. For example, cleared, distance 120 against 100 and
            // resources 30 against 25 give "★☆★" and add 2 to Value_sum.
            for (int i = 0; i < 59; ++i)
            {
                if (st_data.stage_recode[i])
                {
                    endstage_name[recordcount] = st_data.stage_name[i];

                    stars = "";
                    // 評価を保存
                    if (stage_clear[i])
                    {
                        stars += "★";
                        Value_sum++;
                    }
                    else
                    {
                        stars += "☆";
                    }
                    if (recode_direct[i] <= st_data.stage_recdir[i])
                    {
                        stars += "★";
                        Value_sum++;
                    }
                    else
                    {
                        stars += "☆";
                    }
                    if (recode_resource[i] >= st_data.stage_recres[i])
                    {
                        stars += "★";
                        Value_sum++;
                    }
                    else
                    {
                        stars += "☆";
                    }

                    endstage_value[recordcount] = stars;
                    recordcount++;
                }
            }

            // A fade starts with its counter reset, and ending_ini prevents this set-up from
            // running again.
            fade_type = 5;
            fade_count = 0;
            ending_ini = true;

        }
        void Endroll_draw()
        {
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_NOBLEND, 0xff);
            // Blending is turned off and an 800×600 black box is drawn to clear the screen under
            // the card.
            DX.DrawBox(0, 0, 800, 600, DX.GetColor(0, 0, 0), 1);

            // エンドロールの背景
            if (Value_sum >= 144)
            {
                DX.DrawGraph(0, 0, system.endcard_true, 1);
            }
            else
            {
                DX.DrawGraph(0, 0, system.endcard, 1);
            }

            // エンドロール表示
            string rolling = "";
            if (ending_result)
            {
                // The summary line compares Value_sum against 144 and adds the extra text only at
                // or above it.
                rolling = "集めた★" + Value_sum + "/" + 144;
                if (Value_sum >= 144) rolling += "　パーフェクト！";
                rolling += "\\n Thank you for playing!";
                Draw_string(rolling, 96, window_y - scroll_counter, rolling.Length);
            }
            else
            {
                // Draws up to seven entries starting at endroll_head and stops at index 48.
                // Entries are spaced window_y / 6 apart; if window_y were 480, that would be 80
                // px.
                for (int i = 0; i < 7; ++i)
                {
                    int j = endroll_head + i;
                    if (j >= 48)
                    {
                        break;
                    }

                    rolling = "" + (j + 1) + ". " + endstage_name[endroll_head + i]
                                    + "\\nひょうか：" + endstage_value[endroll_head + i];

                    Draw_string(rolling, 32, window_y - scroll_counter + i * window_y / 6, rolling.Length);
                }
            }
        }

        void Endroll_control()
        {
            // リザルトは特別に長く
            if (scroll_counter >= 320 && ending_result)
            {
                // Zキー入力後にゲーム画面へ
                if (hitkey[DX.KEY_INPUT_Z] == 1)
                {
                    // The fade is started only from a still screen, so holding Z cannot restart a
                    // fade already running. It needs scroll_counter at 320 or more in the result
                    // phase.
                    if( fade_type == 0) fade_type = 9;
                }
            }
            else
            {

                // スクロールが途中でもCキーを押せば、スクロールを早める
                if (hitkey[DX.KEY_INPUT_C] == 1)
                {
                    // C scrolls 6 per frame. Otherwise the list scrolls 1 per frame and the result
                    // text 2.
                    scroll_counter += 3 * 2;
                }
                else
                {
                    scroll_counter++;
                    if (ending_result) scroll_counter++;
                }

                // The result phase begins once, when endroll_head reaches 48, and scroll_counter
                // restarts from 0 for it.
                if (endroll_head >= 48)
                {
                    if (!ending_result)
                    {
                        scroll_counter = 0;
                        ending_result = true;
                    }
                }
                else
                {
                    // 総行数以下ならば、次の行から読み取る
                    if (scroll_counter >= window_y + 64)
                    {
                        // Subtracting exactly one entry's spacing while advancing the head shifts
                        // the list by one entry with no visible jump. If window_y were 480, the
                        // threshold 544 would drop to 464.
                        scroll_counter -= window_y / 6;
                        endroll_head++;
                    }
                }
            }
        }

        #endregion

        #region ゲーム基本動作

        /// <summary>
        /// ステージスタート時の初期化動作
        /// </summary>
        public void Stage_initialized()
        {
            // A player_id of 4 is changed to 3 before the player is placed, and the change
            // persists in the field.
            if (player_id == 4) player_id = 3;

            // インスタンスはすべて捨てて再リストを作る
            Action_object_dispose(0);
            Action_player_set(player_id, 320.0, 240.0);
            next_scene = Scene_action;	// ゲーム画面へ
            cam_y = 0;
            cam_x = 0;
            // Position, state and move count are set again after placement, so the player starts
            // at 320, 240 in a fresh state.
            obj.x[current_player] = 320.0;
            obj.y[current_player] = 240.0;
            obj.stat[current_player] = 0;		// プレイヤーの状態遷移を再出発用へ
            obj.move_count[current_player] = 0;


            // 初めてアクセスするエリアならば、ポップ演出をする
            if(stage_nest == 1 && unlocked_stage && stage_clear[stage_cursor + stage_ini[area_cursor]])
            {
                // フルアンロックなら次エリアへ
                if(stage_cursor == stage_number[area_cursor] - 1)
                {
                    // On the last stage of a cleared area, the cursor moves to the next area's
                    // first stage and playable is recounted, with no pop-up.
                    area_cursor++;
                    area = area_name[area_cursor];
                    stage_cursor = 0;
                    playable = Stage_playable_counter();
                    control_stop = false;
                }
                // 途中なら演出
                else
                {
                    // On any other stage, the pop-up plays and controls stay locked until
                    // Stage_pop_animation finishes and adds a stage to playable.
                    stage_popup = true;
                    control_stop = true;
                }
            }
            else
            {
                // Outside the pop-up case the unlock flag is dropped, so a later initialisation
                // will not replay the pop-up.
                unlocked_stage = false;
                control_stop = false;
            }
            // Areaに使うMapと、ステージセレクトに使う背景画像
            bg_id = Stage_bg_converter(area_cursor);

            // クリアイベント包含ステージ
            clear_event = st_data.stage_exist(area, stage_cursor, 2, "clear");

            if (area_ura)
            {
                Action_sound_player((int)AreaMusic.Map_ura, true);
            }
            else
            {
                Action_sound_player((int)AreaMusic.Map, true);
            }


            // プレイヤーのdirectは、このシーン限定で割り込みを入れる
            if (arcade_play)
            {
                // Arcade play resets the facing and walk counter so the selection screen starts
                // from a still pose.
                obj.direct[current_player] = 1;
                stage_walk_count = 0;

            }

            // 初期化時にそろってるエリア数を調べて
            area_num = 1;
            // Counts areas in order while each one's last stage is cleared, or its second-to-last
            // when area_num is already 5. Starting from 1, it stops at the first failure, so it
            // ends between 1 and 6. For example, areas 0 and 1 cleared and area 2 not gives 3.
            for (int i = 0; i < 5; ++i)
            {
                if (area_num == 5)
                {
                    if (stage_clear[stage_ini[i] + stage_number[i] - 2]) area_num++;
                    else break;
                }
                else if (stage_clear[stage_ini[i] + stage_number[i] - 1]) area_num++;
                else break;
            }

            // ゲーム画面へ
            if (fade_type == 3)	// フラッシュ開始
                fade_type = 2;
            // initialize is set last, after fade 3 has been changed to 2.
            initialize = true;
        }


        /// <summary>
        /// ゲーム初期化、ステージ選択に使われるループ
        /// </summary>
        public void Stage_loop()
        {
            // プレイヤーのアニメーション
            Action_chara_animation(0);
            // 描画
            Stage_general_draw();

            // フェードアウト完了したら、ゲームへ戻る
            if (fade_type == 3 && fade_end)
            {
                // When fade 3 finishes, the scene switches to next_scene, which Stage_initialized
                // set to the action scene.
                initialize = false;
                fade_end = false;
                scene = next_scene;	//シーン切替
            }
            else
            {

                // フェードが終わったら
                if (fade_type != 0) return;

                // エフェクト関連の演出
                Action_effect_general();

                // The pop-up runs before the control_stop check, so it advances while input is
                // blocked.
                if (stage_popup)
                {
                    Stage_pop_animation();
                }

                if (control_stop) return;

                // コントロール動作
                if (!arcade_play)
                {
                    // Arcade play uses Stage_player instead of menu controls.
                    Stage_control();
                }
                else
                {
                    Stage_player();
                }
            }
        }

        /// <summary>
        /// step解放演出
        /// </summary>
        void Stage_pop_animation()
        {
            if(stpop_counter == 0)
            {
                // On the first frame an effect appears 160 px right of the player; follow is
                // cleared so it stays where it appeared.
                int anm = Action_effect_appear(0, "boost.png", 0, obj.x[current_player] + 160, obj.y[current_player],
                    0, 0, 1);
                ef.follow[anm] = false;

                Action_se_player("power_up.wav");
            }

            if(stpop_counter == 25)
            {
                Action_se_player("lostelem.wav");
            }

            if( stpop_counter == 40)
            {
                // Runs for 41 calls (counter 0 to 40) and then frees control and adds one playable
                // stage.
                stpop_counter = 0;
                stage_popup = false;
                control_stop = false;
                playable++;
            }
            else stpop_counter++;
        }

        void Stage_general_draw()
        {
            // stage_nest 0 draws the area map and 1 draws the stage row with effects; any other
            // value draws nothing.
            switch (stage_nest)
            {
                case 0:
                    Stage_area_draw();
                    break;

                case 1:
                    Stage_select_draw();
                    for (int i = 0; i < object_max; ++i) Stage_effect_draw(i);
                    break;
            }
        }

        /// <summary>
        /// ステージエリアの描画
        /// </summary>
        void Stage_area_draw()
        {
            // The tables are indexed [column side, row]. The player marker uses area_x and area_y,
            // and the icons reuse the same points.
            int[,] x = { { 320, 130, 180 }, { 0, 500, 460 } };
            int[,] y = { { 380, 320, 180 }, { 400, 320, 180 } };

            int ax = x[area_x, area_y];
            int ay = y[area_x, area_y];
            int direct = -1;
            double walk_delta = stage_walk_count * 5.0 * 32.0 / 60.0;
            if( stage_walk_count >= 60) walk_delta = 0.0;

            int graph = obj.g_id[current_player];
            divide_graf = obj.handle[current_player];
            
            // エリアの描画
            // スクリーン開始座標はの位置は、窓枠上部に置く
            if (!area_ura)
            {
                DX.DrawRotaGraph(320, 240, 1.0, 0.0, system.stage_map, 1);
            }
            else
            {
                DX.DrawRotaGraph(320, 240, 1.0, 0.0, system.stage_map_ura, 1);
            }

            // エリアアイコンの描画（未到達のエリアは暗く）
            if (!area_ura)
            {
                for (int i = 1; i < 6; ++i)
                {
                    // Trace: i = 1 to 5 give cells [0,0], [1,1], [0,1], [1,2], [0,2], that is
                    // (320,380), (500,320), (130,320), (460,180), (180,180). Icon i is bright when
                    // area_num is at least i.
                    int ix = x[(i - 1) % 2, i / 2];
                    int iy = y[(i - 1) % 2, i / 2];
                    if (area_num >= i) DX.SetDrawBright(255, 255, 255);
                    else DX.SetDrawBright(128, 128, 128);
                    DX.DrawRotaGraph(ix, iy, 1.0, 0.0, system.stage_icon[i - 1], 1, direct);
                }
            }
            else
            {
                for (int i = 0; i < 5; ++i)
                {
                    // Trace: i = 0 to 4 give cells [0,2], [1,2], [0,1], [1,1], [0,0], with icons 4
                    // down to 0. With area_num at most 6 as counted in Stage_initialized, only i =
                    // 0 can be drawn bright.
                    int ix = x[i % 2, (5 - i) / 2];
                    int iy = y[i % 2, (5 - i) / 2];
                    if (area_num >= i + 6) DX.SetDrawBright(255, 255, 255);
                    else DX.SetDrawBright(128, 128, 128);
                    DX.DrawRotaGraph(ix, iy, 1.0, 0.0, system.stage_icon[4 - i], 1, direct);
                }
            }
            // Brightness is restored so the player and text below are not dimmed by the last icon.
            DX.SetDrawBright(255, 255, 255);

            // プレイヤーの簡易移動表現
            DX.DrawRotaGraph(ax, ay, 1.0, 0.0, pl_data.handle[graph, divide_graf], 1, direct);
             // キャラクターによる絶映像、効果画像による重複描画
            DX.DrawRotaGraph(ax + obj.fase_x[current_player] * -direct, ay + obj.fase_y[current_player], 1.0, 0.0,
                pl_data.fase_handle[graph, obj.f_handle[current_player]], 1, direct);

            // ステージ取得数表示
            int xx,yy;
            string sname;
            for (int i = 0; i < 8; ++i)
            {
                // Draws eight tiles 32 px apart from x 16: piece 0 at the left end, piece 2 at the
                // right end and piece 1 between.
                int j = 1;
                if (i == 0) j = 0;
                if (i == 7) j = 2;

                xx = 16 + i * 32;
                yy = 16;
                DX.DrawRotaGraph(xx, yy, 1.0, 0.0, system.mat_window[j], 1, 0);
            }

            // エリア名
            sname = area_name[area_cursor];
            xx = 16;
            yy = 0;
            Draw_string(sname, xx, yy, sname.Length);

            xx = 8;
            yy = 448;
            // The hint appears when area_num is over 4 on the normal side, and always on the other
            // side.
            if (area_num > 4 && !area_ura)
            {
                sname = "ボタン４（クラフト）：裏へ";
                Draw_string(sname, xx, yy, sname.Length);
            }
            if (area_ura)
            {
                sname = "ボタン４（クラフト）：表へ";
                Draw_string(sname, xx, yy, sname.Length);
            }
        }

        /// <summary>
        /// ステージセレクトの描画
        /// </summary>
        void Stage_select_draw()
        {
            // 背景(中心揃え)
            DX.DrawRotaGraph(320, 240, 1.0, 0.0, graf_data.background[bg_id], 1);

            // 黒窓
            DX.DrawBox(0, 0, window_x, 64, DX.GetColor(0, 0, 0), 1);

            // ステージサークル描画(playable個数描画)
            // 0にあるなら、黒窓を超える
            int num, x, x2, y, direct;
            double walk_delta = stage_walk_count * 5.0 * 32.0 / 60.0;
            // walk_delta is stage_walk_count × 160 / 60 px, reaching one stage spacing (160) at
            // 60; from 60 onward it is 0. Count 30 gives 80 px.
            if( stage_walk_count >= 60) walk_delta = 0.0;

            int graph = obj.g_id[current_player];
            divide_graf = obj.handle[current_player];

            // Draws playable*5 + 1 circles, with every fifth one a stage. For example, playable 2
            // gives 11 circles with stages at i = 0, 5 and 10.
            for (int i = 0; i < playable * 5 + 1; ++i)
            {
                // Subtracting the cursor's spacing keeps the current stage at x 320. The walk
                // offset moves only the circles; x2 leaves it out, so the player stays still while
                // the row slides.
                x = 320 + i * 32 - stage_cursor * 5 * 32 - (int)walk_delta;
                x2 = 320 + i * 32 - stage_cursor * 5 * 32;
                y = 240;
                direct = obj.direct[current_player];

                // 移動スピードの補正で動的に移動
                // プレイヤーの移動座標は、目的地の値と5相対値
                if (i % 5 == 0)
                {
                    num = i / 5 + stage_ini[area_cursor];

                    // Stages without stage_recode get circle 10. Recorded stages get circle 2 when
                    // cleared and circle 1 when not.
                    if (st_data.stage_recode[num])
                    {
                        // その面をクリアしているか
                        if (stage_clear[num])
                        {
                            DX.DrawRotaGraph(x, y, 1.0, 0.0, system.stage_circle[2], 1);
                        }
                        else
                        {
                            DX.DrawRotaGraph(x, y, 1.0, 0.0, system.stage_circle[1], 1);
                        }
                    }
                    else
                    {
                        DX.DrawRotaGraph(x, y, 1.0, 0.0, system.stage_circle[10], 1);
                    }

                    // The player is drawn 64 px above the circle whose offset in the area equals
                    // stage_cursor, which is always at x2 = 320.
                    if (num - stage_ini[area_cursor] == stage_cursor)
                    {
                        DX.DrawRotaGraph(x2, y - 64, 1.0, 0.0, pl_data.handle[graph, divide_graf], 1, direct);
                        // キャラクター趣向による絶対描画
                        DX.DrawRotaGraph(x2 + obj.fase_x[current_player] * -direct, y - 64 + obj.fase_y[current_player], 1.0, 0.0,
                                pl_data.fase_handle[graph, obj.f_handle[current_player]], 1, direct);
                    }
                }
                else
                {
                    DX.DrawRotaGraph(x, y, 1.0, 0.0, system.stage_circle[3], 1);
                }
            }

            // 黒窓内文字描画
            string moji;

            num = stage_cursor + stage_ini[area_cursor];
            // A stored number name is used when present; otherwise the text "stage" plus the raw
            // cursor value is used. The escaped "\\c[1]" is passed to Draw_string as literal
            // characters.
            if (st_data.stage_numname[num] != null)
            {
                moji = "\\c[1]" + st_data.stage_numname[num] + " " + st_data.stage_name[num];
            }
            else
            {
                moji = "\\c[1]stage " + stage_cursor + " " + st_data.stage_name[num];
            }
            Draw_string(moji, 64, 8, moji.Length);

            // みんなの記録
            if (st_data.stage_recode[num])
            {
                int xx = 384;
                int yy = 64;
                DX.DrawRotaGraph(xx + 118, yy + 56, 1.0, 0.0, system.recode_window, 1, 0);
                for (int i = 0; i < 4; ++i)
                {
                    switch (i)
                    {
                        case 0:
                            moji = "　レコード";
                            break;
                        case 1:
                            moji = "きょり：" + recode_direct[num];
                            break;
                        case 2:
                            moji = "しげん：" + recode_resource[num];
                            break;
                        case 3:
                            // Stars follow the same three tests as the end roll, so both screens
                            // agree on each stage's rating.
                            moji = "ひょうか：";
                            if (stage_clear[num]) moji += "★";
                            else moji += "☆";
                            if (recode_direct[num] <= st_data.stage_recdir[num]) moji += "★";
                            else moji += "☆";
                            if (recode_resource[num] >= st_data.stage_recres[num]) moji += "★";
                            else moji += "☆";
                            break;
                    }
                    Draw_string(moji, xx, yy + Fontsize * i, moji.Length);
                }
            }

            // The replay hint needs both a clear event on this stage and a cleared record.
            if (clear_event && stage_clear[stage_cursor + stage_ini[area_cursor]])
            {
                // まったく同じ描画を繰り返していることに注意
                int xx = 0;
                int yy = 320;
                moji = "回想：ボタン５（メニュー）";
                Draw_string(moji, xx, yy, moji.Length);
            }
        }

        void Stage_effect_draw(int num)
        {
            // exist が立っていなければ、表示しない
            if (!ef.exist[num]) return;

            // 読み込みが -1 だったら、止める
            int ef_anim = ef.anima_id[num];
            // An animation id of -1 means nothing is drawn; the effect id is read only after this
            // check.
            if (ef_anim == -1) return;
            int ef_id = ef.id[num];

            // エフェクトの初期化
            int xx = 0;
            int yy = 0;
            int direct = 0;

            // 座標の補正は左上から。effect_appareで記した通り。
            xx = (int)ef.x[num];
            yy = (int)ef.y[num];
            // 矢印方向表示有りならば従う
            if (ef.direct[num] == -1) direct = 0;
            // A direction of -1, 0 or any other value leaves the flip at 0; only 1 flips the
            // image.
            if (ef.direct[num] == 1) direct = 1;

            // エフェクトに合わせたブレンドモード
            if (ef.blender[num] == 0)
            {
                // ブレンダー０なら、通常アルファブレンド
                DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, ef.blend_pal[num]);
            }
            else
            {
                // A non-zero blender value is passed to DxLib as the blend mode itself, with the
                // effect's own blend parameter.
                DX.SetDrawBlendMode(ef.blender[num], ef.blend_pal[num]);
            }

            // エフェクトの描画
            DX.DrawRotaGraph(xx, yy, 1.0, 0.0, ef_data.effect[ef_id, ef_anim], 1, direct);
        }

        /// <summary>
        /// ステージ選択画面でのコントロール
        /// </summary>
        public void Stage_control()
        {
            // Dispatches on the same stage_nest values as Stage_general_draw, so drawing and input
            // always refer to the same view.
            switch (stage_nest)
            {
                case 0:
                    Stage_area_control();
                    break;

                case 1:
                    // 状態がステージ中
                    Stage_select_control();
                    break;
            }
        }
        #endregion
    }
}
