using System;
using System.IO;
using System.Reflection;
using System.Text;
using DxLibDLL;
using Gardener;

namespace Gardener.Tests
{
    /// <summary>
    /// Runs the game from the test output folder, where the build copies data/: the whole program
    /// through Gerden.Main, or a Garden driven frame by frame through Mainloop as Main does.
    /// </summary>
    static class Harness
    {
        public static void Clean()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            foreach (var f in new[] { "save.sav", "config.txt", "temp.sav" })
                if (File.Exists(f)) File.Delete(f);
        }

        /// <summary>Gerden.Main on a key script; returns what it printed.</summary>
        public static string RunMain(string keys)
        {
            var output = new StringWriter();
            var oldOut = Console.Out;
            Console.SetIn(new StringReader(keys));
            Console.SetOut(output);
            try
            {
                typeof(Garden).Assembly.EntryPoint.Invoke(null, null);
            }
            finally
            {
                Console.SetOut(oldOut);
            }
            return output.ToString();
        }

        /// <summary>Frame lines the stand-in renderer printed ("[frame N] ...").</summary>
        public static string Frames(string output)
        {
            var sb = new StringBuilder();
            foreach (var line in output.Split('\n'))
                if (line.StartsWith("[frame")) sb.AppendLine(line);
            return sb.ToString();
        }
    }

    /// <summary>
    /// A started game (data loaded, new save and config) that tests feed keys to and look into.
    /// </summary>
    class Game
    {
        public readonly Garden G;
        public readonly StringWriter Out = new StringWriter();

        public Game()
        {
            Harness.Clean();
            DX.DxLib_Init();
            G = new Garden();
            G.start_initialize();
            DX.SetDrawScreen(DX.DX_SCREEN_BACK);
            G.Savedata_maker();
            G.config_make();
        }

        /// <summary>
        /// Goes straight into a stage as the stage select does (area, stage, room and character),
        /// and plays until the opening iris is done.
        /// </summary>
        public static Game Enter(int area, int stage, int room = 1, int chara = 0)
        {
            var g = new Game();
            g.Set("area_cursor", (short)area);
            g.Set("area", g.Get<string[]>("area_name")[area]);
            g.Set("area_ura", area >= 5);
            g.Set("stage_nest", (short)1);
            g.Set("stage_cursor", (short)stage);
            g.Set("stage_id", stage);
            g.Set("stage_room", room);
            g.Set("player_id", chara);
            g.Set("scene", (short)1);
            g.Play("*35\n");
            return g;
        }

        public short Scene => Get<short>("scene");

        /// <summary>Runs frames as Main does, until the key script ends.</summary>
        public Game Play(string keys)
        {
            var oldOut = Console.Out;
            Console.SetIn(new StringReader(keys));
            Console.SetOut(Out);
            try
            {
                while (DX.ProcessMessage() == 0)
                {
                    DX.ScreenFlip();
                    G.Mainloop();
                }
            }
            finally
            {
                Console.SetOut(oldOut);
            }
            return this;
        }

        public string Text => Harness.Frames(Out.ToString());

        /// <summary>The text of the last frame printed.</summary>
        public string LastText
        {
            get
            {
                var lines = Text.TrimEnd().Split('\n');
                return lines[lines.Length - 1];
            }
        }

        public T Get<T>(string name) => (T)Field(name).GetValue(G);
        public void Set(string name, object value) => Field(name).SetValue(G, value);
        public void Call(string name, params object[] args) => Method(name).Invoke(G, args);

        public objects Obj => Get<objects>("obj");

        static FieldInfo Field(string name) =>
            typeof(Garden).GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            ?? throw new MissingFieldException(name);

        static MethodInfo Method(string name) =>
            typeof(Garden).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            ?? throw new MissingMethodException(name);
    }
}
