/*
 * A panel that plots a sliding window of integer samples, labelled in kbps, as a line of bubbles
 * over a grid. It also draws a level bar for the newest sample and can show an overlay of
 * distribution bars. The AddValue family shifts the window left and recomputes the maximum,
 * minimum and average, and two of them also append to a history list capped at MAX_HISTORY
 * entries. OnPaint draws every frame into tempBMP through g, which OnResize creates, then copies
 * that bitmap to the screen. The layout values OnPaint computes (dx, dy, hg, xspace, yspace) are
 * reused by the mouse handlers to hit-test bubbles. DrawStats builds statistics from the history,
 * and the next paint draws and caches the overlay; RunStats replays the history through the
 * window.
 */
namespace DaldaDor {
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    internal class CoolChart : Panel {
        /// <summary>
        /// Statistics built from the history by DrawStats; OnPaint reads statsArray.fr for the
        /// overlay bars and ChartStats returns myStats.
        /// </summary>
        private StatArrayList statsArray;
        private StatArrayList.Stats myStats;
        private int _avgValue;
        private Brush _BackBrush;
        private Color _BackColor;
        private Color _ColorBuble;
        private Color _ColorBubleBorder;
        private Color _ColorGrid;
        private Color _ColorLine;
        private Pen _GridPen;
        private Brush _GridTextBrush;
        /// <summary>
        /// Every value passed to AddValue or AddValueSilent, oldest first, trimmed from the front
        /// to hold at most MAX_HISTORY entries.
        /// </summary>
        private ArrayList _history;
        private int _maxValue;
        private int _minValue;
        private bool _resetMax;
        /// <summary>
        /// Index into _values of the highlighted bubble, or a value outside 0..NR_VALUES-1 for
        /// none; each add decrements it so the highlight moves left with its value.
        /// </summary>
        private int _selected;
        private bool _show_avg;
        private int _statsMargin;
        private int _sizeHalf;
        private int _totValue;
        /// <summary>
        /// Sliding window: only indices 0..NR_VALUES-1 are used, index NR_VALUES-1 is the newest,
        /// and -1 marks an empty slot that is neither drawn nor joined by a line.
        /// </summary>
        private int[] _values;
        private int dx;
        private int dy;
        private int h;
        private int hg;
        private int MAX_HISTORY;
        private int NR_LEVELS;
        private int NR_VALUES;
        private int valX;
        private int valX0;
        private int valY;
        private int valY0;
        private int w;
        private int wg;
        private int x;
        private int xs;
        private int xspace;
        private int y;
        private int ys;
        private int yspace;
        private int xBar;
        private int yInfo;
        private bool _drawStats;
        /// <summary>
        /// Copy of a whole finished frame with the stats overlay; while it exists OnPaint draws it
        /// over the new frame instead of redrawing the bars.
        /// </summary>
        private Bitmap drawStatsBMP;
        private Bitmap tempBMP;
        private Graphics g;
        private Font fntTahoma8;
        private Font fntTahoma9;
        private StringFormat rightFormat;
        private StringFormat centerFormat;
        private Pen penLine;

        public delegate void StatsProgressEventHandler(int progress);
        public event StatsProgressEventHandler OnStatsProgress;

        /// <summary>
        /// With double buffering and ResizeRedraw set, every resize repaints the whole control.
        /// _maxValue starts at NR_LEVELS - 1, the smallest top of scale, so the level labels read 0
        /// to 7 and the scaling divisions have a nonzero divisor while the window is empty.
        /// </summary>
        public CoolChart() {
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);

            centerFormat = new StringFormat {
                Alignment = StringAlignment.Center
            };
            rightFormat = new StringFormat {
                Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center
            };

            fntTahoma9 = new Font("Tahoma", 9f, FontStyle.Bold, GraphicsUnit.Pixel);
            fntTahoma8 = new Font("Tahoma", 8f, FontStyle.Bold, GraphicsUnit.Pixel);
            MouseClick += new MouseEventHandler(CoolChart_MouseClick);
            MouseMove += new MouseEventHandler(CoolChart_MouseMove);
            NR_VALUES = 30;
            NR_LEVELS = 8;
            _sizeHalf = 4;
            xs = 70;
            ys = 10;
            xBar = 8;
            yInfo = 25;
            _totValue = 0;
            _avgValue = 0;
            // One slot more than NR_VALUES is allocated here; ResetValues at the end of the
            // constructor replaces this array anyway.
            _values = new int[NR_VALUES + 1];
            _history = new ArrayList();
            MAX_HISTORY = 2000;
            _show_avg = false;
            _resetMax = true;
            _drawStats = false;
            _statsMargin = 2;
            _ColorBuble = Color.YellowGreen;
            _ColorBubleBorder = Color.ForestGreen;
            _ColorLine = _ColorBubleBorder;
            penLine = new Pen(_ColorLine, 2f);
            _maxValue = NR_LEVELS - 1;
            _minValue = int.MaxValue;
            xspace = xs;
            yspace = ys;
            _ColorGrid = Color.Gray;
            ForeColor = Color.White;
            _GridPen = Pens.Gray;
            _BackColor = Color.Black;
            _BackBrush = new SolidBrush(_BackColor);
            _GridTextBrush = Brushes.Gray;
            // -1 means nothing is selected.
            _selected = -1;
            ResetValues();
        }

        /// <summary>
        /// Shifts the window one slot left, puts Value at the end, recomputes maximum, minimum and
        /// total in the same pass, repaints and records Value in the history. With
        /// ResetMaxValueOnAdd set, the maximum is rebuilt from the window with a floor of NR_LEVELS
        /// - 1, so the scale can shrink when peaks leave; otherwise it only grows and the minimum
        /// only falls.
        /// </summary>
        public void AddValue(int Value) {
            if (_resetMax) {
                _maxValue = NR_LEVELS - 1;
                _minValue = int.MaxValue;
            }
            _totValue = 0;
            for (int i = 0; i <= (NR_VALUES - 2); i++) {
                _values[i] = _values[i + 1];
                if (_values[i] > _maxValue) {
                    _maxValue = _values[i];
                }
                if (_values[i] < _minValue) {
                    _minValue = _values[i];
                }
                _totValue += _values[i];
            }
            _values[NR_VALUES - 1] = Value;
            if (Value > _maxValue) {
                _maxValue = Value;
            }
            if (Value < _minValue) {
                _minValue = Value;
            }
            _totValue += Value;
            // Empty slots still count as -1 here: with 29 empty slots and one value of 300 the
            // total is 271 and the average rounds to 9.
            _avgValue = (int)Math.Round((double)_totValue / NR_VALUES);
            // Keeps the highlight on the same value after the shift; a highlight at index 0
            // becomes -1 and vanishes.
            _selected--;

            Invalidate();
            // Oldest entries are dropped first, so the history never exceeds MAX_HISTORY.
            while (_history.Count >= MAX_HISTORY) {
                _history.RemoveAt(0);
            }
            _history.Add(Value);
        }

        /// <summary>
        /// Same window update and repaint as AddValue, but the history is left untouched; RunStats
        /// uses it to replay the history without appending to the list it is iterating.
        /// </summary>
        public void AddValueNoHistory(int Value) {
            if (_resetMax) {
                _maxValue = NR_LEVELS - 1;
                _minValue = int.MaxValue;
            }
            _totValue = 0;
            for (int i = 0; i <= (NR_VALUES - 2); i++) {
                _values[i] = _values[i + 1];
                if (_values[i] > _maxValue) {
                    _maxValue = _values[i];
                }
                if (_values[i] < _minValue) {
                    _minValue = _values[i];
                }
                _totValue += _values[i];
            }
            _values[NR_VALUES - 1] = Value;
            if (Value > _maxValue) {
                _maxValue = Value;
            }
            if (Value < _minValue) {
                _minValue = Value;
            }
            _totValue += Value;
            _avgValue = (int)Math.Round((double)_totValue / NR_VALUES);
            _selected--;
            Invalidate();
        }

        /// <summary>
        /// Same as AddValue without Invalidate: the window and history change, but the screen
        /// updates only when something else repaints.
        /// </summary>
        public void AddValueSilent(int Value) {
            if (_resetMax) {
                _maxValue = NR_LEVELS - 1;
                _minValue = int.MaxValue;
            }
            _totValue = 0;
            for (int i = 0; i <= (NR_VALUES - 2); i++) {
                _values[i] = _values[i + 1];
                if (_values[i] > _maxValue) {
                    _maxValue = _values[i];
                }
                if (_values[i] < _minValue) {
                    _minValue = _values[i];
                }
                _totValue += _values[i];
            }
            _values[NR_VALUES - 1] = Value;
            if (Value > _maxValue) {
                _maxValue = Value;
            }
            if (Value < _minValue) {
                _minValue = Value;
            }
            _totValue += Value;
            _avgValue = (int)Math.Round((double)_totValue / NR_VALUES);
            _selected--;
            while (_history.Count >= MAX_HISTORY) {
                _history.RemoveAt(0);
            }
            _history.Add(Value);
        }

        /// <summary>
        /// Empties the history and the window and hides the stats overlay. Because ResetValues
        /// fills the window with -1 after _minValue is set to int.MaxValue, MinValue reads -1
        /// afterwards.
        /// </summary>
        public void ClearAll() {
            _drawStats = false;
            _history.Clear();
            _maxValue = NR_LEVELS - 1;
            _minValue = int.MaxValue;
            ResetValues();
            Invalidate();
        }

        /// <summary>
        /// Empties only the window and hides the overlay; the history and the current maximum are
        /// kept, so a later RunStats can replay them.
        /// </summary>
        public void ClearScreen() {
            _drawStats = false;
            ResetValues();
            Invalidate();
        }

        /// <summary>
        /// Selects the first bubble whose centre lies within half a column (dx/2) and half a level
        /// (dy/2) of the click, or clears the selection. The centres are computed from dx, dy, hg,
        /// xspace and yspace left by the last OnPaint, so the test matches the screen up to
        /// rounding.
        /// </summary>
        private void CoolChart_MouseClick(object sender, MouseEventArgs e) {
            _selected = -1;

            for (int i = 0; i <= (NR_VALUES - 1); i++) {
                var valX = (i * dx) + xspace;
                var valY = (int)Math.Round(yspace + hg - ((double)_values[i] / _maxValue) * hg);
                if ((valX > e.X - dx / 2.0) && (valX < e.X + dx / 2.0)
                         && (valY > e.Y - dy / 2.0) && (valY < e.Y + dy / 2.0))
                {
                    _selected = i;
                    break;
                }
            }
            Invalidate();
        }

        /// <summary>
        /// Shows a hand cursor while the pointer is over any bubble, using the same hit test as the
        /// click handler.
        /// </summary>
        private void CoolChart_MouseMove(object sender, MouseEventArgs e) {
            for (int i = 0; i <= (NR_VALUES - 1); i++) {
                var valX = (i * dx) + xspace;
                var valY = (int)Math.Round(yspace + hg - ((double)_values[i] / _maxValue) * hg);
                if ((valX > e.X - dx / 2.0) && (valX < e.X + dx / 2.0)
                && (valY > e.Y - dy / 2.0) && (valY < e.Y + dy / 2.0))
                {
                    Cursor = Cursors.Hand;
                    return;
                }
            }
            Cursor = Cursors.Default;
        }

        protected override void OnResize(EventArgs eventargs) {
            base.OnResize(eventargs);
            // OnPaint draws through g into this bitmap, so a resize must happen before the first
            // paint. The finished frame is copied to the screen at the end of OnPaint. A bitmap
            // cannot be made with no width or height, so an empty client area keeps the last one.
            if ((ClientSize.Width == 0) || (ClientSize.Height == 0)) {
                return;
            }
            if (g != null) {
                g.Dispose();
                tempBMP.Dispose();
            }
            tempBMP = new Bitmap(ClientSize.Width, ClientSize.Height);
            g = Graphics.FromImage(tempBMP);
            Invalidate();
        }

        /// <summary>
        /// Draws the whole frame into tempBMP through g and copies it to the screen at the end; g
        /// must already exist.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) {
            xspace = xs;
            yspace = ys;
            w = Width - 1;
            h = Height - 1;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            DrawRoundRect(g, _GridPen, _BackBrush, 0, 0, w, h, 6);

            // Layout runs in two passes: a first guess at the grid size gives the column and level
            // spacing, then the grid is rebuilt from the rounded spacing and the margins are
            // recomputed. For a 400 by 200 control: w 399, h 199, wg 311, hg 154, dx round(311/29)
            // = 11, dy round(154/7) = 22, then wg 319, hg 154, yspace 10 and xspace 399 - 319 - 10
            // - 8 = 62, so the grid shifts left to fit.
            wg = ((w - xspace) - yspace) - xBar;
            hg = (h - (2 * yspace)) - yInfo;
            dx = (int)Math.Round((double)wg / (NR_VALUES - 1));
            dy = (int)Math.Round((double)hg / (NR_LEVELS - 1));
            wg = (NR_VALUES - 1) * dx;
            hg = (NR_LEVELS - 1) * dy;
            yspace = (int)Math.Round((h - hg - yInfo) / 2.0);
            xspace = (w - wg - yspace) - xBar;
            for (int i = 0; i <= (NR_VALUES - 1); i++) {
                x = (i * dx) + xspace;
                g.DrawLine(_GridPen, x, yspace, x, hg + yspace);
            }
            for (int j = 0; j <= (NR_LEVELS - 1); j++) {
                y = (j * dy) + yspace;
                g.DrawLine(_GridPen, xspace, y, wg + xspace, y);
            }
            // Level labels run from 0 at the bottom to _maxValue at the top in equal steps; with a
            // maximum of 700 and 8 levels they read 0, 100, ..., 700, right-aligned just left of
            // the grid.
            for (int k = 0; k <= (NR_LEVELS - 1); k++) {
                var str = (int)Math.Round((double)k / (NR_LEVELS - 1) * _maxValue) + " kbps";
                SizeF labelSize = g.MeasureString(str, fntTahoma8);
                g.DrawString(str, fntTahoma8, _GridTextBrush, xspace - labelSize.Width - 1f, hg + yspace - k * dy - labelSize.Height / 2f);
            }
            // The average line is drawn with the origin moved to the top-left of the grid, and its
            // height is flipped as hg minus the scaled average.
            if (_show_avg) {
                g.TranslateTransform(xspace, yspace);
                var valY = (int)Math.Round((double)_avgValue / _maxValue * hg);
                g.DrawLine(Pens.Red, 0, hg - valY, wg, hg - valY);
                g.ResetTransform();
            }
            // Until the ResetTransform below, x runs from 0 at the oldest slot to wg at the
            // newest, and y from 0 at the top of the grid to hg at the bottom.
            g.TranslateTransform(xspace, yspace);
            for (int m = 1; m <= (NR_VALUES - 1); m++) {
                valX0 = ((m - 1) * dx);
                valY0 = (int)Math.Round((double)_values[m - 1] / _maxValue * hg);
                valX = m * dx;
                valY = (int)Math.Round((double)_values[m] / _maxValue * hg);
                // A segment leaving an empty slot collapses to a single point at the current
                // value, and a segment into an empty slot is skipped, so -1 slots leave gaps in
                // the line.
                if (_values[m - 1] < 0) {
                    valY0 = valY;
                    valX0 = valX;
                }
                if (_values[m] >= 0) {
                    g.DrawLine(penLine, valX0, hg - valY0, valX, hg - valY);
                }
            }
            for (int n = 0; n <= (NR_VALUES - 1); n++) {
                valX = n * dx;
                valY = (int)Math.Round((double)_values[n] / _maxValue * hg);
                if (_values[n] >= 0) {
                    // The selected bubble is drawn orange with a red ring, with its value as a
                    // label centred above it; the label is clamped to stay within 0..wg
                    // horizontally and 0..hg vertically.
                    if (_selected == n) {
                        g.FillEllipse(Brushes.Orange, valX - _sizeHalf, (hg - valY) - _sizeHalf, 2 * _sizeHalf, 2 * _sizeHalf);
                        g.DrawEllipse(Pens.Red, (valX - _sizeHalf) - 1, (hg - valY) - _sizeHalf - 1, (2 * _sizeHalf) + 2, (2 * _sizeHalf) + 2);
                        var valueText = _values[n].ToString() + " kbps";
                        SizeF valueSize = g.MeasureString(valueText, fntTahoma8);
                        var vX = valX;
                        var vY = (int)Math.Round(hg - valY - valueSize.Height - _sizeHalf - 2f);
                        if (vX < valueSize.Width / 2f) {
                            vX = (int)Math.Round(valueSize.Width / 2f);
                        }
                        if (vX > wg - valueSize.Width / 2f) {
                            vX = (int)Math.Round(wg - valueSize.Width / 2f);
                        }
                        vY = vY < 0 ? 0 : vY;
                        vY = vY > hg ? hg : vY;
                        using (Brush foreBrush = new SolidBrush(ForeColor)) {
                            g.DrawString(valueText, fntTahoma8, foreBrush, vX, vY, centerFormat);
                        }
                    } else {
                        using (Brush bubbleBrush = new SolidBrush(_ColorBuble))
                        using (Pen bubblePen = new Pen(_ColorBubleBorder)) {
                            g.FillEllipse(bubbleBrush, valX - _sizeHalf, (hg - valY) - _sizeHalf, 2 * _sizeHalf, 2 * _sizeHalf);
                            g.DrawEllipse(bubblePen, valX - _sizeHalf, (hg - valY) - _sizeHalf, 2 * _sizeHalf, 2 * _sizeHalf);
                        }
                    }
                }
            }

            // Level bar right of the grid for the newest value: lime lines every 2 pixels up to
            // its scaled height, and none when the value is negative.
            int newest = _values[this.NR_VALUES - 1];
            valY = (int)Math.Round((double)newest*this.hg/this._maxValue);
            valY = valY < 0 ? 0 : valY;

                for (int lineY = 0; lineY < valY; lineY+=2)
                {
                    g.DrawLine(Pens.Lime, this.wg + yspace / 2, this.hg - lineY, this.wg + yspace / 2 + xBar, this.hg - lineY);
                }


            // The newest value goes under the bar on two lines, right-aligned; an empty slot shows
            // no text.
            String newestText = newest.ToString() + "\r\nkbps";
                if (newest < 0)
                {
                    newestText = "";
                }     
                g.DrawString(newestText, fntTahoma9, Brushes.LimeGreen, wg + xBar + yspace - 1, hg + yspace + 4, rightFormat);

            g.ResetTransform();
            // Stats overlay: a cached frame is reused as is; otherwise, with at least two history
            // entries, the overlay is drawn and the finished frame cached, and with fewer the
            // overlay switches itself off.
            if (_drawStats) {
                if (drawStatsBMP != null) {
                    g.DrawImageUnscaled(drawStatsBMP, 0, 0);
                } else if ((_history.Count > 1)) {
                    g.TranslateTransform(xspace, yspace);
                    // DrawStats cleared the selection before this paint drew the points, so no
                    // highlighted point or label is cached under the dimmed overlay.
                    SelectedItem = -1;

                    using (Brush dimBrush = new SolidBrush(Color.FromArgb(128, Color.Black))) {
                        g.FillRectangle(dimBrush, -_sizeHalf, -_sizeHalf, wg + xBar + yspace, hg + 2 * _sizeHalf + 2);
                    }
                    // One bar per level band from the top of the grid down: row 1 shows
                    // fr[NR_LEVELS - 2] and the last row shows fr[0]. With 8 levels, rows 1 to 4
                    // are green, rows 5 and 6 yellow, and row 7, the bottom band, red.
                    for (int row = 1; (row <= (NR_LEVELS - 1)); row++) {
                        y = ((row - 1) * dy);
                        // The *100 and /100 cancel, so the width is fr times wg, truncated; 0.25
                        // on a grid 320 wide gives 80.
                        int barWidth = (int)(((statsArray.fr[(NR_LEVELS - 1) - row]) * 100.0 * wg) / 100);
                        // Bars start at x 1, so a full-width bar is narrowed by 2 to end at wg - 1
                        // instead of wg + 1.
                        if (barWidth == wg) {
                            barWidth -= 2;
                        }
                        Color start, end;
                        if (row <= ((NR_LEVELS / 2))) {
                            start = Color.LimeGreen;
                            end = Color.ForestGreen;
                        } else {
                            start = Color.Yellow;
                            end = Color.DarkOrange;
                        }
                        if (row == (NR_LEVELS - 1)) {
                            start = Color.Red;
                            end = Color.DarkRed;
                        }
                        int glossHeight = 4;
                        var glossBrush = new LinearGradientBrush(new Point(0, 0), new Point(0, glossHeight), start, Color.FromArgb(128, Color.White));
                        var barBrush = new LinearGradientBrush(new Point(0, 0), new Point(0, dy), Color.FromArgb(220, start), Color.FromArgb(255, end));

                        g.FillRectangle(barBrush, 1, (y + _statsMargin), barWidth, (dy - (2 * _statsMargin)));
                        g.FillRectangle(glossBrush, 1, (y + _statsMargin), barWidth, glossHeight);
                        g.DrawRectangle(Pens.Black, 1, (y + _statsMargin), barWidth, (dy - (2 * _statsMargin)));
                        barBrush.Dispose();
                        glossBrush.Dispose();
                        // The percentage sits inside the right end of the bar when it fits and
                        // just past the bar otherwise; it is drawn in black one pixel down and
                        // right, then in white, as a shadow.
                        var str = ((float)((statsArray.fr[(NR_LEVELS - 1) - row]) * 100.0)).ToString("##0.#") + "%";
                        var sizeF = g.MeasureString(str, fntTahoma9);
                        var textX = barWidth - sizeF.Width;
                        if (textX < 0) {
                            textX = barWidth + 1;
                        }
                        g.DrawString(str, fntTahoma9, Brushes.Black, 1 + textX, 1 + y + (dy - sizeF.Height) / 2f);
                        g.DrawString(str, fntTahoma9, Brushes.White, textX, y + (dy - sizeF.Height) / 2f);
                    }
                    g.ResetTransform();
                    // The clone holds the whole frame, so later frames stay hidden under it until
                    // DrawStats runs again or the overlay is switched off.
                    drawStatsBMP = (Bitmap)tempBMP.Clone();
                } else {
                    _drawStats = false;
                    drawStatsBMP = null;
                }
                GC.Collect();
            }
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.DrawImageUnscaled(tempBMP, 0, 0);
        }

        /// <summary>
        /// Turns the overlay on or off and always drops the cached frame so the next paint rebuilds
        /// it. When turned on, it builds statistics over the whole history with NR_LEVELS - 1 bands
        /// and clears the selection before that paint draws the points.
        /// </summary>
        public void DrawStats(bool ShowStatsBars) {
            _drawStats = ShowStatsBars;
            drawStatsBMP = null;
            if (_drawStats) {
                statsArray = new StatArrayList(GetHistory, NR_LEVELS - 1, true);
                myStats = statsArray.GetStats();
                _selected = -1;
            }
            GC.Collect();
            Invalidate();
        }

        /// <summary>
        /// Replays the history through the window one value at a time, selecting the newest point
        /// and repainting synchronously with Refresh at each step. It reports progress as a
        /// percentage: with 5 entries it reports 0, 25, 50, 75 and 100, and with one entry it
        /// reports 100.
        /// </summary>
        public void RunStats() {
            if (this._history.Count > 0) {
                for (int i = 0; i < this._history.Count; i++) {
                    this.AddValueNoHistory((int)this._history[i]);
                    this._selected = this.NR_VALUES - 1;
                    this.Refresh();
                    if (this.OnStatsProgress != null) {
                        this.OnStatsProgress(this._history.Count > 1 ? (i*100)/(this._history.Count - 1) : 100);
                    }
                }
            }
        }

        /// <summary>
        /// Reallocates the window from the current NR_VALUES and fills it with -1. The -1 slots can
        /// lower _minValue to -1 but never raise a _maxValue of 0 or more, and the average becomes
        /// -1.
        /// </summary>
        private void ResetValues() {
            _values = new int[NR_VALUES + 1];
            _totValue = 0;
            for (int i = 0; i <= (NR_VALUES - 1); i++) {
                _values[i] = -1;
                if (_values[i] > _maxValue) {
                    _maxValue = _values[i];
                }
                if (_values[i] < _minValue) {
                    _minValue = _values[i];
                }
                _totValue += _values[i];
            }
            _avgValue = (int)Math.Round((double)_totValue / NR_VALUES);
        }

        /// <summary>
        /// Rebuilds the background brush so the next paint uses the new colour.
        /// </summary>
        public Color ColorBackGraph {
            get {
                return _BackColor;
            }
            set {
                _BackColor = value;
                _BackBrush = new SolidBrush(_BackColor);
                Invalidate();
            }
        }

        public Color ColorBubbles {
            get {
                return _ColorBuble;
            }
            set {
                _ColorBuble = value;
                Invalidate();
            }
        }

        public Color ColorBubblesBorder {
            get {
                return _ColorBubleBorder;
            }
            set {
                _ColorBubleBorder = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Grid lines and level labels share this colour through a new pen and brush.
        /// </summary>
        public Color ColorGridLables {
            get {
                return _ColorGrid;
            }
            set {
                _ColorGrid = value;
                _GridPen = new Pen(_ColorGrid);
                _GridTextBrush = new SolidBrush(_ColorGrid);
                Invalidate();
            }
        }

        public Color ColorLine {
            get {
                return _ColorLine;
            }
            set {
                _ColorLine = value;
                penLine = new Pen(_ColorLine, 2f);
                Invalidate();
            }
        }

        public int Count {
            get {
                return _history.Count;
            }
        }

        /// <summary>
        /// Returns the history list itself, so a caller that changes it changes the chart's
        /// history; DrawStats builds its statistics from it.
        /// </summary>
        public ArrayList GetHistory {
            get { return _history; }
        }

        /// <summary>
        /// Removes leading zero entries and then one more entry: [0, 0, 5, 7] becomes [7].
        /// </summary>
        public void HistoryCleanFirsts() {
            while ((_history.Count > 0) && ((int)_history[0] == 0)) {
                _history.RemoveAt(0);
            }
            if (_history.Count > 0) {
                _history.RemoveAt(0);
            }
        }

        public int MaxValue {
            get {
                return _maxValue;
            }
        }

        public int MinValue {
            get {
                return _minValue;
            }
        }

        /// <summary>
        /// Whether each add rebuilds the maximum from the current window; see AddValue.
        /// </summary>
        public bool ResetMaxValueOnAdd {
            get {
                return _resetMax;
            }
            set {
                _resetMax = value;
                Invalidate();
            }
        }

        public int SelectedItem {
            get {
                return _selected;
            }
            set {
                _selected = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Changes the number of grid levels and resets the maximum to the new floor of NR_LEVELS -
        /// 1 while keeping the window; the next add raises the maximum to the largest window value
        /// if that is higher.
        /// </summary>
        public int SetNumberLevels {
            get {
                return NR_LEVELS;
            }
            set {
                NR_LEVELS = value;
                _maxValue = NR_LEVELS - 1;
                Invalidate();
            }
        }

        /// <summary>
        /// Changing the window size discards every value in it and refills NR_VALUES slots with -1.
        /// </summary>
        public int SetNumberValues {
            get {
                return NR_VALUES;
            }
            set {
                NR_VALUES = value;
                ResetValues();
                Invalidate();
            }
        }

        public int SetSizeHalfBubble {
            get {
                return _sizeHalf;
            }
            set {
                _sizeHalf = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The setter does not repaint; the change shows on the next paint.
        /// </summary>
        public bool ShowAverageLine {
            get {
                return _show_avg;
            }
            set {
                _show_avg = value;
            }
        }

        public int SetStatsMargin {
            get {
                return _statsMargin;
            }
            set {
                _statsMargin = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Returns the statistics stored by the last DrawStats(true).
        /// </summary>
        public StatArrayList.Stats ChartStats() {
            return myStats;
        }

        /// <summary>
        /// Builds a closed path of four straight edges joined by quarter-circle arcs in 2 * radius
        /// squares at the corners, fills it with b and outlines it with p. OnPaint calls it with
        /// radius 6 over the whole control, which also paints over the previous frame.
        /// </summary>
        private void DrawRoundRect(Graphics g, Pen p, Brush b, int X, int Y, int width, int height, int radius) {
            GraphicsPath path = new GraphicsPath();
            path.AddLine(X + radius, Y, X + width - (radius * 2), Y);
            path.AddArc(X + width - (radius * 2), Y, radius * 2, radius * 2, 270, 90);
            path.AddLine(X + width, Y + radius, X + width, (Y + height) - (radius * 2));
            path.AddArc(X + width - (radius * 2), Y + height - (radius * 2), radius * 2, radius * 2, 0, 90);
            path.AddLine(X + width - (radius * 2), Y + height, X + radius, Y + height);
            path.AddArc(X, Y + height - (radius * 2), radius * 2, radius * 2, 90, 90);
            path.AddLine(X, Y + height - (radius * 2), X, Y + radius);
            path.AddArc(X, Y, radius * 2, radius * 2, 180, 90);
            path.CloseFigure();
            g.FillPath(b, path);
            g.DrawPath(p, path);
            path.Dispose();
        }
    }
}
