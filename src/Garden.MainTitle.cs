/*
 * Declares the shared enums and constants, and holds the startup, main-loop and title-screen code
 * of Garden. start_initialize loads all the data once. Mainloop then runs every frame: it reads
 * input, runs the current scene's setup while initialize is false and the scene's loop every
 * frame, and then advances the fade. The title screen offers start, arcade once it is unlocked,
 * and key config, and it hands off to next_scene through a fade.
 */
using System;
using DxLibDLL;

namespace Gardener
{
    // オブジェクトの要素（1 プレイヤー、2 敵、3 エフェクト、4 ギミック、5 地形・イベント、6 素材）
    enum Elements_name { Player = 1, Enemy, Effect, Gimic, Event, Material }
    // オブジェクトの状態（Action_damage_dealが 8、体力が尽きたら 9 を入れる）
    enum Object_Stat { certain = 0, damage = 8, dead = 9 }
    // gimic.csv の行番号（1〜4はスタート地点、扉は leftdoor から続けて並ぶ）
    enum Gimic_name
    {
        /// <summary>
        /// Member order gives each name its row number, so inserting a member shifts every member
        /// after it.
        /// </summary>
        empty, start, pointA, pointB, pointC
        , leftdoor, rightdoor, updoor, downdoor
        , post, spring, booli, switch_blue, switch_red, switch_green, switch_yellow
        , lifeup, jampear, shergreat, stingbomb, crawl, mumbura, corrugate
    }
    // music.csv の曲番号
    enum AreaMusic { Title = 0, Stage, Stage_ura, Map, Boss, Map_ura, Clear }
    // Action_collide の element に渡す当たり判定の種類（1 は場外を壁とする）
    static class Action_env
    {
        public const int hit_any = 0;
        public const int hit_event = 1;
    }

    partial class Garden
    {
        //定数
        private const int object_max = objects.object_max;
        /// <summary>
        /// Screen size in pixels, used by the camera centering and clamping.
        /// </summary>
        private const int window_x = 640;
        private const int window_y = 480;
        private const int stage_max = 64;
        private const int Fontsize = 16;
        private const int Max_speed = 16;
        /// <summary>
        /// Friction is subtracted per frame; Jump is negative because y grows downward on screen.
        /// </summary>
        private const double Friction = 0.5;
        private const double Jump = -8.0;
        //シーン番号
        private const short Scene_title = 0;
        private const short Scene_action = 1;
        private const short Scene_charasel = 2;
        private const short Scene_stage = 3;
        private const short Scene_menu = 4;
        private const short Scene_ending = 5;
        //フェード
        private int fade_type = 0;
        private int black_handle = -1;
        private int Font_handle = -1;
        //カメラ
        private int cam_x = 0;
        private int cam_y = 0;
        private bool cam_move = false;
        private int cam_stx = 0;
        private int cam_sty = 0;
        private int cam_enx = 0;
        private int cam_eny = 0;
        private double cam_vx = 0;
        private double cam_vy = 0;
        private int cam_movetime = 0;
        //メニュー
        private int chara_selector = 0;
        private int bg_fadecount = 0;
        private int bg_before_id = 0;
        private int menu_selector = 0;
        private int menu_scene = 0;
        private int stage_walk_count = 0;
        private bool stage_popup = false;
        private int area_num = 1;
        private bool clear_event = false;
        private int scroll_counter = 0;
        private int endroll_head = 0;
        //プレイ
        private int divide_graf = 0;
        private int draw_x = 0;
        private int draw_y = 0;
        private int recipe_num = 0;
        private double g_direct = 0;
        private double dead_line_x = 0;
        private bool dead_line_exist = false;
        private double dead_line_speed = 0;
        private bool swb_palse = false;
        private bool swr_palse = false;
        //時間
        private int Start_time = 0;
        private int Now_time = 0;
        private int clear_time = 0;
        private int second = 0;
        private int minute = 0;

        #region START_UP
        /// <summary>
        /// 起動時の読み込み（フォントはまだ登録されていないので使わない）
        /// </summary>
        public void start_initialize()
        {
            // キャラクター・敵・ギミック・素材・エフェクト
            pl_data.player_graficload();
            pl_data.player_animationload();
            en_data.Enemy_dataload();
            en_data.Enemy_rutainload();
            gm_data.gimic_graficload();
            mt_data.Material_graficload();
            mt_data.Craft_dataload();
            ef_data.effect_load();
            ef_data.effect_dataload();
            // 背景・マップチップ
            graf_data.grafics_load();
            st_data.stage_collide_load();
            graf_data.mapchip_load(st_data.mapchip_name);
            // システム画像とメニュー
            system.Systemgraf_graficload();
            system.Make_window(window_x, 160);
            system.Character_explain();
            // ステージ・エリア
            st_data.stage_chara_load();
            st_data.Area_explain_load();
            // 音
            se_data.Soundeffect_soundload();
            bgm_data.Background_music_soundload();

            // エリアごとの最初のステージ番号
            stage_ini[0] = 0;
            // stage_ini holds each area's first stage index as a running sum: stage_number {3, 4,
            // 5} gives {0, 3, 7}.
            for (int i = 1; i < stage_ini.Length; i++)
            {
                stage_ini[i] = stage_ini[i - 1] + stage_number[i - 1];
            }

            // 敵の画像はキャラクター画像から名前で引く
            for (int i = 0; i < Database.database_max; i++)
            {
                // Each enemy with a graphic name copies the image handles of the matching
                // character; enemies with no name, or a name that isn't found (below 0), are
                // skipped.
                if (en_data.grafic_name[i] == null) continue;
                int grafic = pl_data.chara_grafic_name(en_data.grafic_name[i]);
                if (grafic < 0) continue;
                for (int k = 0; k < en_data.handle.GetLength(1); k++)
                {
                    en_data.handle[i, k] = pl_data.handle[grafic, k];
                }
            }

            // アイリス用の画面
            black_handle = DX.MakeScreen(window_x, window_y);

            // An off-screen 640×480 surface has been made for the iris. Startup ends on the title
            // with initialize false, so Title_initialized runs on the first Mainloop call.
            scene = Scene_title;
            initialize = false;
        }

        /// <summary>
        /// 毎フレームのゲームループ
        /// </summary>
        public void Mainloop()
        {
            // フォントは登録後の最初のフレームで作る
            if (!start_up)
            {
                // The font is created on the first Mainloop call rather than in start_initialize,
                // and start_up makes this happen only once.
                Font_handle = DX.CreateFontToHandle("HuiFont29", Fontsize, -1);
                start_up = true;
            }

            keyinput();

            // Each scene's setup runs while initialize is false and sets it to true; Scene_ending
            // has no setup and calls Endroll directly.
            switch (scene)
            {
                case Scene_title:
                    if (!initialize) Title_initialized();
                    Title_loop();
                    break;
                case Scene_action:
                    if (!initialize) Action_initialized();
                    Action_loop();
                    break;
                case Scene_charasel:
                    if (!initialize) Charasel_initialized();
                    Charasel_loop();
                    break;
                case Scene_stage:
                    if (!initialize) Stage_initialized();
                    Stage_loop();
                    break;
                case Scene_menu:
                    if (!initialize) Menu_initialized();
                    Menu_loop();
                    break;
                case Scene_ending:
                    Endroll();
                    break;
            }

            // The fade advances last each frame, after the scene's logic and drawing.
            Fade_trandition();
        }
        #endregion START_UP

        #region TITLE
        //タイトルの初期化
        private void Title_initialized()
        {
            title_cursor = 0;
            title_mode = 0;
            title_counter = 0;
            // Coming back to the title ends arcade play and resets stage_nest.
            arcade_play = false;
            stage_nest = 0;
            // 表の最後のエリアを最後までクリアしたらアーケード解放
            arcade_unlocked = stage_clear[stage_ini[4] + stage_number[4] - 1];

            Action_sound_player((int)AreaMusic.Title, true);

            // Arriving during a type 3 fade switches it to type 5.
            if (fade_type == 3)
            {
                fade_type = 5;
            }
            initialize = true;
        }

        //タイトルのループ
        private void Title_loop()
        {
            title_counter++;
            Title_draw();

            //シーン移動
            if (fade_type == 3 && fade_end)
            {
                // The switch to next_scene waits until the type 3 fade finishes; clearing
                // initialize and fade_end lets the next scene run its setup with a fresh fade
                // state.
                initialize = false;
                fade_end = false;
                scene = next_scene;
            }
            else if (fade_type == 0)
            {
                // Input is read only when no fade is running.
                if (title_mode == 0) Title_control();
                else Keyconfig_control();
            }
        }

        //タイトルの選択肢
        private string[] Title_choices()
        {
            // Arcade appears in the middle only when it is unlocked, so the position of key config
            // changes; Title_control therefore matches on the text, not the index.
            if (arcade_unlocked) return new string[] { "はじめる", "アーケード", "キーコンフィグ" };
            return new string[] { "はじめる", "キーコンフィグ" };
        }

        private void Title_draw()
        {
            DX.DrawGraph(0, 0, system.title_back, 0);
            DX.DrawGraph(0, 0, system.title, 1);
            // ロゴは60フレームでフェードイン
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, Math.Min(255, title_counter * 4));
            // Logo alpha is title_counter × 4 capped at 255, e.g. 32 at frame 8, and it is full
            // from frame 64.
            DX.DrawRotaGraph(window_x / 2, 128, 1, 0, system.title_rogo, 1);
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);

            string str;
            if (title_mode == 0)
            {
                string[] choices = Title_choices();
                // Entries sit two font heights (32 px) apart starting at y 304, and the arrow is
                // drawn 24 px to the left of the selected one.
                for (int i = 0; i < choices.Length; i++)
                {
                    str = choices[i];
                    Draw_string(str, 256, 304 + i * Fontsize * 2, str.Length);
                }
                str = "→";
                Draw_string(str, 232, 304 + title_cursor * Fontsize * 2, str.Length);
                return;
            }

            //キーコンフィグ
            string[] key_name = new string[] { "Z", "X", "C", "A", "S" };
            str = "キーコンフィグ";
            Draw_string(str, 256, 240, str.Length);
            // One row per joy_key entry, 16 px apart from y 272; the saved notice sits at row 6, y
            // 368.
            for (int i = 0; i < joy_key.Length; i++)
            {
                str = key_name[i] + "：" + joy_key[i];
                Draw_string(str, 256, 272 + i * Fontsize, str.Length);
            }
            str = "→";
            Draw_string(str, 232, 272 + keyconfig_cursor * Fontsize, str.Length);
            if (config_check)
            {
                str = "ほぞんしました";
                Draw_string(str, 256, 272 + 6 * Fontsize, str.Length);
            }
        }

        private void Title_control()
        {
            string[] choices = Title_choices();
            title_cursor = choose(title_cursor, choices.Length);

            if (trigger[DX.KEY_INPUT_Z] != 1) return;

            switch (choices[title_cursor])
            {
                case "はじめる":
                    // Start fades with type 4 into character select.
                    fade_type = 4;
                    next_scene = Scene_charasel;
                    Action_se_player("decide.wav");
                    break;
                case "アーケード":
                    // 最初のエリアのステージ選択から自動で歩く
                    arcade_play = true;
                    // Arcade starts a new run at full health on the front side of the first area,
                    // on stage 0 of the stage select, with character 0.
                    deth_count = 0;
                    pl_hp = Player_hp;
                    area_ura = false;
                    area_cursor = 0;
                    area_x = 0;
                    area_y = 0;
                    area = area_name[area_cursor];
                    stage_nest = 1;
                    stage_cursor = 0;
                    unlocked_stage = true;     // エリアの最後のステージの後は次のエリアへ
                    playable = Stage_playable_counter();
                    player_id = 0;
                    fade_type = 4;
                    next_scene = Scene_stage;
                    Action_se_player("decide.wav");
                    break;
                case "キーコンフィグ":
                    title_mode = 1;
                    keyconfig_cursor = 0;
                    config_check = false;
                    // config_trigger starts true, so a pad button still held on entry isn't
                    // assigned until it has been released.
                    config_trigger = true;
                    Action_se_player("decide.wav");
                    break;
            }
        }

        //キーコンフィグ（次に押されたパッドのボタンを選択中のキーに割り当てる）
        private void Keyconfig_control()
        {
            keyconfig_cursor = choose(keyconfig_cursor, joy_key.Length);

            // 方向キー以外のボタン
            int button = DX.GetJoypadInputState(DX.DX_INPUT_PAD1) & ~(DX.PAD_INPUT_DOWN | DX.PAD_INPUT_LEFT | DX.PAD_INPUT_RIGHT | DX.PAD_INPUT_UP);
            // Only a new press counts, because config_trigger remembers whether any non-direction
            // button was down on the last frame. button & -button keeps the lowest set bit, so
            // pressing bits 0x30 together assigns 0x10.
            if (button != 0 && !config_trigger)
            {
                joy_key[keyconfig_cursor] = button & -button;
                config_save();
                config_check = true;
                Action_se_player("decide.wav");
            }
            config_trigger = (button != 0);

            // キーボードのXでタイトルへ戻る
            if (trigger[DX.KEY_INPUT_X] == 1 && keyboard[DX.KEY_INPUT_X] == 1)
            {
                // Leaving needs both the keyboard X trigger and its keyboard state to read 1.
                title_mode = 0;
                Action_se_player("cansel_1.wav");
            }
        }
        #endregion TITLE
    }
}
