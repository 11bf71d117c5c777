using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CustomControls
{
    /// <summary>
    /// A DataGridView that hosts controls over cells and keeps them placed over their cells.
    /// </summary>
    public class hkDataGridView : DataGridView
    {
        private Dictionary<Point, Control> m_controls = new Dictionary<Point, Control>();
        private HashSet<Point> m_hidden = new HashSet<Point>();
        private bool m_fixLastColumnOnFirstShow;
        private bool m_useDummyScrollbar;
        private bool m_firstShowDone;
        private bool m_inRelayout;

        /// <summary>
        /// When true, the last column is widened to fill the client width the first time the grid is shown.
        /// </summary>
        public bool FixLastColumnOnFirstShow
        {
            get { return m_fixLastColumnOnFirstShow; }
            set { m_fixLastColumnOnFirstShow = value; }
        }

        /// <summary>
        /// When true, the width of a vertical scrollbar is kept free when the last column is fixed.
        /// </summary>
        public bool UseDummyScrollbar
        {
            get { return m_useDummyScrollbar; }
            set { m_useDummyScrollbar = value; }
        }

        public void AddControl(Control c, int col, int row)
        {
            m_controls[new Point(col, row)] = c;
            Controls.Add(c);
            PlaceControl(new Point(col, row), c);
        }

        public Control GetControl(int col, int row)
        {
            Control c;
            if (m_controls.TryGetValue(new Point(col, row), out c))
                return c;
            return null;
        }

        public Control RemoveControl(int col, int row)
        {
            Point key = new Point(col, row);
            Control c;
            if (!m_controls.TryGetValue(key, out c))
                return null;

            m_controls.Remove(key);
            m_hidden.Remove(key);
            Controls.Remove(c);
            return c;
        }

        public void HideControl(int col, int row, bool hide)
        {
            Point key = new Point(col, row);
            if (hide)
                m_hidden.Add(key);
            else
                m_hidden.Remove(key);

            Control c;
            if (m_controls.TryGetValue(key, out c))
                PlaceControl(key, c);
        }

        /// <summary>
        /// Removes and disposes every hosted control, then clears the rows.
        /// </summary>
        public void ClearAll()
        {
            List<Control> controls = new List<Control>(m_controls.Values);
            m_controls.Clear();
            m_hidden.Clear();
            foreach (Control c in controls)
            {
                Controls.Remove(c);
                c.Dispose();
            }
            Rows.Clear();
        }

        /// <summary>
        /// Makes the cell current, clamping the row into range; does nothing when the grid has no rows.
        /// </summary>
        public void MoveToCell(int col, int row, bool select)
        {
            if (RowCount == 0 || ColumnCount == 0)
                return;

            row = Math.Max(0, Math.Min(row, RowCount - 1));
            col = Math.Max(0, Math.Min(col, ColumnCount - 1));

            DataGridViewCell cell = this[col, row];
            CurrentCell = cell;
            cell.Selected = select;
        }

        protected override void OnScroll(ScrollEventArgs e)
        {
            base.OnScroll(e);
            RelayoutControls();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            RelayoutControls();
        }

        protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e)
        {
            base.OnColumnWidthChanged(e);
            RelayoutControls();
        }

        protected override void OnRowHeightChanged(DataGridViewRowEventArgs e)
        {
            base.OnRowHeightChanged(e);
            RelayoutControls();
        }

        protected override void OnRowsAdded(DataGridViewRowsAddedEventArgs e)
        {
            base.OnRowsAdded(e);
            RelayoutControls();
        }

        protected override void OnRowsRemoved(DataGridViewRowsRemovedEventArgs e)
        {
            base.OnRowsRemoved(e);
            RelayoutControls();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            RelayoutControls();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            FixLastColumn();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            FixLastColumn();
        }

        /// <summary>
        /// Once, when the grid is first shown, widens the last visible column to fill the client width.
        /// </summary>
        private void FixLastColumn()
        {
            if (m_firstShowDone || !m_fixLastColumnOnFirstShow || !Visible || !IsHandleCreated)
                return;

            // Columns.GetLastColumn returns null under Mono, so the last visible column is found by hand.
            DataGridViewColumn last = null;
            int used = 0;
            foreach (DataGridViewColumn column in Columns)
            {
                if (!column.Visible)
                    continue;
                if (last != null)
                    used += last.Width;
                last = column;
            }
            if (last == null)
                return;

            m_firstShowDone = true;

            if (RowHeadersVisible)
                used += RowHeadersWidth;
            if (BorderStyle != BorderStyle.None)
                used += 2;
            if (m_useDummyScrollbar)
                used += SystemInformation.VerticalScrollBarWidth;

            last.Width = Math.Max(last.MinimumWidth, ClientSize.Width - used);
        }

        private void RelayoutControls()
        {
            if (m_inRelayout)
                return;

            m_inRelayout = true;
            foreach (KeyValuePair<Point, Control> pair in m_controls)
                PlaceControl(pair.Key, pair.Value);
            m_inRelayout = false;
        }

        /// <summary>
        /// Puts the control over its cell, hiding it when hidden by HideControl or when the cell is out of view.
        /// </summary>
        private void PlaceControl(Point key, Control c)
        {
            Rectangle rect = Rectangle.Empty;
            if (key.X >= 0 && key.X < ColumnCount && key.Y >= 0 && key.Y < RowCount)
                rect = GetCellDisplayRectangle(key.X, key.Y, false);

            if (rect.IsEmpty || m_hidden.Contains(key))
            {
                c.Visible = false;
                return;
            }

            c.Bounds = rect;
            c.Visible = true;
        }
    }
}
