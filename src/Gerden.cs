/*
 * Sets up a 640x480 window with 32-bit color through DxLib, then creates a Garden and initializes
 * it. Next it registers a TrueType font with GDI and loads or creates the save and config files.
 * It then runs a frame loop that flips the back screen and calls Garden.Mainloop until
 * ProcessMessage returns nonzero or Escape is held. Window settings are applied before DxLib_Init,
 * and the font is removed before DxLib_End after the loop ends.
 */
using System;
using System.Runtime.InteropServices;
using DxLibDLL;

namespace Gardener
{
    class Gerden
    {
        /// <summary>
        /// Returns how many fonts were added from the file, so 0 means the file could not be
        /// registered and startup stops below.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "AddFontResourceW", SetLastError = true)]
        public static extern int AddFontResource([In][MarshalAs(UnmanagedType.LPWStr)] string lpFileName);

        /// <summary>
        /// Takes the same path string that was passed to AddFontResource so the same font file is
        /// unregistered.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "RemoveFontResourceW", SetLastError = true)]
        public static extern int RemoveFontResource([In][MarshalAs(UnmanagedType.LPWStr)] string lpFileName);

        [STAThread]
        static void Main()
        {
            // ログ出力用のファイルを作らないようにする
            DX.SetOutApplicationLogValidFlag(DX.FALSE);

            // ウインドウモードに変更
            DX.ChangeWindowMode(DX.TRUE);

            int DotX = 640;
            int DotY = 480;

            // 640x480ドットモード
            int WindowsX = 640;
            // Scale from the drawing resolution to the window size: 640 / 640 gives 1.0, so the
            // window shows the screen unscaled, and WindowsX = 1280 would give 2.0.
            double RateAll = (double)WindowsX / (double)DotX;

            DX.SetGraphMode(DotX, DotY, 32);

            // ウィンドウのサイズの倍率を設定
            DX.SetWindowSizeExtendRate(RateAll);

            // ウィンドウ タイトルの変更
            DX.SetWindowText("エルサーパのギミックランド＋Ura Trial2.0.0");

            // DXライブラリ初期化処理
            if (DX.DxLib_Init() == -1)
            {
                // Startup ends here if the library fails to initialize, before Garden is created.
                return;
            }

            // Garden is created only after DxLib_Init has succeeded.
            Garden gardens = new Garden();
            gardens.start_initialize();
            // Everything drawn after this goes to the hidden back screen and only appears when
            // ScreenFlip is called.
            DX.SetDrawScreen(DX.DX_SCREEN_BACK); // 裏画面を描画先に
 
            // A relative path, so it is resolved against the working directory the program is
            // started from.
            string font_path = "data/font/HuiFont29.ttf";

            if (AddFontResource(font_path) > 0)
            {
                
            }
            else
            {
                // A return value of 0 from AddFontResource ends the program here, before any save
                // or config handling and before the loop.
                return; // 存在しなかったら起動しない
            }

            // セーブデータを読み込み（存在しなければ新規作成）
            String Filepath = "save.sav";
            // An existing save.sav is read; otherwise Savedata_maker is called instead, so exactly
            // one of the two runs.
            if (System.IO.File.Exists(Filepath))
            {
                gardens.save_dataload();
            }
            else
            {
                gardens.Savedata_maker();
            }

            Filepath = "config.txt";
            // Same pattern as the save file: config_load if config.txt exists, otherwise
            // config_make.
            if (System.IO.File.Exists(Filepath))
            {
                gardens.config_load();
            }
            else
            {
                gardens.config_make();
            }

            // メインループ、Escキーでプログラム終了
            while (DX.ProcessMessage() == 0)
            {
                // Flipping before Mainloop means each frame displays what the previous iteration
                // drew to the back screen.
                DX.ScreenFlip(); // 裏画面の内容を表画面に反映

                gardens.Mainloop(); // ゲームループの呼びだし

                // Escape is checked after Mainloop, so the frame in which it is pressed is still
                // updated before the loop exits.
                if (DX.CheckHitKey(DX.KEY_INPUT_ESCAPE) == DX.TRUE)
                {
                    break;
                }
            }

            // ※アプリケーションを終了する前にフォントを解除しとく
            RemoveFontResource(font_path);


            DX.DxLib_End(); // Dxライブラリ使用の終了処理
        }
    }
}
