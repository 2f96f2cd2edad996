/*
 * Shows a settings dialog that edits a grid style object and previews each change on a demo grid.
 * The caller calls SetFormStyle (optional) and then IniView: IniView stores the style, and
 * IniDataShow skins the controls and copies the style's values into them. IniGridShow then builds
 * a private KnGrid filled with fixed demo rows. After Load has attached the handlers, each edit
 * writes one property of the gridStyle field and calls PushDataToGrid, which copies the whole
 * style onto the grid and redraws it. Confirm closes with DialogResult.OK. The two public flags
 * report whether the content font or the content fore colour was changed.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DorriVik;
using IxveZa;
using TorriBex.KNGrid;
using ElteRio;

namespace KNMarketGrid
{
    using IxveZa = global::IxveZa.IxveZa;
    using BravaTor = DorriVik.BravaTor;
    public partial class KnSetMarketGridStyle : TorriBex.KnFrameForm.KnFrameForm
    {
        /// <summary>
        /// Style being edited. Every handler writes into this object. Recover overwrites its
        /// properties in place rather than replacing it, so this field keeps referring to the same
        /// object.
        /// </summary>
        public BravaTor.KnGridStyle gridStyle;
        /// <summary>
        /// Preview grid. It stays null until IniGridShow creates it, and PushDataToGrid and
        /// SetTestData do nothing while it is null.
        /// </summary>
        private TorriBex.KNGrid.KnGrid grid;
        /// <summary>
        /// Skin applied to this form's own controls. It defaults to a fresh instance, so
        /// SetFormStyle only matters if it is called before IniView, because IniDataShow reads it
        /// there.
        /// </summary>
        private BravaTor.KnSetGridStyleFormStyle formStyle = new DorriVik.BravaTor.KnSetGridStyleFormStyle();
        private KnDealBinaryFile dealGridStyle = new KnDealBinaryFile();
        /// <summary>
        /// Set by btnContentFont_MouseClick and never reset or read in this class; it is left for
        /// whoever holds the form to inspect afterwards.
        /// </summary>
        public bool isSetGridColumnsFont;
        /// <summary>
        /// Set by ContentForecolorEdit_EditValueChanged. Like the font flag, this class only sets
        /// it to true.
        /// </summary>
        public bool isSetGridColumnsColor;

        public KnSetMarketGridStyle()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Replaces the skin reference. Controls that were already skinned keep their old look
        /// until IniDataShow runs again.
        /// </summary>
        public void SetFormStyle(BravaTor.KnSetGridStyleFormStyle style)
        {
            this.formStyle = style;
        }

        /// <summary>
        /// Assigns gridStyle first, because IniDataShow and IniGridShow both read it. Skin and
        /// values must be in place before the preview grid copies the style.
        /// </summary>
        public void IniView(BravaTor.KnGridStyle gridStyle)
        {
            this.gridStyle = gridStyle;
            IniDataShow();
            IniGridShow();
        }

        /// <summary>
        /// Runs twice: from IniView, and again from btnRecover_OnButtonMouseClick after the
        /// defaults are loaded, so every value the style holds is pushed back into the controls.
        /// Buttons and colour pickers each get their own Copy() of the skin. Check boxes, radio
        /// buttons, text boxes, the divider and the group boxes share one style instance each.
        /// </summary>
        private void IniDataShow()
        {
            SetFrameStyle(formStyle.setGridStyleFormStyle);
            this.btnHeaderFont.SetButtonStyle(formStyle.KnButtonStyle.Copy());
            this.btnContentFont.SetButtonStyle(formStyle.KnButtonStyle.Copy());
            this.btnConfirm.SetButtonStyle(formStyle.KnButtonStyle.Copy());
            this.btnCancel.SetButtonStyle(formStyle.KnButtonStyle.Copy());
            this.btnRecover.SetButtonStyle(formStyle.KnButtonStyle.Copy());
            this.HeaderBackcolorEdit.SetColorDialogStyle(formStyle.KnColorDialogStyle.Copy());
            this.HeaderForecolorEdit.SetColorDialogStyle(formStyle.KnColorDialogStyle.Copy());
            this.ContentBackcolorEdit.SetColorDialogStyle(formStyle.KnColorDialogStyle.Copy());
            this.ContentForecolorEdit.SetColorDialogStyle(formStyle.KnColorDialogStyle.Copy());
            this.editOddRowColor.SetColorDialogStyle(formStyle.KnColorDialogStyle.Copy());
            this.editEvenRowColor.SetColorDialogStyle(formStyle.KnColorDialogStyle.Copy());
            this.editUpColor.SetColorDialogStyle(formStyle.KnColorDialogStyle.Copy());
            this.editDownColor.SetColorDialogStyle(formStyle.KnColorDialogStyle.Copy());
            this.editEqualityColor.SetColorDialogStyle(formStyle.KnColorDialogStyle.Copy());
            this.editChangeColor.SetColorDialogStyle(formStyle.KnColorDialogStyle.Copy());
            this.editFocuseRowBackColor.SetColorDialogStyle(formStyle.KnColorDialogStyle.Copy());
            this.editFocuseRowRectangleColor.SetColorDialogStyle(formStyle.KnColorDialogStyle.Copy());
            this.editReseauColor.SetColorDialogStyle(formStyle.KnColorDialogStyle.Copy());
            this.editTitleLineColor.SetColorDialogStyle(formStyle.KnColorDialogStyle.Copy());
            this.checkOddEven.SetCheckBoxStyle(formStyle.KnUserCheckBoxStyle);
            this.checkUseReseau.SetCheckBoxStyle(formStyle.KnUserCheckBoxStyle);
            this.checkUseTitleLine.SetCheckBoxStyle(formStyle.KnUserCheckBoxStyle);
            this.cbFocuseBackColor.SetRadioButtonStyle(formStyle.KnRadioButtonStyle);
            this.cbFocuseRectangleColor.SetRadioButtonStyle(formStyle.KnRadioButtonStyle);
            this.txtHeaderHeight.SetTextBoxStyle(formStyle.KnUserTextBoxStyle);
            this.txtRowHeight.SetTextBoxStyle(formStyle.KnUserTextBoxStyle);
            this.devideLine.SetStyle(formStyle.KnUserDevideLineStyle);
            this.gbChange.SetStyle(this.formStyle.KnUserGroupBoxStyle);
            this.gbContent.SetStyle(this.formStyle.KnUserGroupBoxStyle);
            this.gbFocuse.SetStyle(this.formStyle.KnUserGroupBoxStyle);
            this.gbOddEven.SetStyle(this.formStyle.KnUserGroupBoxStyle);
            this.gbReseau.SetStyle(this.formStyle.KnUserGroupBoxStyle);
            this.gbTitle.SetStyle(this.formStyle.KnUserGroupBoxStyle);
            this.pnlMain.BackColor = this.formStyle.PnlBackColor;
            this.pnlMain.ForeColor = this.formStyle.PnlForeColor;

            // The button shows the stored size times 3/4, the inverse of the 4/3 factor applied
            // when a font is picked. For example, a stored size of 16 is shown as "12.00".
            this.btnHeaderFont.ButtonText = gridStyle.HeaderUseFont.Name + "（" + (gridStyle.HeaderUseFont.Size / 4f * 3f).ToString("0.00") + "）";
            this.btnContentFont.ButtonText = gridStyle.RowUseFont.Name + "（" + (gridStyle.RowUseFont.Size / 4f * 3f).ToString("0.00") + "）";
            HeaderForecolorEdit.SelectColor = gridStyle.HeaderForeColor;
            HeaderBackcolorEdit.SelectColor = gridStyle.HeaderBackColor;
            ContentForecolorEdit.SelectColor = gridStyle.GridForeColor;
            ContentBackcolorEdit.SelectColor = gridStyle.GridBackColor;
            this.editUpColor.SelectColor = gridStyle.RiseDataForeColor;
            this.editDownColor.SelectColor = gridStyle.FallDataForeColor;
            this.editChangeColor.SelectColor = gridStyle.ChangeDataForeColor;
            this.editEqualityColor.SelectColor = gridStyle.EqualityDataForeColor;
            this.txtHeaderHeight.ShowText = gridStyle.HeaderHeight.ToString();
            this.txtRowHeight.ShowText = gridStyle.GridRowHeight.ToString();
            this.checkOddEven.Checked = gridStyle.IsUseOddEvenRowColor;
            this.editOddRowColor.SelectColor = gridStyle.OddRowBackColor;
            this.editEvenRowColor.SelectColor = gridStyle.EvenRowBackColor;
            this.editFocuseRowBackColor.SelectColor = gridStyle.FocuseRowBackColor;
            this.editFocuseRowRectangleColor.SelectColor = gridStyle.FocuseRowRectangleColor;
            // The two radio buttons mirror one enum value. If DrawFocuseRow is neither
            // DrawBackColor nor DrawRectangle, both start unchecked.
            this.cbFocuseBackColor.Checked = gridStyle.DrawFocuseRow == BravaTor.DrawFocuseRowType.DrawBackColor;
            this.cbFocuseRectangleColor.Checked = gridStyle.DrawFocuseRow == BravaTor.DrawFocuseRowType.DrawRectangle;
            this.checkUseReseau.Checked = gridStyle.IsUseReseau;
            this.editReseauColor.SelectColor = gridStyle.ReseauColor;
            this.checkUseTitleLine.Checked = gridStyle.IsHeaderDrawLine;
            this.editTitleLineColor.SelectColor = gridStyle.HeaderLineColor;
        }

        /// <summary>
        /// Handlers are attached here rather than in the constructor. When IniView runs before the
        /// form is shown, the values IniDataShow writes at that point do not go through these
        /// handlers.
        /// </summary>
        private void KnSetMarketGridStyle_Load(object sender, System.EventArgs e)
        {
            this.btnHeaderFont.OnButtonMouseClick += new TorriBex.KnButton.KnButton.ButtonMouseClick(btnHeaderFont_MouseClick);
            this.btnContentFont.OnButtonMouseClick += new TorriBex.KnButton.KnButton.ButtonMouseClick(btnContentFont_MouseClick);
            HeaderBackcolorEdit.OnSelectColorChanged += new TorriBex.KnColorDialog.KnColorDialog.SelectColorChanged(HeaderBackcolorEdit_EditValueChanged);
            HeaderForecolorEdit.OnSelectColorChanged += new TorriBex.KnColorDialog.KnColorDialog.SelectColorChanged(HeaderForecolorEdit_EditValueChanged);
            ContentBackcolorEdit.OnSelectColorChanged += new TorriBex.KnColorDialog.KnColorDialog.SelectColorChanged(ContentBackcolorEdit_EditValueChanged);
            ContentForecolorEdit.OnSelectColorChanged += new TorriBex.KnColorDialog.KnColorDialog.SelectColorChanged(ContentForecolorEdit_EditValueChanged);
            this.txtHeaderHeight.OnTextValueChanged += new TorriBex.KnUserTextBox.KnUserTextBox.TextValueChanged(txtHeaderHeight_TextChanged);
            this.txtRowHeight.OnTextValueChanged += new TorriBex.KnUserTextBox.KnUserTextBox.TextValueChanged(txtRowHeight_TextChanged);
            this.checkOddEven.CheckedChanged += new TorriBex.KnUserCheckBox.KnUserCheckBox.CheckedStatusChanged(checkOddEven_CheckedChanged);
            this.checkUseReseau.CheckedChanged += new TorriBex.KnUserCheckBox.KnUserCheckBox.CheckedStatusChanged(checkUseReseau_CheckedChanged);
            this.editReseauColor.OnSelectColorChanged += new TorriBex.KnColorDialog.KnColorDialog.SelectColorChanged(editReseauColor_EditValueChanged);
            this.editOddRowColor.OnSelectColorChanged += new TorriBex.KnColorDialog.KnColorDialog.SelectColorChanged(editOddRowColor_EditValueChanged);
            this.editEvenRowColor.OnSelectColorChanged += new TorriBex.KnColorDialog.KnColorDialog.SelectColorChanged(editEvenRowColor_EditValueChanged);
            this.editFocuseRowBackColor.OnSelectColorChanged += new TorriBex.KnColorDialog.KnColorDialog.SelectColorChanged(editFocuseRowBackColor_OnSelectColorChanged);
            this.editFocuseRowRectangleColor.OnSelectColorChanged += new TorriBex.KnColorDialog.KnColorDialog.SelectColorChanged(editFocuseRowRectangleColor_EditValueChanged);
            this.editUpColor.OnSelectColorChanged += new TorriBex.KnColorDialog.KnColorDialog.SelectColorChanged(editUpColor_EditValueChanged);
            this.editDownColor.OnSelectColorChanged += new TorriBex.KnColorDialog.KnColorDialog.SelectColorChanged(editDownColor_EditValueChanged);
            this.editEqualityColor.OnSelectColorChanged += new TorriBex.KnColorDialog.KnColorDialog.SelectColorChanged(editEqualityColor_EditValueChanged);
            this.editChangeColor.OnSelectColorChanged += new TorriBex.KnColorDialog.KnColorDialog.SelectColorChanged(editChangeColor_EditValueChanged);
            this.checkUseTitleLine.CheckedChanged += new TorriBex.KnUserCheckBox.KnUserCheckBox.CheckedStatusChanged(checkUseTitleLine_CheckedChanged);
            this.editTitleLineColor.OnSelectColorChanged += new TorriBex.KnColorDialog.KnColorDialog.SelectColorChanged(editTitleLineColor_OnSelectColorChanged);
            // Only the two radio handlers are subscribed for the focus-row choice. Each one
            // ignores its uncheck event, so switching between them gives one style update.
            this.cbFocuseBackColor.CheckedChanged += new TorriBex.KnRadioButton.KnRadioButton.CheckedStatusChanged(cbFocuseBackColor_CheckedChanged);
            this.cbFocuseRectangleColor.CheckedChanged += new TorriBex.KnRadioButton.KnRadioButton.CheckedStatusChanged(cbFocuseRectangleColor_CheckedChanged);
            this.btnConfirm.OnButtonMouseClick += new TorriBex.KnButton.KnButton.ButtonMouseClick(btnConfirm_OnButtonMouseClick);
            this.btnCancel.OnButtonMouseClick += new TorriBex.KnButton.KnButton.ButtonMouseClick(btnCancel_OnButtonMouseClick);
            this.btnRecover.OnButtonMouseClick += new TorriBex.KnButton.KnButton.ButtonMouseClick(btnRecover_OnButtonMouseClick);
        }

        /// <summary>
        /// Order matters here. The style is copied onto the new grid before the columns are added.
        /// The grid is then docked into pnlGridShow, and PushDataToGrid fills it and draws it with
        /// the current style.
        /// </summary>
        private void IniGridShow()
        {
            grid = new KnGrid();
            // "演示一" is the caption that DealUserGridColumn gives the ulValue column, the first
            // column.
            grid.SetUpDownCountColumnName("演示一");
            IniGridStyle();
            IniGridColumns();
            pnlGridShow.Controls.Add(grid);
            grid.BringToFront();
            grid.Dock = DockStyle.Fill;
            grid.SetHScrollBar();
            grid.SetFinishReceiveCacheData(true);
            grid.IsDrawForTestShow = true;  //表示在没有数据的情况下演示表格
            this.PushDataToGrid();
        }

        /// <summary>
        /// 初始化表格列数据 
        /// </summary>
        public void IniGridColumns()
        {
            // Returns early when the grid already has columns, so a repeated call cannot add a
            // second set.
            if(grid.GetColumnCount() != 0)
            {
                return;
            }
            List<string> columnNames = new List<string>();
            // The first column is named ulValue and captioned "演示一". PushDataToGrid keys its rows
            // by this column's values.
            columnNames.Add("ulValue");
            columnNames.Add("演示二");
            columnNames.Add("演示三");
            columnNames.Add("演示四");
            int columnIndex = 0;
            int X = 0; 
            DorriVik.KnGridColumnField kNGridColumn;
            foreach(string ColumnName in columnNames)
            {
                KnUserGridColumn userColumn = new KnUserGridColumn();
                kNGridColumn = DealUserGridColumn(userColumn, ColumnName, columnIndex, X);
                userColumn.IniUserGridColumn(kNGridColumn);
                grid.AddColumn(userColumn);
                columnIndex += 1;
                // Each column starts where the previous one ended. If every column keeps the 60
                // width set in DealUserGridColumn, the x offsets are 0, 60, 120 and 180.
                X += userColumn.ColumnWidth;
            }
            // Called after the loop, once all four columns are present.
            grid.SetColumnWidth();
            grid.UpdateColumnSort();
        }

        /// <summary>
        /// 初始化表格样式
        /// </summary>
        public void IniGridStyle()
        {
            // Copies the edited style's properties onto the grid's own style object.
            // PushDataToGrid repeats this copy, so later edits reach the preview.
            KnClassPropertyHelper.AssignmentClass<BravaTor.KnGridStyle, KnUserGridStyle>(gridStyle, grid.UserGridStyle);
            grid.BackColor = gridStyle.GridBackColor;
        }

        /// <summary>
        /// Builds the field set for one demo column: a string column that is not fixed, 60 wide
        /// (minimum 30), left-aligned, black on yellow, with change and rise/fall checks off. Only
        /// the name and caption depend on strColumnName.
        /// </summary>
        private KnGridColumnField DealUserGridColumn(KnUserGridColumn knGridColumn, string strColumnName, int columnIndex, int X)
        {
            KnGridColumnField kNGridColumn = new KnGridColumnField();
            // The font comes from the helper's string-array form, the same form the font handlers
            // use with name and size first.
            Font ft = KnFontHelper.GetFont(new string[] {"宋体", "16"});

            kNGridColumn.dataType = BravaTor.GridColumnDataType.String;
            kNGridColumn.fixType = BravaTor.GridColumnFixed.NoFixed;
            kNGridColumn.name = "";
            kNGridColumn.caption = "";
            kNGridColumn.visible = true;
            kNGridColumn.isCheckChange = false;
            kNGridColumn.isCheckRiseFall = false;
            kNGridColumn.isPriceData = false;
            kNGridColumn.isDrawFooter = false;
            kNGridColumn.isSelectToMove = false;
            kNGridColumn.drawChangeColumnIco = false;
            kNGridColumn.columnFont = ft;
            kNGridColumn.backColor = Color.Black;
            kNGridColumn.foreColor = Color.Yellow;
            kNGridColumn.x = X;
            kNGridColumn.columnWidth = 60;
            kNGridColumn.minColumnWidth = 30;
            kNGridColumn.columnIndex = columnIndex;
            kNGridColumn.dropList = new List<string>();
            kNGridColumn.footerType = BravaTor.FooterType.Number;
            kNGridColumn.columnAlignment = BravaTor.GridColumnAlignment.Left;

            // An unmatched column name leaves both name and caption as the empty strings set
            // above. All four names IniGridColumns passes are matched.
            switch (strColumnName)
            {
                case "ulValue":
                    kNGridColumn.name = strColumnName;
                    kNGridColumn.caption = "演示一";
                    break;
                case "演示二":
                    kNGridColumn.name = strColumnName;
                    kNGridColumn.caption = "演示二";
                    break;
                case "演示三":
                    kNGridColumn.name = strColumnName;
                    kNGridColumn.caption = "演示三";
                    break;
                case "演示四":
                    kNGridColumn.name = strColumnName;
                    kNGridColumn.caption = "演示四";
                    break;
            }
            return kNGridColumn;
        }

        /// <summary>
        /// Colours single demo cells so the rise, fall and change colours can be seen. The row keys
        /// "1001" to "1003" are among the keys 1000 to 1004 that PushDataToGrid builds from
        /// ulValue.
        /// </summary>
        private void SetTestData()
        {
            if (grid == null)
                return;
            // Applies the style in demo mode before the per-cell colours, which are read from
            // gridStyle at call time. As a result, the cells follow edits to the rise, fall and
            // change pickers.
            grid.SetDemoStyle(gridStyle);
            grid.SetRowColumnColor("演示四", "1003", gridStyle.RiseDataForeColor);
            grid.SetRowColumnColor("演示一", "1003", gridStyle.RiseDataForeColor);
            grid.SetRowColumnColor("演示二", "1002", gridStyle.FallDataForeColor);
            grid.SetRowColumnColor("演示三", "1001", gridStyle.ChangeDataForeColor);
        }

        /// <summary>
        /// 像表格中传递一些演示数据
        /// </summary>
        private void PushDataToGrid()
        {
            // Handlers can fire before the grid exists. This guard makes the call a no-op until
            // IniGridShow has created it.
            if(grid == null)
            {
                return;
            }
            Dictionary<string, DataRow> dic = new Dictionary<string, DataRow>();
            DataTable table = new DataTable();
            table.Columns.Add("ulValue");
            table.Columns.Add("演示二"); 
            table.Columns.Add("演示三"); 
            table.Columns.Add("演示四"); 
            // Five rows: row i holds 1000+i, 2000+i, 3000+i and 4000+i. For example, row 3 is
            // 1003, 2003, 3003, 4003.
            for (int i = 0; i < 5; i++)
            {
                table.Rows.Add(1000 + i, 2000 + i, 3000 + i, 4000 + i);
            }
            foreach (DataRow row in table.Rows)
            {
                // Keys are the ulValue text, "1000" to "1004". They are unique, so Dictionary.Add
                // does not throw. Repeating a value in the first column would make it throw.
                dic.Add(row[0].ToString(), row);
            }
            // Every edit flows through here. The whole style, not just the property that changed,
            // is copied onto the grid before the rows are rebuilt.
            KnClassPropertyHelper.AssignmentClass<BravaTor.KnGridStyle, KnUserGridStyle>(gridStyle, grid.UserGridStyle);
            // Rows are cleared and rebuilt on every call, so the preview never builds up duplicate
            // demo rows.
            grid.ClearRow();
            grid.BackColor = grid.UserGridStyle.GridBackColor;
            // The push happens between SetFinishReceiveCacheData(false) and
            // SetFinishReceiveCacheData(true). SetTestData and the first-push flag are applied
            // before the final call and the bitmap refresh.
            grid.SetFinishReceiveCacheData(false);
            grid.PushData(dic);
            this.SetTestData();
            grid.isFirstPushData = true;
            grid.SetFinishReceiveCacheData(true);
            grid.RefreshBitmap();
        }

        /// <summary>
        /// Every colour, check-box and height handler below follows one pattern: copy the control's
        /// value into the matching gridStyle property, then rebuild the preview.
        /// </summary>
        private void HeaderForecolorEdit_EditValueChanged(object sender, System.EventArgs e)
        {
            gridStyle.HeaderForeColor = HeaderForecolorEdit.SelectColor;
            PushDataToGrid();
        }

        private void HeaderBackcolorEdit_EditValueChanged(object sender, System.EventArgs e)
        {
            gridStyle.HeaderBackColor = HeaderBackcolorEdit.SelectColor;
            PushDataToGrid();
        }

        private void ContentForecolorEdit_EditValueChanged(object sender, System.EventArgs e)
        {
            gridStyle.GridForeColor = ContentForecolorEdit.SelectColor;
            PushDataToGrid();
            // Unlike the other colour handlers, this one also sets the flag that marks the content
            // fore colour as changed.
            this.isSetGridColumnsColor = true;
        }

        private void ContentBackcolorEdit_EditValueChanged(object sender, System.EventArgs e)
        {
            gridStyle.GridBackColor = ContentBackcolorEdit.SelectColor;
            PushDataToGrid();
        }

        private void txtHeaderHeight_TextChanged(object sender, System.EventArgs e)
        {
            int result;
            // Text that does not parse as an int, such as "" or "abc", is ignored, and the last
            // valid height stays in the style. Zero and negative values parse, so they are stored
            // as typed.
            if (!int.TryParse(txtHeaderHeight.ShowText, out result))
            { 
                return;
            }
            gridStyle.HeaderHeight = result;
            PushDataToGrid();
        }

        private void txtRowHeight_TextChanged(object sender, System.EventArgs e)
        {
            int result;
            // Same rule as the header height. Each keystroke that leaves a valid integer updates
            // the row height right away.
            if (!int.TryParse(txtRowHeight.ShowText, out result))
            {
                return;
            }
            gridStyle.GridRowHeight = result;
            PushDataToGrid();
        }

        private void editUpColor_EditValueChanged(object sender, System.EventArgs e)
        {
            // Besides the copy in PushDataToGrid, SetTestData reads this colour again for the
            // ulValue and "演示四" demo cells.
            gridStyle.RiseDataForeColor = editUpColor.SelectColor;
            PushDataToGrid();
        }

        private void editDownColor_EditValueChanged(object sender, System.EventArgs e)
        {
            gridStyle.FallDataForeColor = editDownColor.SelectColor;
            PushDataToGrid();
        }

        private void editChangeColor_EditValueChanged(object sender, System.EventArgs e)
        {
            gridStyle.ChangeDataForeColor = editChangeColor.SelectColor;
            PushDataToGrid();
        }

        private void editEqualityColor_EditValueChanged(object sender, System.EventArgs e)
        {
            gridStyle.EqualityDataForeColor = editEqualityColor.SelectColor;
            PushDataToGrid();
        }

        private void editOddRowColor_EditValueChanged(object sender, System.EventArgs e)
        {
            gridStyle.OddRowBackColor = editOddRowColor.SelectColor;
            PushDataToGrid();
        }

        private void editEvenRowColor_EditValueChanged(object sender, System.EventArgs e)
        {
            gridStyle.EvenRowBackColor = editEvenRowColor.SelectColor;
            PushDataToGrid();
        }

        private void editFocuseRowBackColor_EditValueChanged(object sender, System.EventArgs e)
        {
            gridStyle.FocuseRowBackColor = editFocuseRowBackColor.SelectColor;
            PushDataToGrid();
        }

        private void editFocuseRowRectangleColor_EditValueChanged(object sender, System.EventArgs e)
        {
            gridStyle.FocuseRowRectangleColor = editFocuseRowRectangleColor.SelectColor;
            PushDataToGrid();
        }

        private void checkOddEven_CheckedChanged(object sender, System.EventArgs e)
        {
            // The flag is stored even when it is off. The odd and even colours stay in the style
            // either way.
            gridStyle.IsUseOddEvenRowColor = checkOddEven.Checked;
            PushDataToGrid();
        }

        private void checkUseReseau_CheckedChanged(object sender, System.EventArgs e)
        {
            gridStyle.IsUseReseau = checkUseReseau.Checked;
            PushDataToGrid();
        }

        private void editReseauColor_EditValueChanged(object sender, System.EventArgs e)
        {
            gridStyle.ReseauColor = editReseauColor.SelectColor;
            PushDataToGrid();
        }

        /// <summary>
        /// This is the handler Load subscribes to the focus-row background picker.
        /// </summary>
        private void editFocuseRowBackColor_OnSelectColorChanged(object sender, System.EventArgs e)
        {
            gridStyle.FocuseRowBackColor = editFocuseRowBackColor.SelectColor;
            PushDataToGrid();
        }

        private void editTitleLineColor_OnSelectColorChanged(object sender, System.EventArgs e)
        {
            gridStyle.HeaderLineColor = editTitleLineColor.SelectColor;
            PushDataToGrid();
        }

        private void checkUseTitleLine_CheckedChanged(object sender, System.EventArgs e)
        {
            gridStyle.IsHeaderDrawLine = checkUseTitleLine.Checked;
            PushDataToGrid();
        }

        private void cbFocuseRectangleColor_CheckedChanged(object sender, System.EventArgs e)
        {
            // The radio button raises this event when it is unchecked as well. Only the checked
            // transition changes the style.
            if (!cbFocuseRectangleColor.Checked)
            {
                return;
            }
            gridStyle.DrawFocuseRow = BravaTor.DrawFocuseRowType.DrawRectangle;
            PushDataToGrid();
        }

        private void cbFocuseBackColor_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!cbFocuseBackColor.Checked)
            {
                return;
            }
            gridStyle.DrawFocuseRow = BravaTor.DrawFocuseRowType.DrawBackColor;
            PushDataToGrid();
        }

        /// <summary>
        /// The dialog opens on the current header font. Cancelling leaves the style, button text
        /// and preview unchanged.
        /// </summary>
        private void btnHeaderFont_MouseClick(object sender, MouseEventArgs e)
        {
            FontDialog dialog = new FontDialog();
            dialog.Font = gridStyle.HeaderUseFont;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // The chosen size is scaled by 4/3 before it is stored, the inverse of the display
                // scaling. For example, picking 12 stores "16.00", which the button then shows as
                // "12.00". Bold, italic, strikeout and underline go to the helper as
                // "True"/"False" text.
                gridStyle.HeaderUseFont = KnFontHelper.GetFont(new string[] { dialog.Font.Name, (dialog.Font.Size / 3f * 4f).ToString("0.00"), dialog.Font.Bold.ToString(), dialog.Font.Italic.ToString(), dialog.Font.Strikeout.ToString(), dialog.Font.Underline.ToString() });
                this.btnHeaderFont.ButtonText = gridStyle.HeaderUseFont.Name + "（" + (gridStyle.HeaderUseFont.Size / 4f * 3f).ToString("0.00") + "）";
                PushDataToGrid();
            }
        }

        private void btnContentFont_MouseClick(object sender, MouseEventArgs e)
        {
            FontDialog dialog = new FontDialog();
            dialog.Font = gridStyle.RowUseFont;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Same conversion as the header font. After the preview is rebuilt, the font flag
                // is set.
                gridStyle.RowUseFont = KnFontHelper.GetFont(new string[] { dialog.Font.Name, (dialog.Font.Size / 3f * 4f).ToString("0.00"), dialog.Font.Bold.ToString(), dialog.Font.Italic.ToString(), dialog.Font.Strikeout.ToString(), dialog.Font.Underline.ToString() });
                this.btnContentFont.ButtonText = gridStyle.RowUseFont.Name + "（" + (gridStyle.RowUseFont.Size / 4f * 3f).ToString("0.00") + "）";
                PushDataToGrid();
                this.isSetGridColumnsFont = true;
            }
        }

        /// <summary>
        /// Asks for confirmation first and stops on anything but OK. The default style is then
        /// fetched through the adapter.
        /// </summary>
        private void btnRecover_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            if (TorriBex.KnMessageBox.KnMessageShow.ShowDialog("是否要将行情表格样式恢复到初始设置?", "系统提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, null) != DialogResult.OK)
            {
                return;
            }
            object obj = KnAdapters.GetAssignData(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.GETDEFAULTSKINSTYLE);
            // When no default is returned, the error is logged and the current edits stay as they
            // are.
            if (obj == null)
            {
                IxveZa.Write(IxveZaEnum.ERROR, "获取默认皮肤时出错。");
                return;
            }
            // The defaults are copied property by property into the existing gridStyle object.
            // IniDataShow then refreshes every control from it, and the preview is rebuilt.
            KnClassPropertyHelper.AssignmentClass<BravaTor.KnGridStyle, BravaTor.KnGridStyle>((BravaTor.KnGridStyle)obj, gridStyle);
            this.IniDataShow();
            PushDataToGrid();
        }

        private void btnConfirm_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            // The OK result is how the caller can tell confirm apart from the other ways of
            // closing.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void btnCancel_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            // No result is set here. When the form is shown with ShowDialog, closing it this way
            // reports Cancel.
            this.Close();
        }
    }
}
