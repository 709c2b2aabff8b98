// Stand-in for ComponentOne's C1FlexGrid, which can't be had: a plain grid of text cells that paints and prints itself.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    /// <summary>
    /// A grid of cells; the first Fixed rows and columns are headers.
    /// </summary>
    public class C1FlexGrid : Control
    {
        private readonly Dictionary<Point, object> _cells = new Dictionary<Point, object>();
        private readonly Dictionary<int, int> _columnWidths = new Dictionary<int, int>();

        public C1FlexGrid()
        {
            PrintParameters = new PrintParameters(this);
            BackColor = SystemColors.Window;
            DoubleBuffered = true;
        }

        public GridAxis Rows { get; } = new GridAxis();

        public GridAxis Cols { get; } = new GridAxis();

        public PrintParameters PrintParameters { get; }

        /// <summary>
        /// Any row or column index is accepted here and stored, unlike ComponentOne's C1FlexGrid,
        /// which throws for indexes outside Rows.Count or Cols.Count.
        /// </summary>
        public object this[int row, int col]
        {
            get
            {
                _cells.TryGetValue(new Point(col, row), out var value);
                return value;
            }
            set
            {
                _cells[new Point(col, row)] = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Sizes each column to its widest text.
        /// </summary>
        public void AutoSizeCols()
        {
            for (int col = 0; col < Cols.Count; col++)
            {
                _columnWidths[col] = Enumerable.Range(0, Rows.Count).Select(row => TextRenderer.MeasureText(Convert.ToString(this[row, col]), Font).Width + 8).DefaultIfEmpty(0).Max();
            }
        }

        internal void PrintPage(PrintPageEventArgs e)
        {
            var bounds = e.MarginBounds;
            var header = e.Graphics.MeasureString(PrintParameters.Header, Font, bounds.Width);
            var footer = e.Graphics.MeasureString(PrintParameters.Footer, Font, bounds.Width);
            e.Graphics.DrawString(PrintParameters.Header, Font, Brushes.Black, new RectangleF(bounds.Location, header));
            DrawCells(e.Graphics, new Rectangle(bounds.X, bounds.Y + (int)header.Height + Font.Height, bounds.Width, bounds.Height));
            e.Graphics.DrawString(PrintParameters.Footer, Font, Brushes.Black, new RectangleF(new PointF(bounds.X, bounds.Bottom - footer.Height), footer));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            DrawCells(e.Graphics, ClientRectangle);
            base.OnPaint(e);
        }

        private void DrawCells(Graphics graphics, Rectangle bounds)
        {
            var rowHeight = Font.Height + 6;
            var format = new StringFormat { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter };
            for (int row = 0; row < Rows.Count; row++)
            {
                var x = bounds.X;
                for (int col = 0; col < Cols.Count; col++)
                {
                    var cell = new Rectangle(x, bounds.Y + row * rowHeight, _columnWidths.TryGetValue(col, out var width) ? width : bounds.Width / Cols.Count, rowHeight);
                    if (row < Rows.Fixed || col < Cols.Fixed)
                    {
                        graphics.FillRectangle(SystemBrushes.Control, cell);
                    }

                    graphics.DrawRectangle(Pens.Gray, cell);
                    graphics.DrawString(Convert.ToString(this[row, col]), Font, Brushes.Black, cell, format);
                    x += cell.Width;
                }
            }
        }
    }

    /// <summary>
    /// Count and Fixed are plain numbers here: lowering Rows.Count keeps the old cell values and
    /// does not repaint, unlike C1FlexGrid, where removing rows also removes their data.
    /// </summary>
    public class GridAxis
    {
        public int Count { get; set; }

        public int Fixed { get; set; }
    }

    public class PrintParameters
    {
        internal PrintParameters(C1FlexGrid grid)
        {
            PrintDocument = new PrintDocument();
            PrintDocument.PrintPage += (sender, e) => grid.PrintPage(e);
        }

        public PrintDocument PrintDocument { get; }

        public string Header { get; set; }

        public string Footer { get; set; }
    }
}
