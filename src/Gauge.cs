/*
 * Animates a needle dial. A background image is stretched over the control, a needle image and an
 * optional shadow are rotated about a pivot near the centre, and a cap image is drawn over the
 * pivot. Value maps linearly to an angle of 2.4 degrees per unit, starting from 240 when the
 * maximum is 100, wrapped into the range 0 to 360. Without spring mode the setter moves the needle
 * at once. With isSpring on, the setter only starts a timer, and each tick walks the displayed
 * position toward Value and repaints until the two match.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace DaldaDor
{
    /// <summary>
    /// Clasa pentru Gauge (Cadran)
    /// </summary>
    class Gauge: Panel
    {

        private Image _img_bg;
        private Image _img_ac;
        private Image _img_ac_shadow;
        private Image _img_capac;

        private int _value;
        /// <summary>
        /// In spring mode this holds the needle's displayed position, which trails _value until the
        /// timer catches up. Otherwise it equals _value.
        /// </summary>
        private int _value_old;
        /// <summary>
        /// Degrees per value unit, fixed in the constructor from the initial maximum: 240 / 100 =
        /// 2.4.
        /// </summary>
        private float _step;
        private int _maxValue;
        /// <summary>
        /// Current needle angle in degrees, normally within 0 to 360. OnPaint rotates the needle by
        /// it and picks the shadow offset from it.
        /// </summary>
        private float _angle;
        private float _angle0;
        private int _ac_height;
        private bool _isSpring;
        private bool _showShadow;

        private int _offsetX;
        private int _offsetY;

        private int _pivotX;
        private int _pivotY;


        private System.Timers.Timer _timer;
        private int _timer_interval;

        /// <summary>
        /// Constructor.
        /// </summary>
        public Gauge()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);

            _isSpring = false;
            _timer_interval = 100;
            _angle0 = 240;
            _angle = _angle0;
            _maxValue = 100;
            _step = 240f / _maxValue;
            _value = 0;
            _value_old = _value;
            _img_bg = DaldaDor.Properties.Resources.cadran;
            _img_capac = DaldaDor.Properties.Resources.capac;
            _img_ac = DaldaDor.Properties.Resources.ac;
            _img_ac_shadow = DaldaDor.Properties.Resources.ac_shadow;
            _ac_height = _img_ac.Height;
            _showShadow = true;
            _offsetX = -2;
            _offsetY = 0;

            _timer = new System.Timers.Timer();
            _timer.Interval = _timer_interval;
            _timer.Elapsed += new System.Timers.ElapsedEventHandler(_timer_Elapsed);
            _timer.SynchronizingObject = this;
            
        }
        /// <summary>
        /// Evenimentul de desenare.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            g.DrawImage(_img_bg, 0, 0, Width, Height);

            // The pivot is recomputed on every paint from the current size plus SetOffset, so
            // resizing the control or changing the offset moves it.
            _pivotX = Width / 2 + _offsetX;
            _pivotY = Height / 2 + _offsetY;

            g.TranslateTransform(_pivotX, _pivotY);
            // The needle image hangs downward from the pivot, since it is drawn from y = 0 to its
            // height, and GDI+ rotates clockwise on screen. With the defaults, value 0 (angle 240)
            // points down-left, 50 (angle 0) points straight up and 100 (angle 120) points
            // down-right.
            g.RotateTransform(_angle - 180);

            int shadowOffsetX = -2, shadowOffsetY = -2;

            // The shadow shift is chosen by the 30-degree band the needle angle falls in. The -2,
            // -2 default applies only to angles outside 0 to 360.
            if (_angle < 30) { shadowOffsetX = 1; shadowOffsetY = 1; }
            if (_angle >= 30 && _angle < 60) { shadowOffsetX = 2; shadowOffsetY = 1; }
            if (_angle >= 60 && _angle < 90) { shadowOffsetX = 3; shadowOffsetY = -1; }
            if (_angle >= 90 && _angle < 120) { shadowOffsetX = 2; shadowOffsetY = -1; }
            if (_angle >= 120 && _angle < 150) { shadowOffsetX = 2; shadowOffsetY = -1; }
            if (_angle >= 150 && _angle < 180) { shadowOffsetX = 0; shadowOffsetY = 0; }
            if (_angle >= 180 && _angle < 210) { shadowOffsetX = 0; shadowOffsetY = 0; }
            if (_angle >= 210 && _angle < 240) { shadowOffsetX = 0; shadowOffsetY = 0; }
            if (_angle >= 240 && _angle < 270) { shadowOffsetX = -3; shadowOffsetY = 1; }
            if (_angle >= 270 && _angle < 300) { shadowOffsetX = -2; shadowOffsetY = 1; }
            if (_angle >= 300 && _angle < 330) { shadowOffsetX = -1; shadowOffsetY = 1; }
            if (_angle >= 330 && _angle < 360) { shadowOffsetX = 1; shadowOffsetY = 1; }

            int ac_w = _img_ac.Width / 2;
            if (_showShadow)
                g.DrawImage(_img_ac_shadow, -ac_w - shadowOffsetX, -shadowOffsetY, ac_w * 2, _ac_height);
            g.DrawImage(_img_ac, -ac_w, 0, ac_w * 2, _ac_height);

            // The transform is reset and rebuilt with translation only, so the cap stays unrotated
            // and centred on the pivot.
            g.ResetTransform();
            
            g.TranslateTransform(_pivotX, _pivotY);

            int capac_w = _img_capac.Width / 2;
            g.DrawImageUnscaled(_img_capac, -capac_w, -capac_w, capac_w * 2, capac_w * 2);
            g.ResetTransform();               
        }
        
        /// <summary>
        /// Valoarea acului setata de obicei din 0 in 100
        /// </summary>
        public int Value
        {
            get { return _value; }
            set
            {
                // Only values above the maximum are cut down, so with the default maximum a value
                // of 150 becomes 100.
                if (value > _maxValue)
                    _value = _maxValue;
                else
                    _value = value;

                // Spring mode leaves _angle unchanged here; the timer handler moves it in steps.
                if (_isSpring)
                {
                    if ((_value_old > _value))
                    {
                       // The tick interval shrinks as the jump grows. Moving from 20 to 70 gives
                       // 100 / 50 + 1 = 3 ms, and a jump of 1 gives 101 ms. An equal value keeps
                       // 100 ms, and the first tick then just stops the timer.
                       _timer.Interval = _timer_interval / (_value_old - _value) + 1;
                    }
                    else
                    {
                       if (_value_old < _value)
                           _timer.Interval = _timer_interval / (_value - _value_old) + 1;
                       else _timer.Interval = _timer_interval;
                    }

                    
                    _timer.Enabled = true;
                                        
                }
                else
                {

                    // Keeping _value_old in step means that a later switch to spring mode starts
                    // animating from this position.
                    _value_old = _value;
                    // With the defaults, value 0 gives 240, value 50 gives 360 which wraps to 0,
                    // and value 100 gives 480 which wraps to 120.
                    _angle = _value * _step + _angle0;
                    if (_angle >= 360)
                        _angle -= 360;

                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Indica daca acul este inca in miscare.
        /// </summary>
        public bool isBusy { get { return _timer.Enabled; } }

        /// <summary>
        /// The gauge is the SynchronizingObject, so this handler runs on the UI thread.
        /// </summary>
        private void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // stop timer
            if (_value_old == _value)
            {
                _timer.Enabled = false;
                return;
            }
            else
                if (_value_old < _value)
                {
                    if (_value_old + 3 <= _value)
                        _value_old += 3;
                    else
                        if (_value_old + 2 <= _value)
                            _value_old += 2;
                        else
                            if (_value_old + 1 <= _value)
                                _value_old += 1;

                }
                else
                    _value_old -= 1;
            
            // Applies the same value-to-angle mapping as the setter, but to the displayed position
            // rather than the target.
            _angle = _value_old * _step + _angle0;
            if (_angle >= 360)
                _angle -= 360;
            Invalidate();

        }

        #region [ Setari ]

        /// <summary>
        /// Imaginea de fundal pentru cadran. Recomandat 250 x 250
        /// </summary>
        public Image Image_Background
        {
            get { return _img_bg; }
            set { _img_bg = value; Invalidate(); }
        }
        /// <summary>
        /// Imaginea pentru ac. Recomandat 250 x 144 png
        /// </summary>
        public Image Image_Ac
        {
            get { return _img_ac; }
            // Changing the needle image does not update _ac_height. The needle keeps being drawn
            // at the previous height until Image_Ac_Height is set.
            set { _img_ac = value; Invalidate(); }
        }

        /// <summary>
        /// Imaginea pentru umbra acului. Recomandat 250 x 144 png
        /// </summary>
        public Image Image_Ac_Shadow
        {
            get { return _img_ac_shadow; }
            set { _img_ac_shadow = value; Invalidate(); }
        }
        /// <summary>
        /// Imaginea pentru capac al acului. recomandat 50x50 png
        /// </summary>
        public Image Image_Capac
        {
            get { return _img_capac; }
            set { _img_capac = value; Invalidate(); }
        }

        /// <summary>
        /// Inaltimea acului 
        /// Valoarea implicita este inaltimea imaginii acului
        /// </summary>
        public int Image_Ac_Height
        {
            get { return _ac_height; }
            set { _ac_height = value;  Invalidate(); }
        }
        /// <summary>
        /// Daca este On atunci acul va habera un efect de resort
        /// </summary>
        public bool isSpring
        {
            get { return _isSpring; }
            // Takes effect on the next Value assignment. A timer that is already running keeps
            // ticking until the needle reaches its target.
            set { _isSpring = value; }
        }

        /// <summary>
        /// x=-2 y=0 : Offset pentru ac
        /// </summary>
        public Point SetOffset
        {
            get
            {  return new Point(_offsetX, _offsetY); }
            set
            {  _offsetX = value.X;_offsetY = value.Y;Invalidate(); }
        }
        /// <summary>
        /// Unghiul de pornire a acului. Valoarea implicita este 240. Orice alta valoarea va cauza o distorsionare a cadranului
        /// </summary>
        public float SetStartAngle
        {
            get { return _angle0; }
            // Only _angle0 changes here. The needle angle is recomputed from it on the next Value
            // assignment or timer tick.
            set { _angle0 = value;Invalidate(); }
        }

        #endregion

        
    }
}
