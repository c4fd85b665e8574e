using DxLibDLL;
using Xunit;

namespace Gardener.Tests
{
    /// <summary>
    /// Action_collide on a small hand-made collision map: tiles are 32 px, centred on multiples of
    /// 32, and a 32x32 body resting on row 10 has its centre at y 288.
    /// </summary>
    public class CollideTests
    {
        readonly Garden g;

        /// <summary>
        /// Clean runs before DxLib_Init and the new Garden, so each test starts in the output
        /// folder with no save or config left by an earlier one.
        /// </summary>
        public CollideTests()
        {
            Harness.Clean();
            DX.DxLib_Init();
            g = new Garden();
            Set("stage_width", 20);
            Set("stage_height", 12);
        }

        /// <summary>
        /// Reflection on a non-public instance field: a renamed field makes GetField return null
        /// and SetValue throw NullReferenceException.
        /// </summary>
        void Set(string name, object v) =>
            typeof(Garden).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(g, v);

        short[,] Map => (short[,])typeof(Garden).GetField("map_collision", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(g);

        /// <summary>
        /// Fills columns 0..19, the 20 columns set as stage_width in the constructor.
        /// </summary>
        void Row(int y, short chip) { for (int x = 0; x < 20; x++) Map[x, y] = chip; }

        /// <summary>
        /// Only position, speed and pratform vary; every call passes the same 0, a 32x32 body and
        /// 1. The result is read as x, y, vx, vy at 0..3 and flags from 5 on.
        /// </summary>
        double[] Collide(double x, double y, double vx, double vy, bool pratform = false) =>
            (double[])typeof(Garden).GetMethod("Action_collide", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(g, new object[] { x, y, vx, vy, 0, 32.0, 32.0, 1, pratform });

        [Fact]
        public void A_falling_body_lands_on_a_floor_and_stops_falling()
        {
            Row(10, 1);
            // Row 10 is centred on y 320, so its top is 304 and a 32 px body resting on it is
            // centred at 304 - 16 = 288.
            var r = Collide(160, 290, 0, 4);
            Assert.Equal(288, r[1]);
            Assert.Equal(0, r[3]);
            Assert.Equal(1, r[5]);
            Assert.Equal(1, r[6]);

            // in the air nothing changes
            var air = Collide(160, 200, 0, 4);
            Assert.Equal(200, air[1]);
            Assert.Equal(4, air[3]);
            Assert.Equal(0, air[5]);
        }

        [Fact]
        public void A_wall_pushes_the_body_back_stops_it_and_tells_its_side()
        {
            for (int y = 0; y < 12; y++) Map[7, y] = 1;
            // Column 7 spans x 208..240, so the body stops at 208 - 16 = 192 on its right side, or
            // at 240 + 16 = 256 on its left.
            var r = Collide(195, 288, 4, 0);
            Assert.Equal(192, r[0]);
            Assert.Equal(0, r[2]);
            Assert.Equal(1, r[7]);   // the wall lies to the right

            var left = Collide(253, 288, -4, 0);
            Assert.Equal(256, left[0]);
            Assert.Equal(2, left[7]);
        }

        [Fact]
        public void A_pass_through_floor_holds_from_above_only_and_lets_go_on_down()
        {
            Row(10, 2);
            // rising through it
            var up = Collide(160, 300, 0, -4);
            Assert.Equal(300, up[1]);
            Assert.Equal(-4, up[3]);
            // standing on it
            var on = Collide(160, 290, 0, 4);
            Assert.Equal(288, on[1]);
            Assert.Equal(1, on[5]);
            // dropping through it
            var down = Collide(160, 290, 0, 4, pratform: true);
            Assert.Equal(290, down[1]);
            Assert.Equal(1, down[8]);
            Assert.Equal(0, down[5]);
        }

        [Fact]
        public void Water_does_not_hold_a_body()
        {
            Row(10, 7);
            var r = Collide(160, 290, 0, 4);
            Assert.Equal(290, r[1]);
            Assert.Equal(0, r[5]);
        }

        [Fact]
        public void On_a_slope_the_resting_height_follows_x()
        {
            Row(10, 3);
            // x 160 and 170 lie in the same slope tile, so only the position inside the tile
            // differs.
            var a = Collide(160, 290, 0, 4);
            var b = Collide(170, 290, 0, 4);
            Assert.Equal(1, a[5]);
            Assert.Equal(1, b[5]);
            Assert.NotEqual(a[1], b[1]);
            Row(10, 1);
            // A flat floor rests the body at a height different from the slope's at the same x.
            Assert.NotEqual(Collide(160, 290, 0, 4)[1], a[1]);
        }
    }
}
