/*
 * Extends a numeric up-down box so that a left-button drag over its text box or buttons changes
 * the value, and can draw a thin bar showing where the value sits in a current range. The
 * constructor forwards each child's mouse events to three handlers. Mouse down records the
 * starting screen point and value, move turns the offset into a new value once it passes the slop,
 * and up ends the drag and re-raises the event in this control's coordinates. Init sets decimals,
 * increment, both ranges and a clamped value, and each value change repaints the bar.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CustomControls
{
    /// <summary>
    /// A NumericUpDown whose value can also be changed by dragging the mouse over it.
    /// </summary>
    public class hkSpinnerControl : NumericUpDown
    {
        /// <summary>
        /// CurrentMin and CurrentMax are the span the bar fills and, with relative sensitivity, the
        /// amount a full drag covers. Init reads DefaultMin and DefaultMax to widen Minimum and
        /// Maximum, while DefaultValue is only stored.
        /// </summary>
        private decimal m_currentMin = 0;
        private decimal m_currentMax = 1;
        private decimal m_defaultMin = 0;
        private decimal m_defaultMax = 1;
        private decimal m_defaultValue = 0;
        private decimal m_sensitivity = 100;
        private bool m_sensitivityIsRelativeToRange = true;
        private int m_slop = 3;
        private decimal m_valueMultiplier = 1;
        private bool m_showGraph;
        private bool m_spinning;

        /// <summary>
        /// Drag state is set on a left mouse down in a child, read on move and cleared on up. The
        /// down point is in screen coordinates so that children with different origins agree.
        /// </summary>
        private bool m_mouseDown;
        private Point m_downPoint;
        private decimal m_downValue;
        private Panel m_graph = new Panel();

        public hkSpinnerControl()
        {
            // The bar is two pixels high and hidden until ShowGraph is set, and it is brought to
            // the front so the text box does not cover it.
            m_graph.Height = 2;
            m_graph.Visible = false;
            m_graph.Paint += OnGraphPaint;
            Controls.Add(m_graph);
            m_graph.BringToFront();
            PlaceGraph();

            // The text box and buttons get the mouse, not this control, so their events are forwarded.
            foreach (Control c in Controls)
            {
                // The loop also covers the bar panel added just above, so a drag that starts on
                // the bar works too.
                c.MouseDown += OnChildMouseDown;
                c.MouseMove += OnChildMouseMove;
                c.MouseUp += OnChildMouseUp;
            }
        }

        public decimal CurrentMin
        {
            get { return m_currentMin; }
            set { m_currentMin = value; m_graph.Invalidate(); }
        }

        public decimal CurrentMax
        {
            get { return m_currentMax; }
            set { m_currentMax = value; m_graph.Invalidate(); }
        }

        public decimal DefaultMin
        {
            get { return m_defaultMin; }
            set { m_defaultMin = value; }
        }

        public decimal DefaultMax
        {
            get { return m_defaultMax; }
            set { m_defaultMax = value; }
        }

        public decimal DefaultValue
        {
            get { return m_defaultValue; }
            set { m_defaultValue = value; }
        }

        /// <summary>
        /// Pixels of drag for the whole current range, or pixels per unit when not relative to range.
        /// </summary>
        public decimal Sensitivity
        {
            get { return m_sensitivity; }
            set { m_sensitivity = value; }
        }

        public bool SensitivityIsRelativeToRange
        {
            get { return m_sensitivityIsRelativeToRange; }
            set { m_sensitivityIsRelativeToRange = value; }
        }

        /// <summary>
        /// Pixels the mouse must move before a drag starts.
        /// </summary>
        public int Slop
        {
            get { return m_slop; }
            set { m_slop = value; }
        }

        public decimal ValueMultiplier
        {
            get { return m_valueMultiplier; }
            set { m_valueMultiplier = value; }
        }

        /// <summary>
        /// Draws a thin bar at the bottom showing the value within CurrentMin..CurrentMax.
        /// </summary>
        public bool ShowGraph
        {
            get { return m_showGraph; }
            set { m_showGraph = value; m_graph.Visible = value; }
        }

        /// <summary>
        /// True while a mouse drag is changing the value.
        /// </summary>
        public bool Spinning
        {
            get { return m_spinning; }
        }

        /// <summary>
        /// Increment becomes one step in the last shown decimal, so decimals 2 gives 0.01. Minimum
        /// and Maximum are only ever widened to take in min..max. For example, Init(150, 1, 0, 50)
        /// keeps a Maximum of 100 and clamps the value to 100.
        /// </summary>
        public void Init(float value, int decimals, float min, float max)
        {
            DecimalPlaces = decimals;
            Increment = (decimal)Math.Pow(10, -decimals);

            m_defaultMin = m_currentMin = (decimal)min;
            m_defaultMax = m_currentMax = (decimal)max;

            if (Minimum > m_defaultMin)
                Minimum = m_defaultMin;
            if (Maximum < m_defaultMax)
                Maximum = m_defaultMax;

            Value = Math.Max(Minimum, Math.Min(Maximum, (decimal)value));
            m_graph.Invalidate();
        }

        protected override void OnValueChanged(EventArgs e)
        {
            m_graph.Invalidate();
            base.OnValueChanged(e);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            PlaceGraph();
        }

        private void PlaceGraph()
        {
            // The bar spans the full client width along the bottom edge, and it is placed again on
            // each layout so it follows resizes.
            m_graph.SetBounds(0, ClientSize.Height - m_graph.Height, ClientSize.Width, m_graph.Height);
        }

        private void OnGraphPaint(object sender, PaintEventArgs e)
        {
            // An empty or inverted range draws nothing. Otherwise the filled width is the value's
            // fraction of the range, clamped to 0..1. For example, range 0..10, value 2.5 and
            // width 200 give t 0.25 and fill 50 pixels.
            decimal range = m_currentMax - m_currentMin;
            if (range <= 0)
                return;

            decimal t = Math.Max(0, Math.Min(1, (Value - m_currentMin) / range));
            int width = (int)(t * m_graph.Width);
            e.Graphics.FillRectangle(SystemBrushes.Highlight, 0, 0, width, m_graph.Height);
        }

        /// <summary>
        /// Only the left button starts a drag. The screen position is read because the sender may
        /// be any child.
        /// </summary>
        private void OnChildMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            m_mouseDown = true;
            m_spinning = false;
            m_downPoint = Control.MousePosition;
            m_downValue = Value;
        }

        private void OnChildMouseMove(object sender, MouseEventArgs e)
        {
            if (!m_mouseDown)
                return;

            Point p = Control.MousePosition;
            // Moving right or up both increase the value. Moving 10 right and 4 up gives delta 10
            // - (-4) = 14.
            int delta = (p.X - m_downPoint.X) - (p.Y - m_downPoint.Y);

            if (!m_spinning)
            {
                // Nothing changes while the pointer stays within slop pixels of the down point on
                // both axes, so a plain click still steps normally. Once spinning, the drag stays
                // on until mouse up.
                if (Math.Abs(p.X - m_downPoint.X) <= m_slop && Math.Abs(p.Y - m_downPoint.Y) <= m_slop)
                    return;
                m_spinning = true;
            }

            // A zero sensitivity would divide by zero in the next step.
            if (m_sensitivity == 0)
                return;

            // With relative sensitivity, a drag of Sensitivity pixels spans the whole current
            // range. For example, range 0..1 with sensitivity 100 gives 0.01 per pixel, so delta
            // 14 adds 0.14. Otherwise each pixel adds 1/Sensitivity. The offset is always taken
            // from the down value, so rounding does not pile up.
            decimal perPixel = m_sensitivityIsRelativeToRange ? (m_currentMax - m_currentMin) / m_sensitivity : 1 / m_sensitivity;
            decimal newValue = m_downValue + delta * perPixel * m_valueMultiplier;
            // The value is rounded to the shown decimals, then clamped to Minimum..Maximum rather
            // than to the current range.
            newValue = Math.Round(newValue, DecimalPlaces);
            newValue = Math.Max(Minimum, Math.Min(Maximum, newValue));

            // The assignment is skipped when rounding leaves the value unchanged.
            if (newValue != Value)
                Value = newValue;
        }

        /// <summary>
        /// Ends any drag, then raises this control's MouseUp with the point converted from the
        /// child's coordinates into this control's.
        /// </summary>
        private void OnChildMouseUp(object sender, MouseEventArgs e)
        {
            m_mouseDown = false;
            m_spinning = false;

            Point p = PointToClient(((Control)sender).PointToScreen(e.Location));
            OnMouseUp(new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta));
        }
    }
}
