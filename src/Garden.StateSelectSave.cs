/*
 * Runs the area-select, stage-select and character-select screens, and holds the Garden state
 * fields, input polling, text drawing, timers and save/config file handling that they share. Each
 * frame keyinput turns raw keyboard and pad state into hitkey and one-frame trigger edges. The
 * control methods read trigger to move cursors, set next_scene and fade_type, and play sound
 * effects. Charasel_loop only reads input while fade_type is 0, and it switches scene to
 * next_scene once the fade reports fade_end. Progress is written as comma-separated text to a
 * temporary file, AES-encrypted into save.sav, and read back by the reverse path.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using DxLibDLL;
//メインシーケンス
namespace Gardener
{
    internal partial class Garden
    {
        /// <summary>
        /// Action states of an object, stored as short values in obj.stat; Stage_player and
        /// Charasel_initialized cast members such as Act_walk and Act_wait into that array, so
        /// reordering members changes the stored numbers.
        /// </summary>
        public enum Act_status : short
        {
            Act_wait  //止まってる
            , Act_walk  //歩く
            , Act_run  //走る
            , Act_sfly  //滑空
            , Act_ffly  //翔ぶ
            , Act_jump  //跳ぶ
            , Act_fall  //降下
            , Act_slide  //滑る
            , Act_dmg   //動作不能
            , Act_ko   //ノックアウト
            , Act_wall   //坂
            , Act_tang   //水中の壁
            , Act_back   //壁蹴り
            , Act_cliff    //吊るされる
            , Act_rail  //レール
            , Act_rup    //バネ・上昇
            , Act_rdown     //バネ・下降
            , Act_swim  //泳ぐ
            , Act_swait  //潜る
            , Act_take  //アイテムを持つ
            , Act_throw  //投げる
            , Act_cwait //溜める
            , Act_crun   //ダッシュ
            , Act_cjump  //ジャンプ中の溜め
            , Act_cfall    //降下中の溜め
            , Act_slip   //滑る
            , Act_atk1   //通常攻撃
            , Act_atk2   //垂直攻撃
            , Act_atk3   //急降下
            , Act_atk4   //字結界
            , Act_atk5   //チャージ攻撃
            , Act_atk6     //ダッシュ攻撃
        }
        /// <summary>
        /// Gimmick kinds backed by int and numbered in declaration order starting from empty = 0,
        /// so inserting a member shifts every later value.
        /// </summary>
        public enum Gimic : int
        {
            empty
            , start     //チェックポイント
            , pointA   //支点
            , pointB    //支点
            , pointC    //支点
            , gatest    //ゲート
            , gateA    //ゲート
            , gateB    //ゲート
            , gateC    //ゲート
            , goal     //ゴール
            , spring    //バネ
            , accel    //加速
            , switch_b  //スイッチ(青)
            , switch_r  //スイッチ(赤)
            , switch_g  //スイッチ(緑)
            , switch_y  //スイッチ(黄)
            , life     //ライフ回復
            , toge     //棘
            , Maxup    //HP最大値増加
            , Maxmp    //MP最大値増加
            , pratform    //ぷらっとふぉーむ
            , car      //車
            , hare     //発射台
            , evcnt    //イベント
        }

        //シーン
        private short scene = Scene_title;
        /// <summary>
        /// Scene to enter once the current fade finishes; the control methods set it together with
        /// fade_type.
        /// </summary>
        private short next_scene = Scene_title;
        private int Player_hp = 1;
        private bool start_up = false;
        private bool initialize = false;
        private bool scene_change = false;
        //キー入力
        private byte[] hitkey = new byte[256];
        /// <summary>
        /// Raw keyboard state from DX.GetHitKeyStateAll, kept apart from hitkey so keyinput can
        /// tell keyboard presses from pad presses.
        /// </summary>
        private byte[] keyboard = new byte[256];
        /// <summary>
        /// Holds 1 only on the frame a key goes from released to pressed; menu controls test this
        /// array so a held key moves a cursor only once.
        /// </summary>
        private byte[] trigger = new byte[256];
        private bool keybord_user = false;
        //データ
        private Systemgrafic_data system = new Systemgrafic_data();
        private objects obj = new objects();
        private material mat = new material();
        private chara_data pl_data = new chara_data();
        private Enemy_data en_data = new Enemy_data();
        private gimic_data gm_data = new gimic_data();
        private material_data mt_data = new material_data();
        private effect ef = new effect();
        private hit hit = new hit();
        private int think_fade = 0;
        private int craft_cursor = 0;
        private bool[] craftable = new bool[256];
        private grafic_data graf_data = new grafic_data();
        private effect_data ef_data = new effect_data();
        private stage_data st_data = new stage_data();
        //ステージ
        private short mask_count = 30;
        private short mask_pal = 255;
        private int stage_width = 0;
        private int stage_height = 0;
        private int point_num = 0;
        private bool new_map = false;
        private short[,,] stage_chip = new short[8, 1024, 1024];
        private short[,] mask_layer = new short[1024, 1024];
        private short[,] cover_layer = new short[1024, 1024];
        private short[,] map_collision = new short[1024, 1024];
        private short[] event_spone_id = new short[256];
        private bool[] enemy_respone = new bool[256];
        private bool[] gimic_spone = new bool[256];
        private bool[] gimic_splimit = new bool[256];
        private int[] enemy_respid = new int[256];
        private int[] gimic_respid = new int[256];
        private bool[] enemy_check = new bool[256];
        private bool[] gimic_check = new bool[256];
        private double start_x = 0d;
        private double start_y = 0d;
        private int stage_id = 1;
        private int stage_room = 4;
        private int bgm_id = -1;
        private int bg_id = 0;
        private bool next_stage = false;
        private bool map_restart = false;
        private bool boss_room = false;
        private bool boss_event = false;
        private int boss_num = 0;
        //リザルト
        private bool result_draw = false;
        private short result_pal = 0;
        private short result_flame_cnt = 0;
        private int deth_count = 0;
        private int resource = 0;
        private bool player_draw = true;
        //タイトル・キーコンフィグ
        private int title_cursor = 0;
        private short title_mode = 0;
        private int title_counter = 0;
        private int keyconfig_cursor = 0;
        private bool config_check = false;
        private bool config_trigger = false;
        private int[] joy_key = new int[5];
        private bool wasd_move = false;
        //ステージ選択
        private bool[] stage_clear = new bool[stage_max];
        /// <summary>
        /// 0 while choosing an area; Stage_area_control raises it to 1 on confirm and
        /// Stage_select_control lowers it on cancel.
        /// </summary>
        private short stage_nest = 0;
        private short stage_cursor = 0;
        private short area_cursor = 0;
        private bool area_ura = false;
        private short area_x = 0;
        private short area_y = 0;
        private bool unlocked_stage = false;
        private short stpop_counter = 0;
        /// <summary>
        /// Area index for each cursor cell, indexed [area_x, area_y] with area_x 0 to 1 and area_y
        /// 0 to 2; the cursor code keeps area_x at 0 whenever area_y is 0, so the -1 cell at [1,0]
        /// is never selected.
        /// </summary>
        private short[,] area_pos = new short[,] { { 0, 2, 4 }, { -1, 1, 3 } };
        /// <summary>
        /// Same grid for ura mode, covering areas 5 to 9 of area_name.
        /// </summary>
        private short[,] area_pos_ura = new short[,] { { 9, 7, 5 }, { -1, 8, 6 } };
        private string[] area_name = new string[] { "Entrance", "SpringPlain", "MagnetField", "VehicleCircuit", "GimicCastle", "Ura_GimicCastle", "Ura_VehicleCircuit", "Ura_MagnetField", "Ura_SpringPlain", "Ura_Entrance", null };
        /// <summary>
        /// Stage count of each area in area_name order; Stage_playable_counter caps the selectable
        /// range at this count minus one.
        /// </summary>
        private int[] stage_number = new int[] { 3, 6, 6, 6, 8, 4, 6, 6, 6, 7 };
        /// <summary>
        /// Offset of each area's first stage in the global stage arrays; adding it to stage_cursor
        /// gives the index into stage_clear and st_data.stage_recode.
        /// </summary>
        private int[] stage_ini = new int[10];
        private string area = "";
        private int playable = 0;
        //記録
        private int[] recode_life = new int[stage_max];
        private int[] recode_deth = new int[stage_max];
        private int[] recode_direct = new int[stage_max];
        private int[] recode_resource = new int[stage_max];
        /// <summary>
        /// Best clear time per stage in milliseconds; Savedata_maker seeds it with 5999999, which
        /// Time_converter turns into 99 minutes 59 seconds.
        /// </summary>
        private int[] recode_time = new int[stage_max];
        private bool[] recipe = new bool[8];
        private int[] recipe_table = new int[8];
        /// <summary>
        /// Character id for each character-select slot; Charasel_control reads entries 0 to 3
        /// through chara_selector.
        /// </summary>
        private short[] chracter_id = new short[] { 0, 1, 2, 3, 5 };
        private bool arcade_play = false;
        private bool arcade_unlocked = false;
        //音
        private Soundeffect_data se_data = new Soundeffect_data();
        private Backgroundmusic_data bgm_data = new Backgroundmusic_data();
        private bool debug = false;
        //プレイヤー
        private int pl_hp = 0;
        private int pl_mp = 0;
        private int player_id = 0;
        private int current_player = 0;
        //フェード
        private bool fade_end = false;
        private short fade_count = 0;
        //イベント
        private Event_data ev_data = new Event_data();
        private picture pict = new picture();
        private bool event_read = false;
        private bool event_run = false;
        private bool block_run = false;
        private bool message_reading = false;
        private string message_str = "";
        private int message_count = 0;
        private int mes_window_id = -1;
        private bool mes_window_start = false;
        private bool mes_window_pop = false;
        private bool mes_window_Hide = false;
        private bool mes_window_end = false;
        private window win = new window();
        private bool key_wait = false;
        private bool control_stop = false;
        private int wait_limit = 0;
        private int wait_timer = 0;
        private bool back_to_title = false;
        private int check_point = 0;
        //エンディング
        private bool ending_excute = false;
        private bool ending_ini = false;
        private bool ending_result = false;
        private string[] endstage_name = new string[50];
        private string[] endstage_value = new string[50];
        private int Value_sum = 0;
        //セーブデータ
        private string En_passward = "<SAVE_ENCRYPTION_PASSWORD>";
        private Database DB = new Database();

        /// <summary>
        /// Shift_JIS encoding used by isZenkaku and isHankaku to tell single-byte characters from
        /// double-byte ones by byte count.
        /// </summary>
        private static System.Text.Encoding sjisEnc = System.Text.Encoding.GetEncoding("Shift_JIS");

        #region STAGE_SELECT
        //エリア選択の操作
        private void Stage_area_control()
        {
            //決定
            if (trigger[DX.KEY_INPUT_Z] == 1)
            {
                // Areas at or beyond the unlocked count area_num cannot be entered, although the
                // cursor can still rest on them.
                if (area_cursor > area_num - 1)
                {
                    Action_se_player("cansel_1.wav");
                    return;
                }
                // stage_nest 1 hands input over to Stage_select_control; the stage cursor restarts
                // at the area's first stage and playable is recomputed for this area.
                stage_nest++;
                area = area_name[area_cursor];
                stage_cursor = 0;
                // clear_event tells whether this stage has an after-clear event, which the S key
                // in Stage_select_control requires.
                clear_event = st_data.stage_exist(area, stage_cursor, 2, "clear");
                playable = Stage_playable_counter();
                bg_id = Stage_bg_converter(area_cursor);
                Action_se_player("decide.wav");
            }
            //表・裏の切り替え
            if (trigger[DX.KEY_INPUT_A] == 1)
            {
                // The ura toggle swaps the BGM between Map and Map_ura and carries the playback
                // position across, so the music continues from the same point instead of
                // restarting.
                int sound_pos;
                // Leaving ura mode is always allowed; it resets the player to id 0 and maps the
                // same grid cell back through area_pos.
                if (area_ura)
                {
                    area_ura = false;
                    player_id = 0;
                    area_cursor = area_pos[area_x, area_y];
                    Action_player_change(0, 0);
                    Action_se_player("cansel_1.wav");
                    sound_pos = DX.GetCurrentPositionSoundMem(bgm_data.handle[(int)AreaMusic.Map_ura]);
                    DX.StopSoundMem(bgm_data.handle[(int)AreaMusic.Map_ura]);
                    bgm_id = (int)AreaMusic.Map;
                    DX.SetCurrentPositionSoundMem(sound_pos, bgm_data.handle[(int)AreaMusic.Map]);
                    DX.PlaySoundMem(bgm_data.handle[(int)AreaMusic.Map], DX.DX_PLAYTYPE_LOOP, 0);
                    return;
                }
                // Entering ura mode needs at least 5 unlocked areas; otherwise only the cancel
                // sound plays.
                if (area_num < 5)
                {
                    Action_se_player("cansel_1.wav");
                    return;
                }
                area_ura = true;
                area_cursor = area_pos_ura[area_x, area_y];
                player_id = 2;
                Action_player_change(2, 0);
                sound_pos = DX.GetCurrentPositionSoundMem(bgm_data.handle[(int)AreaMusic.Map]);
                DX.StopSoundMem(bgm_data.handle[(int)AreaMusic.Map]);
                bgm_id = (int)AreaMusic.Map_ura;
                DX.SetCurrentPositionSoundMem(sound_pos, bgm_data.handle[(int)AreaMusic.Map_ura]);
                DX.PlaySoundMem(bgm_data.handle[(int)AreaMusic.Map_ura], DX.DX_PLAYTYPE_LOOP, 0);
                Action_se_player("decide.wav");
            }
            //タイトルへ戻る
            if (trigger[DX.KEY_INPUT_X] == 1)
            {
                // A fade is started only when none is running, so a fade already in progress keeps
                // its type.
                if (fade_type == 0)
                    fade_type = 4;
                next_scene = Scene_title;
                Action_se_player("cansel_1.wav");
            }
            //左にカーソル
            if (trigger[DX.KEY_INPUT_LEFT] == 1)
            {
                // From the bottom row a horizontal press first steps up to row 1, because row 0
                // has a cell only in column 0; for example, left at [0,0] gives [0,1], which is
                // area 2, and right gives [1,1], which is area 1.
                if (area_y == 0)
                    area_y++;
                if (area_x > 0)
                    area_x--;
                area_cursor = area_pos[area_x, area_y];
                if (area_ura)
                    area_cursor = area_pos_ura[area_x, area_y];
                Action_se_player("select_3.wav");
            }
            //右にカーソル
            if (trigger[DX.KEY_INPUT_RIGHT] == 1)
            {
                if (area_y == 0)
                    area_y++;
                if (area_x < 1)
                    area_x++;
                area_cursor = area_pos[area_x, area_y];
                if (area_ura)
                    area_cursor = area_pos_ura[area_x, area_y];
                Action_se_player("select_3.wav");
            }
            //上にカーソル
            if (trigger[DX.KEY_INPUT_UP] == 1)
            {
                // Up stops at row 2, the top of the grid.
                if (area_y < 2)
                    area_y++;
                area_cursor = area_pos[area_x, area_y];
                if (area_ura)
                    area_cursor = area_pos_ura[area_x, area_y];
                Action_se_player("select_3.wav");
            }
            //下にカーソル
            if (trigger[DX.KEY_INPUT_DOWN] == 1)
            {
                if (area_y > 0)
                    area_y--;
                // Dropping to row 0 forces column 0, the only real cell in that row, so the -1
                // entry is never copied into area_cursor.
                if (area_y == 0)
                    area_x = 0;
                area_cursor = area_pos[area_x, area_y];
                if (area_ura)
                    area_cursor = area_pos_ura[area_x, area_y];
                Action_se_player("select_3.wav");
            }
        }

        //エリアごとの背景を読み込む
        private int Stage_bg_converter(int area_id)
        {
            // Maps an area index from 0 to 9 to its background image and returns the handle from
            // graf_data.background_load; any other index returns 0 and loads nothing.
            int handle = 0;
            switch (area_id)
            {
                case 0:
                    handle = graf_data.background_load("grafics.png");
                    break;
                case 1:
                    handle = graf_data.background_load("grafics.png");
                    break;
                case 2:
                    handle = graf_data.background_load("clowd.png");
                    break;
                case 3:
                    handle = graf_data.background_load("circuit.png");
                    break;
                case 4:
                    handle = graf_data.background_load("grafics_b.png");
                    break;
                case 5:
                    handle = graf_data.background_load("grafics_b.png");
                    break;
                case 6:
                    handle = graf_data.background_load("circuit_b.png");
                    break;
                case 7:
                    handle = graf_data.background_load("clowd_b.png");
                    break;
                case 8:
                    handle = graf_data.background_load("grafics_c.png");
                    break;
                case 9:
                    handle = graf_data.background_load("grafics_b.png");
                    break;
            }
            return handle;
        }

        //ステージ選択の操作
        private void Stage_select_control()
        {
            //左にカーソル
            if (trigger[DX.KEY_INPUT_LEFT] == 1)
            {
                // The cursor wraps between 0 and playable, the last selectable stage found by
                // Stage_playable_counter, and each move refreshes clear_event for the new stage.
                stage_cursor--;
                if (stage_cursor < 0)
                    stage_cursor = (short)playable;
                clear_event = st_data.stage_exist(area, stage_cursor, 2, "clear");
                Action_se_player("select_3.wav");
            }
            //右にカーソル
            if (trigger[DX.KEY_INPUT_RIGHT] == 1)
            {
                stage_cursor++;
                if (stage_cursor > playable)
                    stage_cursor = 0;
                clear_event = st_data.stage_exist(area, stage_cursor, 2, "clear");
                Action_se_player("select_3.wav");
            }
            //決定
            if (trigger[DX.KEY_INPUT_Z] == 1)
            {
                if (fade_type == 0)
                    fade_type = 1;
                // player_id takes the character currently set on the player object.
                player_id = obj.id[current_player];
                stage_id = stage_cursor;
                // Room 1 starts the stage normally; the S branch below uses room 2 instead.
                stage_room = 1;
                unlocked_stage = false;
                // unlocked_stage marks a first play: it is true when the chosen stage, at global
                // index stage_cursor + stage_ini[area_cursor], has not been cleared yet.
                if (!stage_clear[stage_cursor + stage_ini[area_cursor]])
                    unlocked_stage = true;
                next_scene = Scene_action;
                Action_se_player("decide.wav");
            }
            //エリア選択へ戻る
            if (trigger[DX.KEY_INPUT_X] == 1)
            {
                stage_nest--;
                Action_se_player("cansel_1.wav");
            }
            //クリア後のイベント
            if (trigger[DX.KEY_INPUT_S] == 1)
            {
                // Replaying the after-clear event needs both an event for this stage (clear_event)
                // and a recorded clear, and it always leaves unlocked_stage false.
                if (clear_event && stage_clear[stage_cursor + stage_ini[area_cursor]])
                {
                    if (fade_type == 0)
                        fade_type = 1;
                    player_id = obj.id[current_player];
                    stage_id = stage_cursor;
                    stage_room = 2;
                    unlocked_stage = false;
                    next_scene = Scene_action;
                    Action_se_player("decide.wav");
                }
            }
        }

        //遊べるステージ数を数える
        private int Stage_playable_counter()
        {
            // Counts upward from the area's first stage and stops at the first stage that has a
            // record in st_data.stage_recode but is not cleared; stages without a record are
            // passed over. The count is capped at stage_number - 1 and becomes the highest
            // stage_cursor allowed. Example: Entrance has 3 stages, so with nothing blocking the
            // result is 2 and the cursor ranges over 0 to 2.
            int count = 0;
            while (count < stage_number[area_cursor] - 1)
            {
                int stage_num = count + stage_ini[area_cursor];
                //記録があって未クリアのステージで止める
                if (st_data.stage_recode[stage_num] && !stage_clear[stage_num])
                    break;
                count++;
            }
            return count;
        }

        //ステージ間の移動
        private void Stage_player()
        {
            // Frame-timed walk between stages driven by stage_walk_count, which is not reset here:
            // frame 1 starts the walk pose, frame 60 advances stage_cursor and stops, and frame
            // 100 starts the fade into that stage in room 1.
            stage_walk_count++;
            if (stage_walk_count == 1)
            {
                obj.stat[current_player] = (short)Act_status.Act_walk;
            }
            if (stage_walk_count == 60)
            {
                stage_cursor++;
                obj.stat[current_player] = (short)Act_status.Act_wait;
            }
            if (stage_walk_count == 100)
            {
                if (fade_type == 0)
                    fade_type = 1;
                player_id = obj.id[current_player];
                stage_id = stage_cursor;
                stage_room = 1;
                Action_se_player("decide.wav");
            }
        }
        #endregion STAGE_SELECT


        #region CHARA_SELECT
        //シーンcahara_select　のためのパラメーター設定
        private void Charasel_initialized()
        {
            // Resets the selector, places the player object at (128, 384) with the camera at the
            // origin, and starts the Map music; setting initialize to true marks the scene as
            // prepared.
            chara_selector = 0;
            player_id = 0;
            bg_fadecount = 0;
            Action_object_dispose(0);
            Action_player_set(player_id, 96, 384);
            obj.x[current_player] = 128;
            obj.y[current_player] = 384;
            cam_x = 0;
            cam_y = 0;
            obj.stat[current_player] = (short)Act_status.Act_wait;
            obj.move_count[current_player] = 0;

            Action_sound_player((int)AreaMusic.Map, true);

            // A fade_type of 3 on entry is changed to 5; Charasel_loop treats 3 together with
            // fade_end as the signal to leave this scene.
            if (fade_type == 3)
            {
                fade_type = 5;
            }

            initialize = true;
        }
        //シーンcahara_selectのループ
        private void Charasel_loop()
        {
            // Animates and draws every frame. On the leaving fade it clears initialize and
            // fade_end and moves to next_scene; otherwise it reads controls only while no fade
            // runs.
            Action_chara_animation(0);
            Charasel_draw();

            //シーン移動
            if (fade_type == 3 && fade_end)
            {
                initialize = false;
                fade_end = false;
                scene = next_scene;
            }
            else if (fade_type == 0)
            {
                Charasel_control();
            }
        }
        private void Charasel_draw()
        {
            int cx, cy;
            string command_string;

            int obj_num = obj.id[current_player];
            int gobj_num = obj.g_id[current_player];
            divide_graf = obj.handle[current_player];
            //背景出す
            DX.DrawGraph(0, 0, system.menu[obj_num], 0);
            //フェード
            if (bg_fadecount == 30)
            {
                bg_fadecount = 0;
            }
            else if (0 < bg_fadecount)
            {
                //フェードカウント
                double palam = ((255.0 * (30.0 - bg_fadecount) / 30.0));
                // bg_fadecount runs from 1 to 29 after a character change and is reset at 30.
                // Meanwhile the previous character's background is drawn over the new one at alpha
                // 255 * (30 - count) / 30, so count 1 gives 246 and count 15 gives 127, and the
                // old image fades out.
                bg_fadecount++;
                DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, (int)palam);
                DX.DrawGraph(0, 0, system.menu[bg_before_id], 0);
                // Alpha goes back to 255 so that later draws are opaque.
                DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
            }
            DX.DrawGraph(0, 0, system.charasel_flame, 0);
            // Icons sit in a row of four spaced 96 pixels apart, so slots 0 to 3 land at x 48,
            // 144, 240 and 336 with y 192; the selected slot is drawn at full brightness and the
            // others dimmed to 160.
            for (int sc = 0; sc < 4; sc++)
            {
                //キャラ候補の並べ方
                if (sc == chara_selector)
                {
                    DX.SetDrawBright(255, 255, 255);
                }
                else
                {
                    DX.SetDrawBright(160, 160, 160);
                }

                DX.DrawRotaGraph(sc % 4 * 96 + 48, sc / 4 * 96 + 192, 1, 0, pl_data.emote_handle[sc, 0], 1, 0);

            }
            //キャラ表示
            DX.SetDrawBright(255, 255, 255);
            cx = 64;
            cy = 416;
            // Body and face sprites are drawn at (64, 416), with the face shifted by the object's
            // fase_x and fase_y.
            DX.DrawRotaGraph(cx, cy, 1, 0, pl_data.handle[gobj_num, divide_graf], 1);
            DX.DrawRotaGraph(cx + obj.fase_x[current_player], cy + obj.fase_y[current_player], 1, 0, pl_data.fase_handle[gobj_num, obj.f_handle[current_player]], 1);
            cx = 128;
            cy = 384;
            // The current character's explanation text goes through Draw_string, so its \n and \c
            // escapes take effect.
            command_string = system.chara_explain[obj_num];

            //テキスト表示

            Draw_string(command_string, cx, cy, command_string.Length);

            //ステータス画像

            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
            DX.DrawRotaGraph(520, 300, 1, 0, system.menu_graafic[obj_num], DX.TRUE, 0);


        }

        private void Charasel_control()
        {
            //左にカーソル
            if (trigger[DX.KEY_INPUT_LEFT] == 1)
            {
                // Left and right wrap chara_selector over 0 to 3, copy the chosen id into obj.id
                // and g_id, keep the old id in bg_before_id, and set bg_fadecount to 1 so
                // Charasel_draw crossfades the backgrounds.
                chara_selector--;

                if (chara_selector < 0)
                {
                    chara_selector = 3;
                }
                bg_before_id = obj.id[current_player];
                obj.id[current_player] = chracter_id[chara_selector];
                obj.g_id[current_player] = obj.id[current_player];
                bg_fadecount = 1;

                Action_se_player("select_3.wav");
            }
            //右にカーソル
            if (trigger[DX.KEY_INPUT_RIGHT] == 1)
            {
                chara_selector++;

                if (chara_selector > 3)
                {
                    chara_selector = 0;
                }
                bg_before_id = obj.id[current_player];
                obj.id[current_player] = chracter_id[chara_selector];
                obj.g_id[current_player] = obj.id[current_player];
                bg_fadecount = 1;

                Action_se_player("select_3.wav");
            }
            // Confirm moves to the stage scene with the chosen character; X returns to the title
            // with fade_type 4.
            if (trigger[DX.KEY_INPUT_Z] == 1)
            {
                if (fade_type == 0)
                    fade_type = 1;
                player_id = obj.id[current_player];
                next_scene = Scene_stage;
                Action_se_player("decide.wav");
            }
            if (trigger[DX.KEY_INPUT_X] == 1)
            {
                if (fade_type == 0)
                    fade_type = 4;
                next_scene = Scene_title;
                Action_se_player("cansel_1.wav");
            }
        }


        #endregion CHARA_SELECT

        #region PICTURE
        //場面を構成する画像を動かす
        private void picture_move()
        {
            // Steps each of the 32 picture slots once per frame, skipping slots whose exist flag
            // is false.
            for (int pn = 0; pn < 32; pn++)
            {
                if (!pict.exist[pn])
                    continue;

                // A scripted move recomputes the position from move_count through picture_control;
                // when move_endf is reached it snaps to the end point and stops moving.
                if (pict.moving[pn])
                {
                    C_write("moving[" + pn + "] type =" + pict.move_type[pn] + "\n");
                    picture_control(pn);
                    pict.move_count[pn]++;
                    if (pict.move_count[pn] >= pict.move_endf[pn])
                    {
                        pict.x[pn] = pict.move_enx[pn];
                        pict.y[pn] = pict.move_eny[pn];
                        pict.moving[pn] = false;
                    }
                    C_write("picture[" + pn + "] = (" + pict.x[pn] + ", " + pict.y[pn] + ")\n");
                }
                // Velocity is added after any scripted move, so it applies to moving and idle
                // pictures alike, and on the last move frame it is added to the snapped end point.
                pict.x[pn] += pict.vx[pn];
                pict.y[pn] += pict.vy[pn];
            }
        }

        //移動の種類ごとの位置計算
        private void picture_control(int num)
        {
            // Only the "accel" type sets a position here: x = move_stx - (move_ivx * t - 0.5 *
            // move_acx * t * t), and y likewise. For example, start 100, ivx 4, acx 0.5 and t 2
            // give 100 - (8 - 1) = 93. Other types leave the position unchanged.
            if (pict.move_type[num] == "accel")
            {
                int t = pict.move_count[num];
                pict.x[num] = pict.move_stx[num] - (pict.move_ivx[num] * t - 0.5 * pict.move_acx[num] * t * t);
                pict.y[num] = pict.move_sty[num] - (pict.move_ivy[num] * t - 0.5 * pict.move_acy[num] * t * t);
            }
        }
        #endregion PICTURE

        #region Environment_Setup
        // 文字列を表示する関数
        //text    描画する文字列
        //x, y    座標
        //\n 改行、\c[番号] 色変更
        private int Draw_string(string text, int x, int y, int length)
        {
            // Draws the text one character at a time with Font_handle, advancing half the font
            // size for single-byte characters and the full size for others. It returns length,
            // which a \> escape can enlarge.
            string ch;
            int font_w = Fontsize;
            int font_h = Fontsize;
            int offset_x = 0;
            int line = 0;
            uint color = DX.GetColor(0, 0, 0);

            for (int i = 0; i < length; i++)
            {
                ch = text.Substring(i, 1);
                // A backslash starts an escape and the next character selects the command; an
                // unknown command falls through, and that character is drawn.
                if (ch == "\\")
                {
                    i++;
                    ch = text.Substring(i, 1);
                    //改行
                    if (ch == "n")
                    {
                        offset_x = 0;
                        line++;
                        continue;
                    }
                    //色変更
                    if (ch == "c")
                    {
                        // Color escape \c[number]: for \c[2], i moves onto '[', close is the
                        // distance to ']' (2), the digits between are parsed, and i lands on ']'
                        // so the loop resumes after it. Numbers 0 to 8 pick a color; any other
                        // number keeps the current one.
                        i++;
                        int close = text.IndexOf("]", i) - i;
                        ch = text.Substring(i + 1, close - 1);
                        i += close;
                        short color_no = Convert.ToInt16(ch);
                        if (color_no == 0) color = DX.GetColor(0, 0, 0);
                        if (color_no == 1) color = DX.GetColor(255, 255, 255);
                        if (color_no == 2) color = DX.GetColor(224, 0, 0);
                        if (color_no == 3) color = DX.GetColor(0, 224, 0);
                        if (color_no == 4) color = DX.GetColor(0, 0, 224);
                        if (color_no == 5) color = DX.GetColor(96, 96, 224);
                        if (color_no == 6) color = DX.GetColor(192, 160, 48);
                        if (color_no == 7) color = DX.GetColor(48, 192, 80);
                        if (color_no == 8) color = DX.GetColor(192, 192, 192);
                        continue;
                    }
                    // \> scans forward from here to the next 'n' character and raises length to
                    // that index when it is larger, so drawing goes on at least that far.
                    if (ch == ">")
                    {
                        for (int k = i; k < text.Length; k++)
                        {
                            if (text.Substring(k, 1) == "n")
                            {
                                if (length < k)
                                {
                                    length = k;
                                }
                                break;
                            }
                        }
                        continue;
                    }
                }
                // Rows are font_h apart, and offset_x returns to 0 at each \n.
                DX.DrawStringToHandle(x + offset_x, y + font_h * line, ch, color, Font_handle);
                if (isHankaku(ch))
                {
                    offset_x += font_w / 2;
                }
                else
                {
                    offset_x += font_w;
                }
            }
            return length;
        }

        /// <summary>
        /// 全角かどうかを調べる
        /// </summary>
        /// <remarks>全角ならtrue</remarks>
        public static bool isZenkaku(string str)
        {
            // True when every character takes two bytes in Shift_JIS; for example, a single
            // full-width character gives 2 bytes for length 1.
            int n = sjisEnc.GetByteCount(str);

            return (n == str.Length * 2);
        }

        /// <summary>
        /// 半角かどうかを調べる
        /// </summary>
        /// <remarks>半角ならtrue</remarks>
        public static bool isHankaku(string str)
        {
            // True when each character takes one byte in Shift_JIS, as ASCII letters and digits
            // do; Draw_string uses this to choose half-width spacing.
            int n = sjisEnc.GetByteCount(str);

            return (n == str.Length);
        }

        //カーソルを上下左右で動かす
        private int choose(int cursor, int _max)
        {
            // Up or left moves back one, down or right moves forward one, and the result wraps
            // into 0 to _max - 1; with _max 3, cursor 2 plus down gives 3, which wraps to 0.
            // Pressing both directions in one frame cancels out but plays two sounds.
            if (trigger[DX.KEY_INPUT_UP] == 1 || trigger[DX.KEY_INPUT_LEFT] == 1)
            {
                cursor--;
                Action_se_player("select_3.wav");
            }
            if (trigger[DX.KEY_INPUT_DOWN] == 1 || trigger[DX.KEY_INPUT_RIGHT] == 1)
            {
                cursor++;
                Action_se_player("select_3.wav");
            }
            if (cursor >= _max)
            {
                cursor -= _max;
            }
            if (cursor < 0)
            {
                cursor += _max;
            }
            return cursor;
        }

        //コントローラー用
        private void keyinput()
        {
            // The previous frame's hitkey is copied first, because trigger needs both the old and
            // the new state.
            byte[] before = new byte[hitkey.Length];
            for (int k = 0; k < hitkey.Length; k++)
            {
                before[k] = hitkey[k];
            }
            // keyboard receives the raw key state and hitkey starts as a copy of it, so the pad
            // overlay below changes only hitkey.
            DX.GetHitKeyStateAll(out keyboard[0]);
            int pad = DX.GetJoypadInputState(DX.DX_INPUT_PAD1);
            keyboard.CopyTo(hitkey, 0);

            //パッドの入力をキーに割り当てる
            if ((pad & DX.PAD_INPUT_DOWN) == DX.PAD_INPUT_DOWN) hitkey[DX.KEY_INPUT_DOWN] = 1;
            if ((pad & DX.PAD_INPUT_UP) == DX.PAD_INPUT_UP) hitkey[DX.KEY_INPUT_UP] = 1;
            if ((pad & DX.PAD_INPUT_RIGHT) == DX.PAD_INPUT_RIGHT) hitkey[DX.KEY_INPUT_RIGHT] = 1;
            if ((pad & DX.PAD_INPUT_LEFT) == DX.PAD_INPUT_LEFT) hitkey[DX.KEY_INPUT_LEFT] = 1;
            // Pad buttons reach keys through joy_key, whose entries 0 to 4 stand for Z, X, C, A
            // and S as loaded from config.txt or set by config_make.
            if ((pad & joy_key[0]) == joy_key[0]) hitkey[DX.KEY_INPUT_Z] = 1;
            if ((pad & joy_key[1]) == joy_key[1]) hitkey[DX.KEY_INPUT_X] = 1;
            if ((pad & joy_key[2]) == joy_key[2]) hitkey[DX.KEY_INPUT_C] = 1;
            if ((pad & joy_key[3]) == joy_key[3]) hitkey[DX.KEY_INPUT_A] = 1;
            if ((pad & joy_key[4]) == joy_key[4]) hitkey[DX.KEY_INPUT_S] = 1;

            // keybord_user follows whichever device pressed Z: true when the keyboard's own Z is
            // down, false when only the pad produced it.
            if (keyboard[DX.KEY_INPUT_Z] == 1)
            {
                keybord_user = true;
            }
            else if (hitkey[DX.KEY_INPUT_Z] == 1)
            {
                keybord_user = false;
            }

            //押した瞬間だけ
            for (int k = 0; k < hitkey.Length; k++)
            {
                // trigger is 1 only on the frame a key goes from up to down; holding the key gives
                // 0 from the next frame on.
                trigger[k] = 0;
                if (hitkey[k] == 1 && before[k] == 0)
                    trigger[k] = 1;
            }
        }
        #endregion Environment_Setup

        #region CLEAR_TIMER
        public void Clear_timer()
        {
            // Elapsed milliseconds since Start_time go to Time_converter, which fills minute and
            // second.
            Now_time = DX.GetNowCount();
            clear_time = Now_time - Start_time;
            Time_converter(clear_time);
        }

        //ミリ秒を分と秒に
        private void Time_converter(int time)
        {
            // The time is reduced to whole seconds and then split, so 125000 ms gives 125 s, which
            // is second 5 and minute 2. Above 99 minutes the display is pinned at 99:99.
            time /= 1000;
            second = time % 60;
            minute = time / 60;
            if (minute > 99)
            {
                minute = 99;
                second = 99;
            }
        }

        //デバッグ出力
        private void C_write(string str)
        {
            // Writes to the console only when debug is set; picture_move uses it for per-frame
            // traces.
            if (!debug)
                return;
            Console.Write(str);
        }
        #endregion CLEAR_TIMER

        #region file_system
        //セーブデータを新しく作る
        public void Savedata_maker()
        {
            // Resets each stage to uncleared with no resources, direct 999999 and time 5999999 ms,
            // clears recipe flags along the way, and writes the file at once through
            // Save_datasave.
            stage_cursor = 0;
            for (int sn = 0; sn < stage_max; sn++)
            {
                recode_resource[sn] = 0;
                recode_direct[sn] = 999999;
                recode_time[sn] = 5999999;
                stage_clear[sn] = false;
                if (sn < 8)
                    recipe[sn] = false;
            }
            Save_datasave();
        }

        private void Save_datasave()
        {
            // Written as ASCII text. The first row is area_cursor and the second row is the 8
            // recipe flags, each followed by a comma. Then comes one row per stage with resource,
            // direct, time and the clear flag. The plain text goes to temp.sav, is encrypted into
            // save.sav, and temp.sav is then deleted.
            string data = "";
            string temp_path = "temp.sav";
            string save_path = "save.sav";
            StreamWriter writer = new StreamWriter(temp_path, false, Encoding.ASCII);
            data = data + area_cursor + writer.NewLine;
            for (int n = 0; n < recipe.Length; n++)
            {
                data = data + recipe[n].ToString() + ",";
            }
            data += writer.NewLine;
            for (int n = 0; n < stage_max; n++)
            {
                data = data + recode_resource[n] + ",";
                data = data + recode_direct[n] + ",";
                data = data + recode_time[n] + ",";
                data = data + stage_clear[n].ToString() + writer.NewLine;
            }
            writer.Write(data);
            writer.Close();
            // Encryption starts only after the writer is closed, so the complete plain text is on
            // disk.
            Encrypt(temp_path, save_path, En_passward);
            File.Delete(temp_path);
        }

        public void save_dataload()
        {
            // Decrypts save.sav into temp.sav, reads it as a [row, column] table and deletes the
            // temp file. Row 0 (area_cursor) is not read back; row 1 holds the recipes and row n +
            // 2 holds stage n's resource, direct, time and clear flag, matching Save_datasave.
            string temp_path = "temp.sav";
            string save_path = "save.sav";
            string[,] table;
            Decrypt(save_path, temp_path, En_passward);
            table = DB.Load_database(temp_path);
            for (int n = 0; n < recipe.Length; n++)
            {
                recipe[n] = Convert.ToBoolean(table[1, n]);
            }
            for (int n = 0; n < stage_max; n++)
            {
                recode_resource[n] = Convert.ToInt32(table[n + 2, 0]);
                recode_direct[n] = Convert.ToInt32(table[n + 2, 1]);
                recode_time[n] = Convert.ToInt32(table[n + 2, 2]);
                stage_clear[n] = Convert.ToBoolean(table[n + 2, 3]);
            }
            File.Delete(temp_path);
        }

        //ボタン設定の初期値
        public void config_make()
        {
            // Writes the default pad values PAD_INPUT_1 to PAD_INPUT_6 to config.txt, each
            // followed by a comma, and sets joy_key to buttons 1 to 5; config_load reads only the
            // first five columns.
            string data = "";
            string config_path = "config.txt";
            StreamWriter writer = new StreamWriter(config_path, false, Encoding.ASCII);
            data = data + DX.PAD_INPUT_1 + ",";
            data = data + DX.PAD_INPUT_2 + ",";
            data = data + DX.PAD_INPUT_3 + ",";
            data = data + DX.PAD_INPUT_4 + ",";
            data = data + DX.PAD_INPUT_5 + ",";
            data = data + DX.PAD_INPUT_6 + ",";
            joy_key[0] = DX.PAD_INPUT_1;
            joy_key[1] = DX.PAD_INPUT_2;
            joy_key[2] = DX.PAD_INPUT_3;
            joy_key[3] = DX.PAD_INPUT_4;
            joy_key[4] = DX.PAD_INPUT_5;
            writer.Write(data);
            writer.Close();
        }

        public void config_save()
        {
            string data = "";
            string config_path = "config.txt";
            StreamWriter writer = new StreamWriter(config_path, false, Encoding.ASCII);
            // Writes the five joy_key values on one line separated by commas, with no comma after
            // the last, forming the single row that config_load reads.
            for (int n = 0; n < 5; n++)
            {
                data = data + joy_key[n];
                if (n < 4)
                {
                    data += ",";
                }
            }
            writer.Write(data);
            writer.Close();
        }

        public void config_load()
        {
            string config_path = "config.txt";
            // Row 0, columns 0 to 4 of config.txt become joy_key in Z, X, C, A, S order.
            string[,] table = DB.Load_database(config_path);
            for (int n = 0; n < 5; n++)
            {
                joy_key[n] = Convert.ToInt32(table[0, n]);
            }
        }

        //ファイルの暗号化
        public static void Encrypt(string filepath, string outfilepath, string password)
        {
            // AES with a 128-bit key in CBC mode with PKCS7 padding, and a fresh random IV on each
            // call.
            AesCryptoServiceProvider aes = new AesCryptoServiceProvider();
            aes.BlockSize = 128;
            aes.KeySize = 128;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.GenerateIV();
            byte[] iv = aes.IV;
            // The key is the first 16 UTF-8 bytes of password, filled with zeros when it is
            // shorter; Decrypt builds the key the same way, so both must receive the same string.
            byte[] pass_bytes = Encoding.UTF8.GetBytes(password);
            byte[] key = new byte[16];
            for (int n = 0; n < 16; n++)
            {
                if (n < pass_bytes.Length)
                {
                    key[n] = pass_bytes[n];
                }
                else
                {
                    key[n] = 0;
                }
            }
            aes.Key = key;
            ICryptoTransform encryptor = aes.CreateEncryptor();
            FileStream out_stream = new FileStream(outfilepath, FileMode.Create, FileAccess.Write);
            // The IV is written unencrypted as the first 16 bytes of the output, ahead of the
            // ciphertext, where Decrypt reads it back.
            out_stream.Write(iv, 0, 16);
            CryptoStream crypto_stream = new CryptoStream(out_stream, encryptor, CryptoStreamMode.Write);
            FileStream in_stream = new FileStream(filepath, FileMode.Open, FileAccess.Read);
            byte[] buffer = new byte[1024];
            int length;
            while ((length = in_stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                crypto_stream.Write(buffer, 0, length);
            }
            in_stream.Close();
            // Closing crypto_stream writes the final padded block of ciphertext.
            crypto_stream.Close();
            encryptor.Dispose();
            out_stream.Close();
        }

        //ファイルの復号
        public static void Decrypt(string filepath, string outfilepath, string password)
        {
            AesCryptoServiceProvider aes = new AesCryptoServiceProvider();
            aes.BlockSize = 128;
            aes.KeySize = 128;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            byte[] pass_bytes = Encoding.UTF8.GetBytes(password);
            byte[] key = new byte[16];
            byte[] iv = new byte[16];
            for (int n = 0; n < 16; n++)
            {
                if (n < pass_bytes.Length)
                {
                    key[n] = pass_bytes[n];
                }
                else
                {
                    key[n] = 0;
                }
            }
            aes.Key = key;
            // The first 16 bytes of the file are the IV written by Encrypt, and the remaining
            // bytes pass through the decryptor into outfilepath.
            FileStream in_stream = new FileStream(filepath, FileMode.Open, FileAccess.Read);
            in_stream.Read(iv, 0, 16);
            aes.IV = iv;
            ICryptoTransform decryptor = aes.CreateDecryptor();
            FileStream out_stream = new FileStream(outfilepath, FileMode.Create, FileAccess.Write);
            CryptoStream crypto_stream = new CryptoStream(out_stream, decryptor, CryptoStreamMode.Write);
            byte[] buffer = new byte[1024];
            int length;
            while ((length = in_stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                crypto_stream.Write(buffer, 0, length);
            }
            in_stream.Close();
            crypto_stream.Close();
            decryptor.Dispose();
            out_stream.Close();
        }
        #endregion file_system
    }
}
