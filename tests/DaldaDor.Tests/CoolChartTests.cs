/*
 * Exercises CoolChart on its own, with no form: each test feeds readings through AddValue and
 * checks MaxValue, the stored history, drawing after a resize and the progress that RunStats
 * reports.
 */
using System.Collections.Generic;
using System.Drawing;
using Xunit;

namespace DaldaDor.Tests
{
    public class CoolChartTests
    {
        [Fact]
        public void MaxValue_FollowsTheWindowDownToItsFloor_UnlessResetIsOff()
        {
            var chart = new CoolChart();
            chart.AddValue(100);
            for (int i = 0; i < 29; i++)
                chart.AddValue(1);
            Assert.Equal(100, chart.MaxValue);
            chart.AddValue(1);
            // One more reading of 1 after the 29 ones, and the test expects the maximum to drop
            // from 100 to 7.
            Assert.Equal(7, chart.MaxValue);

            // With ResetMaxValueOnAdd off, the same sequence leaves the maximum at 100.
            chart.ResetMaxValueOnAdd = false;
            chart.AddValue(100);
            for (int i = 0; i < 30; i++)
                chart.AddValue(1);
            Assert.Equal(100, chart.MaxValue);
        }

        [Fact]
        public void History_KeepsTheNewest2000()
        {
            var chart = new CoolChart();
            for (int i = 0; i < 2005; i++)
                chart.AddValue(i);

            Assert.Equal(2000, chart.Count);
            // Of readings 0 to 2004, the oldest five are gone, so the history starts at 5.
            Assert.Equal(5, chart.GetHistory[0]);
        }

        [Fact]
        public void HistoryCleanFirsts_DropsLeadingZerosAndTheEntryAfterThem()
        {
            var chart = new CoolChart();
            foreach (int kbps in new[] { 0, 0, 3, 5, 0 })
                chart.AddValue(kbps);

            chart.HistoryCleanFirsts();
            // The two leading zeros and the 3 that follows them go, and the trailing 0 stays.
            Assert.Equal(new object[] { 5, 0 }, chart.GetHistory.ToArray());
        }

        [Fact]
        public void Resize_ToNoHeightAndBack_KeepsDrawing()
        {
            var chart = new CoolChart();
            chart.Size = new Size(400, 0);
            chart.Size = new Size(400, 200);
            chart.AddValue(5);

            using (var bitmap = new Bitmap(400, 200))
            {
                // There is no assertion, so the test passes as long as drawing after a zero-height
                // size does not throw.
                chart.DrawToBitmap(bitmap, new Rectangle(0, 0, 400, 200));
            }
        }

        [Fact]
        public void RunStats_ReportsProgressFrom0To100()
        {
            var chart = new CoolChart();
            var reported = new List<int>();
            chart.OnStatsProgress += reported.Add;
            foreach (int kbps in new[] { 1, 2, 3, 4, 5 })
                chart.AddValue(kbps);

            chart.RunStats();
            // Five readings give five reports, 25 apart. A single reading after ClearAll gives
            // only the final 100.
            Assert.Equal(new[] { 0, 25, 50, 75, 100 }, reported);

            reported.Clear();
            chart.ClearAll();
            chart.AddValue(9);
            chart.RunStats();
            Assert.Equal(new[] { 100 }, reported);
        }
    }
}
