/*
 * Calls the private Draw_string through reflection on a new Garden that has been given a created
 * font. Console output and the DXLIB_TRACE draw log are both captured, then the printed frame line
 * and each traced glyph's position and colour are checked.
 */
using System;
using System.IO;
using System.Reflection;
using DxLibDLL;
using Xunit;

namespace Gardener.Tests
{
    public class DrawStringTests
    {
        [Fact]
        public void Draw_string_breaks_lines_on_n_changes_colour_on_c_and_advances_half_width_by_half()
        {
            Harness.Clean();
            DX.DxLib_Init();
            var g = new Garden();
            typeof(Garden).GetField("Font_handle", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(g, DX.CreateFontToHandle("HuiFont29", 16, -1));
            // A verbatim string, so \n and \c[2] reach Draw_string as backslash sequences, not as
            // a real newline.
            string text = @"aあb\nc\c[2]d";
            string trace = Path.GetFullPath("trace.txt");
            File.Delete(trace);
            // Set before both the draw and the flip so the glyphs drawn land in the trace file.
            Environment.SetEnvironmentVariable("DXLIB_TRACE", trace);
            var oldOut = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                typeof(Garden).GetMethod("Draw_string", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(g, new object[] { text, 10, 20, text.Length });
                DX.ScreenFlip();
            }
            finally
            {
                Console.SetOut(oldOut);
                Environment.SetEnvironmentVariable("DXLIB_TRACE", null);
            }

            Assert.Equal("[frame 1] aあb | cd", output.ToString().Trim());
            string draws = File.ReadAllText(trace);
            Assert.Contains("text (10,20) \"a\" #000000", draws);
            Assert.Contains("text (18,20) \"あ\"", draws);      // a half-width letter moves on 8 px
            Assert.Contains("text (34,20) \"b\"", draws);      // a full-width one 16 px
            Assert.Contains("text (10,36) \"c\" #000000", draws);
            // The break returns x to 10 and moves y down 16 (20 to 36); \c[2] takes no width, so d
            // sits 8 px after c.
            Assert.Contains("text (18,36) \"d\" #e00000", draws);
        }
    }
}
