/*
 * Checks that CoolLabel raises Resize exactly once when only its width changes.
 */
using Xunit;

namespace DaldaDor.Tests
{
    public class CoolLabelTests
    {
        [Fact]
        public void Resize_RaisesTheResizeEvent()
        {
            var label = new CoolLabel();
            int raised = 0;
            label.Resize += delegate { raised++; };

            label.Width = 200;
            Assert.Equal(1, raised);
        }
    }
}
