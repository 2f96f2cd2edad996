/*
 * Holds a grid's columns, rows and footers in keyed dictionaries and translates between on-screen
 * row slots, the vertical scroll position and data positions. Columns are keyed by name and rows
 * by key, DataIndexBlindKeys gives the order of the rows that are shown, and GridViewList holds
 * the slots currently on screen. A slot index plus the floored vertical bar value gives a data
 * index, and that mapping is mirrored when IsAddRowAtFirst is set. Selection is tracked by both
 * SelectRowKey and SelectRowIndex and is reported through SelectRowChangedEvent. Footer values
 * come from validRowCount and from parsed cell text, and they are recomputed after rows are
 * removed or when the cache flag is set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Text;
using DorriVik;
using DorriVik.BravaTor;
using TorriBex.KNScrollBar;

namespace TorriBex.KnUserGrid
{
   public partial class KnUserGrid : UserControl
   {
      public event GridMouseClick GridMouseClickEvent;
      public event GridDoubleMouseClick GridDoubleMouseClickEvent;
      /// <summary>
      /// Raised through SendSelectRowChangeEvent by the selection and focus methods, and raised
      /// directly by SetSelectRowKey with a synthetic mouse argument.
      /// </summary>
      public event SelectRowChanged SelectRowChangedEvent;
      public event ColumnMoved ColumnMovedEvent;
      public event SetWidthValid SetWidthValidEvent;
      public event ChangeGridColumns OnChangeGridColumns;
      public event GridCellValueChanged OnGridCellValueChanged;
      public event CustomColumnDrawCell OnCustomColumnDrawCell;
      public event RowVisibleRangeChange OnRowVisibleRangeChange;
      public event TextEditChange OnTextEditChange;

      private bool isDrawForTestShow = false;
      public bool IsDrawForTestShow 
		{
			get{return isDrawForTestShow;}
			set{ isDrawForTestShow  = value  ;} 
		} 
      public KnUserGridStyle UserGridStyle { get; set; }
      private KnUserFitersStyle fiterFormStyle = new KnUserFitersStyle();

      /// <summary>
      /// Keyed by the column's Name, which is set by AddColumn. The key of the incoming style pair
      /// is never used as the key here.
      /// </summary>
      private Dictionary<string, KnUserGridColumn> DictionaryGridColumns = new Dictionary<string, KnUserGridColumn>();
      /// <summary>
      /// Ordered keys of the rows that are shown, where a key's position is its data index.
      /// RemoveRows and GetDataGridRow read this list, and its count drives AllRowHeight in
      /// RemoveRows.
      /// </summary>
      private List<KnBlindData> DataIndexBlindKeys = new List<KnBlindData>();
      private Dictionary<string, KnUserGridRow> DictionaryGridRows = new Dictionary<string, KnUserGridRow>();
      private Dictionary<string, DataRow> GridDataSource { get; set; }
      private Dictionary<string, KnUserGridRow> DicChangedRows { get; set; }
      /// <summary>
      /// Views for the row slots now on screen. Each view's Index is its slot number, which
      /// GetDataIndexByViewIndex turns into a data index.
      /// </summary>
      private List<KnGridView> GridViewList = new List<KnGridView>();
      private Dictionary<string, KnUserGridFooter> DictionaryGridFooter = new Dictionary<string, KnUserGridFooter>();

      //水平滚动条
      public int HScrollBarValue { get; set; }
      //竖直滚动条宽度
      public int KnVScrollBarWidth { get; set; }
      //水平滚动条高度
      public int KnHScrollBarHeight { get; set; }
      //左侧固定应有宽度
      public int LeftFixColumnWidth { get; set; }
      private int rightFixColumnStartX = 0;
      //右侧固定应有宽度
      public int RightFixColumnWidth { get; set; }
      //非固定列应有宽度
      public int NoFixColumnWidth { get; set; }
      //列总宽度
      public int AllColumnWidth { get; set; }
      private float AllWidthRatio { get; set; }
      //总行高
      public int AllRowHeight { get; set; }
      public int AllVilidWidth { get; set; }
      //选中行编号
      public int SelectRowIndex { get; set; }
      /// <summary>
      /// Kept in step with SelectRowIndex. SetSelectIndex and SetSelectRowKey resolve one of the
      /// two from the other through the row's RowIndex.
      /// </summary>
      public string SelectRowKey { get; set; }

      public string ErrorMessage = string.Empty;

      private TorriBex.KnNumberUpDown.KnNumberUpDown numberUpDown = new TorriBex.KnNumberUpDown.KnNumberUpDown();

      private KNScrollBar.KnScrollBar KnVScrollBar { get; set; }
      private KNScrollBar.KnScrollBar KnHScrollBar { get; set; }
      private int HScrollBarOffset = 0;
      private bool HScrollBarVisible { get; set; }
      private int IsChangeColumnWidth { get; set; }
      private bool FinishReceiveCacheData = false;
      private bool IsDragRowToMove { get; set; }
      private string DragRowKey = "";
      private List<Encoding> saveFileEncodings = new List<Encoding>();
      private int OtherColumnMinWidth = 0;
      /// <summary>
      /// Serves as the row count for Number and Average footers and as the bound on focus moves in
      /// VerticalScrollEvent. A value of zero short-circuits CountSumByColumnName to 0.
      /// </summary>
      private int validRowCount = 0;
      private KnUserGridColumn ChangeWidthColumn { get; set; }
      private int ChangeWidthColumnRangeX { get; set; }

      //Menu
      private ContextMenuStrip MenuShow;
      private ContextMenuStrip footSetMenu;
      private SaveFileDialog saveFileDialog;
      private KnUserMenuRenderer renderer = new KnUserMenuRenderer();

      private System.Drawing.Rectangle visibleRectangle = new System.Drawing.Rectangle(0, 0, 1, 1);
      public bool isFirstPushData = true;
      private bool firstPaint = true;
      private System.ComponentModel.IContainer components = null;

      public KnUserGrid()
      {
         InitializeComponent();
         UserGridStyle = new KnUserGridStyle();
         GridDataSource = new Dictionary<string, DataRow>();
         
         DictionaryGridColumns = new Dictionary<string, KnUserGridColumn>();
         DictionaryGridRows = new Dictionary<string, KnUserGridRow>();
         DicChangedRows = new Dictionary<string, KnUserGridRow>();
         // A value of -1 means no row is selected. An empty SelectRowKey means the same for the
         // key.
         SelectRowIndex = -1;
         SelectRowKey = "";
         HScrollBarValue = 0;
         
         IsChangeColumnWidth = 0;

         IsDragRowToMove = false;

         KnVScrollBarWidth = 17;
         KnHScrollBarHeight = 17;
         // These two encodings are the options kept for saving grid contents to a file.
         saveFileEncodings = new List<Encoding>() { Encoding.GetEncoding("utf-8"), Encoding.GetEncoding("gbk") };

         KnVScrollBar = new KnScrollBar();
         // The vertical bar starts hidden. RemoveRows and RemoveRow hide it again through
         // ShowVScrollBar once all rows fit in the control's height.
         KnVScrollBar.IniScrollBar(this.Width - KnVScrollBarWidth, 0, KnVScrollBarWidth, this.Height, 0, 100, 50, 0, false,Color.FromArgb(44,44,44),Color.FromArgb(158,158,158),Color.FromArgb(100,100,100), 1);
         KnVScrollBar.Visible = false;
         KnVScrollBar.BarValueChangedEvent += new KnScrollBar.BarValueChanged(KnVScrollBar_BarValueChangedEvent);

         KnHScrollBar = new KnScrollBar();
         // The horizontal bar starts visible. Its height is subtracted from the available height
         // when RemoveRows and RemoveRow decide whether the rows fit.
         KnHScrollBar.IniScrollBar(0, this.Height - KnHScrollBarHeight, this.Width, KnHScrollBarHeight, 0, 100, 100, 0, true, Color.FromArgb(44, 44, 44), Color.FromArgb(158, 158, 158), Color.FromArgb(100, 100, 100), 1);
         KnHScrollBar.Visible = true;
         KnHScrollBar.BarValueChangedEvent += new KnScrollBar.BarValueChanged(KnHScrollBar_BarValueChangedEvent);

         KnVScrollBar.Name = "GridV";
         KnHScrollBar.Name = "GridH";
         ResetVisibleRectangle();
      }
      #region Column配置

      /// <summary>
      /// Replaces every column with copies of the given styles. Unlike InitilazeColumns, it leaves
      /// the filter, sort and colour state as the style copy set it.
      /// </summary>
      public void ResetColumns(Dictionary<string, KnGridColumnStyle> gridColumnStyle)
      {
         DictionaryGridColumns.Clear();
         foreach (KeyValuePair<string, KnGridColumnStyle> tPair in gridColumnStyle)
         {
            KnUserGridColumn column = new KnUserGridColumn();
            KnClassPropertyHelper.AssignmentClass<KnGridColumnStyle, KnUserGridColumn>(tPair.Value, column);
            AddColumn(column);
         }
      }

      /// <summary>
      /// 初始化单据界面列的顺序、宽度、固定类型、是否可见、 格式化类型、小数点位数
      /// </summary>
      public void InitilazeColumns(Dictionary<string, KnGridColumnStyle> gridColumnStyle)
      {
         // Does not clear existing columns first. AddColumn ignores names already present, so an
         // existing column keeps its current filter and sort state.
         foreach (KeyValuePair<string, KnGridColumnStyle> tPair in gridColumnStyle)
         {
            KnUserGridColumn column = new KnUserGridColumn();
            KnClassPropertyHelper.AssignmentClass<KnGridColumnStyle, KnUserGridColumn>(tPair.Value, column);
            // Each new column starts with no filter, no sort and no menu selections, and takes its
            // fore colour from the grid style.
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
         // A duplicate name is silently ignored, so the first column added under a name stays.
         if (DictionaryGridColumns.ContainsKey(column.Name))
         {
            return;
         }
         DictionaryGridColumns.Add(column.Name, column);
      }


      public void RemoveColumn(string columnName)
      {
         // A missing name returns early, so removing an unknown column is a no-op.
         KnUserGridColumn column = SearchColumnByName(columnName);
         if (column == null)
         {
            return;
         }
         DictionaryGridColumns.Remove(columnName);
      }

      public bool ContainColumn(string columnName)
      {
         if (DictionaryGridColumns.ContainsKey(columnName))
            return true;
         else return false;
      }

      private GridColumnDataType GetColumnDataType(string columnName)
      {
         if (!ContainColumn(columnName))
            return GridColumnDataType.String;
         else
            return DictionaryGridColumns[columnName].ColumnDataType;
      }

      private KnUserGridColumn SearchColumnByName(string columnName)
      {
         // Filters on Name and then indexes by the same string. This only finds the column because
         // AddColumn uses the Name as the key.
         Dictionary<string, KnUserGridColumn> dicKnUserGridColumn = (from p in DictionaryGridColumns
                                                                     where p.Value.Name == columnName
                                                                     select p).ToDictionary(p => p.Key, p => p.Value);
         if (dicKnUserGridColumn.Count == 0)
            return null;
         return dicKnUserGridColumn[columnName];
      }

      private KnUserGridColumn SearchColumnByMouseLocation(int mouseLocationX)
      {
         // The bounds are exclusive on both sides, so a point exactly on a column edge matches no
         // column. With X 100 and width 50, only x values 101 to 149 match.
         List<KnUserGridColumn> listColumns = (from a in DictionaryGridColumns.Values
                                               where a.X < mouseLocationX && a.X + a.ColumnWidth > mouseLocationX && a.Visible
                                               select a).ToList();
         if (listColumns.Count == 0)
            return null;
         else
         {
            // When a fixed column overlaps a scrolled one at this x, the fixed column is returned.
            // Otherwise the first match in enumeration order is returned.
            foreach (KnUserGridColumn item in listColumns)
            {
               if (item.FixedType == GridColumnFixed.FixedLeft)
                  return item;
               if (item.FixedType == GridColumnFixed.FixedRight)
                  return item;
            }
            return listColumns[0];
         }
      }

      private KnUserGridColumn SearchColumnNameByColumnIndex(int columnIndex)
      {
         // Returns the first column whose ColumnIndex matches, or null. Despite the name, it
         // returns the column object and not its name.
         Dictionary<string, KnUserGridColumn> dicKnUserGridColumns = (from a in DictionaryGridColumns
                                                                      where a.Value.ColumnIndex == columnIndex
                                                                      select a).ToDictionary(p => p.Key, p => p.Value);
         if (dicKnUserGridColumns.Count != 0)
         {
            return dicKnUserGridColumns.ElementAt(0).Value;
         }
         return null;
      }

      #endregion

      #region Row配置

      public void AddRow(string key, KnUserGridRow row)
      {
         // A duplicate key is silently ignored.
         if (ContainRow(key))
            return;
         DictionaryGridRows.Add(key, row);
      }

      private void InsertRowAt(string key, KnUserGridRow row, int index)
      {
         if (ContainRow(key))
         {
         }

      }

      public void AddRowAt(string key, KnUserGridRow row, int index)
      {
         if (ContainRow(key))
         {
         }
         else
         {
            // The range refresh runs before the new row is added, and the index-based range update
            // runs after it.
            RefreshRowRangeForAddRow(index);
            DictionaryGridRows.Add(key, row);
            UpdateRowsRangesByRowIndex();
         }
      }

      public void RemoveRows(List<string> rowKeyValues)
      {
         // Nothing is recalculated for an empty list, so the heights and footers keep their
         // values.
         if (rowKeyValues.Count == 0)
         {
            return;
         }
         foreach (string item in rowKeyValues)
         {
            KnUserGridRow row = SearchGridRowByKey(item);
            if (row == null)
            {
               continue;
            }
            
            // Only rows marked Visible have an entry in DataIndexBlindKeys to remove. The break
            // after Remove ends the enumeration at once, which is needed because the list was just
            // changed.
            if (row.Visible)
            {
               foreach (KnBlindData data in DataIndexBlindKeys)
               {
                  if (data.Key != item)
                     continue;
                  DataIndexBlindKeys.Remove(data);
                  break;
               }
            }
            
            DictionaryGridRows.Remove(item);
         }

         // The height counts the shown rows plus the header, plus the footer when one is drawn.
         // Example: 10 keys × 20 + header 30 + footer 25 = 255, and with a 17-pixel horizontal bar
         // that is 272, which fits a 300-pixel control, so the vertical bar is hidden.
         AllRowHeight = DataIndexBlindKeys.Count * UserGridStyle.GridRowHeight + UserGridStyle.HeaderHeight + (UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0);
         if (AllRowHeight + (KnHScrollBar.Visible ? KnHScrollBar.Height : 0) <= this.Height)
         {
            ShowVScrollBar(false);
         }
         if (UserGridStyle.IsDrawFooter)
         {
            // Only columns that draw a footer are recounted. CountFooter also skips columns that
            // have no entry in DictionaryGridFooter.
            foreach (KeyValuePair<string, KnUserGridColumn> tPair in DictionaryGridColumns)
            {
               if (!tPair.Value.IsDrawFooter)
                  continue;
               CountFooter(tPair.Value.Name);
            }
         }
      }

      public void RemoveRow(string rowKeyValue)
      {
         KnUserGridRow row = SearchGridRowByKey(rowKeyValue);
         if (row == null)
            return;
         // Unlike RemoveRows, this leaves DataIndexBlindKeys as it is and computes the height from
         // every row in DictionaryGridRows.
         DictionaryGridRows.Remove(rowKeyValue);
         AllRowHeight = DictionaryGridRows.Count * UserGridStyle.GridRowHeight + UserGridStyle.HeaderHeight + (UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0);
         if (AllRowHeight + (KnHScrollBar.Visible ? KnHScrollBar.Height : 0) <= this.Height)
         {
            ShowVScrollBar(false);
         }
         if (UserGridStyle.IsDrawFooter)
         {
            foreach (KeyValuePair<string, KnUserGridColumn> tPair in DictionaryGridColumns)
            {
               if (!tPair.Value.IsDrawFooter)
                  continue;
               CountFooter(tPair.Value.Name);
            }
         }
      }

      public bool ContainRow(string rowKeyValue)
      {
         return DictionaryGridRows.ContainsKey(rowKeyValue);
      }

      public void ClearRow()
      {
         // Only the row dictionary is cleared. The selection, the shown-row keys and the footers
         // are not touched.
         DictionaryGridRows.Clear();
      }

      public KnUserGridRow SearchGridRowByKey(string rowKeyValue)
      {
         if (DictionaryGridRows.ContainsKey(rowKeyValue))
            return DictionaryGridRows[rowKeyValue];
         return null;
      }

      private KnUserGridRow SearchGridRowByRowIndex(int rowIndex)
      {
         // This is a linear scan that returns the first row with the given RowIndex, or null when
         // none has it.
         Dictionary<string, KnUserGridRow> dictionaryGridRows = (from a in DictionaryGridRows
                                                                 where a.Value.RowIndex == rowIndex
                                                                 select a).ToDictionary(p => p.Key, p => p.Value);
         if (dictionaryGridRows.Count == 0)
            return null;
         return dictionaryGridRows.ElementAt(0).Value;
      }

      private KnGridView GetGridViewByLocation(System.Drawing.Point p)
      {
         // Returns the first view that accepts the point, or null when the point is outside every
         // slot.
         foreach (KnGridView view in GridViewList)
         {
            if (view.VerifyMouse(p))
            {
               return view;
            }
         }
         return null;
      }

      private KnGridView GetGridViewByLocationY(int pointY)
      {
         foreach (KnGridView view in GridViewList)
         {
            if (view.VerifyMouseY(pointY))
            {
               return view;
            }
         }
         return null;
      }

      private KnGridView GetGridViewByRowKey(string rowKey)
      {
         foreach (KnGridView view in GridViewList)
         {
            if (view.KeyValue == rowKey)
            {
               return view;
            }
         }
         return null;
      }

      private KnUserGridRow GetGridRowByLocation(int pointY)
      {
         // Resolves the y position to a slot, the slot to a data index, and then the data index to
         // a row. Any step can yield null.
         KnGridView viewRow = GetGridViewByLocationY(pointY);

         if (viewRow == null)
         {
            return null;
         }
         else
         {
            return GetDataGridRow(GetDataIndexByViewIndex(viewRow.Index));
         }
      }

      private KnUserGridRow GetGridRowByIndex(int index)
      {
         // Mirrors the index when new rows are added at the top. With 5 keys, index 0 reads key
         // position 4 and index 4 reads position 0. An index outside 0 to 4 returns null.
         int indexHelper = UserGridStyle.IsAddRowAtFirst ? DataIndexBlindKeys.Count - 1 - index : index;
         if (indexHelper < 0 || indexHelper > DataIndexBlindKeys.Count - 1)
         {
            return null;
         }
         string key = DataIndexBlindKeys[indexHelper].Key;
         if (DictionaryGridRows.ContainsKey(key))
         {
            return DictionaryGridRows[key];
         }
         return null;

      }

      private int GetFocusRowDataIndex()
      {
         int blindKeyIndex = 0;
         string blindKey = string.Empty;
         // Keys that have no row still advance the position, so the result stays aligned with
         // DataIndexBlindKeys.
         foreach (KnBlindData item in DataIndexBlindKeys)
         {
            if (DictionaryGridRows.ContainsKey(item.Key))
            {
               if (DictionaryGridRows[item.Key].IsFocuseRow)
               {
                  // The result is mirrored the same way GetGridRowByIndex mirrors its input, so
                  // passing it back through GetGridRowByIndex finds the same row, and +1 or -1
                  // moves one row on screen.
                  return UserGridStyle.IsAddRowAtFirst ? DataIndexBlindKeys.Count - 1 - blindKeyIndex : blindKeyIndex;
               }
            }
            blindKeyIndex++;
         }

         return -1;
      }

      private Dictionary<string, KnUserGridRow> SearchDicRowByRowIndex(params int[] rowIndexs)
      {
         return (from a in DictionaryGridRows
                 where rowIndexs.Contains(a.Value.RowIndex)
                 select a).ToDictionary(p => p.Key, p => p.Value);
      }

      private int GetDataIndexByViewIndex(int index)
      {
         // Example: with 100 keys and a bar value of 10.7 (floored to 10), slot 3 maps to 13 in
         // normal order and to 100 - 1 - 3 - 10 = 86 when rows are added at the top.
         return UserGridStyle.IsAddRowAtFirst ? DataIndexBlindKeys.Count - 1 - index - (int)Math.Floor(KnVScrollBar.BarValue) : index + (int)Math.Floor(KnVScrollBar.BarValue);
      }

      private KnUserGridRow GetDataGridRow(int dataIndex)
      {
         // Takes a position that is already resolved, so no mirroring happens here. Positions
         // below zero or past the last key return null.
         if (dataIndex < 0)
         {
            return null;
         }

         if (dataIndex >= DataIndexBlindKeys.Count)
         {
            return null;
         }
         string key = DataIndexBlindKeys[dataIndex].Key;
         if (DictionaryGridRows.ContainsKey(key))
         {
            return DictionaryGridRows[key];
         }
         return null;
      }


      #endregion

      #region Footer配置

      public void ResetFooters()
      {
         DictionaryGridFooter.Clear();
         foreach (KeyValuePair<string, KnUserGridColumn> tPair in DictionaryGridColumns)
         {
            if (!tPair.Value.IsDrawFooter)
               continue;

            // Each footer starts at 0 with the cache value -1 and IsChange set. It takes its
            // calculation type from the column and keeps a reference back to that column.
            KnUserGridFooter Footer = new KnUserGridFooter();
            Footer.FooterName = tPair.Value.Name;
            Footer.FooterCacheValue = -1;
            Footer.FooterValue = 0;
            Footer.FooterType = tPair.Value.FooterType;
            Footer.IsChange = true;
            Footer.RefrenceGridColumn = tPair.Value;
            AddFooter(Footer);
         }
      }

      public void AddFooter(KnUserGridFooter footer)
      {
         // A footer name that already exists is ignored, so the first footer registered under it
         // stays.
         if (DictionaryGridFooter.ContainsKey(footer.FooterName))
            return;
         DictionaryGridFooter.Add(footer.FooterName, footer);
      }

      public void ClearFooter()
      {
         DictionaryGridFooter.Clear();
      }

      public void SetFooter(string footerName, double footerValue)
      {
         if (!DictionaryGridFooter.ContainsKey(footerName))
            return;
         // Unknown names are ignored. The value is only stored here and nothing is redrawn.
         DictionaryGridFooter[footerName].FooterValue = footerValue;
      }
      
      public double GetFooterData(string footerName)
      {
         // An unknown footer returns 0, which cannot be told apart from a real total of 0.
         if (!DictionaryGridFooter.ContainsKey(footerName))
            return 0;
         return  DictionaryGridFooter[footerName].FooterValue;
      }

      /// <summary>
      /// 设置单个Footer计算类型
      /// </summary>
      /// <param name="footerName">columnName</param>
      /// <param name="type">FooterType.Sum 默认 FooterType.Number 计数</param>
      public void SetFooterType(string footerName, FooterType type)
      {
         if (!DictionaryGridFooter.ContainsKey(footerName))
            return;
         // Only the type changes here. The value is recalculated on the next CountFooter call.
         DictionaryGridFooter[footerName].FooterType = type;
      }

      #endregion

      #region 给外部提供接口

      public void SetScrollBarValue(int value)
      {
         KnHScrollBar.SetValue(value);
         // Calls the bar's value-changed handler directly with a null sender, so the grid reacts
         // to the new value within this call.
         KnHScrollBar_BarValueChangedEvent(null, value);
      }


      /// <summary>
      /// 单据界面中设置水平滚动条是否显示
      /// </summary>
      /// <param name="visible"></param>
      public void SetHScrollBarVisible(bool visible)
      {
         // Only the flag is stored. No layout or redraw happens here.
         HScrollBarVisible = visible;
      }

      public void SetToolStripStyle(KnToolStripStyle toolStripStyle)
      {
         renderer.SetToolStripType(toolStripStyle);
      }
      public void SetFiterFormStyle(KnUserFitersStyle fiterFormStyle)
      {
         this.fiterFormStyle = fiterFormStyle;
      }

      public void ClearRowDatas()
      {
         DictionaryGridRows.Clear();
         SelectRowKey = string.Empty;
         foreach (KeyValuePair<string, KnUserGridColumn> tPair in DictionaryGridColumns)
         {
            // Each column's filter values and sort selection are reset along with the row data.
            tPair.Value.FiterValues = new List<string>();
            tPair.Value.IsSelectToSort = false;
         }
      }

      public void OnInvalidate()
      {
         // RefreshBitmap is reached only once the control's window handle exists. Before that, the
         // call does nothing.
         if (!this.IsHandleCreated)
         {
            return;
         }
         RefreshBitmap();
      }

      /// <summary>
      /// 设置当前选择的行号
      /// </summary>
      /// <param name="value"></param>
      public void SetSelectIndex(int value, bool assignIndex)
      {
         // When the index is unchanged and assignIndex is false, the index is re-read from the
         // selected key's row, because that row's RowIndex may have changed. The event is then
         // raised again.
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
         // Clamps the value into 0 to Count-1. For example, 12 with 10 rows becomes 9, and any
         // value with no rows becomes -1.
         SelectRowIndex = value < 0 ? 0 : value;
         SelectRowIndex = SelectRowIndex >= DictionaryGridRows.Count ? DictionaryGridRows.Count - 1 : SelectRowIndex;
         KnUserGridRow row = SearchGridRowByRowIndex(SelectRowIndex);
         // When no row has the clamped index, the key keeps its old value and no event is raised,
         // but the grid is still refreshed.
         if (row != null)
         {
            SelectRowKey = row.RowKeyValue;
            SendSelectRowChangeEvent(SelectRowIndex, SelectRowKey, null, null);
         }
         RefreshBitmap();
      }

      public void VerticalScrollEvent(bool scrollDown)
      {
         // Moves the focus one row up or down, as with arrow keys. Nothing happens while no row
         // slots are on screen.
         if (GridViewList.Count == 0)
            return;
         KnUserGridRow currentRow = SearchGridRowByKey(SelectRowKey);
         KnUserGridRow focuseRow = new KnUserGridRow();
         Graphics g = this.CreateGraphics();
         g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit ;
         if (currentRow == null)
         {
            // When nothing is selected, the row in the first visible slot takes the focus.
            // GetDataGridRow can return null, in which case nothing is focused.
            currentRow = GetDataGridRow(GetDataIndexByViewIndex(0));
            if (currentRow == null)
               return;
            currentRow.IsFocuseRow = true;

            DrawGridRow(g, currentRow);
            SendSelectRowChangeEvent(SelectRowIndex, SelectRowKey, null, null);
         }
         else
         {
            // Here focusDataIndex is in screen order, equal to the slot number plus the floored
            // bar value. That is why it can be compared directly with beginIndex and endIndex
            // below.
            int focusDataIndex = GetFocusRowDataIndex();
            if (focusDataIndex == -1)
            {
               currentRow = GetDataGridRow(GetDataIndexByViewIndex(0));
               if (currentRow == null)
                  return;
               currentRow.IsFocuseRow = true;
               DrawGridRow(g, currentRow);
               SendSelectRowChangeEvent(SelectRowIndex, SelectRowKey, null, null);
               return;
            }
            else
            {
               // The old row loses focus before the new one is chosen. The two edge branches set
               // it again so that the focus stays on the same row.
               currentRow.IsFocuseRow = false;
               int beginIndex = (int)Math.Floor(KnVScrollBar.BarValue);
               // Example: with bar value 5, validRowCount 100 and Maximum 90, endIndex is 5 + 100
               // - 90 - 1 = 14. Without a vertical bar, it is the last valid row.
               int endIndex = KnVScrollBar.Visible ? (int)Math.Floor(KnVScrollBar.BarValue) + validRowCount - (int)KnVScrollBar.Maximum - 1 : validRowCount - 1;
               if (scrollDown)
               {
                  if (focusDataIndex > validRowCount - 1)
                  {
                     return;
                  }
                  // The focus is already on the last row, so it stays there and the view scrolls
                  // by the gap to endIndex instead.
                  if (focusDataIndex == validRowCount - 1)
                  {
                     currentRow.IsFocuseRow = true;
                     ScrollEvent(focusDataIndex - endIndex);
                     return;
                  }
                  else if (focusDataIndex + 1 > endIndex)
                  {
                     focuseRow = GetGridRowByIndex(focusDataIndex + 1);
                     if (focuseRow == null)
                     {
                        return;
                     }
                     focuseRow.IsFocuseRow = true;
                     SelectRowKey = focuseRow.RowKeyValue;
                     // The next row lies below the view, so the view scrolls by the overshoot. For
                     // example, focus 14 with endIndex 14 scrolls by 1 and shows row 15.
                     ScrollEvent(focusDataIndex + 1 - endIndex);
                     SendSelectRowChangeEvent(SelectRowIndex, SelectRowKey, null, null);
                     return;
                  }
                  else if (focusDataIndex < beginIndex)//说明控件高度发生了变化
                  {
                     focuseRow = GetGridRowByIndex(focusDataIndex + 1);
                     if (focuseRow == null)
                     {
                        return;
                     }
                     focuseRow.IsFocuseRow = true;
                     SelectRowKey = focuseRow.RowKeyValue;
                     // Here focusDataIndex + 1 - beginIndex is negative, so the view scrolls back
                     // up to bring the new focus into view.
                     ScrollEvent(focusDataIndex + 1 - beginIndex);
                     SendSelectRowChangeEvent(SelectRowIndex, SelectRowKey, null, null);
                     return;
                  }
                  else
                  {

                     focuseRow = GetGridRowByIndex(focusDataIndex + 1);
                     if (focuseRow == null)
                        return;
                     focuseRow.IsFocuseRow = true;
                     SelectRowKey = focuseRow.RowKeyValue;
                     // The new focus is already visible, so only the two affected rows are redrawn
                     // instead of the whole grid.
                     DrawGridRows(g, currentRow, focuseRow);
                     SendSelectRowChangeEvent(SelectRowIndex, SelectRowKey, null, null);
                  }
               }
               else
               {
                  if (focusDataIndex < 0)
                     return;
                  if (focusDataIndex == 0)
                  {
                     currentRow.IsFocuseRow = true;
                     // At the first row the focus stays put, and the view scrolls by -beginIndex
                     // so that the top of the data is shown.
                     ScrollEvent(0 - beginIndex);
                     return;
                  }
                  else if (focusDataIndex - 1 > endIndex)
                  {
                     focuseRow = GetGridRowByIndex(focusDataIndex - 1);
                     if (focuseRow == null)
                     {
                        return;
                     }
                     focuseRow.IsFocuseRow = true;
                     SelectRowKey = focuseRow.RowKeyValue;
                     // The previous row still lies below endIndex, so the view scrolls down by the
                     // positive gap.
                     ScrollEvent(focusDataIndex - 1 - endIndex);
                     SendSelectRowChangeEvent(SelectRowIndex, SelectRowKey, null, null);
                     return;
                  }
                  else if (focusDataIndex - 1 < beginIndex)
                  {
                     focuseRow = GetGridRowByIndex(focusDataIndex - 1);
                     if (focuseRow == null)
                     {
                        return;
                     }
                     focuseRow.IsFocuseRow = true;
                     SelectRowKey = focuseRow.RowKeyValue;
                     // The previous row is above the view. The negative offset scrolls up so that
                     // it becomes the top visible row.
                     ScrollEvent(focusDataIndex - 1 - beginIndex);
                     SendSelectRowChangeEvent(SelectRowIndex, SelectRowKey, null, null);
                     return;
                  }
                  else
                  {

                     focuseRow = GetGridRowByIndex(focusDataIndex - 1);
                     if (focuseRow == null)
                        return;
                     focuseRow.IsFocuseRow = true;
                     SelectRowKey = focuseRow.RowKeyValue;
                     // Both rows are on screen, so only the two rows are redrawn, as in the
                     // downward case.
                     DrawGridRows(g, currentRow, focuseRow);
                     SendSelectRowChangeEvent(SelectRowIndex, SelectRowKey, null, null);
                  }
               }
            }
         }
      }

      public void SetSelectRowKey(string key)
      {
         if (!DictionaryGridRows.ContainsKey(key))
            return;
         // An unknown key or the same key does nothing, so no redraw and no event.
         // SelectRowChangedEvent is raised only when it has a subscriber.
         if (SelectRowKey == key)
            return;
         SelectRowKey = key;
         // The index comes from the row's own RowIndex, so the key and the index describe the same
         // row.
         SelectRowIndex = DictionaryGridRows[key].RowIndex;
         RefreshBitmap();
         // The handler receives a synthetic single left click at (0, 0) and an empty string,
         // because there is no real mouse event behind this call.
         if (SelectRowChangedEvent != null)
            SelectRowChangedEvent(this, SelectRowIndex, SelectRowKey, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0), "");

      }

      public void SetIsDrawUpDownCount(bool isDrawUpDownCount)
      {
         UserGridStyle.IsDrawUpDownCount = isDrawUpDownCount;
      }

      public void SetUpDownCountColumnName(string columnName)
      {
         // A name that matches no column is ignored, so the previous count column stays.
         if (DictionaryGridColumns.Where(a => a.Value.Name == columnName).Count() == 0)
            return;
         UserGridStyle.UpDownCountColumnName = columnName;
      }

      public void SetIsDrawFooter(bool isDrawFooter)
      {
         UserGridStyle.IsDrawFooter = isDrawFooter;
      }

      public void SetFinishReceiveCacheData(bool finishReceiveCacheData)
      {
         FinishReceiveCacheData = finishReceiveCacheData;
         // Every registered footer is recomputed, so totals reflect the rows received so far once
         // the flag changes.
         foreach (KeyValuePair<string, KnUserGridFooter> tPair in DictionaryGridFooter)
         {
            CountFooter(tPair.Value.FooterName);
         }

      }

      public void CountFooter(string columnName)
      {
         if (!DictionaryGridFooter.ContainsKey(columnName))
            return;
         switch (DictionaryGridFooter[columnName].FooterType)
         {
            case FooterType.Number:
               // Number footers count validRowCount and not the rows in the dictionary.
               DictionaryGridFooter[columnName].FooterValue = validRowCount;
               break;
            case FooterType.Sum:
               DictionaryGridFooter[columnName].FooterValue = CountSumByColumnName(columnName);
               break;
            case FooterType.Average:
               // Average divides the sum by validRowCount and gives 0 when there are no valid
               // rows. Example: a sum of 250 over 4 valid rows gives 62.5. Unknown types leave the
               // value unchanged.
               if (validRowCount == 0)
                  DictionaryGridFooter[columnName].FooterValue = 0;
               else
                  DictionaryGridFooter[columnName].FooterValue = CountSumByColumnName(columnName) / validRowCount;
               break;
            default:
               break;
         }
      }

      public double CountSumByColumnName(string columnName)
      {
         if (validRowCount == 0)
            return 0;
         else
         {
            double data = 0;
            string primaryData;
            // Sums over every row in DictionaryGridRows and not only the shown rows. Cell text
            // that does not parse as a double counts as 0, so "3", "abc" and "4.5" add up to 7.5.
            return DictionaryGridRows.Sum(a =>
            {
               primaryData = a.Value.SearchFromColumnNameList(columnName).Text;
               if (!double.TryParse(primaryData, out data))
                  return 0;
               return data;
            });
         }
      }
      #endregion


   }
}
