using System;
using System.Drawing;
using System.Windows.Forms;

namespace DaldaDor
{
    /// <summary>
    /// The main window: polls a byte counter once a second and shows its growth in kbps on the
    /// gauge, the chart and the label.
    /// </summary>
    class MainForm : Form
    {
        private Gauge _gauge;
        private CoolChart _chart;
        private CoolLabel _label;
        private CoolProgress _progress;
        private CheckBox _stats;
        private Button _replay;
        private Button _clear;
        private Timer _timer;
        private string _program;
        private string _arguments;
        private long _lastCounter;

        /// <summary>
        /// Constructor. The first argument is the program that prints the counter, the rest its
        /// arguments; with none, nothing is polled.
        /// </summary>
        public MainForm(string[] args)
        {
            Text = "DaldaDor";
            ClientSize = new Size(680, 335);

            _gauge = new Gauge();
            _gauge.Bounds = new Rectangle(10, 10, 250, 250);
            _gauge.isSpring = true;

            _chart = new CoolChart();
            _chart.Bounds = new Rectangle(270, 10, 400, 200);
            _chart.ShowAverageLine = true;
            _chart.OnStatsProgress += new CoolChart.StatsProgressEventHandler(_chart_OnStatsProgress);

            _label = new CoolLabel();
            _label.Bounds = new Rectangle(270, 215, 400, 45);

            _progress = new CoolProgress();
            _progress.Bounds = new Rectangle(270, 270, 400, 22);
            _progress.Value = 0;

            _stats = new CheckBox();
            _stats.Appearance = Appearance.Button;
            _stats.Text = "Stats";
            _stats.Bounds = new Rectangle(270, 302, 80, 25);
            _stats.CheckedChanged += new EventHandler(_stats_CheckedChanged);

            _replay = new Button();
            _replay.Text = "Replay";
            _replay.Bounds = new Rectangle(360, 302, 80, 25);
            _replay.Click += new EventHandler(_replay_Click);

            _clear = new Button();
            _clear.Text = "Clear";
            _clear.Bounds = new Rectangle(450, 302, 80, 25);
            _clear.Click += new EventHandler(_clear_Click);

            Controls.AddRange(new Control[] { _gauge, _chart, _label, _progress, _stats, _replay, _clear });

            _lastCounter = -1;
            _timer = new Timer();
            _timer.Interval = 1000;
            _timer.Tick += new EventHandler(_timer_Tick);
            if (args.Length > 0)
            {
                _program = args[0];
                _arguments = string.Join(" ", args, 1, args.Length - 1);
                _timer.Start();
            }
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            long counter;
            if (!long.TryParse(Utils.Run_Console_Program(_program, _arguments).Trim(), out counter))
            {
                // Polling stops for good: the Stats toggle does not start it again.
                _program = null;
                _timer.Stop();
                return;
            }
            if (_lastCounter >= 0)
            {
                // Bytes grown over the one-second tick, as kilobits per second.
                int kbps = (int)((counter - _lastCounter) * 8 / 1000);
                _chart.AddValue(kbps);
                _gauge.Value = kbps * 100 / _chart.MaxValue;
                _label.Text = kbps + " kbps";
            }
            _lastCounter = counter;
        }

        private void _stats_CheckedChanged(object sender, EventArgs e)
        {
            if (_stats.Checked)
            {
                _timer.Stop();
                // The counter grows while paused, so the next reading starts from a fresh one.
                _lastCounter = -1;
                _chart.HistoryCleanFirsts();
                _chart.DrawStats(true);
                StatArrayList.Stats stats = _chart.ChartStats();
                _label.Text = "Average " + stats.PonderatedAverage + ", median " + stats.MedianValue + ", modal "
                    + stats.ModalValue + ", deviation " + stats.StandardDeviation.ToString("0.#") + " kbps";
            }
            else
            {
                _chart.DrawStats(false);
                _timer.Enabled = _program != null;
            }
        }

        private void _replay_Click(object sender, EventArgs e)
        {
            _chart.ClearScreen();
            _chart.RunStats();
        }

        private void _chart_OnStatsProgress(int progress)
        {
            _progress.Value = progress;
            // RunStats holds the UI thread, so the bar paints now rather than after the replay.
            _progress.Refresh();
        }

        private void _clear_Click(object sender, EventArgs e)
        {
            _chart.ClearAll();
        }
    }
}
