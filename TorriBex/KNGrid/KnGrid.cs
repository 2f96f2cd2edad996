/*
 * A user control that draws a data grid. It keeps its columns, rows and footers in string-keyed
 * dictionaries and tracks the selected row both by RowIndex and by row key. Removing rows
 * recomputes the total content height, may hide the vertical scroll bar, recomputes row ranges and
 * footers, and then re-applies the selection. Up/down navigation moves the focus flag between
 * rows. It either scrolls by a row offset or redraws only the two rows involved, and raises the
 * selection-changed event. Footer values come from the cell text of the rows and from
 * validRowCount.
 */
namespace TorriBex.KNGrid
{
    using DorriVik;
    using DorriVik.BravaTor;
    using TorriBex.KNScrollBar;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;

    public partial class KnGrid : UserControl
    {
        private IContainer components = null;
        /// <summary>
        /// Set only through SetFinishReceiveCacheData, which also recounts every footer.
        /// </summary>
        private bool FinishReceiveCacheData = false;
        private bool firstPaint = true;
        public bool HandleCmdKey { get; set; }
        private bool HScrollBarVisible { get; set; }
        public int HScrollBarValue { get; set; }
        /// <summary>
        /// An int flag rather than a bool; the constructor starts it at 0.
        /// </summary>
        private int IsChangeColumnWidth { get; set; }

        public bool IsDrawForTestShow
        {
            get
            {
                return this.isDrawForTestShow;
            }
            set
            {
                this.isDrawForTestShow = value;
            }
        }

        private bool isDrawForTestShow = false;
        private bool IsDragRowToMove { get; set; }

        public KnUserGridStyle UserGridStyle { get; set; }
        private Dictionary<string, DataRow> GridDataSource { get; set; }
        private KnUserFitersStyle fiterFormStyle = new KnUserFitersStyle();

        /// <summary>
        /// Keyed by column Name, because AddColumn uses column.Name as the key. The constructor
        /// replaces this instance with a new dictionary.
        /// </summary>
        private Dictionary<string, KnUserGridColumn> DictionaryGridColumns = new Dictionary<string, KnUserGridColumn>();
        /// <summary>
        /// Keyed by the row key passed to AddRow or AddRowAt. Lookups by RowIndex or by position
        /// scan every entry.
        /// </summary>
        private Dictionary<string, KnUserGridRow> DictionaryGridRows = new Dictionary<string, KnUserGridRow>();
        private Dictionary<string, KnUserGridRow> DicChangedRows { get; set; }
        /// <summary>
        /// Keyed by FooterName, which ResetFooters takes from the column Name. CountFooter is
        /// therefore called with a column name.
        /// </summary>
        private Dictionary<string, KnUserGridFooter> DictionaryGridFooter = new Dictionary<string, KnUserGridFooter>();

        public int KnVScrollBarWidth { get; set; }

        public int KnHScrollBarHeight { get; set; }

        private KnScrollBar KnVScrollBar { get; set; }

        private KnScrollBar KnHScrollBar { get; set; }

        public int LeftFixColumnWidth { get; set; }

        public int RightFixColumnWidth { get; set; }

        private int rightFixColumnStartX = 0;

        public int NoFixColumnWidth { get; set; }

        public int AllColumnWidth { get; set; }

        private float AllWidthRatio { get; set; }

        public int AllRowHeight { get; set; }

        public int AllVilidWidth { get; set; }

        private KnUserGridColumn ChangeWidthColumn { get; set; }

        private int ChangeWidthColumnRangeX { get; set; }
        public string ErrorMessage = string.Empty;
        public int SelectRowIndex { get; set; }

        public string SelectRowKey { get; set; }
        private int HScrollBarOffset = 0;
        private ContextMenuStrip MenuShow;
        private ContextMenuStrip footSetMenu;
        private string DragRowKey = "";
        private SaveFileDialog saveFileDialog;
        private List<Encoding> saveFileEncodings = new List<Encoding>();
        private int OtherColumnMinWidth = 0;
        /// <summary>
        /// Used as the row count for Number footers, averages, sums and up/down navigation bounds,
        /// instead of DictionaryGridRows.Count.
        /// </summary>
        private int validRowCount = 0;
        public event GridMouseClick GridMouseClickEvent;

        public event GridDoubleMouseClick GridDoubleMouseClickEvent;

        public event SelectRowChanged SelectRowChangedEvent;

        public event ColumnMoved ColumnMovedEvent;

        public event SetWidthValid SetWidthValidEvent;

        public event ChangeGridColumns OnChangeGridColumns;

        public event GridCellValueChanged OnGridCellValueChanged;

        public event CustomColumnDrawCell OnCustomColumnDrawCell;

        public event RowVisibleRangeChange OnRowVisibleRangeChange;

        public event TextEditChange OnTextEditChange;
        private KnUserMenuRenderer renderer = new KnUserMenuRenderer();
       
        /// <summary>
        /// Starts as a 1x1 rectangle; the constructor then calls ResetVisibleRectangle.
        /// </summary>
        private Rectangle visibleRectangle = new Rectangle(0, 0, 1, 1);
      
        public bool isFirstPushData = true;
      
        private TorriBex.KnNumberUpDown.KnNumberUpDown numberUpDown = new TorriBex.KnNumberUpDown.KnNumberUpDown();
       
       
        /// <summary>
        /// Clears all columns first and then builds one column per style by copying the style's
        /// properties. A style whose Name is already present is skipped by AddColumn, so the first
        /// one wins.
        /// </summary>
        public void ResetColumns(Dictionary<string, KnGridColumnStyle> gridColumnStyle)
        {
            DictionaryGridColumns.Clear();
            foreach (var pair in gridColumnStyle)
            {
                KnUserGridColumn column = new KnUserGridColumn();
                KnClassPropertyHelper.AssignmentClass(pair.Value, column);
                AddColumn(column);
            }
        }

        /// <summary>
        /// Unlike ResetColumns, keeps existing columns. Each new column starts with no filter, no
        /// sort, cleared selection flags, an empty filter list and the grid's fore color.
        /// UserGridStyle must be non-null here.
        /// </summary>
        public void InitilazeColumns(Dictionary<string, KnGridColumnStyle> gridColumnStyle)
        {
            foreach (var pair in gridColumnStyle)
            {
                KnUserGridColumn column = new KnUserGridColumn();
                KnClassPropertyHelper.AssignmentClass(pair.Value, column);
                column.FiterStatus = ColumnFiterStatus.No;
                column.ColumnSortType = GridSortType.No;
                column.IsSelectToSort = false;
                column.IsSelectToMove = false;
                column.IsSelectToAdd = false;
                column.IsSelectToFiter = false;
                column.FiterValues = new List<string>();
                column.ForeColor = UserGridStyle.GridForeColor;
                AddColumn(column);
            }
        }

        public void AddColumn(KnUserGridColumn column)
        {
            // Duplicate names are ignored silently rather than replacing the stored column.
            if (DictionaryGridColumns.ContainsKey(column.Name)) return;

            DictionaryGridColumns.Add(column.Name, column);
        }

        public void RemoveColumn(string columnName)
        {
            // The column is found by its Name value but removed by key. These match for columns
            // added through AddColumn.
            KnUserGridColumn column = SearchColumnByName(columnName);
            if (column == null) return;

            DictionaryGridColumns.Remove(columnName);
        }

        public bool ContainColumn(string columnName)
        {
            if (DictionaryGridColumns.ContainsKey(columnName)) return true;
            return false;
        }

        private GridColumnDataType GetColumnDataType(string columnName)
        {
            if (!ContainColumn(columnName)) return GridColumnDataType.String;
            return DictionaryGridColumns[columnName].ColumnDataType;
        }

        /// <summary>
        /// Linear scan over all columns by Name; returns null when none match.
        /// </summary>
        private KnUserGridColumn SearchColumnByName(string columnName)
        {
            var data = DictionaryGridColumns.Where(c => c.Value.Name == columnName)
                .ToDictionary(p => p.Key, p => p.Value);

            if (data.Count == 0) return null;
            return data[columnName];
        }

        /// <summary>
        /// Bounds are exclusive, so a mouse X exactly on a column edge finds no column. Example: a
        /// left-fixed column spanning 0 to 120 and a scrolled column at X 100 with width 80 both
        /// contain X 110. The fixed column is returned, because fixed-left or fixed-right hits win
        /// over the first hit.
        /// </summary>
        private KnUserGridColumn SearchColumnByMouseLocation(int mouseLocationX)
        {
            var arr = DictionaryGridColumns.Values.Where(a => a.X < mouseLocationX && a.X + a.ColumnWidth > mouseLocationX && a.Visible).ToList<KnUserGridColumn>();
            if (arr.Count == 0) return null;

            foreach (var columnItem in arr)
            {
                if (columnItem.FixedType == GridColumnFixed.FixedLeft)
                {
                    return columnItem;
                }
                if (columnItem.FixedType == GridColumnFixed.FixedRight)
                {
                    return columnItem;
                }
            }
            return arr[0];
        }

        /// <summary>
        /// Returns the column object, not a name: the first column whose ColumnIndex matches, or
        /// null.
        /// </summary>
        private KnUserGridColumn SearchColumnNameByColumnIndex(int columnIndex)
        {
            var data = DictionaryGridColumns.Where(a => a.Value.ColumnIndex == columnIndex)
                .ToDictionary(p => p.Key, p => p.Value);

            if (data.Count != 0) return data.ElementAt(0).Value;
            return null;
        }

        /// <summary>
        /// The scroll bars are sized from the control's Width and Height at construction time. The
        /// vertical bar starts hidden and the horizontal bar starts visible. Their value-changed
        /// events feed the grid's scroll handlers.
        /// </summary>
        public KnGrid()
        {
            InitializeComponent();

            HandleCmdKey = true;

            UserGridStyle = new KnUserGridStyle();
            GridDataSource = new Dictionary<string, DataRow>();
            DictionaryGridColumns = new Dictionary<string, KnUserGridColumn>();
            DictionaryGridRows = new Dictionary<string, KnUserGridRow>();
            DicChangedRows = new Dictionary<string, KnUserGridRow>();
            SelectRowIndex = -1;
            SelectRowKey = "";
            HScrollBarValue = 0;
            IsChangeColumnWidth = 0;
            IsDragRowToMove = false;
            KnVScrollBarWidth = 17;
            KnHScrollBarHeight = 17;

            // Encodings offered when saving to a file.
            saveFileEncodings = new List<Encoding> { Encoding.GetEncoding("utf-8"), Encoding.GetEncoding("gbk") };

            KnVScrollBar = new KnScrollBar();
            KnVScrollBar.IniScrollBar(this.Width - KnVScrollBarWidth, 0, KnVScrollBarWidth, this.Height, 0, 100, 50, 0, false, Color.FromArgb(44, 44, 44), Color.FromArgb(158, 158, 158), Color.FromArgb(100, 100, 100), 1);
            KnVScrollBar.Visible = false;
            KnVScrollBar.BarValueChangedEvent += new KnScrollBar.BarValueChanged(KnVScrollBar_BarValueChangedEvent);

            KnHScrollBar = new KnScrollBar();
            KnHScrollBar.IniScrollBar(0, this.Height - KnHScrollBarHeight, this.Width, KnHScrollBarHeight, 0, 100, 100, 0, true, Color.FromArgb(44, 44, 44), Color.FromArgb(158, 158, 158), Color.FromArgb(100, 100, 100), 1);
            KnHScrollBar.Visible = true;
            KnHScrollBar.BarValueChangedEvent += new KnScrollBar.BarValueChanged(KnHScrollBar_BarValueChangedEvent);

            KnVScrollBar.Name = "GridV";
            KnHScrollBar.Name = "GridH";

            ResetVisibleRectangle();
        }

        /// <summary>
        /// Invokes the horizontal handler itself with a null sender, so that handler has to accept
        /// a null sender.
        /// </summary>
        public void SetScrollBarValue(int value)
        {
            KnHScrollBar.SetValue(value);
            KnHScrollBar_BarValueChangedEvent(null, value);
        }

        #region columnFooter
        /// <summary>
        /// Rebuilds footers from scratch, one per column with IsDrawFooter set. Each starts with
        /// value 0, a cache value of -1, IsChange true and a reference back to its column.
        /// </summary>
        public void ResetFooters()
        {
            DictionaryGridFooter.Clear();
            foreach (var column in DictionaryGridColumns)
            {
                if (!column.Value.IsDrawFooter) continue;

                KnUserGridFooter footer = new KnUserGridFooter();
                footer.FooterName = column.Value.Name;
                footer.FooterCacheValue = -1;
                footer.FooterValue = 0;
                footer.FooterType = column.Value.FooterType;
                footer.IsChange = true;
                footer.RefrenceGridColumn = column.Value;
                AddFooter(footer);
            }
        }

        public void AddFooter(KnUserGridFooter footer)
        {
            // First footer with a given name wins; later ones are ignored.
            if (DictionaryGridFooter.ContainsKey(footer.FooterName)) return;

            DictionaryGridFooter.Add(footer.FooterName, footer);
        }

        public void ClearFooter()
        {
            DictionaryGridFooter.Clear();
        }

        /// <summary>
        /// Unknown footer names are ignored.
        /// </summary>
        public void SetFooter(string footerName, double footerValue)
        {
            if (!DictionaryGridFooter.ContainsKey(footerName)) return;

            DictionaryGridFooter[footerName].FooterValue = footerValue;
        }

        public double GetFooterData(string footerName)
        {
            // Unknown footer names read as 0.
            if (!DictionaryGridFooter.ContainsKey(footerName)) return 0f;
            return DictionaryGridFooter[footerName].FooterValue;
        }

        public void SetFooterType(string footerName, FooterType type)
        {
            if (!DictionaryGridFooter.ContainsKey(footerName)) return;

            DictionaryGridFooter[footerName].FooterType = type;
        }
        #endregion

        #region row
        /// <summary>
        /// Duplicate keys are ignored. Unlike AddRowAt, this does not touch row ranges, heights or
        /// footers.
        /// </summary>
        public void AddRow(string key, KnUserGridRow row)
        {
            if (ContainRow(key)) return;
            DictionaryGridRows.Add(key, row);
        }

        /// <summary>
        /// Row ranges are shifted for the insertion index before the row is stored. After that, all
        /// ranges are recomputed from RowIndex, so the new row's RowIndex should already be set.
        /// </summary>
        public void AddRowAt(string key, KnUserGridRow row, int index)
        {
            if (ContainRow(key)) return;
            RefreshRowRangeForAddRow(index);
            DictionaryGridRows.Add(key, row);
            UpdateRowsRangesByRowIndex();
        }

        /// <summary>
        /// An empty list returns before any recomputation. Keys that are not present are skipped.
        /// </summary>
        public void RemoveRows(List<string> rowKeyValues)
        {
            if (rowKeyValues.Count == 0) return;
            foreach (string keyItem in rowKeyValues)
            {
                KnUserGridRow row = SearchGridRowByKey(keyItem);
                if (row == null) continue;

                DictionaryGridRows.Remove(keyItem);
            }

            // Total content height is rows times row height, plus header, plus footer when drawn.
            // Example: 10 rows of 20, header 30, footer 25 give 255. With a visible 17-pixel
            // horizontal bar that is 272, which is not above a height of 300, so the vertical bar
            // is hidden.
            AllRowHeight = DictionaryGridRows.Count * UserGridStyle.GridRowHeight + UserGridStyle.HeaderHeight + (UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0);
            if (!(AllRowHeight + (KnHScrollBar.Visible ? KnHScrollBar.Height : 0) > this.Height))
            {
                ShowVScrollBar(false);
            }
            UpdateRowsRanges();
            // Footers are recounted only for columns that draw one. The keys passed are column
            // names, matching the footer dictionary keys.
            if (UserGridStyle.IsDrawFooter)
            {
                foreach (var pair in DictionaryGridColumns)
                {
                    if (!pair.Value.IsDrawFooter) continue;

                    CountFooter(pair.Value.Name);
                }
            }

            // Passing the current index with assignIndex false lets SetSelectIndex follow the
            // selected key to its new RowIndex, or clamp the index if that key was removed.
            SetSelectIndex(SelectRowIndex, false);
        }

        /// <summary>
        /// Single-key version of RemoveRows with the same height, scroll bar, footer and selection
        /// updates. An unknown key returns at once.
        /// </summary>
        public void RemoveRow(string rowKeyValue)
        {
            KnUserGridRow row = SearchGridRowByKey(rowKeyValue);
            if (row == null) return;

            DictionaryGridRows.Remove(rowKeyValue);
            AllRowHeight = DictionaryGridRows.Count * UserGridStyle.GridRowHeight + UserGridStyle.HeaderHeight + (UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0);
            if (!(AllRowHeight + (KnHScrollBar.Visible ? KnHScrollBar.Height : 0) > this.Height))
            {
                ShowVScrollBar(false);
            }
            UpdateRowsRanges();
            if (UserGridStyle.IsDrawFooter)
            {
                foreach (var pair in DictionaryGridColumns)
                {
                    if (!pair.Value.IsDrawFooter) continue;

                    CountFooter(pair.Value.Name);
                }
            }

            SetSelectIndex(SelectRowIndex, false);
        }

        public bool ContainRow(string rowKeyValue)
        {
            return DictionaryGridRows.ContainsKey(rowKeyValue);
        }

        /// <summary>
        /// Clears only the rows. ClearRowDatas also resets the selection key, the column filter and
        /// sort state, and the scroll position.
        /// </summary>
        public void ClearRow()
        {
            DictionaryGridRows.Clear();
        }

        public KnUserGridRow SearchGridRowByKey(string rowKeyValue)
        {
            if (DictionaryGridRows.ContainsKey(rowKeyValue)) return DictionaryGridRows[rowKeyValue];
            return null;
        }

        /// <summary>
        /// Linear scan; if several rows share a RowIndex, the first one enumerated is returned.
        /// </summary>
        private KnUserGridRow SearchGridRowByRowIndex(int rowIndex)
        {
            var data = DictionaryGridRows.Where(a => a.Value.RowIndex == rowIndex).ToDictionary(p => p.Key, p => p.Value);

            if (data.Count == 0) return null;
            return data.ElementAt(0).Value;
        }

        /// <summary>
        /// Bounds are exclusive, so a Y exactly on a row border matches no row.
        /// </summary>
        private KnUserGridRow SearchGridRowByLocation(int mouseLocationY)
        {
            var data = DictionaryGridRows.Where(a => a.Value.RowRange.Y < mouseLocationY && a.Value.RowRange.Y + a.Value.RowRange.Height > mouseLocationY)
                .ToDictionary(p => p.Key, p => p.Value);

            if (data.Count == 0) return null;
            return data.ElementAt(0).Value;
        }

        /// <summary>
        /// Returns every row whose RowIndex is in the given list; used to redraw just a few rows.
        /// </summary>
        private Dictionary<string, KnUserGridRow> SearchDicRowByRowIndex(params int[] rowIndexs)
        {
            return DictionaryGridRows.Where(a => rowIndexs.Contains(a.Value.RowIndex)).ToDictionary(p => p.Key, p => p.Value);
        }
        #endregion

        /// <summary>
        /// Only records the flag; the horizontal bar is not shown or hidden here.
        /// </summary>
        public void SetHScrollBarVisible(bool visible)
        {
            HScrollBarVisible = visible;
        }

        /// <summary>
        /// SelectRowIndex is left as it was, while the key is emptied and the vertical bar returns
        /// to 0.
        /// </summary>
        public void ClearRowDatas()
        {
            DictionaryGridRows.Clear();
            SelectRowKey = string.Empty;
            foreach (var pair in DictionaryGridColumns)
            {
                pair.Value.FiterValues = new List<string>();
                pair.Value.IsSelectToSort = false;
            }
            KnVScrollBar.SetValue(0f);
        }

        /// <summary>
        /// Moves the selection one row down or up. The first visible index is the floor of the
        /// vertical bar value. When the bar is visible, validRowCount minus Maximum rows fit on
        /// screen. Example: 50 rows, Maximum 30 and bar value 10 give visible indexes 10 to 29.
        /// </summary>
        public void VerticalScrollEvent(bool scrollDown)
        {
            KnUserGridRow row;
            int firstVisibleIndex = (int)Math.Floor((double)KnVScrollBar.BarValue);
            int lastVisibleIndex = validRowCount - 1;
            if (KnVScrollBar.Visible)
            {
                lastVisibleIndex = (int)Math.Floor((double)KnVScrollBar.BarValue) + validRowCount - (int)KnVScrollBar.Maximum - 1;
            }

            if (scrollDown)
            {
                // An index past the last valid row does nothing.
                if (SelectRowIndex > this.validRowCount - 1)
                {
                    return;
                }
                // On the last row the selection stays put and the view scrolls by the gap to the
                // last visible row, bringing it into view.
                if (SelectRowIndex == this.validRowCount - 1)
                {
                    ScrollEvent(SelectRowIndex - lastVisibleIndex);
                }
                else if (SelectRowIndex + 1 > lastVisibleIndex)
                {
                    SelectRowIndex += 1;
                    row = SearchGridRowByRowIndex(SelectRowIndex);
                    // When no row has the new index, the increment is undone so the selection does
                    // not point at a missing row.
                    if (row == null)
                    {
                        SelectRowIndex -= 1;
                        return;
                    }
                    KnUserGridRow previousRow = SearchGridRowByRowIndex(SelectRowIndex - 1);
                    if (previousRow != null)
                    {
                        previousRow.IsFocuseRow = false;
                    }
                    row.IsFocuseRow = true;
                    SelectRowKey = row.RowKeyValue;
                    ScrollEvent(SelectRowIndex - lastVisibleIndex);
                    SendSelectRowChangeEvent(SelectRowIndex, SelectRowKey, null, null);
                }
                else if (SelectRowIndex + 1 < firstVisibleIndex)
                {
                    SelectRowIndex += 1;
                    row = SearchGridRowByRowIndex(SelectRowIndex);
                    if (row == null)
                    {
                        SelectRowIndex -= 1;
                        return;
                    }
                    row.IsFocuseRow = true;
                    SelectRowKey = row.RowKeyValue;
                    ScrollEvent(SelectRowIndex - firstVisibleIndex);
                    SendSelectRowChangeEvent(SelectRowIndex, SelectRowKey, null, null);
                }
                else
                {
                    // The target row is already visible, so only the old and new rows are passed
                    // to DrawBitmap.
                    row = SearchGridRowByRowIndex(SelectRowIndex);
                    if (row != null)
                    {
                        row.IsFocuseRow = false;
                    }
                    row = SearchGridRowByRowIndex(SelectRowIndex + 1);
                    if (row == null) return;
                    row.IsFocuseRow = true;
                    SelectRowIndex += 1;
                    SelectRowKey = row.RowKeyValue;
                    DrawBitmap(SearchDicRowByRowIndex(SelectRowIndex, SelectRowIndex - 1), false, false);
                    SendSelectRowChangeEvent(SelectRowIndex, SelectRowKey, null, null);
                }
            }
            else
            {
                // With no selection (-1), moving up does nothing.
                if (SelectRowIndex < 0) return;
                // On the first row, scrolling by minus the first visible index returns the view to
                // the top.
                if (SelectRowIndex == 0)
                {
                    ScrollEvent(-firstVisibleIndex);
                }
                else if (SelectRowIndex - 1 > lastVisibleIndex)
                {
                    SelectRowIndex -= 1;
                    row = SearchGridRowByRowIndex(SelectRowIndex);
                    if (row == null)
                    {
                        SelectRowIndex += 1;
                        return;
                    }
                    row.IsFocuseRow = true;
                    SelectRowKey = row.RowKeyValue;
                    ScrollEvent(SelectRowIndex - lastVisibleIndex);
                    SendSelectRowChangeEvent(SelectRowIndex, SelectRowKey, null, null);
                }
                else if (SelectRowIndex - 1 < firstVisibleIndex)
                {
                    SelectRowIndex -= 1;
                    row = SearchGridRowByRowIndex(SelectRowIndex);
                    if (row == null)
                    {
                        SelectRowIndex += 1;
                        return;
                    }
                    row.IsFocuseRow = true;
                    SelectRowKey = row.RowKeyValue;
                    ScrollEvent(SelectRowIndex - firstVisibleIndex);
                    SendSelectRowChangeEvent(SelectRowIndex, SelectRowKey, null, null);
                }
                else
                {
                    row = SearchGridRowByRowIndex(SelectRowIndex);
                    if (row != null)
                    {
                        row.IsFocuseRow = false;
                    }
                    row = SearchGridRowByRowIndex(SelectRowIndex - 1);
                    if (row == null) return;
                    row.IsFocuseRow = true;
                    SelectRowIndex -= 1;
                    SelectRowKey = row.RowKeyValue;
                    DrawBitmap(SearchDicRowByRowIndex(SelectRowIndex, SelectRowIndex + 1), false, false);
                    SendSelectRowChangeEvent(SelectRowIndex, SelectRowKey, null, null);
                }
            }
        }

        /// <summary>
        /// A key that is not present only re-syncs SelectRowKey to the row at the current index,
        /// without redrawing or raising an event. A key equal to the current one is a no-op.
        /// </summary>
        public void SetSelectRowKey(string key)
        {
            if (!DictionaryGridRows.ContainsKey(key))
            {
                if (SelectRowIndex == -1) return;
                var data = DictionaryGridRows.FirstOrDefault(o => o.Value.RowIndex == SelectRowIndex).Value;

                if (data == null)
                {
                    return;
                }

                SelectRowKey = data.RowKeyValue;
            }
            else
            {
                if (SelectRowKey == key) return;
                SelectRowKey = key;
                SelectRowIndex = DictionaryGridRows[key].RowIndex;
                RefreshBitmap();
                if (SelectRowChangedEvent != null)
                {
                    // Raised directly with a synthetic single left-click MouseEventArgs at 0,0 and
                    // an empty string, rather than through SendSelectRowChangeEvent.
                    SelectRowChangedEvent.Invoke(this, SelectRowIndex, SelectRowKey, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0), "");
                }
            }
        }

        /// <summary>
        /// With the same index, assignIndex false and a key that still exists, the index follows
        /// that key's current RowIndex. Otherwise the value is clamped to the row range: -5 becomes
        /// 0, and 12 with 10 rows becomes 9. With no rows the result is -1.
        /// </summary>
        public void SetSelectIndex(int value, bool assignIndex)
        {
            if (SelectRowIndex == value && !assignIndex)
            {
                if (DictionaryGridRows.ContainsKey(SelectRowKey))
                {
                    SelectRowIndex = DictionaryGridRows[SelectRowKey].RowIndex;
                    RefreshBitmap();
                    SendSelectRowChangeEvent(SelectRowIndex, SelectRowKey, null, null);
                    return;
                }
            }

            SelectRowIndex = value < 0 ? 0 : value;
            SelectRowIndex = SelectRowIndex >= DictionaryGridRows.Count ? DictionaryGridRows.Count - 1 : SelectRowIndex;

            // The key and the event change only when a row with the clamped index exists; the
            // redraw after this happens either way.
            KnUserGridRow row = SearchGridRowByRowIndex(SelectRowIndex);
            if (row != null)
            {
                SelectRowKey = row.RowKeyValue;
                SendSelectRowChangeEvent(SelectRowIndex, SelectRowKey, null, null);
            }
            RefreshBitmap();
        }

        public void OnInvalidate()
        {
            // Skipped until the window handle exists.
            if (!IsHandleCreated) return;
            RefreshBitmap();
        }

        public void SetIsDrawUpDownCount(bool isDrawUpDownCount)
        {
            this.UserGridStyle.IsDrawUpDownCount = isDrawUpDownCount;
        }

        public void SetUpDownCountColumnName(string columnName)
        {
            // Names with no matching column are ignored, leaving the previous setting.
            int count = DictionaryGridColumns.Where(a => a.Value.Name == columnName).Count();
            if (count == 0) return;
            this.UserGridStyle.UpDownCountColumnName = columnName;
        }

        public void SetIsDrawFooter(bool isDrawFooter)
        {
            this.UserGridStyle.IsDrawFooter = isDrawFooter;
        }

        public void SetToolStripStyle(KnToolStripStyle toolStripStyle)
        {
            renderer.SetToolStripType(toolStripStyle);
        }

        public void SetFiterFormStyle(KnUserFitersStyle fiterFormStyle)
        {
            this.fiterFormStyle = fiterFormStyle;
        }

        /// <summary>
        /// Every footer is recounted, whatever its column's IsDrawFooter setting.
        /// </summary>
        public void SetFinishReceiveCacheData(bool finishReceiveCacheData)
        {
            this.FinishReceiveCacheData = finishReceiveCacheData;
            foreach (var pair in DictionaryGridFooter)
            {
                CountFooter(pair.Value.FooterName);
            }
        }

        /// <summary>
        /// Number stores validRowCount, Sum stores the column total, and Average divides the total
        /// by validRowCount, with 0 when that count is 0. Example: total 150 over 4 rows gives
        /// 37.5. Other footer types keep their stored value.
        /// </summary>
        public void CountFooter(string columnName)
        {
            if (!DictionaryGridFooter.ContainsKey(columnName)) return;

            switch (DictionaryGridFooter[columnName].FooterType)
            {
                case FooterType.Number:
                    DictionaryGridFooter[columnName].FooterValue = validRowCount;
                    break;
                case FooterType.Sum:
                    DictionaryGridFooter[columnName].FooterValue = CountSumByColumnName(columnName);
                    break;
                case FooterType.Average:
                    if (validRowCount == 0) DictionaryGridFooter[columnName].FooterValue = 0;
                    else DictionaryGridFooter[columnName].FooterValue = CountSumByColumnName(columnName) / validRowCount;
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Returns 0 whenever validRowCount is 0, even if rows are stored. Otherwise it adds the
        /// parsed text of this column over every stored row, counting unparsable text as 0.
        /// Example: "12", "abc" and "3.5" sum to 15.5. Parsing uses the current culture.
        /// </summary>
        public double CountSumByColumnName(string columnName)
        {
            if (validRowCount == 0) return 0;

            double data = 0;
            string primaryData = "";
            return DictionaryGridRows.Sum(a =>
            {
                primaryData = a.Value.SearchFromColumnNameList(columnName).Text;
                if (!double.TryParse(primaryData, out data)) return 0;
                return data;
            });
        }
    }
}
