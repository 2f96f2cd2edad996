/*
 * Partial code of the KnGrid control that reads and sets single cells by row key and column name,
 * holds per-column edit settings, runs the drop-down menu for choice cells, filters double-clicks
 * and arrow keys, and raises the grid's public events. The drop-down is a round trip through
 * MenuShow. ShowDropList fills the menu with a column's display strings, puts the cell container
 * in MenuShow.Tag and sets its IsDroped flag. MenuShow_ItemClicked reads that Tag back, maps the
 * clicked text to the dictionary key, redraws the cell and reports the change. Lookups go through
 * the shared DictionaryGridRows and DictionaryGridColumns, and the number editor finds its cell
 * through numberUpDown.Tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Data;
using System.Windows.Forms;
using DorriVik;
using System.Drawing.Drawing2D;
using System.Linq;
using DorriVik.BravaTor;
namespace TorriBex.KNGrid
{
    public partial class KnGrid : UserControl
    {
        /// <summary>
        ///     获取列的文本
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="rowKey"></param>
        /// <returns></returns>
        public object GetRowCellText(string columnName, string rowKey)
        {
            // An unknown row key gives null here, and so does a column the row does not hold. A
            // caller cannot tell these two cases apart from a cell whose text is null.
            if (!DictionaryGridRows.ContainsKey(rowKey)) return null;
            var rowColumn = DictionaryGridRows[rowKey].SearchFromColumnNameList(columnName);
            if (rowColumn == null) return null;
            // This string overload only resolves the cell container. The text itself comes from
            // the overload that takes the container.
            return GetRowCellText(rowColumn);
        }
        /// <summary>
        ///     获取列的值
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="rowKey"></param>
        /// <returns></returns>
        public object GetRowCellValue(string columnName, string rowKey)
        {
            if (!DictionaryGridRows.ContainsKey(rowKey)) return null;
            var rowColumn = DictionaryGridRows[rowKey].SearchFromColumnNameList(columnName);
            if (rowColumn == null) return null;
            // This resolves the cell the same way as GetRowCellText. The value comes from the
            // overload that takes the container.
            return GetRowCellValue(rowColumn);
        }
        /// <summary>
        /// Stores a numeric range on the named column. It returns false and changes nothing if the
        /// column is not found or if min is greater than max (for example min 10, max 5). Equal
        /// bounds are accepted.
        /// </summary>
        public bool SetColumnUpDownRange(string columnName, double min, double max)
        {
            var gridColumn = SearchColumnByName(columnName);
            if (gridColumn == null) return false;
            if (min > max)
                return false;
            gridColumn.UpDownMinValue = min;
            gridColumn.UpDownMaxValue = max;

            // Passes the new limits on to the number editor if it is currently open on this
            // column, so the open editor does not keep the old range.
            SetColumnUpDownEdit(gridColumn);
            return true;
        }

        /// <summary>
        /// Applies the column's limits only to the number editor that is visible and open on a cell
        /// of this column. Each check below returns without changing anything when it fails.
        /// </summary>
        private void SetColumnUpDownEdit(KnUserGridColumn gridColumn)
        {
          
            if (!UserGridStyle.IsAllowEdit)
            {
                return;
            }
            if (gridColumn.IsAllowEdit)
            {
                return;
            }
            if (!numberUpDown.Visible)
            {
                return;
            }
            // This is a direct cast, so the Tag must be null or a KnRowContainColumnName. Any
            // other object stored there throws InvalidCastException.
            var item = (KnRowContainColumnName)numberUpDown.Tag;
            if (item == null)
            {
                return;
            }
            if (item.ColumnName != gridColumn.Name)
            {
                return;
            }
          
            numberUpDown.MaxValue = gridColumn.UpDownMaxValue;
            numberUpDown.MinValue = gridColumn.UpDownMinValue;
        }

        /// <summary>
        /// Unlike SetColumnUpDownRange, this looks the column up by dictionary key. An unknown name
        /// is ignored silently. It neither redraws nor updates an open editor.
        /// </summary>
        public void SetColumnNumberUpDownTick(string columnName, double tick)
        {
            if (!DictionaryGridColumns.ContainsKey(columnName)) return;
            DictionaryGridColumns[columnName].NumberUpDownTick = tick;
        }
        /// <summary>
        /// Sets the alignment of one cell only, overriding its column. It does not trigger a
        /// repaint.
        /// </summary>
        public void SetRowColumnAlign(string columnName, string rowKey, GridColumnAlignment alignment)
        {
            if (!DictionaryGridRows.ContainsKey(rowKey)) return;
            var rowColumn = DictionaryGridRows[rowKey].SearchFromColumnNameList(columnName);
            if (rowColumn == null) return;
            rowColumn.ColumnAlignment = alignment;
        }
        /// <summary>
        /// Changes the column's default text colour. Nothing is repainted here.
        /// </summary>
        public void SetGridColumnForeColor(string columnName, Color color)
        {
            var column = SearchColumnByName(columnName);
            if (column == null) return;
            column.ForeColor = color;
        }

        /// <summary>
        /// The menu shows the dictionary values, which are the display strings. The keys stay on
        /// the column, and MenuShow_ItemClicked looks them up again from the clicked text.
        /// </summary>
        private void ShowDropList(Dictionary<string, string> comboxDropDictionary, KnRowContainColumnName rowColumn, Point p, string lastText)
        {
          
            //隐藏时再点击会显示,所以需要该变删除标识
            if (rowColumn.IsDroped)
            {
                rowColumn.IsDroped = false;
                return;

            }
            // The items are rebuilt on every call, so the menu always matches the dictionary
            // passed in and never the one from a previous cell.
            MenuShow.Items.Clear();
            foreach (KeyValuePair<string, string> item in comboxDropDictionary)
            {
                MenuShow.Items.Add(item.Value);
            }
            //选中上次单元格文本的相对应的数值
            foreach (ToolStripMenuItem item in MenuShow.Items)
            {
                if (item.Text == lastText)
                {
                    item.Select();
                }
            }
            MenuShow.Renderer = renderer;
            // The Tag carries the cell to the click handler, which clears it after use.
            MenuShow.Tag = rowColumn;
            MenuShow.Show(p);
            rowColumn.IsDroped = true;

        }

        /// <summary>
        /// Maps the clicked display text back to its key. For example, with the dictionary {"1":
        /// "Buy"}, clicking "Buy" sets Text to "1" and DisplayText to "Buy". If the column is not
        /// found, Text becomes the clicked text. If no dictionary entry matches, Text keeps its old
        /// value.
        /// </summary>
        private void MenuShow_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            //用户选中列表中选择项,显示值
            if (MenuShow.Tag == null) return;
            var rowColumn = (KnRowContainColumnName)MenuShow.Tag;
            var column = SearchColumnByName(rowColumn.ColumnName);
            if (column != null)
            {
                foreach (var item in column.ComboxDropDictionary)
                {
                    if (item.Value == e.ClickedItem.Text)
                    {
                        rowColumn.Text = item.Key;
                        rowColumn.DisplayText = rowColumn.Text;
                        break;
                    }

                }
            }
            else
            {
                rowColumn.Text = e.ClickedItem.Text;
                rowColumn.DisplayText = rowColumn.Text;
            }
            // This overrides the DisplayText set in either branch above. The cell therefore always
            // shows the clicked text, while Text holds the key.
            rowColumn.DisplayText = e.ClickedItem.Text;
            // Clearing the Tag and IsDroped means the next ShowDropList call opens the menu again
            // instead of only resetting the flag.
            MenuShow.Tag = null;
            rowColumn.IsDroped = false;
            var row = SearchGridRowByKey(rowColumn.RowName);

            // When both the row and the column are found, only this one cell is redrawn directly
            // on the control. Otherwise the whole bitmap is rebuilt.
            if (row != null && column != null)
            {
                Graphics g = this.CreateGraphics();
                g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                DrawValueCell(g, row, rowColumn, column, true);
                g.Dispose();
            }
            else RefreshBitmap();
            // The event reports Text, which is the key and not the display string. It fires even
            // when the same entry is chosen again.
            SendCellValueChanged(rowColumn);
        }

        /// <summary>
        /// Ignores right-button clicks, the header band and the footer band when a footer is drawn.
        /// It also ignores an empty grid, a zero total column width and points outside every row's
        /// RowRange. It passes SelectRowKey as it stands, not a row found by this hit test.
        /// </summary>
        private void KnGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right) return;

            if (e.Location.Y < UserGridStyle.HeaderHeight) return;

            // The footer band is the bottom FooterHeight pixels. With Height 202 and FooterHeight
            // 30, any click with Y greater than 172 is dropped.
            if (UserGridStyle.IsDrawFooter && e.Location.Y > this.Height - UserGridStyle.FooterHeight) return;

            if (DictionaryGridRows.Count == 0)
            {
                return;
            }
            if (AllColumnWidth == 0)
            {
                return;
            }
            //超出行范围,不处理
            bool isInRange = false;
            // This is a linear scan over all rows, stopping at the first row whose range holds the
            // point.
            foreach (var item in DictionaryGridRows)
            {
                if (item.Value.RowRange.Contains(e.Location))
                {
                    isInRange = true;
                    break;
                }
            }
            if (!isInRange)
            {
                return;
            }

            if (GridDoubleMouseClickEvent != null) GridDoubleMouseClickEvent(this, e, SelectRowKey);
        }

        /// <summary>
        /// Returning true marks a key as handled, so while HandleCmdKey is false every command key
        /// is swallowed here. Up and Down scroll one step and return false, so normal key handling
        /// still runs.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (!HandleCmdKey)
            {
                return true;
            }
            // Masking with KeyCode strips the modifiers, so Shift+Down or Ctrl+Up also scroll.
            Keys keyCode = keyData & Keys.KeyCode;
            if (keyCode == Keys.Down)
            {
                VerticalScrollEvent(true);
                return false;
            }
            else if (keyCode == Keys.Up)
            {
                VerticalScrollEvent(false);
                return false;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Each Send helper does nothing when there is no subscriber. A missing selected column is
        /// reported as an empty string, never null.
        /// </summary>
        private void SendSelectRowChangeEvent(int rowIndex, string rowKey, MouseEventArgs e, KnUserGridColumn gridSelectColumn)
        {
            if (SelectRowChangedEvent == null) return;
            SelectRowChangedEvent(this, rowIndex, rowKey, e, gridSelectColumn == null ? "" : gridSelectColumn.Name);
        }

        private void SendGridMouseClickEvent(MouseEventArgs e, string rowKey, KnUserGridColumn gridSelectColumn)
        {
            if (GridMouseClickEvent == null) return;

            GridMouseClickEvent(this, e, rowKey, gridSelectColumn == null ? "" : gridSelectColumn.Name);
        }

        /// <summary>
        /// The ref parameter lets a handler replace the cell container that the caller goes on
        /// drawing with.
        /// </summary>
        private void SendCustomColumnDrawCell(ref KnRowContainColumnName rowColumn, Color defaultColor)
        {
            if (OnCustomColumnDrawCell == null) return;
            OnCustomColumnDrawCell(ref rowColumn, defaultColor);
        }

        private void SendTextEditChange(string rowkey, string columnName, string text)
        {
            if (OnTextEditChange == null) return;
            OnTextEditChange(rowkey, columnName, text);
        }

        private void SendCellValueChanged(KnRowContainColumnName rowColumn)
        {
            if (OnGridCellValueChanged == null) return;
            OnGridCellValueChanged(rowColumn.RowName, rowColumn.ColumnName, rowColumn.Text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This is designer setup: it creates both context menus and the save dialog under
        /// components and wires every mouse, load and size handler of the control.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.MenuShow = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.footSetMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            // 
            // MenuShow
            // 
            this.MenuShow.Name = "MenuShow";
            this.MenuShow.ShowImageMargin = false;
            this.MenuShow.Size = new System.Drawing.Size(36, 4);
            // 
            // footSetMenu
            // 
            this.footSetMenu.Name = "MenuShow";
            this.footSetMenu.ShowCheckMargin = true;
            this.footSetMenu.ShowImageMargin = false;
            this.footSetMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // KnGrid
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.Name = "KnGrid";
            this.Size = new System.Drawing.Size(404, 202);
            this.Load += new System.EventHandler(this.KnGrid_Load);
            this.SizeChanged += new System.EventHandler(this.KnGrid_SizeChanged);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.KnGrid_MouseClick);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.KnGrid_MouseDoubleClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.KnGrid_MouseDown);
            this.MouseLeave += new System.EventHandler(this.KnGrid_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.KnGrid_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.KnGrid_MouseUp);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// These are the delegate types of the grid's events. SelectRowChanged's instrumentId
        /// parameter receives the row key from SendSelectRowChangeEvent.
        /// </summary>
        public delegate void ChangeGridColumns();
        public delegate void ColumnMoved(object sender, string columnName, int nowColumnIndex);
        public delegate void CustomColumnDrawCell(ref KnRowContainColumnName rowColumn, Color defaultColor);
        public delegate void GridCellValueChanged(string rowKey, string columnName, string value);
        public delegate void GridDoubleMouseClick(object sender, MouseEventArgs e, string selectRowKey);
        public delegate void GridMouseClick(object sender, MouseEventArgs e, string selectRowKey, string selectColumnName);
        public delegate void RowVisibleRangeChange(string rowKey, bool inRange);
        public delegate void SelectRowChanged(object sender, int selectIndex, string instrumentId, MouseEventArgs e, string selectColumn);
        public delegate void SetWidthValid(object sender, int valid, int width);
        public delegate void TextEditChange(string rowkey, string columnName, string text);
    }
}
