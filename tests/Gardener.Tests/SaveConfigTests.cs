using System;
using System.IO;
using DxLibDLL;
using Xunit;

namespace Gardener.Tests
{
    public class SaveConfigTests
    {
        static Garden Fresh()
        {
            Harness.Clean();
            DX.DxLib_Init();
            return new Garden();
        }

        static T Get<T>(Garden g, string name) =>
            (T)typeof(Garden).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(g);

        [Fact]
        public void Save_file_round_trips_records_clears_and_recipes_through_the_cipher()
        {
            var g = Fresh();
            g.Savedata_maker();
            Get<bool[]>(g, "stage_clear")[5] = true;
            Get<int[]>(g, "recode_time")[5] = 1234;
            Get<int[]>(g, "recode_direct")[63] = 77;
            Get<bool[]>(g, "recipe")[2] = true;
            g.GetType().GetMethod("Save_datasave", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(g, null);

            // the file is not plain text
            Assert.DoesNotContain("1234", File.ReadAllText("save.sav"));
            Assert.False(File.Exists("temp.sav"));

            var h = new Garden();
            h.save_dataload();
            Assert.True(Get<bool[]>(h, "stage_clear")[5]);
            Assert.False(Get<bool[]>(h, "stage_clear")[4]);
            Assert.Equal(1234, Get<int[]>(h, "recode_time")[5]);
            Assert.Equal(5999999, Get<int[]>(h, "recode_time")[4]);
            Assert.Equal(77, Get<int[]>(h, "recode_direct")[63]);
            Assert.True(Get<bool[]>(h, "recipe")[2]);
            Assert.False(Get<bool[]>(h, "recipe")[1]);
        }

        [Fact]
        public void A_damaged_save_file_is_refused()
        {
            var g = Fresh();
            g.Savedata_maker();
            var bytes = File.ReadAllBytes("save.sav");
            Array.Resize(ref bytes, bytes.Length - 5);
            File.WriteAllBytes("save.sav", bytes);
            Assert.ThrowsAny<Exception>(() => new Garden().save_dataload());
        }

        [Fact]
        public void Config_defaults_saves_and_loads_the_five_pad_masks()
        {
            var g = Fresh();
            g.config_make();
            Assert.Equal("16,32,64,128,256,512,", File.ReadAllText("config.txt"));
            Assert.Equal(new[] { 16, 32, 64, 128, 256 }, Get<int[]>(g, "joy_key"));

            Get<int[]>(g, "joy_key")[2] = 512;
            g.config_save();
            Assert.Equal("16,32,512,128,256", File.ReadAllText("config.txt"));

            var h = new Garden();
            h.config_load();
            Assert.Equal(new[] { 16, 32, 512, 128, 256 }, Get<int[]>(h, "joy_key"));
        }
    }
}
