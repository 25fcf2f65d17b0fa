/*
 * Checks Gauge's needle. With isSpring, it moves over several UI-thread ticks, which isBusy shows.
 * Without it, a value is clamped and applied at once.
 */
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace DaldaDor.Tests
{
    public class GaugeTests
    {
        [Fact]
        public void Spring_MovesTheNeedleUntilItArrives_BothWays()
        {
            using (var form = new Form())
            {
                var gauge = new Gauge();
                gauge.isSpring = true;
                form.Controls.Add(gauge);
                form.Show();

                gauge.Value = 50;
                // The ticks run on the UI thread, so the needle waits while that thread sleeps.
                Thread.Sleep(500);
                Assert.True(gauge.isBusy);
                MainFormTests.Pump(() => !gauge.isBusy);
                gauge.Value = 0;
                // Setting 0 right after the needle arrives starts a move back, so it is busy
                // again.
                Assert.True(gauge.isBusy);
                MainFormTests.Pump(() => !gauge.isBusy);
            }
        }

        [Fact]
        public void Value_IsClampedToTheMaximum_AndWithoutSpringMovesAtOnce()
        {
            var gauge = new Gauge();
            gauge.Value = 150;

            // A value above the maximum reads back as 100, and with no spring, no move is pending.
            Assert.Equal(100, gauge.Value);
            Assert.False(gauge.isBusy);
        }
    }
}
