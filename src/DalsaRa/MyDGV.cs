using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace DMT.Grids
{
    /// <summary>
    /// The project's grid, with printing: SetupPrint, then Print. The grid's columns and rows are laid
    /// out on pages as the grid holds them (header texts, formatted values, each cell's inherited font
    /// and alignment), with the title, the header row and "Page n" on every page. A grid wider than
    /// the page is scaled down to the page width.
    /// </summary>
    public class MyDGV : DataGridView
    {
        private bool mLandscape;
        private string printTitle = string.Empty;
        private bool printPreview = true;
        private bool printGridLines = true;

        // Page state while a document prints.
        private int nextRow;
        private int pageNumber;
        private float textScale = 1f;

        private const float CellPadding = 3f;

        private static readonly bool IsMono = Type.GetType("Mono.Runtime") != null;

        /// <summary>Pages are printed landscape; read when Print is called.</summary>
        public bool Landscape
        {
            get { return mLandscape; }
            set { mLandscape = value; }
        }

        /// <summary>Ends the cell and the row being edited, so the bound table holds them.</summary>
        public void EndRowEdit()
        {
            EndEdit();
            BindingSource bs = DataSource as BindingSource;
            if (bs != null)
            {
                bs.EndEdit();
            }
        }

        public void SetupPrint(string title, bool preview, bool gridLines)
        {
            printTitle = title ?? string.Empty;
            printPreview = preview;
            printGridLines = gridLines;
        }

        public void Print()
        {
            EndEdit();
            // Columns as wide as their contents, so nothing prints cut.
            AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            using (PrintDocument doc = new PrintDocument())
            {
                doc.DocumentName = printTitle.Length > 0 ? printTitle : "Grid";
                doc.BeginPrint += new PrintEventHandler(doc_BeginPrint);
                doc.PrintPage += new PrintPageEventHandler(doc_PrintPage);
                try
                {
                    doc.DefaultPageSettings.Landscape = mLandscape;
                    doc.DefaultPageSettings.Margins = new Margins(50, 50, 50, 50);
                    if (printPreview)
                    {
                        using (PrintPreviewDialog dlg = new PrintPreviewDialog())
                        {
                            dlg.Document = doc;
                            dlg.Text = doc.DocumentName;
                            dlg.Size = new Size(800, 600);
                            dlg.StartPosition = FormStartPosition.CenterScreen;
                            dlg.WindowState = FormWindowState.Maximized;
                            if (IsMono)
                            {
                                MonoPreviewFixes(dlg, doc);
                            }
                            dlg.ShowDialog();
                        }
                    }
                    else
                    {
                        doc.Print();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Print Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Mono's preview draws every page upright (paper width by height, Landscape ignored) and its
        /// Print button does nothing. For the preview a landscape page is given as a turned paper size;
        /// the Print button is hooked to print the document with the real page settings.
        /// </summary>
        private void MonoPreviewFixes(PrintPreviewDialog dlg, PrintDocument doc)
        {
            PaperSize paper = doc.DefaultPageSettings.PaperSize;
            if (mLandscape)
            {
                doc.DefaultPageSettings.PaperSize = new PaperSize(paper.PaperName, paper.Height, paper.Width);
                doc.DefaultPageSettings.Landscape = false;
            }
            ToolBar bar = FindToolBar(dlg);
            if (bar != null)
            {
                bar.ButtonClick += delegate(object sender, ToolBarButtonClickEventArgs e)
                {
                    // Mono tags its Print button with 0.
                    if (e.Button.Tag is int && (int)e.Button.Tag == 0)
                    {
                        PrintFromPreview(doc, paper);
                    }
                };
            }
        }

        private void PrintFromPreview(PrintDocument doc, PaperSize paper)
        {
            PrintController previewController = doc.PrintController;
            PaperSize previewPaper = doc.DefaultPageSettings.PaperSize;
            bool previewLandscape = doc.DefaultPageSettings.Landscape;
            try
            {
                doc.DefaultPageSettings.PaperSize = paper;
                doc.DefaultPageSettings.Landscape = mLandscape;
                doc.PrintController = new StandardPrintController();
                doc.Print();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Print Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                doc.PrintController = previewController;
                doc.DefaultPageSettings.PaperSize = previewPaper;
                doc.DefaultPageSettings.Landscape = previewLandscape;
            }
        }

        private static ToolBar FindToolBar(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                ToolBar bar = c as ToolBar;
                if (bar == null)
                {
                    bar = FindToolBar(c);
                }
                if (bar != null)
                {
                    return bar;
                }
            }
            return null;
        }

        private void doc_BeginPrint(object sender, PrintEventArgs e)
        {
            nextRow = 0;
            pageNumber = 0;
            // Mono's printer graphics (libgdiplus) draw text in points while everything else is in
            // hundredths of an inch, so text is scaled by 72/100 when printing there (not in preview).
            PrintController controller = ((PrintDocument)sender).PrintController;
            bool preview = controller != null && controller.IsPreview;
            textScale = (IsMono && !preview) ? 0.72f : 1f;
        }

        private List<DataGridViewColumn> PrintColumns()
        {
            List<DataGridViewColumn> cols = new List<DataGridViewColumn>();
            foreach (DataGridViewColumn col in Columns)
            {
                if (col.Visible) cols.Add(col);
            }
            cols.Sort(delegate(DataGridViewColumn a, DataGridViewColumn b) { return a.DisplayIndex.CompareTo(b.DisplayIndex); });
            return cols;
        }

        private Font FontOf(DataGridViewCellStyle style)
        {
            return (style != null && style.Font != null) ? style.Font : Font;
        }

        private static Color ColorOf(DataGridViewCellStyle style)
        {
            return (style != null && !style.ForeColor.IsEmpty) ? style.ForeColor : Color.Black;
        }

        /// <summary>
        /// Draws text aligned in rect, cut with "..." when it does not fit. The text is drawn at a
        /// point after a transform (not into a layout rectangle), which Mono's printing also handles.
        /// </summary>
        private void DrawText(Graphics g, string text, Font font, Color color, RectangleF rect, DataGridViewContentAlignment align)
        {
            text = text ?? string.Empty;
            float maxWidth = Math.Max(0f, rect.Width - 2 * CellPadding);
            SizeF size = g.MeasureString(text, font);
            if (size.Width > maxWidth && text.Length > 0)
            {
                int len = text.Length;
                string cut;
                do
                {
                    len--;
                    cut = text.Substring(0, len) + "...";
                    size = g.MeasureString(cut, font);
                } while (len > 0 && size.Width > maxWidth);
                text = cut;
            }

            float x;
            switch (align)
            {
                case DataGridViewContentAlignment.TopCenter:
                case DataGridViewContentAlignment.MiddleCenter:
                case DataGridViewContentAlignment.BottomCenter:
                    x = rect.X + (rect.Width - size.Width) / 2; break;
                case DataGridViewContentAlignment.TopRight:
                case DataGridViewContentAlignment.MiddleRight:
                case DataGridViewContentAlignment.BottomRight:
                    x = rect.Right - CellPadding - size.Width; break;
                default:
                    x = rect.X + CellPadding; break;
            }
            float y;
            switch (align)
            {
                case DataGridViewContentAlignment.TopLeft:
                case DataGridViewContentAlignment.TopCenter:
                case DataGridViewContentAlignment.TopRight:
                    y = rect.Y + CellPadding; break;
                case DataGridViewContentAlignment.BottomLeft:
                case DataGridViewContentAlignment.BottomCenter:
                case DataGridViewContentAlignment.BottomRight:
                    y = rect.Bottom - CellPadding - size.Height; break;
                default:
                    y = rect.Y + (rect.Height - size.Height) / 2; break;
            }

            GraphicsState state = g.Save();
            g.TranslateTransform(x, y);
            if (textScale != 1f)
            {
                g.ScaleTransform(textScale, textScale);
            }
            using (Brush brush = new SolidBrush(color))
            {
                g.DrawString(text, font, brush, 0f, 0f);
            }
            g.Restore(state);
        }

        private void DrawCell(Graphics g, string text, DataGridViewCellStyle style, RectangleF rect)
        {
            DataGridViewContentAlignment align = (style != null && style.Alignment != DataGridViewContentAlignment.NotSet)
                ? style.Alignment : DataGridViewContentAlignment.MiddleLeft;
            DrawText(g, text, FontOf(style), ColorOf(style), rect, align);
            if (printGridLines)
            {
                g.DrawRectangle(Pens.Black, rect.X, rect.Y, rect.Width, rect.Height);
            }
        }

        private float RowHeight(Graphics g, DataGridViewRow row, List<DataGridViewColumn> cols)
        {
            float h = Font.GetHeight(g);
            foreach (DataGridViewColumn col in cols)
            {
                h = Math.Max(h, FontOf(row.Cells[col.Index].InheritedStyle).GetHeight(g));
            }
            return h + 2 * CellPadding;
        }

        private void doc_PrintPage(object sender, PrintPageEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle bounds = e.MarginBounds;
            pageNumber++;

            // Title at the top, page number at the bottom, both unscaled.
            float top = bounds.Top;
            if (printTitle.Length > 0)
            {
                using (Font titleFont = new Font("Arial", 14f, FontStyle.Bold))
                {
                    float th = titleFont.GetHeight(g);
                    DrawText(g, printTitle, titleFont, Color.Black, new RectangleF(bounds.Left, top, bounds.Width, th),
                        DataGridViewContentAlignment.MiddleCenter);
                    top += th + 10f;
                }
            }
            float bottom = bounds.Bottom;
            using (Font pageFont = new Font("Arial", 9f))
            {
                float ph = pageFont.GetHeight(g);
                DrawText(g, "Page " + pageNumber, pageFont, Color.Black, new RectangleF(bounds.Left, bottom - ph, bounds.Width, ph),
                    DataGridViewContentAlignment.MiddleCenter);
                bottom -= ph + 5f;
            }

            List<DataGridViewColumn> cols = PrintColumns();
            if (cols.Count == 0)
            {
                e.HasMorePages = false;
                return;
            }
            float totalWidth = 0f;
            foreach (DataGridViewColumn col in cols) totalWidth += col.Width;
            float scale = totalWidth > bounds.Width ? bounds.Width / totalWidth : 1f;

            // The grid is drawn in its own units, scaled down to the page width when wider.
            GraphicsState state = g.Save();
            g.TranslateTransform(bounds.Left, top);
            g.ScaleTransform(scale, scale);
            float available = (bottom - top) / scale;

            // Header row.
            float headerHeight = 0f;
            foreach (DataGridViewColumn col in cols)
            {
                headerHeight = Math.Max(headerHeight, FontOf(col.HeaderCell.InheritedStyle).GetHeight(g));
            }
            headerHeight += 2 * CellPadding;
            float x = 0f;
            foreach (DataGridViewColumn col in cols)
            {
                DrawCell(g, col.HeaderText, col.HeaderCell.InheritedStyle, new RectangleF(x, 0f, col.Width, headerHeight));
                x += col.Width;
            }
            float y = headerHeight;

            // Data rows, as many as fit; at least one per page.
            bool first = true;
            while (nextRow < Rows.Count)
            {
                DataGridViewRow row = Rows[nextRow];
                if (row.IsNewRow || !row.Visible)
                {
                    nextRow++;
                    continue;
                }
                float h = RowHeight(g, row, cols);
                if (!first && y + h > available) break;
                x = 0f;
                foreach (DataGridViewColumn col in cols)
                {
                    DataGridViewCell cell = row.Cells[col.Index];
                    object value = cell.FormattedValue;
                    DrawCell(g, value == null ? string.Empty : value.ToString(), cell.InheritedStyle, new RectangleF(x, y, col.Width, h));
                    x += col.Width;
                }
                y += h;
                nextRow++;
                first = false;
            }
            g.Restore(state);

            // Rows that are not printed (the new row) at the end do not make another page.
            while (nextRow < Rows.Count && (Rows[nextRow].IsNewRow || !Rows[nextRow].Visible)) nextRow++;
            e.HasMorePages = nextRow < Rows.Count;
        }

        // Mono only: the row added on entering the new row, and its values then.
        private bool addingRow;
        private DataRow autoRow;
        private object[] autoValues;

        /// <summary>
        /// Mono's grid mishandles its new row when bound to a table (mono/mono#12017: entering it adds
        /// two rows, Tab then cancels one and throws). There, entering the new row adds a row to the
        /// table instead (with the columns' default values) and moves to it; editing it is then plain
        /// editing of an existing row. Left untouched, that row is removed again, as the grid does.
        /// </summary>
        protected override bool SetCurrentCellAddressCore(int columnIndex, int rowIndex, bool setAnchorCellAddress,
            bool validateCurrentCell, bool throughMouseClick)
        {
            if (IsMono && !addingRow && rowIndex >= 0)
            {
                int from = CurrentCell != null ? CurrentCell.RowIndex : -1;
                if (autoRow != null && from >= 0 && rowIndex != from && RowOf(from) == autoRow)
                {
                    CommitCell();
                    if (!RowUntouched(autoRow, autoValues))
                    {
                        autoRow = null;
                    }
                    else if (rowIndex == NewRowIndex)
                    {
                        // Already on an empty added row: stay there.
                        rowIndex = from;
                        columnIndex = CurrentCell.ColumnIndex;
                    }
                    else
                    {
                        DropAutoRowLater();
                    }
                }
                DataTable table = AllowUserToAddRows && rowIndex == NewRowIndex ? BoundTable() : null;
                if (table != null)
                {
                    // Moves onto the new row that are not the user's (binding, position changes)
                    // would start Mono's own add: refused.
                    if (!ContainsFocus)
                    {
                        return false;
                    }
                    DataRow row = table.NewRow();
                    addingRow = true;
                    try
                    {
                        EndEdit();
                        table.Rows.Add(row);
                    }
                    finally
                    {
                        addingRow = false;
                    }
                    rowIndex = GridIndexOf(row);
                    if (rowIndex < 0)
                    {
                        return false;
                    }
                    autoRow = row;
                    autoValues = row.ItemArray;
                }
            }
            else if (IsMono && addingRow && rowIndex >= 0 && rowIndex == NewRowIndex && BoundTable() != null)
            {
                return false;
            }
            return base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, throughMouseClick);
        }

        protected override void OnLeave(EventArgs e)
        {
            // Leaving the grid (e.g. for Save): an empty added row goes now, before the button acts.
            if (IsMono && autoRow != null)
            {
                CommitCell();
                DataRow row = autoRow;
                bool untouched = RowUntouched(autoRow, autoValues);
                autoRow = null;
                if (untouched)
                {
                    addingRow = true;
                    try
                    {
                        CurrentCell = null;
                        row.Delete();
                    }
                    finally
                    {
                        addingRow = false;
                    }
                }
            }
            base.OnLeave(e);
        }

        private void CommitCell()
        {
            addingRow = true;
            try
            {
                EndEdit();
            }
            finally
            {
                addingRow = false;
            }
        }

        private DataRow RowOf(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= Rows.Count)
            {
                return null;
            }
            DataRowView view = Rows[rowIndex].DataBoundItem as DataRowView;
            return view != null ? view.Row : null;
        }

        private int GridIndexOf(DataRow row)
        {
            for (int i = 0; i < Rows.Count; i++)
            {
                if (RowOf(i) == row)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>True while an added row still holds the values it was added with.</summary>
        private static bool RowUntouched(DataRow row, object[] values)
        {
            if (row == null || row.RowState != DataRowState.Added)
            {
                return false;
            }
            object[] now = row.ItemArray;
            for (int i = 0; i < now.Length && i < values.Length; i++)
            {
                if (!Equals(now[i], values[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Removes the empty added row once the grid is done moving (removing it while the grid moves
        /// off it breaks Mono's grid), unless something was typed into it by then.
        /// </summary>
        private void DropAutoRowLater()
        {
            DataRow row = autoRow;
            object[] values = autoValues;
            autoRow = null;
            BeginInvoke((MethodInvoker)delegate
            {
                if (!RowUntouched(row, values))
                {
                    return;
                }
                addingRow = true;
                try
                {
                    row.Delete();
                }
                finally
                {
                    addingRow = false;
                }
            });
        }

        /// <summary>The DataTable behind DataSource (a table, a view, or a BindingSource over one), or null.</summary>
        private DataTable BoundTable()
        {
            object source = DataSource;
            BindingSource bs = source as BindingSource;
            if (bs != null)
            {
                source = bs.List;
            }
            DataView view = source as DataView;
            if (view != null)
            {
                return view.Table;
            }
            return source as DataTable;
        }
    }
}
