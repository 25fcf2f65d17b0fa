/*
 * Draws the label's text centred with a one-pixel drop shadow. The constructor sets up
 * double-buffered painting and a centred StringFormat, OnResize recomputes the text and shadow
 * rectangles, and OnPaint draws the text twice into them. ShadowColor and Alignment change this
 * shared drawing state and request a repaint.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DaldaDor
{
    /// <summary>
    /// Clasa CoolLabel
    /// </summary>
    public class CoolLabel : Label
    {
        private Color ShadowC;
        
        /// <summary>
        /// Both rectangles are set only in OnResize. The shadow rectangle has the same size,
        /// shifted one pixel right and one pixel down.
        /// </summary>
        private RectangleF mRect;
        private RectangleF mRectShadow;
        private StringFormat fdraw;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CoolLabel()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            
            ShadowC = Color.Silver;
            
            // One StringFormat is kept for every paint. Alignment edits it in place, while
            // LineAlignment stays centred vertically.
            fdraw = new StringFormat();
            fdraw.Alignment = StringAlignment.Center;
            fdraw.LineAlignment = StringAlignment.Center;
        }
        /// <summary>
        /// Evenimentul de desenare.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (Brush shadowBrush = new SolidBrush(ShadowC), textBrush = new SolidBrush(ForeColor))
            {
                // The shadow is drawn first so the text drawn next covers it, leaving only the
                // one-pixel offset visible as a shadow.
                e.Graphics.DrawString(Text, this.Font, shadowBrush, mRectShadow,fdraw);
                e.Graphics.DrawString(Text, this.Font, textBrush, mRect, fdraw);
            }
        }
        /// <summary>
        /// Evenimentul de resize
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            mRect = new Rectangle(0, 0, Width - 1, Height - 1);
            mRectShadow = new Rectangle(1, 1, Width - 1, Height - 1);
            Invalidate();
        }
        
        /// <summary>
        /// Culoarea umbrei.
        /// </summary>
        public Color ShadowColor
        {
            get { return ShadowC; }
            set { ShadowC = value; Invalidate(); }
        }
        /// <summary>
        /// Alinierea Textului in control
        /// </summary>
        public StringAlignment Alignment
        {
            get { return fdraw.Alignment; }
            set { fdraw.Alignment = value; Invalidate(); }
        }
    }
}
