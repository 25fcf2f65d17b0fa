/*
 * Drives MainForm on the test thread, with a temporary file printed by cat as the counter. Pump
 * and Wait run the message loop so the one-second timer can tick. Find, Click, MouseClick and
 * IsBar reach the controls, press the buttons, click the chart and sample its painted pixels. The
 * tests cover polling and its permanent stop, the Stats overlay and figures, Replay, Clear and
 * point selection.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The windows share one display and one message loop per thread, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DaldaDor.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void Readings_ReachChartGaugeAndLabelAsKbps()
        {
            string counter = Path.GetTempFileName();
            File.WriteAllText(counter, "1000\n");
            // cat prints the file, so each tick parses whatever the test last wrote.
            using (var form = new MainForm(new[] { "cat", counter }))
            {
                form.Show();
                var chart = Find<CoolChart>(form);
                // The first tick only reads the counter; the second finds it unchanged.
                Pump(() => chart.Count == 1);
                File.WriteAllText(counter, "3000\n");
                Pump(() => chart.Count == 2);
                File.WriteAllText(counter, "4000\n");
                Pump(() => chart.Count == 3);

                // Traced: a 0 for the unchanged second reading, then (3000 - 1000) * 8 / 1000 = 16
                // and (4000 - 3000) * 8 / 1000 = 8. The gauge gets 8 * 100 / 16.
                Assert.Equal(new object[] { 0, 16, 8 }, chart.GetHistory.ToArray());
                Assert.Equal("8 kbps", Find<CoolLabel>(form).Text);
                // 8 kbps of the chart's maximum, 16.
                Assert.Equal(50, Find<Gauge>(form).Value);
            }
            // The timer outlives the form; with no counter to read it stops.
            File.Delete(counter);
        }

        [Fact]
        public void OutputThatIsNotANumber_StopsPollingForGood()
        {
            string counter = Path.GetTempFileName();
            // This text fails long.TryParse on the first tick, which clears the program and stops
            // the timer.
            File.WriteAllText(counter, "none\n");
            using (var form = new MainForm(new[] { "cat", counter }))
            {
                form.Show();
                Wait(1500);
                var stats = Find<CheckBox>(form);
                // Turning Stats off re-enables the timer only while a program is set, so polling
                // stays stopped.
                stats.Checked = true;
                stats.Checked = false;
                File.WriteAllText(counter, "0\n");
                Wait(1400);
                File.WriteAllText(counter, "1000\n");
                // The 2.6 seconds of valid counters are enough for two ticks, which would add a
                // chart entry if polling had resumed.
                Wait(1200);

                Assert.Equal(0, Find<CoolChart>(form).Count);
            }
            File.Delete(counter);
        }

        [Fact]
        public void Stats_DropsIdleStartDrawsBarsAndShowsFigures()
        {
            using (var form = new MainForm(new string[0]))
            {
                form.Show();
                var chart = Find<CoolChart>(form);
                // HistoryCleanFirsts, run when Stats is checked, removes the two zeros and the 5
                // after them, leaving four 70s.
                foreach (int kbps in new[] { 0, 0, 5, 70, 70, 70, 70 })
                    chart.AddValue(kbps);
                var stats = Find<CheckBox>(form);

                stats.Checked = true;
                Assert.Equal(4, chart.Count);
                Assert.Equal("Average 65, median 65, modal 65, deviation 0 kbps", Find<CoolLabel>(form).Text);
                Assert.True(IsBar(chart));

                stats.Checked = false;
                // Unchecking calls DrawStats(false), so the bar is no longer painted.
                Assert.False(IsBar(chart));
            }
        }

        [Fact]
        public void Stats_OnAnEmptyChart_ShowsEmptyFiguresAndSwitchesTheOverlayOff()
        {
            using (var form = new MainForm(new string[0]))
            {
                form.Show();
                var chart = Find<CoolChart>(form);

                Find<CheckBox>(form).Checked = true;
                Assert.Equal("Average 0, median 0, modal 0, deviation 0 kbps", Find<CoolLabel>(form).Text);
                // With no readings, the figures are all zero, and the test expects no bar, even
                // after readings arrive while Stats stays checked.
                Assert.False(IsBar(chart));
                chart.AddValue(70);
                chart.AddValue(70);
                Assert.False(IsBar(chart));
            }
        }

        [Fact]
        public void Replay_FillsTheProgressBarAndKeepsTheHistory()
        {
            using (var form = new MainForm(new string[0]))
            {
                form.Show();
                var chart = Find<CoolChart>(form);
                var progress = Find<CoolProgress>(form);
                chart.AddValue(10);
                chart.AddValue(20);
                chart.AddValue(30);
                Assert.Equal(0, progress.Value);

                Click(form, "Replay");
                // RunStats reports its progress before PerformClick returns, so the bar is already
                // at 100. ClearScreen leaves the stored readings alone.
                Assert.Equal(100, progress.Value);
                Assert.Equal(new object[] { 10, 20, 30 }, chart.GetHistory.ToArray());
            }
        }

        [Fact]
        public void Clear_EmptiesTheChart()
        {
            using (var form = new MainForm(new string[0]))
            {
                form.Show();
                var chart = Find<CoolChart>(form);
                chart.AddValue(10);
                chart.AddValue(20);

                Click(form, "Clear");
                Assert.Equal(0, chart.Count);
            }
        }

        [Fact]
        public void ClickOnAPoint_SelectsIt_AndTheSelectionFollowsItsReading()
        {
            using (var form = new MainForm(new string[0]))
            {
                form.Show();
                var chart = Find<CoolChart>(form);
                chart.AddValue(7);
                chart.Refresh();
                Application.DoEvents();

                // On the 400 x 200 chart the newest slot is at x 62 + 29 * 11, and 7 of 7 at the
                // top line, y 10.
                MouseClick(chart, 381, 10);
                Assert.Equal(29, chart.SelectedItem);
                chart.AddValue(3);
                // A new reading moves the selected point one slot older, and the selection index
                // follows it.
                Assert.Equal(28, chart.SelectedItem);
                MouseClick(chart, 381, 150);
                // A click lower in the same column is expected to clear the selection.
                Assert.Equal(-1, chart.SelectedItem);
            }
        }

        internal static T Find<T>(Form form) where T : Control
        {
            // Single throws unless the form holds exactly one control of that type, so a test
            // fails at once if the layout changes.
            return form.Controls.OfType<T>().Single();
        }

        private static void Click(Form form, string text)
        {
            // PerformClick raises Click as a user press would, running the form's handler
            // synchronously.
            form.Controls.OfType<Button>().Single(b => b.Text == text).PerformClick();
        }

        private static void MouseClick(Control control, int x, int y)
        {
            // OnMouseClick is protected, so reflection calls it directly, with no real mouse input
            // involved.
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        /// <summary>
        /// Whether the top stats bar covers the chart at (300, 21), inside its row on the
        /// 400 x 200 chart. Mono clips DrawToBitmap to the control's bounds in its parent, so the
        /// point lies right of 270.
        /// </summary>
        private static bool IsBar(CoolChart chart)
        {
            using (var bitmap = new Bitmap(chart.Width, chart.Height))
            {
                chart.DrawToBitmap(bitmap, new Rectangle(0, 0, chart.Width, chart.Height));
                Color color = bitmap.GetPixel(300, 21);
                return color.G > 100 && color.R < 100;
            }
        }

        internal static void Pump(Func<bool> until)
        {
            // Runs the message loop on this thread so timer ticks and paints happen. It checks the
            // condition between passes and fails the test after 5 seconds.
            var watch = Stopwatch.StartNew();
            while (!until())
            {
                Assert.True(watch.ElapsedMilliseconds < 5000, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        private static void Wait(int milliseconds)
        {
            var watch = Stopwatch.StartNew();
            // Pumps rather than sleeps, so the form's timer keeps ticking while the test waits.
            Pump(() => watch.ElapsedMilliseconds >= milliseconds);
        }
    }
}
