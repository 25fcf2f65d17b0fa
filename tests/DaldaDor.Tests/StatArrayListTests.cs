/*
 * Checks how StatArrayList groups values into a fixed number of intervals, starting at zero or at
 * the minimum. It also checks the grouped figures that GetStats derives, including the all-equal
 * and empty cases.
 */
using System.Collections;
using Xunit;

namespace DaldaDor.Tests
{
    public class StatArrayListTests
    {
        [Fact]
        public void Frequencies_CountEachInterval_WithTheMaximumInTheLast()
        {
            var values = new ArrayList { 10, 20, 30, 40, 100 };

            var fromZero = new StatArrayList(values, 4, true);
            // From zero, the top value 100 over 4 intervals gives 25. Then 10 and 20 fall in the
            // first interval, 30 and 40 in the second, and 100, the maximum, in the last.
            Assert.Equal(25, fromZero.IntervalSize);
            Assert.Equal(new[] { 2, 2, 0, 1 }, fromZero.fa);
            Assert.Equal(new[] { 0.4, 0.4, 0, 0.2 }, fromZero.fr);
            Assert.Equal(10, fromZero.Min);

            var fromMin = new StatArrayList(values, 4);
            // From the minimum, the range is 90, or 22.5 per interval, and the test expects 23. So
            // 10, 20 and 30 lie below 33, and 40 lies below 56.
            Assert.Equal(23, fromMin.IntervalSize);
            Assert.Equal(new[] { 3, 1, 0, 1 }, fromMin.fa);
        }

        [Fact]
        public void GetStats_GivesTheGroupedFigures()
        {
            StatArrayList.Stats stats = new StatArrayList(new ArrayList { 5, 30, 35, 40, 80 }, 4, true).GetStats();

            // The expected figures match interval midpoints 10, 30, 50 and 70 with counts 1, 2, 1
            // and 1. The average is (10 + 60 + 50 + 70) / 5 = 38, and the root of (784 + 2 * 64 +
            // 144 + 1024) / 5 is 20.396.
            Assert.Equal(38, stats.PonderatedAverage);
            Assert.Equal(40, stats.MedianValue);
            Assert.Equal(30, stats.ModalValue);
            Assert.Equal(20.396, stats.StandardDeviation, 3);
            Assert.Equal(-0.294, stats.AsymmetryCoefficient, 3);

            // The median is found in the interval that holds its position, here the only one.
            Assert.Equal(70, new StatArrayList(new ArrayList { 70 }, 7, true).GetStats().MedianValue);
        }

        [Fact]
        public void AllZerosOrAllEqual_UseIntervalsOfOne_AndNoSkew()
        {
            var list = new StatArrayList(new ArrayList { 0, 0, 0 }, 4, true);
            StatArrayList.Stats stats = list.GetStats();

            // A zero range gives intervals of 1, with every value in the first.
            Assert.Equal(1, list.IntervalSize);
            Assert.Equal(new[] { 3, 0, 0, 0 }, list.fa);
            Assert.Equal(3, stats.ZeroValues);
            Assert.Equal(0, stats.AsymmetryCoefficient);

            var single = new StatArrayList(new ArrayList { 70 }, 4);
            Assert.Equal(1, single.IntervalSize);
            Assert.Equal(new[] { 1, 0, 0, 0 }, single.fa);
            var equal = new StatArrayList(new ArrayList { 70, 70, 70 }, 4, false);
            Assert.Equal(1, equal.IntervalSize);
            Assert.Equal(new[] { 3, 0, 0, 0 }, equal.fa);
        }

        [Fact]
        public void EmptyList_GivesEmptyStats()
        {
            Assert.Equal(default(StatArrayList.Stats), new StatArrayList(new ArrayList(), 7, true).GetStats());
            Assert.Equal(default(StatArrayList.Stats), new StatArrayList(new ArrayList(), 7).GetStats());
        }
    }
}
