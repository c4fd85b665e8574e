using Xunit;

namespace Gardener.Tests
{
    public class WindowTests
    {
        [Fact]
        public void Pop_up_eases_from_the_bottom_towards_its_place_and_ends_with_minus_one()
        {
            var w = new window();
            int id = w.id_search();
            Assert.Equal(480, w.Pop_up(4, 320, true, id));
            int a = w.Pop_up(4, 320, false, id);
            int b = w.Pop_up(4, 320, false, id);
            int c = w.Pop_up(4, 320, false, id);
            Assert.True(480 > a && a > b && b > c && c > 320, $"{a} {b} {c}");
            Assert.Equal(-1, w.Pop_up(4, 320, false, id));
        }

        [Fact]
        public void Hide_eases_from_its_place_to_the_bottom_and_ends_with_minus_one()
        {
            var w = new window();
            int id = w.id_search();
            Assert.Equal(320, w.Hide(4, 320, true, id));
            int a = w.Hide(4, 320, false, id);
            int b = w.Hide(4, 320, false, id);
            int c = w.Hide(4, 320, false, id);
            Assert.True(320 <= a && a < b && b < c && c < 480, $"{a} {b} {c}");
            Assert.Equal(-1, w.Hide(4, 320, false, id));
        }
    }
}
