/*
 * Implements a fixed-size dialog for editing one candlestick drawing tool's attributes: colour,
 * dash pattern, width, line style, feature check boxes, and, for tool types that have branch
 * lines, a grid of per-branch enable flags and ratios. The caller must call IniView with isOpen
 * true before the form is used, and may call it again with isOpen false to refresh. IniView loads
 * the drawing's values into the controls and copies its branch lines into branchDictionary, which
 * feeds the grid. Grid edits and the branch-count box change only those copies. OK and Apply write
 * everything back through SetLineAttribute and then raise OnSetLineToolAttribute.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DorriVik;
using TorriBex.KNGrid;
using KNCandlestickMap.LineTools;
using DorriVik.BravaTor;
using KNCandlestickMap.Properties;
using DorriVik.KnCandlestick;

namespace KNCandlestickMap.Ui
{
    /// <summary>
    /// K线画线工具各参数修改界面
    /// </summary>
    public class KnLineToolsAttribute : TorriBex.KnFrameForm.KnFrameForm
    {
        private TorriBex.KnUserGroupBox.KnUserGroupBox gb;
        private TorriBex.KnButton.KnButton btnUse;
        private TorriBex.KnButton.KnButton btnCancle;
        private TorriBex.KnButton.KnButton btnOK;
        private TorriBex.KnUserLabel.KnUserLabel lblTip;
        private TorriBex.KnUserCheckBox.KnUserCheckBox ckUse;
        private TorriBex.KnUserTextBox.KnUserTextBox txtLineValue;
        private TorriBex.KnUserLabel.KnUserLabel lblLineCount;
        private TorriBex.KnUserSetLine.KnUserSetLine cbSetWidth;
        private TorriBex.KnUserSetLine.KnUserSetLine cbSetDash;
        private TorriBex.KnUserSetLine.KnUserSetLine cbSetColor;
        private TorriBex.KnUserLabel.KnUserLabel lblWidth;
        private TorriBex.KnUserLabel.KnUserLabel lblDash;
        private TorriBex.KnUserLabel.KnUserLabel lblColor;
        private System.Windows.Forms.Panel pnlSetLineGrid;
        private TorriBex.KnUserCheckBox.KnUserCheckBox ckFill;
        private TorriBex.KnUserLabel.KnUserLabel lblStyle;
        private TorriBex.KnUserCheckBox.KnUserCheckBox ckReversalMode;
        private TorriBex.KnUserCheckBox.KnUserCheckBox ckAutoExtend;
        private TorriBex.KnUserDropDown.KnUserDropDown cbLineStyle;
        private TorriBex.KnUserCheckBox.KnUserCheckBox ckShowFirstPeriodIndex;
        private System.Windows.Forms.Panel pnlSpecialty;
        /// <summary>
        /// 画线工具属性对象
        /// </summary>
        private KnCustomDraw customDraw=new KnCustomDraw();
        /// <summary>
        /// 网格对象
        /// </summary>
        private TorriBex.KNGrid.KnGrid grid=null;

        /// <summary>
        /// True when the current drawing's type has branch lines. IniView sets it, and it decides
        /// whether the grid is built, rows are pushed and branch lines are written back.
        /// </summary>
        private bool useBranch = false;
        /// <summary>
        /// Holds only a schema: GetDataRow uses it to create detached rows that are handed to the
        /// grid, so the table itself never keeps rows.
        /// </summary>
        private DataTable dtBranchLines = new DataTable();
        /// <summary>
        /// Working copies of the branch lines, keyed by 1-based row number. The key's string form
        /// is also the grid row key that grid_OnGridCellValueChanged parses back.
        /// </summary>
        private Dictionary<int, BranchLine> branchDictionary = new Dictionary<int, BranchLine>();

        /// <summary>
        /// 参数修改界面风格
        /// </summary>
        private KnLineAttributeStyle style = new KnLineAttributeStyle();

        /// <summary>
        /// 修改画直线属性事件
        /// </summary>
        /// <param name="customDraw"></param>
        public delegate void SetLineToolAttribute(KnCustomDraw customDraw);

        /// <summary>
        /// 修改画直线属性事件
        /// </summary>
        public event SetLineToolAttribute OnSetLineToolAttribute;

        /// <summary>
        /// 默认构造参数
        /// </summary>
        public KnLineToolsAttribute()
        {
            // Builds the controls only; button and text-box handlers are attached later in the
            // Load handler, so clicks do nothing before the form has loaded.
            InitializeComponent();
        }

        /// <summary>
        /// 设置风格
        /// </summary>
        public void SetStyle(KnLineAttributeStyle style)
        {
            // The stored style is read again later: IniGrid uses its grid style, and
            // DealUserGridColumn takes default column colours from it.
            this.style = style;
            base.SetFrameStyle(style.fromStyle);
            this.BackColor = style.PanelColor;
            gb.BackColor = style.PanelColor;
            gb.SetStyle(style.groupBoxStyle);
            pnlSpecialty.BackColor = style.PanelColor;
            btnOK.SetButtonStyle(style.buttonStyle);
            btnCancle.SetButtonStyle(style.buttonStyle);
            btnUse.SetButtonStyle(style.buttonStyle);
            ckReversalMode.SetCheckBoxStyle(style.checkBoxStyle);
            ckAutoExtend.SetCheckBoxStyle(style.checkBoxStyle);
            ckFill.SetCheckBoxStyle(style.checkBoxStyle);
            ckUse.SetCheckBoxStyle(style.checkBoxStyle);
            lblColor.SetStyle(style.labelStyle);
            lblDash.SetStyle(style.labelStyle);
            lblLineCount.SetStyle(style.labelStyle);
            lblStyle.SetStyle(style.labelStyle);
            lblTip.SetStyle(style.labelStyle);
            lblWidth.SetStyle(style.labelStyle);
            txtLineValue.SetTextBoxStyle(style.textBoxStyle);
            cbSetColor.SetStyle(style.setLineStyle);
            cbSetDash.SetStyle(style.setLineStyle);
            cbSetWidth.SetStyle(style.setLineStyle);
            cbLineStyle.SetStyle(style.dropDownStyle);

            // The grid exists only after IniGrid has run for a branch-line tool. A grid created
            // later receives style.gridStyle from IniGrid instead.
            if (null == grid)
            {
                return;
            }

            grid.SetGridUserStyle(style.gridStyle);            
            grid.SetGridStyle(style.gridStyle);
            
        }

        /// <summary>
        /// 初始化界面
        /// </summary>
        /// <param name="customDraw">该画线的自定义属性对象</param>
        /// <param name="isOpen">界面是否首次打开</param>
        public void IniView(KnCustomDraw customDraw, bool isOpen)
        {
            // On a refresh (isOpen false), the call is ignored unless it is for the same drawing,
            // so an update for another drawing cannot overwrite what is shown.
            if (!isOpen && this.customDraw.cdID != customDraw.cdID)
            {
                return;
            }

            this.customDraw = customDraw;

            // Branch support is decided per tool type, not per drawing, and is re-evaluated on
            // every call.
            this.useBranch = KnCustomLineStyle.HasBranchLine(customDraw.cdType);

            if (isOpen)
            {
                // Order matters here: the table schema and combo items must exist before the rows
                // and values that use them. IniGrid must create the grid before SendDataRow below
                // pushes rows into it.
                IniDataTable();
                IniCombox();
                IniCheckbox();
                IniGrid();
                ckUse.Visible = useBranch;
                ckUse.Checked = true;
                // cbLineStyle.Value is cast back to LineStyle in SetLineAttribute, so it must hold
                // one of the enum values added in IniCombox.
                cbLineStyle.Value = customDraw.lineStyle;
            }

            // Tools without branch lines get an empty, disabled count box and a disabled, bordered
            // grid panel.
            if (!useBranch)
            {
                txtLineValue.ShowText = string.Empty;
                txtLineValue.Enabled = false;
                pnlSetLineGrid.BorderStyle = BorderStyle.FixedSingle;
                pnlSetLineGrid.Enabled = false;
            }
            else
            {
                // Runs on refreshes too, so rows are rebuilt from the drawing's saved branch
                // lines, and unsaved grid edits are replaced.
                SendDataRow(customDraw, isOpen);
                // Shows the number of rows just loaded, e.g. "3" for three saved branch lines.
                txtLineValue.ShowText = branchDictionary.Count.ToString();
                txtLineValue.Enabled = true;
                pnlSetLineGrid.BorderStyle = BorderStyle.None;
                pnlSetLineGrid.Enabled = true;
            }
        }

        /// <summary>
        /// 初始化数据表
        /// </summary>
        private void IniDataTable()
        {
            // Rows are removed before the columns, and the columns are rebuilt each open. "index"
            // and "select" get no type, so they default to string columns, and an int or bool
            // assigned to them is stored as text such as "1" or "True".
            dtBranchLines.Clear();
            dtBranchLines.Columns.Clear();
            dtBranchLines.Columns.Add("index");
            dtBranchLines.Columns.Add("select");
            dtBranchLines.Columns.Add("ratio", typeof(float));
        }

        /// <summary>
        /// 初始化下拉菜单
        /// </summary>
        private void IniCombox()
        {
            cbSetColor.SetLineStyleType = SetLineType.SetLineColor;
            cbSetColor.IniLineItems();
            cbSetDash.SetLineStyleType = SetLineType.SetLineDash;
            cbSetDash.IniLineItems();
            cbSetWidth.SetLineStyleType = SetLineType.SetLineWidth;
            cbSetWidth.IniLineItems();

            Dictionary<string, object> dic = new Dictionary<string, object>();
            foreach (LineStyle e in Enum.GetValues(typeof(LineStyle)))
            {
                // Keys are the display names of the enum values. A duplicate display name would
                // make Dictionary.Add throw ArgumentException.
                dic.Add(KnEnumReflection.ReflectionDrawLineStyle(e), e);
            } 
            cbLineStyle.AddItems(dic);

            cbSetColor.SelectColor = customDraw.cdColor;
            cbSetDash.SelectDashStyle = customDraw.cdStyle;
            cbSetDash.SelectDashArray = customDraw.cdLineProportion;
            cbSetWidth.SelectLineWidth = customDraw.cdSize;
        }

        /// <summary>
        /// 初始化checkbox
        /// </summary>
        private void IniCheckbox()
        {
            int y = 10;
            // (x | bit) == x is true only when that bit is already set in cdSpeciality. The bits
            // used are 0x01 for style, 0x04 for auto extend, 0x08 for fill, 0x10 for reversal and
            // 0x20 for first-period index.
            bool isVisible = (customDraw.cdSpeciality | 0x01) == customDraw.cdSpeciality;
            lblStyle.Visible = cbLineStyle.Visible = isVisible;
            // Visible options are stacked from the top so no gaps are left. The style row takes 34
            // pixels and each check box 28. Example: cdSpeciality 0x0C hides style, puts auto
            // extend at y=10 and fill at y=38, and the two hidden boxes both get y=66.
            y += isVisible ? 34 : 0;
            ckAutoExtend.Location = new Point(ckAutoExtend.Location.X, y);
            isVisible = (customDraw.cdSpeciality | 0x04) == customDraw.cdSpeciality;
            ckAutoExtend.Visible = isVisible;
            y += isVisible ? 28 : 0;
            ckFill.Location = new Point(ckFill.Location.X, y);
            isVisible = (customDraw.cdSpeciality | 0x08) == customDraw.cdSpeciality;
            ckFill.Visible = isVisible;
            y += isVisible ? 28 : 0;
            ckReversalMode.Location = new Point(ckReversalMode.Location.X, y);
            isVisible = (customDraw.cdSpeciality | 0x10) == customDraw.cdSpeciality;
            ckReversalMode.Visible = isVisible;
            y += isVisible ? 28 : 0;
            ckShowFirstPeriodIndex.Location = new Point(ckShowFirstPeriodIndex.Location.X, y);
            isVisible = (customDraw.cdSpeciality | 0x20) == customDraw.cdSpeciality;
            ckShowFirstPeriodIndex.Visible = isVisible;                    
            // Checked states are loaded even for hidden boxes, and SetLineAttribute writes all of
            // them back.
            ckAutoExtend.Checked = customDraw.isAutoExtend;
            ckReversalMode.Checked = customDraw.isReversal;
            ckFill.Checked = customDraw.isFill;
            ckShowFirstPeriodIndex.Checked = customDraw.isShowFirstPeriodIndex;
        }

        /// <summary>
        /// 初始化事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KnlineToolsattribute_Load(object sender, EventArgs e)
        {
            // Positioning runs on load, when the owner is known; StartPosition is Manual, so this
            // is the placement used.
            IniLocation();

            base.IsAllowMaximized = false;

            btnCancle.OnButtonMouseClick += new TorriBex.KnButton.KnButton.ButtonMouseClick(btnCancle_OnButtonMouseClick);
            btnUse.OnButtonMouseClick += new TorriBex.KnButton.KnButton.ButtonMouseClick(btnUse_OnButtonMouseClick);
            btnOK.OnButtonMouseClick += new TorriBex.KnButton.KnButton.ButtonMouseClick(btnOK_OnButtonMouseClick);
            txtLineValue.OnTextValueChanged += new TorriBex.KnUserTextBox.KnUserTextBox.TextValueChanged(txtLineValue_OnTextValueChanged);
        }

        /// <summary>
        /// 初始化定位
        /// </summary>
        private void IniLocation()
        {
            if (this.Owner == null)
            {
                // Without an owner, the form goes to a fixed screen position.
                this.Location = new System.Drawing.Point(200, 200);
            }
            else
            {
                // The form's right edge is aligned with the owner's right edge and it is centred
                // vertically. Example: an owner at (100,50) sized 1000x800 with this 400x520 form
                // gives x=100+1000-400=700 and y=50+(800-520)/2=190.
                this.Location = new System.Drawing.Point(this.Owner.Location.X +
                                     this.Owner.Width - this.Width, this.Owner.Location.Y + (this.Owner.Height - this.Height) / 2);
            }
        }

        /// <summary>
        /// 初始化网格
        /// </summary>
        private void IniGrid()
        {
            // Tools without branch lines never create a grid, so grid stays null for them.
            if(!useBranch)
            {
                return;
            }

            // An existing grid is reused across opens; only its rows are replaced later.
            if (null == grid)
            {
                grid = new KnGrid();
            }
            grid.Name= "KnLineToolsAttribute";
            grid.SetGridUserStyle(style.gridStyle);
            IniGridColumns();
            grid.SetScrollBarStyle(false, style.gridStyle.GridVScrollBarStyle);
            grid.OnGridCellValueChanged += new KnGrid.GridCellValueChanged(grid_OnGridCellValueChanged);
            grid.OnCustomColumnDrawCell += new KnGrid.CustomColumnDrawCell(grid_OnCustomColumnDrawCell);
            pnlSetLineGrid.Controls.Add(grid);
            grid.BringToFront();
            grid.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// 自定义列绘制事件
        /// </summary>
        /// <param name="rowColumn"></param>
        /// <param name="defaultColor"></param>
        private void grid_OnCustomColumnDrawCell(ref KnRowContainColumnName rowColumn, Color defaultColor)
        {
            // Every custom-drawn cell uses the grid's default text colour.
            rowColumn.TextColor = defaultColor;
        }

        /// <summary>
        /// grid单元格值修改事件
        /// </summary>
        /// <param name="rowKey"></param>
        /// <param name="columnName"></param>
        /// <param name="value"></param>
        private void grid_OnGridCellValueChanged(string rowKey, string columnName, string value)
        {
            int index = -1;
            // Row keys are the branchDictionary keys as strings, so a key that does not parse, or
            // is not present, is ignored.
            if (!int.TryParse(rowKey, out index))
            {
                return;
            }

            if (!branchDictionary.ContainsKey(index))
            {
                return;
            }

            if (columnName == "select")
            {
                // The check column sends text. Any case of "true" selects the branch and any other
                // text deselects it.
                branchDictionary[index].isSelected = value.ToUpper() == "TRUE" ? true : false;
            }
            else if (columnName == "ratio")
            {
                float ratio = 0.0f;
                // An unparsable ratio is dropped before ckUse is touched, so the rest of the state
                // stays unchanged.
                if (!float.TryParse(value, out ratio))
                {
                    return;
                }

                branchDictionary[index].branchRatio = ratio;
            }

            // Any accepted edit unchecks "use these parameters next time", so edited branch values
            // are not saved as the type's defaults unless the user checks it again.
            ckUse.Checked = false;
        }

        /// <summary>
        /// 初始化grid列
        /// </summary>
        private void IniGridColumns()
        {
            // Columns are built only once per grid; later opens keep them.
            if (grid.GetColumnCount() > 0)
            {
                return;
            }

            // A saved column layout takes priority over the defaults; null means it could not be
            // loaded.
            Dictionary<string, KnGridColumnStyle> gridColumnStyles = KnDealBinaryFile.LoadBinaryFile<Dictionary<string, KnGridColumnStyle>>(Resources.LineToolAttributeColumnsFile);
            if (null != gridColumnStyles)
            {
                grid.InitilazeColumns(gridColumnStyles);
            }
            else
            {
                // CreateDefaultColume already adds its columns to the grid through
                // AddDefaultColumn. The result is saved so the next open takes the load path.
                gridColumnStyles = CreateDefaultColume();
                KnDealBinaryFile.SaveBinaryFile<Dictionary<string, KnGridColumnStyle>>(gridColumnStyles, Resources.LineToolAttributeColumnsFile);
            }

            // Widths and sort order are applied on both paths, after the columns exist.
            grid.SetColumnWidth();
            grid.UpdateColumnSort();
        }

        /// <summary>
        /// 创建默认列
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, KnGridColumnStyle> CreateDefaultColume()
        {
            Dictionary<string, KnGridColumnStyle> gridColumnStyles = new Dictionary<string, KnGridColumnStyle>();

            // The font is resolved from a name and a size given as strings.
            Font columnFont = KnFontHelper.GetFont(new string[] { "宋体", "13" });

            //选择
            KnGridColumnField columnField = DealUserGridColumn("select", "启用", 0, 0, 40, columnFont);
            // Each column's x is the sum of the widths before it: 0, then 40, then 80.
            columnField.dataType = GridColumnDataType.Check;
            columnField.columnAlignment = GridColumnAlignment.Middle;
            columnField.headerAlignment = GridColumnAlignment.Middle;
            columnField.widthRatio = 1.0f;
            AddDefaultColumn(gridColumnStyles, new KnUserGridColumn(), new KnGridColumnStyle(), columnField);

            //序号
            KnGridColumnField columnField1 = DealUserGridColumn("index", "排序", 1, 40, 40, columnFont);
            // Only the ratio column below is editable; the index column shows the 1-based row
            // number.
            columnField1.columnAlignment = GridColumnAlignment.Middle;
            columnField1.headerAlignment = GridColumnAlignment.Middle;
            columnField1.dataType = GridColumnDataType.Number;
            columnField1.widthRatio = 1.0f;
            AddDefaultColumn(gridColumnStyles, new KnUserGridColumn(), new KnGridColumnStyle(), columnField1);

            //比例
            KnGridColumnField columnField2 = DealUserGridColumn("ratio", "分线比例", 2, 80, 80, columnFont);
            // Ratios are the only editable values, which is why grid_OnGridCellValueChanged parses
            // this column as a float.
            columnField2.columnAlignment = GridColumnAlignment.Right;
            columnField2.headerAlignment = GridColumnAlignment.Right;
            columnField2.dataType = GridColumnDataType.NumberUpDown;
            columnField2.widthRatio = 2.0f;
            columnField2.isAllowEdit = true;
            // The up-down step is one millionth, and values are limited to the range -100 to 100.
            columnField2.numberUpDownTick = 0.000001;
            columnField2.upDownMinValue = -100;
            columnField2.upDownMaxValue = 100;
            AddDefaultColumn(gridColumnStyles, new KnUserGridColumn(), new KnGridColumnStyle(), columnField2);

            return gridColumnStyles;
        }

        /// <summary>
        /// 处理列对象
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="caption"></param>
        /// <param name="columnIndex"></param>
        /// <param name="X"></param>
        /// <param name="width"></param>
        /// <param name="columnFont"></param>
        /// <returns></returns>
        private KnGridColumnField DealUserGridColumn(string columnName, string caption, int columnIndex, int X, int width, Font columnFont)
        {
            // Shared defaults for all three columns: fixed left, visible, not editable or
            // sortable, right aligned. Callers override only what differs.
            KnGridColumnField knGridColumnField = new KnGridColumnField()
            {
                dataType = GridColumnDataType.String,
                fixType = GridColumnFixed.FixedLeft,
                name = columnName,
                caption = caption,
                visible = true,
                isShowInSet = true,
                isCheckChange = false,
                isCheckRiseFall = false,
                isAllowSetColor = false,
                isAllowSetAlignment = false,
                isAllowColumnSort = false,
                isPriceData = false,
                isDrawFooter = false,
                isSelectToMove = false,
                drawChangeColumnIco = false,
                columnFont = columnFont,
                backColor = style.gridStyle.GridBackColor,
                foreColor = style.gridStyle.GridForeColor,
                x = X,
                columnWidth = width,
                widthRatio = 1.0f,
                minColumnWidth = 40,
                columnIndex = columnIndex,
                dropList = new List<string>(),
                footerType = FooterType.Number,
                columnAlignment = GridColumnAlignment.Right,
                headerAlignment = GridColumnAlignment.Right,
                isAllowEdit = false
            };

            // Colours come from the style current when this runs, so SetStyle must be called first
            // for the defaults to match it.
            return knGridColumnField;
        }

        /// <summary>
        /// 添加列到列集合
        /// </summary>
        /// <param name="gridColumnStyles"></param>
        /// <param name="knGridColumn"></param>
        /// <param name="columnStyle"></param>
        /// <param name="columnField"></param>
        private void AddDefaultColumn(Dictionary<string, KnGridColumnStyle> gridColumnStyles, KnUserGridColumn knGridColumn, KnGridColumnStyle columnStyle, KnGridColumnField columnField)
        {
            // The same field data initialises both the live grid column and the style entry that
            // is saved.
            knGridColumn.IniUserGridColumn(columnField);
            columnStyle.IniUserGridColumn(columnField);
            grid.AddColumn(knGridColumn);
            // Keyed by the style's Name; a repeated name would make Add throw.
            gridColumnStyles.Add(columnStyle.Name, columnStyle);
        }

        /// <summary>
        /// 缓存列数据
        /// </summary>
        /// <param name="customDraw"></param>
        /// <param name="isOpen"></param>
        private void SendDataRow(KnCustomDraw customDraw, bool isOpen)
        {
            // A non-branch tool has no grid, so there is nothing to fill.
            if(!useBranch)
            {
                return;
            }

            // The grid is kept across opens, so the old rows are always removed first.
            grid.ClearRowDatas();

            // The dictionary is rebuilt from copies, so grid edits never touch the drawing's own
            // list until SetLineAttribute. Keys start at 1: three saved lines become keys 1, 2 and
            // 3.
            branchDictionary.Clear();
            int index = 1;
            foreach(var b in customDraw.cdBranchLines)
            {
                branchDictionary.Add(index, b.Copy());                
                index++;
            }

            // Rows are pushed between false and true calls, which bracket the batch for the grid.
            grid.SetFinishReceiveCacheData(false);

            foreach (var x in branchDictionary)
            {
                grid.PushData(x.Key.ToString(), GetDataRow(x.Key, x.Value));
            }

            grid.SetFinishReceiveCacheData(true);
            // The flag and the invalidate follow the batch so the grid redraws with the new rows.
            grid.isFirstPushData = true;
            grid.OnInvalidate();
        }

        /// <summary>
        /// 获取dataRow
        /// </summary>
        /// <param name="index"></param>
        /// <param name="branch"></param>
        /// <returns></returns>
        private DataRow GetDataRow(int index, BranchLine branch)
        {
            // NewRow creates a detached row with the table's schema; it is never added to the
            // table.
            DataRow dr = dtBranchLines.NewRow();
            // Removes any rows the table holds, so only the schema is used.
            dtBranchLines.Clear();
            dr["index"] = index;
            dr["select"] = branch.isSelected;
            dr["ratio"] = branch.branchRatio;
            return dr;
        }

        /// <summary>
        /// 线分段数量改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtLineValue_OnTextValueChanged(object sender, EventArgs e)
        {
            // Invalid text warns and leaves the existing rows and dictionary unchanged.
            int lineCount = 0;
            if (!int.TryParse(txtLineValue.ShowText, out lineCount))
            {
                TorriBex.KnMessageBox.KnMessageShow.ShowDialog("请输入合法的分线数量。", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The accepted range is 1 to 20 inclusive, enforced by CheckLineValue.
            if (!CheckLineValue(lineCount))
            {
                TorriBex.KnMessageBox.KnMessageShow.ShowDialog("分线数量应在1到20范围之内。", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The grid and dictionary are rebuilt from scratch for the new count.
            grid.ClearRow();
            grid.SetFinishReceiveCacheData(false);
            branchDictionary.Clear();
            // Rows come from the drawing's saved branch lines, not from the current grid. Example:
            // a count of 5 with three saved lines gives copies for rows 1 to 3 and new lines
            // (ratio -1, unselected) for rows 4 and 5.
            for (int i = 1; i <= lineCount; i++)
            {
                BranchLine branch = new BranchLine();
                if(customDraw.cdBranchLines.Count>=i)
                {
                    branch = customDraw.cdBranchLines[i - 1].Copy();
                }
                else
                {
                    branch = new BranchLine(){branchRatio=-1,isSelected=false};
                }
                grid.PushData(i.ToString(), GetDataRow(i, branch));
                branchDictionary.Add(i, branch);
            }
            // Closes the batch the same way SendDataRow does, then redraws.
            grid.SetFinishReceiveCacheData(true);
            grid.isFirstPushData = true;
            grid.OnInvalidate();
        }

        /// <summary>
        /// True only for 1 to 20, e.g. 0 and 21 fail and 20 passes.
        /// </summary>
        private bool CheckLineValue(int lineCount)
        {
            if (lineCount < 1 || lineCount > 20)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 设置线属性
        /// </summary>
        private void SetLineAttribute()
        {
            // Branch lines are written back only for tool types that have them, and as copies, so
            // later grid edits cannot reach the saved list.
            if (useBranch)
            {
                customDraw.cdBranchLines = branchDictionary.Select(b => b.Value.Copy()).ToList();
            }
            customDraw.cdColor = cbSetColor.SelectColor;
            customDraw.cdStyle = cbSetDash.SelectDashStyle;
            customDraw.cdLineProportion = cbSetDash.SelectDashArray;
            customDraw.cdSize = cbSetWidth.SelectLineWidth;
            customDraw.isAutoExtend = ckAutoExtend.Checked;
            customDraw.isReversal = ckReversalMode.Checked;
            customDraw.isShowFirstPeriodIndex = ckShowFirstPeriodIndex.Checked;
            customDraw.isFill = ckFill.Checked;
            // The cast assumes cbLineStyle holds a LineStyle, which is set in IniCombox and
            // IniView.
            customDraw.lineStyle = (LineStyle)cbLineStyle.Value;

            // When checked, the edited branch lines also become the stored branch lines for this
            // tool type, as a separate copy.
            if (ckUse.Checked)
            {
                KnCustomLineStyle.SetBranchLine(customDraw.cdType, branchDictionary.Select(a => a.Value.Copy()).ToList());
            }
        }

        /// <summary>
        /// 确定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            // Values are written into customDraw before listeners see it; with no listener the
            // form just closes.
            SetLineAttribute();

            if (OnSetLineToolAttribute == null)
            {
                this.Close();
                return;
            }

            // The handler receives the same customDraw instance that this form holds.
            OnSetLineToolAttribute(customDraw);
            this.Close();
        }

        /// <summary>
        /// 应用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUse_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            // Apply writes and notifies like OK but keeps the form open, so it can be pressed
            // repeatedly.
            SetLineAttribute();

            if(OnSetLineToolAttribute==null)
            {
                return;
            }

            OnSetLineToolAttribute(customDraw);
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancle_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            // Closes without calling SetLineAttribute, so nothing from the controls is written
            // back.
            this.Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container when it exists, then lets the base form release its
            // own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.gb = new TorriBex.KnUserGroupBox.KnUserGroupBox();
            this.pnlSpecialty = new System.Windows.Forms.Panel();
            this.ckAutoExtend = new TorriBex.KnUserCheckBox.KnUserCheckBox();
            this.lblStyle = new TorriBex.KnUserLabel.KnUserLabel();
            this.ckShowFirstPeriodIndex = new TorriBex.KnUserCheckBox.KnUserCheckBox();
            this.ckFill = new TorriBex.KnUserCheckBox.KnUserCheckBox();
            this.cbLineStyle = new TorriBex.KnUserDropDown.KnUserDropDown();
            this.ckReversalMode = new TorriBex.KnUserCheckBox.KnUserCheckBox();
            this.pnlSetLineGrid = new System.Windows.Forms.Panel();
            this.cbSetWidth = new TorriBex.KnUserSetLine.KnUserSetLine();
            this.cbSetDash = new TorriBex.KnUserSetLine.KnUserSetLine();
            this.cbSetColor = new TorriBex.KnUserSetLine.KnUserSetLine();
            this.lblWidth = new TorriBex.KnUserLabel.KnUserLabel();
            this.lblDash = new TorriBex.KnUserLabel.KnUserLabel();
            this.lblColor = new TorriBex.KnUserLabel.KnUserLabel();
            this.lblTip = new TorriBex.KnUserLabel.KnUserLabel();
            this.ckUse = new TorriBex.KnUserCheckBox.KnUserCheckBox();
            this.txtLineValue = new TorriBex.KnUserTextBox.KnUserTextBox();
            this.lblLineCount = new TorriBex.KnUserLabel.KnUserLabel();
            this.btnOK = new TorriBex.KnButton.KnButton();
            this.btnCancle = new TorriBex.KnButton.KnButton();
            this.btnUse = new TorriBex.KnButton.KnButton();
            this.pnlMain.SuspendLayout();
            this.gb.SuspendLayout();
            this.pnlSpecialty.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.pnlMain.Controls.Add(this.btnUse);
            this.pnlMain.Controls.Add(this.btnCancle);
            this.pnlMain.Controls.Add(this.btnOK);
            this.pnlMain.Controls.Add(this.gb);
            this.pnlMain.Location = new System.Drawing.Point(0, 25);
            this.pnlMain.Size = new System.Drawing.Size(400, 495);
            // 
            // gb
            // 
            this.gb.Controls.Add(this.pnlSpecialty);
            this.gb.Controls.Add(this.pnlSetLineGrid);
            this.gb.Controls.Add(this.cbSetWidth);
            this.gb.Controls.Add(this.cbSetDash);
            this.gb.Controls.Add(this.cbSetColor);
            this.gb.Controls.Add(this.lblWidth);
            this.gb.Controls.Add(this.lblDash);
            this.gb.Controls.Add(this.lblColor);
            this.gb.Controls.Add(this.lblTip);
            this.gb.Controls.Add(this.ckUse);
            this.gb.Controls.Add(this.txtLineValue);
            this.gb.Controls.Add(this.lblLineCount);
            this.gb.GroupName = "参数";
            this.gb.IsBorderDrawDoubleLine = false;
            this.gb.IsRounderRegion = false;
            this.gb.Location = new System.Drawing.Point(9, 18);
            this.gb.Name = "gb";
            this.gb.Size = new System.Drawing.Size(376, 426);
            this.gb.TabIndex = 0;
            // 
            // pnlSpecialty
            // 
            this.pnlSpecialty.Controls.Add(this.ckAutoExtend);
            this.pnlSpecialty.Controls.Add(this.lblStyle);
            this.pnlSpecialty.Controls.Add(this.ckShowFirstPeriodIndex);
            this.pnlSpecialty.Controls.Add(this.ckFill);
            this.pnlSpecialty.Controls.Add(this.cbLineStyle);
            this.pnlSpecialty.Controls.Add(this.ckReversalMode);
            this.pnlSpecialty.Location = new System.Drawing.Point(208, 176);
            this.pnlSpecialty.Name = "pnlSpecialty";
            this.pnlSpecialty.Size = new System.Drawing.Size(165, 158);
            this.pnlSpecialty.TabIndex = 24;
            // 
            // ckAutoExtend
            // 
            this.ckAutoExtend.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.ckAutoExtend.Checked = false;
            this.ckAutoExtend.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.ckAutoExtend.Location = new System.Drawing.Point(14, 44);
            this.ckAutoExtend.Name = "ckAutoExtend";
            this.ckAutoExtend.ShowText = "自动延长";
            this.ckAutoExtend.Size = new System.Drawing.Size(76, 20);
            this.ckAutoExtend.TabIndex = 20;
            // 
            // lblStyle
            // 
            this.lblStyle.DrawBorder = false;
            this.lblStyle.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.lblStyle.DrawUnderLine = false;
            this.lblStyle.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.lblStyle.IsLinkLabel = false;
            this.lblStyle.IsRoundRegion = false;
            this.lblStyle.LinkColor = System.Drawing.Color.Red;
            this.lblStyle.Location = new System.Drawing.Point(11, 10);
            this.lblStyle.Name = "lblStyle";
            this.lblStyle.RoundRadius = 2;
            this.lblStyle.ShowText = "样式：";
            this.lblStyle.Size = new System.Drawing.Size(40, 24);
            this.lblStyle.TabIndex = 19;
            this.lblStyle.TextCenter = false;
            // 
            // ckShowFirstPeriodIndex
            // 
            this.ckShowFirstPeriodIndex.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.ckShowFirstPeriodIndex.Checked = false;
            this.ckShowFirstPeriodIndex.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.ckShowFirstPeriodIndex.Location = new System.Drawing.Point(14, 128);
            this.ckShowFirstPeriodIndex.Name = "ckShowFirstPeriodIndex";
            this.ckShowFirstPeriodIndex.ShowText = "只显示第一根周期下标";
            this.ckShowFirstPeriodIndex.Size = new System.Drawing.Size(148, 20);
            this.ckShowFirstPeriodIndex.TabIndex = 23;
            // 
            // ckFill
            // 
            this.ckFill.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.ckFill.Checked = false;
            this.ckFill.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.ckFill.Location = new System.Drawing.Point(14, 100);
            this.ckFill.Name = "ckFill";
            this.ckFill.ShowText = "使用填充";
            this.ckFill.Size = new System.Drawing.Size(76, 20);
            this.ckFill.TabIndex = 18;
            // 
            // cbLineStyle
            // 
            this.cbLineStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.cbLineStyle.DataSource = null;
            this.cbLineStyle.DisplayMember = "";
            this.cbLineStyle.DropDownStyle = DorriVik.BravaTor.DropDownStyle.DropDownList;
            this.cbLineStyle.Imemode = System.Windows.Forms.ImeMode.Disable;
            this.cbLineStyle.IsFouse = false;
            this.cbLineStyle.Location = new System.Drawing.Point(56, 10);
            this.cbLineStyle.Name = "cbLineStyle";
            this.cbLineStyle.SelectIndex = -1;
            this.cbLineStyle.ShowText = "";
            this.cbLineStyle.Size = new System.Drawing.Size(94, 24);
            this.cbLineStyle.TabIndex = 22;
            this.cbLineStyle.Value = null;
            this.cbLineStyle.ValueMember = "";
            // 
            // ckReversalMode
            // 
            this.ckReversalMode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.ckReversalMode.Checked = false;
            this.ckReversalMode.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.ckReversalMode.Location = new System.Drawing.Point(14, 72);
            this.ckReversalMode.Name = "ckReversalMode";
            this.ckReversalMode.ShowText = "反转模式";
            this.ckReversalMode.Size = new System.Drawing.Size(76, 20);
            this.ckReversalMode.TabIndex = 21;
            // 
            // pnlSetLineGrid
            // 
            this.pnlSetLineGrid.Location = new System.Drawing.Point(18, 54);
            this.pnlSetLineGrid.Name = "pnlSetLineGrid";
            this.pnlSetLineGrid.Size = new System.Drawing.Size(180, 280);
            this.pnlSetLineGrid.TabIndex = 17;
            // 
            // cbSetWidth
            // 
            this.cbSetWidth.Location = new System.Drawing.Point(263, 145);
            this.cbSetWidth.Name = "cbSetWidth";
            this.cbSetWidth.SelectColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.cbSetWidth.SelectDashArray = new float[] {
        5F,
        2F};
            this.cbSetWidth.SelectDashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.cbSetWidth.SelectLineWidth = 1F;
            this.cbSetWidth.SetLineStyleType = DorriVik.BravaTor.SetLineType.SetLineWidth;
            this.cbSetWidth.Size = new System.Drawing.Size(95, 24);
            this.cbSetWidth.TabIndex = 16;
            // 
            // cbSetDash
            // 
            this.cbSetDash.Location = new System.Drawing.Point(263, 110);
            this.cbSetDash.Name = "cbSetDash";
            this.cbSetDash.SelectColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.cbSetDash.SelectDashArray = new float[] {
        5F,
        2F};
            this.cbSetDash.SelectDashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.cbSetDash.SelectLineWidth = 1F;
            this.cbSetDash.SetLineStyleType = DorriVik.BravaTor.SetLineType.SetLineDash;
            this.cbSetDash.Size = new System.Drawing.Size(95, 24);
            this.cbSetDash.TabIndex = 15;
            // 
            // cbSetColor
            // 
            this.cbSetColor.Location = new System.Drawing.Point(263, 75);
            this.cbSetColor.Name = "cbSetColor";
            this.cbSetColor.SelectColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.cbSetColor.SelectDashArray = new float[] {
        5F,
        2F};
            this.cbSetColor.SelectDashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.cbSetColor.SelectLineWidth = 1F;
            this.cbSetColor.Size = new System.Drawing.Size(95, 24);
            this.cbSetColor.TabIndex = 14;
            // 
            // lblWidth
            // 
            this.lblWidth.DrawBorder = false;
            this.lblWidth.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.lblWidth.DrawUnderLine = false;
            this.lblWidth.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.lblWidth.IsLinkLabel = false;
            this.lblWidth.IsRoundRegion = false;
            this.lblWidth.LinkColor = System.Drawing.Color.Red;
            this.lblWidth.Location = new System.Drawing.Point(217, 146);
            this.lblWidth.Name = "lblWidth";
            this.lblWidth.RoundRadius = 2;
            this.lblWidth.ShowText = "粗细：";
            this.lblWidth.Size = new System.Drawing.Size(40, 24);
            this.lblWidth.TabIndex = 13;
            this.lblWidth.TextCenter = false;
            // 
            // lblDash
            // 
            this.lblDash.DrawBorder = false;
            this.lblDash.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.lblDash.DrawUnderLine = false;
            this.lblDash.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.lblDash.IsLinkLabel = false;
            this.lblDash.IsRoundRegion = false;
            this.lblDash.LinkColor = System.Drawing.Color.Red;
            this.lblDash.Location = new System.Drawing.Point(217, 111);
            this.lblDash.Name = "lblDash";
            this.lblDash.RoundRadius = 2;
            this.lblDash.ShowText = "线型：";
            this.lblDash.Size = new System.Drawing.Size(40, 24);
            this.lblDash.TabIndex = 12;
            this.lblDash.TextCenter = false;
            // 
            // lblColor
            // 
            this.lblColor.DrawBorder = false;
            this.lblColor.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.lblColor.DrawUnderLine = false;
            this.lblColor.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.lblColor.IsLinkLabel = false;
            this.lblColor.IsRoundRegion = false;
            this.lblColor.LinkColor = System.Drawing.Color.Red;
            this.lblColor.Location = new System.Drawing.Point(217, 76);
            this.lblColor.Name = "lblColor";
            this.lblColor.RoundRadius = 2;
            this.lblColor.ShowText = "颜色：";
            this.lblColor.Size = new System.Drawing.Size(40, 24);
            this.lblColor.TabIndex = 11;
            this.lblColor.TextCenter = false;
            // 
            // lblTip
            // 
            this.lblTip.DrawBorder = false;
            this.lblTip.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.lblTip.DrawUnderLine = false;
            this.lblTip.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.lblTip.IsLinkLabel = false;
            this.lblTip.IsRoundRegion = false;
            this.lblTip.LinkColor = System.Drawing.Color.Red;
            this.lblTip.Location = new System.Drawing.Point(23, 377);
            this.lblTip.Name = "lblTip";
            this.lblTip.RoundRadius = 2;
            this.lblTip.ShowText = "提示：直接在端点上点右键，可精调定位点";
            this.lblTip.Size = new System.Drawing.Size(259, 33);
            this.lblTip.TabIndex = 4;
            this.lblTip.TextCenter = false;
            // 
            // ckUse
            // 
            this.ckUse.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.ckUse.Checked = false;
            this.ckUse.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.ckUse.Location = new System.Drawing.Point(23, 351);
            this.ckUse.Name = "ckUse";
            this.ckUse.ShowText = "下次画线用这个参数";
            this.ckUse.Size = new System.Drawing.Size(138, 20);
            this.ckUse.TabIndex = 3;
            // 
            // txtLineValue
            // 
            this.txtLineValue.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.txtLineValue.Imemode = System.Windows.Forms.ImeMode.Off;
            this.txtLineValue.IsFouse = false;
            this.txtLineValue.IsShowBorder = true;
            this.txtLineValue.Location = new System.Drawing.Point(79, 18);
            this.txtLineValue.Name = "txtLineValue";
            this.txtLineValue.PassWordChar = '\0';
            this.txtLineValue.ReadOnly = false;
            this.txtLineValue.ShowText = "";
            this.txtLineValue.Size = new System.Drawing.Size(84, 26);
            this.txtLineValue.TabIndex = 1;
            this.txtLineValue.WaterText = "";
            this.txtLineValue.WaterTextShow = false;
            // 
            // lblLineCount
            // 
            this.lblLineCount.DrawBorder = false;
            this.lblLineCount.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.lblLineCount.DrawUnderLine = false;
            this.lblLineCount.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.lblLineCount.IsLinkLabel = false;
            this.lblLineCount.IsRoundRegion = false;
            this.lblLineCount.LinkColor = System.Drawing.Color.Red;
            this.lblLineCount.Location = new System.Drawing.Point(18, 18);
            this.lblLineCount.Name = "lblLineCount";
            this.lblLineCount.RoundRadius = 2;
            this.lblLineCount.ShowText = "分线数量";
            this.lblLineCount.Size = new System.Drawing.Size(62, 26);
            this.lblLineCount.TabIndex = 0;
            this.lblLineCount.TextCenter = false;
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnOK.ButtonText = "确定";
            this.btnOK.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnOK.Location = new System.Drawing.Point(168, 457);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(67, 25);
            this.btnOK.TabIndex = 1;
            // 
            // btnCancle
            // 
            this.btnCancle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnCancle.ButtonText = "取消";
            this.btnCancle.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnCancle.Location = new System.Drawing.Point(241, 457);
            this.btnCancle.Name = "btnCancle";
            this.btnCancle.Size = new System.Drawing.Size(69, 25);
            this.btnCancle.TabIndex = 2;
            // 
            // btnUse
            // 
            this.btnUse.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnUse.ButtonText = "应用";
            this.btnUse.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnUse.Location = new System.Drawing.Point(315, 457);
            this.btnUse.Name = "btnUse";
            this.btnUse.Size = new System.Drawing.Size(67, 25);
            this.btnUse.TabIndex = 3;
            // 
            // KnLineToolsAttribute
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(400, 520);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(400, 520);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 520);
            this.Name = "KnLineToolsAttribute";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "画线属性";
            this.Load += new System.EventHandler(this.KnlineToolsattribute_Load);
            this.pnlMain.ResumeLayout(false);
            this.gb.ResumeLayout(false);
            this.pnlSpecialty.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
