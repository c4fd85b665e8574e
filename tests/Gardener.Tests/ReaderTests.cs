/*
 * Writes small files into the output folder and reads them back through Database's CSV and script
 * loaders and Event_data's object loader. The checks pin down field splitting, quote and space
 * handling, which lines are dropped, and per-file defaults.
 */
using System.IO;
using System.Text;
using DxLibDLL;
using Xunit;

namespace Gardener.Tests
{
    public class ReaderTests
    {
        /// <summary>
        /// Starts from a clean folder and writes with a UTF-8 byte order mark, which new
        /// UTF8Encoding(true) emits.
        /// </summary>
        static string Write(string name, string text)
        {
            Harness.Clean();
            DX.DxLib_Init();
            File.WriteAllText(name, text, new UTF8Encoding(true));
            return name;
        }

        [Fact]
        public void Csv_splits_on_comma_and_semicolon_strips_quotes_and_keeps_empty_fields()
        {
            // Both \r\n and \n end a row; the quoted empty field "" reads as an empty string, like
            // the bare empty one.
            var t = new Database().Load_database(Write("t.csv", "name,\"b\";c\r\nx,,\"\"\n"));
            Assert.Equal(new[] { "name", "b", "c" }, new[] { t[0, 0], t[0, 1], t[0, 2] });
            Assert.Equal("x", t[1, 0]);
            Assert.Equal("", t[1, 1]);
            Assert.Equal("", t[1, 2]);
            // past the end of a line and past the last line: null
            Assert.Null(t[1, 3]);
            Assert.Null(t[2, 0]);
        }

        [Fact]
        public void Missing_csv_gives_an_empty_table()
        {
            Harness.Clean();
            DX.DxLib_Init();
            // A missing file raises nothing; cell [0,0] reads null.
            var t = new Database().Load_database("no_such.csv");
            Assert.Null(t[0, 0]);
        }

        [Fact]
        public void Script_splits_command_and_parameters_and_drops_comments_and_blank_lines()
        {
            var s = Database.Load_sclipt(Write("s.txt",
                "mes こんにちは, a b\n\n// comment\nwait 30\nmes_dispose\nx//y 1\nend\n"));
            Assert.Equal("mes", s[0, 0]);
            // spaces inside the parameters are removed
            Assert.Equal("こんにちは", s[0, 1]);
            Assert.Equal("ab", s[0, 2]);
            // blank and comment lines leave no row: the next command is row 1
            Assert.Equal("wait", s[1, 0]);
            Assert.Equal("30", s[1, 1]);
            Assert.Equal("mes_dispose", s[2, 0]);
            Assert.Null(s[2, 1]);
            // The line x//y 1 leaves no row either, since end is row 3, so a // after other text
            // drops the whole line.
            Assert.Equal("end", s[3, 0]);
        }

        [Fact]
        public void An_object_file_without_trigger_or_illust_gets_their_defaults_after_one_that_had_them()
        {
            Harness.Clean();
            DX.DxLib_Init();
            // Builds a throwaway area folder; event_objdata_set takes the area name and a
            // stage/file path under data/stage/<area>/stage_<n>/.
            Directory.CreateDirectory("data/stage/TestArea/stage_0");
            File.WriteAllText("data/stage/TestArea/stage_0/1_0.txt", "@position 3,12\n@trigger 1\n@illust sample.png\nend\n");
            File.WriteAllText("data/stage/TestArea/stage_0/1_1.txt", "@position 5,12\nend\n");
            var ev = new Event_data();
            try
            {
                Assert.True(ev.event_objdata_set("TestArea", "0/1_0"));
                Assert.Equal(1, ev.trigger_type);
                Assert.True(ev.illust > 0);
                Assert.True(ev.event_objdata_set("TestArea", "0/1_1"));
            }
            finally
            {
                // Removed before the asserts below, which need only the fields already loaded.
                Directory.Delete("data/stage/TestArea", true);
            }
            Assert.Equal(5, ev.x);
            // Reading 1_1 resets trigger and illust to 0 instead of keeping 1_0's values.
            Assert.Equal(0, ev.trigger_type);
            Assert.Equal(0, ev.illust);
        }
    }
}
