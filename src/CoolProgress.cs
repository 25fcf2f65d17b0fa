/*
 * Paints a horizontal progress bar whose filled width is Value percent of the control width. The
 * fill is split into two gradient halves, and a silver and white border is drawn over it. OnResize
 * keeps the height even so the two halves meet exactly, and setting Value repaints.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DaldaDor
{
    /// <summary>
    /// CoolProgress
    /// </summary>
    class CoolProgress : UserControl
    {
        private int val;
        private Color color1, color2;

        /// <summary>
        /// Constructor
        /// </summary>
        public CoolProgress()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            BackColor = Color.Gainsboro;
            val = 10;
            color1 = Color.LimeGreen;
            color2 = Color.DarkGreen;
            
        }
        /// <summary>
        /// Evenimentul de desenare .
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
                        
            Pen borderPen = new Pen(Color.Silver, 2.0f);
            int w = this.Width;
            int h = this.Height;
            int gh = h / 2;
            // The filled width uses integer arithmetic: with Width 201 and val 50, (200 * 50) /
            // 100 = 100 pixels.
            int gw = (w - 1) * val / 100;
            
            Rectangle topRect = new Rectangle(0, 0, w, gh);
            Rectangle bottomRect = new Rectangle(0, gh, w, gh);

            // The top half shades from color1 to color2 downward and the bottom half from color2
            // back to color1, so the color2 band sits at the middle and the bar is mirrored about
            // its centre line.
            LinearGradientBrush topBrush = new LinearGradientBrush(topRect, color1, color2, 90.0f);
            LinearGradientBrush bottomBrush = new LinearGradientBrush(bottomRect, color2, color1, 90.0f);
            
            e.Graphics.FillRectangle(topBrush, 0, 0, gw, gh);
            e.Graphics.FillRectangle(bottomBrush, 0, gh, gw, gh);
             
            // The 2-pixel silver border is drawn over the fill, then a 1-pixel white line is inset
            // one pixel inside it.
            e.Graphics.DrawRectangle(borderPen, 0, 0, w, h);
            e.Graphics.DrawRectangle(Pens.White, 1, 1, w - 3, h - 3);
            borderPen.Dispose();
            topBrush.Dispose();
            bottomBrush.Dispose();
        }
        /// <summary>
        /// Evenimentul de resize.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            // An odd height is raised by one so that h / 2 splits it into two equal halves. For
            // example, Height 21 becomes 22 and each half is 11 pixels.
            if (Height % 2 > 0)
                Height += 1;            
            base.OnResize(e);
        }

        /// <summary>
        /// Setarea valorii progresului in %
        /// </summary>
        public int Value
        {
            get { return val; }
            set { val = value;  Invalidate(); }
        }
    }
}
