/*
 * A modal dialog edits a grid style object field by field and shows each change at once on a small
 * demo grid. The caller may call SetFormStyle, then must call IniView, which stores the style,
 * table name and adapter, copies the style into the editors (IniDataShow) and builds a
 * four-column, five-row preview (IniGridShow). The Load handler wires every editor's change event
 * to a handler that writes one property of gridStyle and calls PushDataToGrid, which copies the
 * style into the preview grid and repaints it. The edits stay in the public gridStyle field and
 * flags; Confirm sets DialogResult.OK and Cancel only closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DorriVik;
using DorriVik.BravaTor;
using ElteRio;
using TorriBex.KNGrid;
using TorriBex.KnColorDialog;
using TorriBex.KnFrameForm;
using TorriBex.KnMessageBox;
using TorriBex.KnUserGroupBox;
using IxveZa;
using TorriBex.KnUserCheckBox;
using TorriBex.KnUserDevideLine;
using TorriBex.KnUserTextBox;
using TorriBex.KnButton;
using TorriBex.KnRadioButton;

namespace KNSetGrid
{
    using IxveZa = global::IxveZa.IxveZa;
	public class KnSetGridStyle : KnFrameForm
	{
	    private Label label8;
	    private Label label12;
	    private Panel pnlGridShow;
	    private Label label6;
	    private Label label4;
	    private Label label5;
	    private Label label1;
	    private Label label3;
	    private Label label2;
	    private Label label14;
	    /// <summary>
	    /// Each colour editor mirrors one colour of gridStyle: IniDataShow loads SelectColor from
	    /// the style, and the matching handler wired in Load writes it back.
	    /// </summary>
	    private KnColorDialog editEvenRowColor;
	    private KnColorDialog editOddRowColor;
	    private KnColorDialog ContentForecolorEdit;
	    private KnColorDialog ContentBackcolorEdit;
	    private KnColorDialog HeaderBackcolorEdit;
	    private KnColorDialog HeaderForecolorEdit;
	    private KnColorDialog editFocuseRowBackColor;
	    private KnColorDialog editReseauColor;
	    private KnColorDialog editFocuseRowRectangleColor;
	    private KnColorDialog editTitleLineColor;
	    private Label label7;

		#region 变量定义

		/// <summary>
		/// 表格样式
		/// </summary>
        public KnGridStyle gridStyle;

		/// <summary>
		/// 显示表格
		/// </summary>
		private KnGrid grid;

        /// <summary>
        /// 界面样式
        /// </summary>
        private KnSetGridStyleFormStyle formStyle = new KnSetGridStyleFormStyle();

        /// <summary>
        /// 处理配置文件
        /// </summary>
        private KnDealBinaryFile dealGridStyle = new KnDealBinaryFile();

		/// <summary>
		/// 表格名称
		/// </summary>
		private string gridName = "";

		/// <summary>
		/// 是否设置过字体
		/// </summary>
		public bool isSetGridColumnsFont;

		/// <summary>
		/// 是否设置过颜色
		/// </summary>
		public bool isSetGridColumnsColor;

		/// <summary>
		/// 默认的类型
		/// </summary>
	    private KnAdapter adapterType = KnAdapter.ADAPTERSETGRID;
		#endregion

		#region 构造函数
		/// <summary>
		/// Only builds the controls; IniView must be called before the form is shown, because every
		/// handler wired in Load reads or writes gridStyle.
		/// </summary>
		public KnSetGridStyle()
		{
			InitializeComponent();
		}

        /// <summary>
        /// 设定界面样式
        /// </summary>
        /// <param name="style"></param>
        public void SetFormStyle(KnSetGridStyleFormStyle style)
        {
            // Takes effect only if called before IniView, since formStyle is read only inside
            // IniDataShow; otherwise the default KnSetGridStyleFormStyle created with the field is
            // used.
            this.formStyle = style;
        }

		/// <summary>
		/// 初始化显示
		/// </summary>
		public void IniView(KnGridStyle gridStyle,string gridName, KnAdapter adapterType)
		{
			// The table name is appended in brackets only when it is not empty, so "Main" gives
			// "表格样式设置[Main]" and "" gives the bare title.
			Text = "表格样式设置" + (gridName != "" ? string.Format("[{0}]",gridName): "");
			this.gridStyle = gridStyle;
			this.gridName = gridName;
			this.adapterType = adapterType;

			// Event handlers are attached only in the Load handler, so setting editor values here,
			// before the form is shown, does not run the handlers and trigger redraws.
			IniDataShow();
			IniGridShow();
		}
		#endregion

        private void IniDataShow()
        {
            // Besides first-time setup, this method is called again by the restore button to
            // reload every editor from the restored style.
            this.SetFrameStyle(this.formStyle.setGridStyleFormStyle);

            // Buttons and colour editors each get their own Copy() of the style, while the check
            // boxes, radio buttons, text boxes, divider and group boxes below all receive one
            // shared style instance.
            this.btnHeaderFont.SetButtonStyle(this.formStyle.KnButtonStyle.Copy());
            this.btnContentFont.SetButtonStyle(this.formStyle.KnButtonStyle.Copy());
            this.btnConfirm.SetButtonStyle(this.formStyle.KnButtonStyle.Copy());
            this.btnCancel.SetButtonStyle(this.formStyle.KnButtonStyle.Copy());
            this.btnRecover.SetButtonStyle(this.formStyle.KnButtonStyle.Copy());

            this.HeaderBackcolorEdit.SetColorDialogStyle(this.formStyle.KnColorDialogStyle.Copy());
            this.HeaderForecolorEdit.SetColorDialogStyle(this.formStyle.KnColorDialogStyle.Copy());
            this.ContentBackcolorEdit.SetColorDialogStyle(this.formStyle.KnColorDialogStyle.Copy());
            this.ContentForecolorEdit.SetColorDialogStyle(this.formStyle.KnColorDialogStyle.Copy());
            this.editOddRowColor.SetColorDialogStyle(this.formStyle.KnColorDialogStyle.Copy());
            this.editEvenRowColor.SetColorDialogStyle(this.formStyle.KnColorDialogStyle.Copy());
            this.editFocuseRowBackColor.SetColorDialogStyle(this.formStyle.KnColorDialogStyle.Copy());
            this.editFocuseRowRectangleColor.SetColorDialogStyle(this.formStyle.KnColorDialogStyle.Copy());
            this.editReseauColor.SetColorDialogStyle(this.formStyle.KnColorDialogStyle.Copy());
            this.editTitleLineColor.SetColorDialogStyle(this.formStyle.KnColorDialogStyle.Copy());

            this.checkOddEven.SetCheckBoxStyle(this.formStyle.KnUserCheckBoxStyle);
            this.checkUseReseau.SetCheckBoxStyle(this.formStyle.KnUserCheckBoxStyle);
            this.checkUseTitleLine.SetCheckBoxStyle(this.formStyle.KnUserCheckBoxStyle);

            this.cbFocuseBackColor.SetRadioButtonStyle(this.formStyle.KnRadioButtonStyle);
            this.cbFocuseRectangleColor.SetRadioButtonStyle(this.formStyle.KnRadioButtonStyle);

            this.txtHeaderHeight.SetTextBoxStyle(this.formStyle.KnUserTextBoxStyle);
            this.txtRowHeight.SetTextBoxStyle(this.formStyle.KnUserTextBoxStyle);

            this.devideLine.SetStyle(this.formStyle.KnUserDevideLineStyle);

            this.gbContent.SetStyle(this.formStyle.KnUserGroupBoxStyle);
            this.gbFocuse.SetStyle(this.formStyle.KnUserGroupBoxStyle);
            this.gbOddEven.SetStyle(this.formStyle.KnUserGroupBoxStyle);
            this.gbReseau.SetStyle(this.formStyle.KnUserGroupBoxStyle);
            this.gbTitle.SetStyle(this.formStyle.KnUserGroupBoxStyle);

            this.pnlMain.BackColor = this.formStyle.PnlBackColor;
            this.pnlMain.ForeColor = this.formStyle.PnlForeColor;

            // The displayed size is the stored size times 3/4; a stored 16 becomes "16/4*3" =
            // "12.00". The font handlers apply the inverse factor, so the two conversions stay
            // paired.
            this.btnHeaderFont.ButtonText = gridStyle.HeaderUseFont.Name + "（" + (gridStyle.HeaderUseFont.Size / 4 * 3).ToString("0.00") + "）";
            this.btnContentFont.ButtonText = gridStyle.RowUseFont.Name + "（" + (gridStyle.RowUseFont.Size / 4 * 3).ToString("0.00") + "）";

            HeaderForecolorEdit.SelectColor = gridStyle.HeaderForeColor;
            HeaderBackcolorEdit.SelectColor = gridStyle.HeaderBackColor;
            ContentForecolorEdit.SelectColor = gridStyle.GridForeColor;
            ContentBackcolorEdit.SelectColor = gridStyle.GridBackColor;
            txtHeaderHeight.ShowText = gridStyle.HeaderHeight.ToString();
            txtRowHeight.ShowText = gridStyle.GridRowHeight.ToString();

            checkOddEven.Checked = gridStyle.IsUseOddEvenRowColor;
            editOddRowColor.SelectColor = gridStyle.OddRowBackColor;
            editEvenRowColor.SelectColor = gridStyle.EvenRowBackColor;
            editFocuseRowBackColor.SelectColor = gridStyle.FocuseRowBackColor;
            editFocuseRowRectangleColor.SelectColor = gridStyle.FocuseRowRectangleColor;
            // Both radio buttons derive from the one enum value; if DrawFocuseRow holds neither
            // value, both are left unchecked.
            cbFocuseBackColor.Checked = (gridStyle.DrawFocuseRow == DrawFocuseRowType.DrawBackColor);
            cbFocuseRectangleColor.Checked = (gridStyle.DrawFocuseRow == DrawFocuseRowType.DrawRectangle);
            checkUseReseau.Checked = gridStyle.IsUseReseau;
            editReseauColor.SelectColor = gridStyle.ReseauColor;
            checkUseTitleLine.Checked = gridStyle.IsHeaderDrawLine;
            editTitleLineColor.SelectColor = gridStyle.HeaderLineColor;
        }

        /// <summary>
        /// Handlers are attached here rather than in the constructor so that the values IniView
        /// loads do not fire them. Load runs each time the form loads, and each run adds another
        /// subscription.
        /// </summary>
        private void KnSetGridStyle_Load(object sender, EventArgs e)
        {
            btnHeaderFont.OnButtonMouseClick += new KnButton.ButtonMouseClick(btnHeaderFont_MouseClick);
            btnContentFont.OnButtonMouseClick += new KnButton.ButtonMouseClick(btnContentFont_MouseClick);
            HeaderBackcolorEdit.OnSelectColorChanged += new KnColorDialog.SelectColorChanged(HeaderBackcolorEdit_EditValueChanged);
            HeaderForecolorEdit.OnSelectColorChanged += new KnColorDialog.SelectColorChanged(HeaderForecolorEdit_EditValueChanged);
            ContentBackcolorEdit.OnSelectColorChanged += new KnColorDialog.SelectColorChanged(ContentBackcolorEdit_EditValueChanged);
            ContentForecolorEdit.OnSelectColorChanged += new KnColorDialog.SelectColorChanged(ContentForecolorEdit_EditValueChanged);
            txtHeaderHeight.OnTextValueChanged += new KnUserTextBox.TextValueChanged(txtHeaderHeight_TextChanged);
            txtRowHeight.OnTextValueChanged += new KnUserTextBox.TextValueChanged(txtRowHeight_TextChanged);
            checkOddEven.CheckedChanged += new KnUserCheckBox.CheckedStatusChanged(checkOddEven_CheckedChanged);
            checkUseReseau.CheckedChanged += new KnUserCheckBox.CheckedStatusChanged(checkUseReseau_CheckedChanged);
            editReseauColor.OnSelectColorChanged += new KnColorDialog.SelectColorChanged(editReseauColor_EditValueChanged);
            editOddRowColor.OnSelectColorChanged += new KnColorDialog.SelectColorChanged(editOddRowColor_EditValueChanged);
            editEvenRowColor.OnSelectColorChanged += new KnColorDialog.SelectColorChanged(editEvenRowColor_EditValueChanged);
            editFocuseRowBackColor.OnSelectColorChanged += new KnColorDialog.SelectColorChanged(editFocuseRowColor_EditValueChanged);
            editFocuseRowRectangleColor.OnSelectColorChanged += new KnColorDialog.SelectColorChanged(editFocuseRowRectangleColor_EditValueChanged);
            checkUseTitleLine.CheckedChanged += new KnUserCheckBox.CheckedStatusChanged(this.checkUseTitleLine_CheckedChanged);
            editTitleLineColor.OnSelectColorChanged += new KnColorDialog.SelectColorChanged(editTitleLineColor_OnSelectColorChanged);
            cbFocuseBackColor.CheckedChanged += new KnRadioButton.CheckedStatusChanged(cbFocuseBackColor_CheckedChanged);
            cbFocuseRectangleColor.CheckedChanged += new KnRadioButton.CheckedStatusChanged(cbFocuseRectangleColor_CheckedChanged);
            btnConfirm.OnButtonMouseClick += new KnButton.ButtonMouseClick(btnConfirm_OnButtonMouseClick);
            btnCancel.OnButtonMouseClick += new KnButton.ButtonMouseClick(btnCancel_OnButtonMouseClick);
            btnRecover.OnButtonMouseClick += new KnButton.ButtonMouseClick(btnRecover_OnButtonMouseClick);
            HeaderBackcolorEdit.Focus();
        }

		#region 处理表格
		/// <summary>
		/// 初始化表格
		/// </summary>
		private void IniGridShow()
		{
			// A failure is only written to the console; if it happens before grid is assigned,
			// grid stays null and PushDataToGrid returns early, so the editors keep working
			// without a preview.
			try
			{
				grid = new KnGrid();
                // Receives the name of the first of the four demo columns that IniGridColumns adds
                // below.
                grid.SetUpDownCountColumnName("演示一");
				grid.SetGridUserStyle(gridStyle);
			    IniGridColumns();
				pnlGridShow.Controls.Add(grid);
				grid.BringToFront();
				grid.Dock = DockStyle.Fill;
				grid.SetHScrollBar();
				// PushDataToGrid turns this flag off while rows are cleared and pushed and back on
				// before the repaint; it is set on here first so the grid starts in that state.
				grid.SetFinishReceiveCacheData(true);
				grid.IsDrawForTestShow = true;
				PushDataToGrid();
			}
			catch (Exception ex)
			{
			    Console.WriteLine(ex.ToString());
			}
		}

		/// <summary>
		/// 初始化列
		/// </summary>
		public void IniGridColumns()
		{
			// Columns are added only once; if the grid already has any, the method leaves them
			// unchanged.
			if(grid.GetColumnCount() != 0)
			{
				return;
			}

			List<string> columnNames = new List<string>();
			columnNames.Add("演示一");
			columnNames.Add("演示二");
			columnNames.Add("演示三");
			columnNames.Add("演示四");

			int index = 0;
			// x is the running left edge: each column starts where the previous one ended, e.g. 0,
			// 60, 120, 180 when every column keeps the width of 60 set in DealUserGridColumn.
			int x = 0;
			// All four demo columns share this one font, built from a family name and a size given
			// as a string.
			Font columnFont = KnFontHelper.GetFont("宋体", "16");
			foreach (string strColumnName in columnNames)
			{ 
				KnUserGridColumn columnItem = new KnUserGridColumn();
				KnGridColumnField columnField = DealUserGridColumn(columnItem, strColumnName, index, x, columnFont);
				columnItem.IniUserGridColumn(columnField);
				grid.AddColumn(columnItem);

				index++;
				x += columnItem.ColumnWidth;
			}
            // Called once after all columns exist, so widths and sort order are computed over the
            // full set.
            grid.SetColumnWidth();
			grid.UpdateColumnSortByIndex();
		}

		
		/// <summary>
		/// 处理列样式
		/// </summary>
		/// <param name="knGridColumn"></param>
		/// <param name="strColumnName"></param>
		/// <param name="columnIndex"></param>
		/// <param name="X"></param>
		/// <param name="columnFont"></param>
		/// <returns></returns>
		private KnGridColumnField DealUserGridColumn(KnUserGridColumn knGridColumn,string strColumnName,int columnIndex,int X, Font columnFont)
		{																										   
			// Every column gets the same fixed defaults; only x, columnIndex, font and the two
			// content colours vary, and the colours come from gridStyle as it is when the grid is
			// built.
			KnGridColumnField columnField = new KnGridColumnField();
			columnField.dataType = GridColumnDataType.String;
			columnField.fixType = GridColumnFixed.NoFixed;
			columnField.name = "";
			columnField.caption = "";
			columnField.visible = true;
			columnField.isCheckChange = false;
			columnField.isCheckRiseFall = false;
			columnField.isPriceData = false;
			columnField.isDrawFooter = false;
		    columnField.isSelectToMove = false;
		    columnField.drawChangeColumnIco = false;
			columnField.columnFont = columnFont;
			columnField.backColor = gridStyle.GridBackColor;
			columnField.foreColor = gridStyle.GridForeColor;
			columnField.x = X;
			// Starting width 60 with a minimum of 30.
			columnField.columnWidth = 60;

			columnField.minColumnWidth = 30;
			columnField.columnIndex = columnIndex;
			columnField.dropList = new List<string>();
			columnField.footerType = FooterType.Number;
			columnField.columnAlignment = GridColumnAlignment.Left;
			// Only the four demo names set name and caption; any other name leaves both as empty
			// strings.
			switch (strColumnName)
			{
				case "演示一":
					columnField.name = strColumnName;
					columnField.caption = "演示一";
					break;
				case "演示二":
					columnField.name = strColumnName;
					columnField.caption = "演示二";
					break;
				case "演示三":
					columnField.name = strColumnName;
					columnField.caption = "演示三";
					break;
				case "演示四":
					columnField.name = strColumnName;
					columnField.caption = "演示四";
					break;
			}
			return columnField;
		}

		/// <summary>
		/// 将数据放入表格生成演示样式
		/// </summary>
		private void PushDataToGrid()
		{
			// Runs after every style change: rebuilds the demo data, copies the current style into
			// the grid and repaints. Returns quietly when IniGridShow failed before creating the
			// grid.
			if (grid == null)
			{
				return;
			}

			Dictionary<string, DataRow> dicTestData = new Dictionary<string, DataRow>();
			DataTable dt = new DataTable();
			dt.Columns.Add("演示一");
			dt.Columns.Add("演示二");
			dt.Columns.Add("演示三");
			dt.Columns.Add("演示四");
			for (int i = 0; i < 5; i++ )
			{
				// Row i holds 1000+i, 2000+i, 3000+i and 4000+i, so i = 2 gives 1002, 2002, 3002,
				// 4002; columns added by name alone are string columns.
				dt.Rows.Add(1000 + i, 2000 + i, 3000 + i, 4000 + i);
			}

			foreach (DataRow dr in dt.Rows)
			{
				// Keys are the first column's values "1000" to "1004", all different, so
				// Dictionary.Add cannot meet a duplicate key.
				dicTestData.Add(dr[0].ToString(),dr);
			}

			// The style is copied into the grid's own style object first, so the background clear
			// and the redraw that follow use the values just edited.
			DorriVik.KnClassPropertyHelper.AssignmentClass<KnGridStyle, KnUserGridStyle>(gridStyle, grid.UserGridStyle);

			grid.ClearRow();		
			// Paints the visible grid area in the new background colour before the rows are pushed
			// and the bitmap is refreshed.
			grid.CreateGraphics().Clear(grid.UserGridStyle.GridBackColor);
			grid.SetFinishReceiveCacheData(false);
			grid.PushData(dicTestData);
			// Passes gridStyle to the grid's demo styling after the data is in place and before
			// the bitmap is refreshed.
			SetTestData();
			grid.isFirstPushData = true;
			grid.SetFinishReceiveCacheData(true);
			grid.RefreshBitmap();
		}

		/// <summary>
		/// 生成测试数据
		/// </summary>
		private void SetTestData()
		{
			if (grid == null)
			{
				return;
			}
			grid.SetDemoStyle(gridStyle);
		}

		#endregion

		#region 处理变化
		/// <summary>
		/// Radio buttons raise this event when unchecked as well as when checked; the guard lets
		/// only the newly checked button write DrawFocuseRow, so one switch gives a single redraw.
		/// </summary>
		private void cbFocuseRectangleColor_CheckedChanged(object sender, EventArgs e)
		{
			if (!cbFocuseRectangleColor.Checked)
			{
				return;
			}
			gridStyle.DrawFocuseRow = DrawFocuseRowType.DrawRectangle;
			PushDataToGrid();
		}

		private void cbFocuseBackColor_CheckedChanged(object sender, EventArgs e)
		{
			if (!cbFocuseBackColor.Checked)
			{
				return;
			}
			gridStyle.DrawFocuseRow = DrawFocuseRowType.DrawBackColor;
			PushDataToGrid();
		}

		private void editTitleLineColor_OnSelectColorChanged(object sender, EventArgs e)
		{
		    gridStyle.HeaderLineColor = editTitleLineColor.SelectColor;
			PushDataToGrid();
		}

		private void checkUseTitleLine_CheckedChanged(object sender, EventArgs e)
		{
			gridStyle.IsHeaderDrawLine = checkUseTitleLine.Checked;
			PushDataToGrid();
		}

		private void checkOddEven_CheckedChanged(object sender, EventArgs e)
		{
			gridStyle.IsUseOddEvenRowColor = checkOddEven.Checked;
			PushDataToGrid();
		}

		private void checkUseReseau_CheckedChanged(object sender, EventArgs e)
		{
			gridStyle.IsUseReseau = checkUseReseau.Checked;
			PushDataToGrid();
		}

		private void editReseauColor_EditValueChanged(object sender, EventArgs e)
		{
		    gridStyle.ReseauColor = editReseauColor.SelectColor;
			PushDataToGrid();
		}

		private void btnContentFont_MouseClick(object sender, MouseEventArgs e)
		{
			// The dialog opens on the current row font; nothing changes if it is cancelled.
			FontDialog dia = new FontDialog();
			dia.Font = gridStyle.RowUseFont;
			if (dia.ShowDialog() == DialogResult.OK)
			{
				// The chosen size is scaled by 4/3 before storing; picking 9 stores "12.00", and
				// the button then shows 12/4*3 = "9.00". Bold, italic, strikeout and underline are
				// passed as the strings "True" or "False".
				gridStyle.RowUseFont = KnFontHelper.GetFont(dia.Font.Name, (dia.Font.Size / 3 * 4).ToString("0.00"), dia.Font.Bold.ToString(), dia.Font.Italic.ToString(), dia.Font.Strikeout.ToString(), dia.Font.Underline.ToString());
				btnContentFont.ButtonText = gridStyle.RowUseFont.Name + "（" + ((gridStyle.RowUseFont.Size / 4 * 3).ToString("0.00")) + "）";
				PushDataToGrid();
				// Set only after a confirmed row font change; the header font handler below never
				// sets it.
				isSetGridColumnsFont = true;
			}
		}

		private void btnHeaderFont_MouseClick(object sender, MouseEventArgs e)
		{
			FontDialog dia = new FontDialog();
			dia.Font = gridStyle.HeaderUseFont;
			if (dia.ShowDialog() == DialogResult.OK)
			{
				gridStyle.HeaderUseFont = KnFontHelper.GetFont(dia.Font.Name, (dia.Font.Size / 3 * 4).ToString("0.00"), dia.Font.Bold.ToString(), dia.Font.Italic.ToString(), dia.Font.Strikeout.ToString(), dia.Font.Underline.ToString());
				btnHeaderFont.ButtonText = gridStyle.HeaderUseFont.Name + "（" + ((gridStyle.HeaderUseFont.Size / 4 * 3).ToString("0.00")) + "）";
				PushDataToGrid();
			}
		}

		private void HeaderForecolorEdit_EditValueChanged(object sender, EventArgs e)
		{
		    gridStyle.HeaderForeColor = HeaderForecolorEdit.SelectColor;
			PushDataToGrid();
		}

		private void HeaderBackcolorEdit_EditValueChanged(object sender, EventArgs e)
		{
		    gridStyle.HeaderBackColor = HeaderBackcolorEdit.SelectColor;
			PushDataToGrid();
		}

		private void ContentForecolorEdit_EditValueChanged(object sender, EventArgs e)
		{
		    gridStyle.GridForeColor = ContentForecolorEdit.SelectColor;
			PushDataToGrid();

			// Only the content fore colour sets this flag; the content back colour and all other
			// colours leave it unchanged.
			isSetGridColumnsColor = true;
		}

		private void ContentBackcolorEdit_EditValueChanged(object sender, EventArgs e)
		{
		    gridStyle.GridBackColor = ContentBackcolorEdit.SelectColor;
			PushDataToGrid();
		}

		private void txtRowHeight_TextChanged(object sender, EventArgs e)
		{
			int iValue;
			// Text that is not an integer (empty, letters, out of Int32 range) is ignored and the
			// style keeps its last parsed value; any integer, including zero or negative, is
			// applied as is.
			if (!int.TryParse(txtRowHeight.ShowText, out iValue))
			{
				return;
			}
			gridStyle.GridRowHeight = iValue;
			PushDataToGrid();
		}

		private void txtHeaderHeight_TextChanged(object sender, EventArgs e)
		{
			int iValue;
			if (!int.TryParse(txtHeaderHeight.ShowText, out iValue))
			{
				return;
			}
			gridStyle.HeaderHeight= iValue;
			PushDataToGrid();
		}

		private void editFocuseRowColor_EditValueChanged(object sender, EventArgs e)
		{
		    gridStyle.FocuseRowBackColor = editFocuseRowBackColor.SelectColor;
			PushDataToGrid();
		}

		private void editFocuseRowRectangleColor_EditValueChanged(object sender, EventArgs e)
		{
		    gridStyle.FocuseRowRectangleColor = editFocuseRowRectangleColor.SelectColor;
			PushDataToGrid();
		}

		private void editEvenRowColor_EditValueChanged(object sender, EventArgs e)
		{
		    gridStyle.EvenRowBackColor = editEvenRowColor.SelectColor;
			PushDataToGrid();
		}

		private void editOddRowColor_EditValueChanged(object sender, EventArgs e)
		{
		    gridStyle.OddRowBackColor = editOddRowColor.SelectColor;
			PushDataToGrid();
		}
		#endregion

		#region 按钮处理
		/// <summary>
		/// Restores the style only after the user confirms with OK; any other answer leaves
		/// everything unchanged.
		/// </summary>
		private void btnRecover_OnButtonMouseClick(object sender, MouseEventArgs e)
		{
			if (KnMessageShow.ShowDialog("是否要将" + gridName + "表格样式恢复到初始设置?", "系统提示",
				 MessageBoxButtons.OKCancel, MessageBoxIcon.Question, null) != DialogResult.OK)
			{
				return;
			}
		    // adapterType is ADAPTERSETGRID unless IniView supplied another; a null result is
		    // logged and the current style is kept.
		    object obj = KnAdapters.GetAssignData(adapterType, KnOperMessage.GETDEFAULTSKINSTYLE);
			if (obj == null)
			{
                IxveZa.Write(IxveZaEnum.ERROR, "获取默认皮肤时出错。");
				return;
			}
			// The defaults are copied into the existing gridStyle object rather than replacing the
			// reference, so the public field and later PushDataToGrid calls keep using the same
			// instance.
			KnClassPropertyHelper.AssignmentClass<KnGridStyle, KnGridStyle>((KnGridStyle)obj, gridStyle);
            // Reloads every editor from the restored values, then redraws the preview.
            IniDataShow();
			PushDataToGrid();
		}

		private void btnCancel_OnButtonMouseClick(object sender, MouseEventArgs e)
		{
			// Closes without setting DialogResult; changes already made are still held in
			// gridStyle and the flags.
			Close();
		}

		private void btnConfirm_OnButtonMouseClick(object sender, MouseEventArgs e)
		{
			// DialogResult is set before Close so the caller of ShowDialog receives OK.
			DialogResult = DialogResult.OK;
			Close();
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Builds and lays out the controls. pnlMain is not declared in this class and comes from
		/// the KnFrameForm base. Minimum and maximum size are both 609×480, so the window cannot be
		/// resized. The Load handler is attached at the end.
		/// </summary>
		private void InitializeComponent()
		{
            this.checkOddEven = new TorriBex.KnUserCheckBox.KnUserCheckBox();
            this.editEvenRowColor = new TorriBex.KnColorDialog.KnColorDialog();
            this.editOddRowColor = new TorriBex.KnColorDialog.KnColorDialog();
            this.label8 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.pnlGridShow = new System.Windows.Forms.Panel();
            this.gbReseau = new TorriBex.KnUserGroupBox.KnUserGroupBox();
            this.checkUseTitleLine = new TorriBex.KnUserCheckBox.KnUserCheckBox();
            this.checkUseReseau = new TorriBex.KnUserCheckBox.KnUserCheckBox();
            this.label14 = new System.Windows.Forms.Label();
            this.editTitleLineColor = new TorriBex.KnColorDialog.KnColorDialog();
            this.editReseauColor = new TorriBex.KnColorDialog.KnColorDialog();
            this.label7 = new System.Windows.Forms.Label();
            this.gbFocuse = new TorriBex.KnUserGroupBox.KnUserGroupBox();
            this.cbFocuseRectangleColor = new TorriBex.KnRadioButton.KnRadioButton();
            this.cbFocuseBackColor = new TorriBex.KnRadioButton.KnRadioButton();
            this.editFocuseRowBackColor = new TorriBex.KnColorDialog.KnColorDialog();
            this.editFocuseRowRectangleColor = new TorriBex.KnColorDialog.KnColorDialog();
            this.txtRowHeight = new TorriBex.KnUserTextBox.KnUserTextBox();
            this.btnContentFont = new TorriBex.KnButton.KnButton();
            this.ContentForecolorEdit = new TorriBex.KnColorDialog.KnColorDialog();
            this.ContentBackcolorEdit = new TorriBex.KnColorDialog.KnColorDialog();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtHeaderHeight = new TorriBex.KnUserTextBox.KnUserTextBox();
            this.btnHeaderFont = new TorriBex.KnButton.KnButton();
            this.HeaderBackcolorEdit = new TorriBex.KnColorDialog.KnColorDialog();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.HeaderForecolorEdit = new TorriBex.KnColorDialog.KnColorDialog();
            this.btnConfirm = new TorriBex.KnButton.KnButton();
            this.btnCancel = new TorriBex.KnButton.KnButton();
            this.btnRecover = new TorriBex.KnButton.KnButton();
            this.devideLine = new TorriBex.KnUserDevideLine.KnUserDevideLine();
            this.gbTitle = new TorriBex.KnUserGroupBox.KnUserGroupBox();
            this.gbContent = new TorriBex.KnUserGroupBox.KnUserGroupBox();
            this.gbOddEven = new TorriBex.KnUserGroupBox.KnUserGroupBox();
            this.pnlMain.SuspendLayout();
            this.gbReseau.SuspendLayout();
            this.gbFocuse.SuspendLayout();
            this.gbTitle.SuspendLayout();
            this.gbContent.SuspendLayout();
            this.gbOddEven.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.pnlMain.Controls.Add(this.gbFocuse);
            this.pnlMain.Controls.Add(this.gbReseau);
            this.pnlMain.Controls.Add(this.gbOddEven);
            this.pnlMain.Controls.Add(this.gbContent);
            this.pnlMain.Controls.Add(this.devideLine);
            this.pnlMain.Controls.Add(this.btnCancel);
            this.pnlMain.Controls.Add(this.btnRecover);
            this.pnlMain.Controls.Add(this.btnConfirm);
            this.pnlMain.Controls.Add(this.gbTitle);
            this.pnlMain.Controls.Add(this.pnlGridShow);
            this.pnlMain.Size = new System.Drawing.Size(603, 453);
            // 
            // checkOddEven
            // 
            this.checkOddEven.AutoSize = true;
            this.checkOddEven.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.checkOddEven.Checked = false;
            this.checkOddEven.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.checkOddEven.Location = new System.Drawing.Point(12, 20);
            this.checkOddEven.Name = "checkOddEven";
            this.checkOddEven.ShowText = "启用奇偶行变色";
            this.checkOddEven.Size = new System.Drawing.Size(114, 20);
            this.checkOddEven.TabIndex = 0;
            // 
            // editEvenRowColor
            // 
            this.editEvenRowColor.BackColor = System.Drawing.Color.White;
            this.editEvenRowColor.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.editEvenRowColor.Location = new System.Drawing.Point(73, 79);
            this.editEvenRowColor.Name = "editEvenRowColor";
            this.editEvenRowColor.SelectColor = System.Drawing.Color.White;
            this.editEvenRowColor.Size = new System.Drawing.Size(50, 20);
            this.editEvenRowColor.TabIndex = 24;
            // 
            // editOddRowColor
            // 
            this.editOddRowColor.BackColor = System.Drawing.Color.White;
            this.editOddRowColor.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.editOddRowColor.Location = new System.Drawing.Point(73, 50);
            this.editOddRowColor.Name = "editOddRowColor";
            this.editOddRowColor.SelectColor = System.Drawing.Color.White;
            this.editOddRowColor.Size = new System.Drawing.Size(50, 20);
            this.editOddRowColor.TabIndex = 25;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(10, 82);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(53, 12);
            this.label8.TabIndex = 1;
            this.label8.Text = "偶行背景";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(10, 54);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(53, 12);
            this.label12.TabIndex = 0;
            this.label12.Text = "奇行背景";
            // 
            // pnlGridShow
            // 
            this.pnlGridShow.Location = new System.Drawing.Point(10, 12);
            this.pnlGridShow.Name = "pnlGridShow";
            this.pnlGridShow.Size = new System.Drawing.Size(295, 371);
            this.pnlGridShow.TabIndex = 29;
            // 
            // gbReseau
            // 
            this.gbReseau.Controls.Add(this.checkUseTitleLine);
            this.gbReseau.Controls.Add(this.checkUseReseau);
            this.gbReseau.Controls.Add(this.label14);
            this.gbReseau.Controls.Add(this.editTitleLineColor);
            this.gbReseau.Controls.Add(this.editReseauColor);
            this.gbReseau.Controls.Add(this.label7);
            this.gbReseau.GroupName = "网格设定";
            this.gbReseau.IsBorderDrawDoubleLine = false;
            this.gbReseau.IsRounderRegion = true;
            this.gbReseau.Location = new System.Drawing.Point(457, 177);
            this.gbReseau.Name = "gbReseau";
            this.gbReseau.Size = new System.Drawing.Size(136, 120);
            this.gbReseau.TabIndex = 1;
            // 
            // checkUseTitleLine
            // 
            this.checkUseTitleLine.AutoSize = true;
            this.checkUseTitleLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.checkUseTitleLine.Checked = false;
            this.checkUseTitleLine.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.checkUseTitleLine.Location = new System.Drawing.Point(13, 64);
            this.checkUseTitleLine.Name = "checkUseTitleLine";
            this.checkUseTitleLine.ShowText = "启用标题下横线";
            this.checkUseTitleLine.Size = new System.Drawing.Size(114, 20);
            this.checkUseTitleLine.TabIndex = 2;
            // 
            // checkUseReseau
            // 
            this.checkUseReseau.AutoSize = true;
            this.checkUseReseau.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.checkUseReseau.Checked = false;
            this.checkUseReseau.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.checkUseReseau.Location = new System.Drawing.Point(13, 16);
            this.checkUseReseau.Name = "checkUseReseau";
            this.checkUseReseau.ShowText = "启用网格";
            this.checkUseReseau.Size = new System.Drawing.Size(77, 20);
            this.checkUseReseau.TabIndex = 1;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(12, 44);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(53, 12);
            this.label14.TabIndex = 10;
            this.label14.Text = "网格颜色";
            // 
            // editTitleLineColor
            // 
            this.editTitleLineColor.BackColor = System.Drawing.Color.White;
            this.editTitleLineColor.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.editTitleLineColor.Location = new System.Drawing.Point(75, 89);
            this.editTitleLineColor.Name = "editTitleLineColor";
            this.editTitleLineColor.SelectColor = System.Drawing.Color.White;
            this.editTitleLineColor.Size = new System.Drawing.Size(50, 20);
            this.editTitleLineColor.TabIndex = 26;
            // 
            // editReseauColor
            // 
            this.editReseauColor.BackColor = System.Drawing.Color.White;
            this.editReseauColor.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.editReseauColor.Location = new System.Drawing.Point(75, 40);
            this.editReseauColor.Name = "editReseauColor";
            this.editReseauColor.SelectColor = System.Drawing.Color.White;
            this.editReseauColor.Size = new System.Drawing.Size(50, 20);
            this.editReseauColor.TabIndex = 23;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 93);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(53, 12);
            this.label7.TabIndex = 25;
            this.label7.Text = "横线颜色";
            // 
            // gbFocuse
            // 
            this.gbFocuse.Controls.Add(this.cbFocuseRectangleColor);
            this.gbFocuse.Controls.Add(this.cbFocuseBackColor);
            this.gbFocuse.Controls.Add(this.editFocuseRowBackColor);
            this.gbFocuse.Controls.Add(this.editFocuseRowRectangleColor);
            this.gbFocuse.GroupName = "焦点行样式选择";
            this.gbFocuse.IsBorderDrawDoubleLine = false;
            this.gbFocuse.IsRounderRegion = true;
            this.gbFocuse.Location = new System.Drawing.Point(315, 307);
            this.gbFocuse.Name = "gbFocuse";
            this.gbFocuse.Size = new System.Drawing.Size(278, 76);
            this.gbFocuse.TabIndex = 1;
            // 
            // cbFocuseRectangleColor
            // 
            this.cbFocuseRectangleColor.AutoSize = true;
            this.cbFocuseRectangleColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.cbFocuseRectangleColor.ButtonText = "焦点行方框颜色";
            this.cbFocuseRectangleColor.Checked = false;
            this.cbFocuseRectangleColor.IsFocus = false;
            this.cbFocuseRectangleColor.Location = new System.Drawing.Point(9, 43);
            this.cbFocuseRectangleColor.Name = "cbFocuseRectangleColor";
            this.cbFocuseRectangleColor.Size = new System.Drawing.Size(118, 20);
            this.cbFocuseRectangleColor.TabIndex = 24;
            // 
            // cbFocuseBackColor
            // 
            this.cbFocuseBackColor.AutoSize = true;
            this.cbFocuseBackColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.cbFocuseBackColor.ButtonText = "焦点行背景色";
            this.cbFocuseBackColor.Checked = true;
            this.cbFocuseBackColor.IsFocus = false;
            this.cbFocuseBackColor.Location = new System.Drawing.Point(9, 19);
            this.cbFocuseBackColor.Name = "cbFocuseBackColor";
            this.cbFocuseBackColor.Size = new System.Drawing.Size(106, 20);
            this.cbFocuseBackColor.TabIndex = 23;
            // 
            // editFocuseRowBackColor
            // 
            this.editFocuseRowBackColor.BackColor = System.Drawing.Color.White;
            this.editFocuseRowBackColor.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.editFocuseRowBackColor.Location = new System.Drawing.Point(133, 17);
            this.editFocuseRowBackColor.Name = "editFocuseRowBackColor";
            this.editFocuseRowBackColor.SelectColor = System.Drawing.Color.White;
            this.editFocuseRowBackColor.Size = new System.Drawing.Size(50, 20);
            this.editFocuseRowBackColor.TabIndex = 21;
            // 
            // editFocuseRowRectangleColor
            // 
            this.editFocuseRowRectangleColor.BackColor = System.Drawing.Color.White;
            this.editFocuseRowRectangleColor.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.editFocuseRowRectangleColor.Location = new System.Drawing.Point(133, 43);
            this.editFocuseRowRectangleColor.Name = "editFocuseRowRectangleColor";
            this.editFocuseRowRectangleColor.SelectColor = System.Drawing.Color.White;
            this.editFocuseRowRectangleColor.Size = new System.Drawing.Size(50, 20);
            this.editFocuseRowRectangleColor.TabIndex = 22;
            // 
            // txtRowHeight
            // 
            this.txtRowHeight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.txtRowHeight.Imemode = System.Windows.Forms.ImeMode.NoControl;
            this.txtRowHeight.IsFouse = false;
            this.txtRowHeight.Location = new System.Drawing.Point(74, 120);
            this.txtRowHeight.Name = "txtRowHeight";
            this.txtRowHeight.PassWordChar = '\0';
            this.txtRowHeight.ReadOnly = false;
            this.txtRowHeight.ShowText = "";
            this.txtRowHeight.Size = new System.Drawing.Size(50, 24);
            this.txtRowHeight.TabIndex = 1;
            this.txtRowHeight.WaterText = "";
            this.txtRowHeight.WaterTextShow = false;
            // 
            // btnContentFont
            // 
            this.btnContentFont.AutoHeight = false;
            this.btnContentFont.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnContentFont.ButtonText = "字体";
            this.btnContentFont.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnContentFont.Location = new System.Drawing.Point(7, 20);
            this.btnContentFont.Name = "btnContentFont";
            this.btnContentFont.Size = new System.Drawing.Size(124, 35);
            this.btnContentFont.TabIndex = 36;
            // 
            // ContentForecolorEdit
            // 
            this.ContentForecolorEdit.BackColor = System.Drawing.Color.White;
            this.ContentForecolorEdit.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.ContentForecolorEdit.Location = new System.Drawing.Point(74, 91);
            this.ContentForecolorEdit.Name = "ContentForecolorEdit";
            this.ContentForecolorEdit.SelectColor = System.Drawing.Color.White;
            this.ContentForecolorEdit.Size = new System.Drawing.Size(50, 20);
            this.ContentForecolorEdit.TabIndex = 26;
            // 
            // ContentBackcolorEdit
            // 
            this.ContentBackcolorEdit.BackColor = System.Drawing.Color.White;
            this.ContentBackcolorEdit.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.ContentBackcolorEdit.Location = new System.Drawing.Point(74, 62);
            this.ContentBackcolorEdit.Name = "ContentBackcolorEdit";
            this.ContentBackcolorEdit.SelectColor = System.Drawing.Color.White;
            this.ContentBackcolorEdit.Size = new System.Drawing.Size(50, 20);
            this.ContentBackcolorEdit.TabIndex = 27;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(10, 127);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 12);
            this.label6.TabIndex = 9;
            this.label6.Text = "单行高度";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 65);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 12);
            this.label4.TabIndex = 2;
            this.label4.Text = "背景颜色";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 94);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 12);
            this.label5.TabIndex = 1;
            this.label5.Text = "字体颜色";
            // 
            // txtHeaderHeight
            // 
            this.txtHeaderHeight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.txtHeaderHeight.Imemode = System.Windows.Forms.ImeMode.NoControl;
            this.txtHeaderHeight.IsFouse = false;
            this.txtHeaderHeight.Location = new System.Drawing.Point(72, 120);
            this.txtHeaderHeight.Name = "txtHeaderHeight";
            this.txtHeaderHeight.PassWordChar = '\0';
            this.txtHeaderHeight.ReadOnly = false;
            this.txtHeaderHeight.ShowText = "";
            this.txtHeaderHeight.Size = new System.Drawing.Size(50, 24);
            this.txtHeaderHeight.TabIndex = 0;
            this.txtHeaderHeight.WaterText = "";
            this.txtHeaderHeight.WaterTextShow = false;
            // 
            // btnHeaderFont
            // 
            this.btnHeaderFont.AutoHeight = false;
            this.btnHeaderFont.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnHeaderFont.ButtonText = "字体";
            this.btnHeaderFont.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnHeaderFont.Location = new System.Drawing.Point(7, 20);
            this.btnHeaderFont.Name = "btnHeaderFont";
            this.btnHeaderFont.Size = new System.Drawing.Size(124, 35);
            this.btnHeaderFont.TabIndex = 35;
            // 
            // HeaderBackcolorEdit
            // 
            this.HeaderBackcolorEdit.BackColor = System.Drawing.Color.White;
            this.HeaderBackcolorEdit.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.HeaderBackcolorEdit.Location = new System.Drawing.Point(72, 62);
            this.HeaderBackcolorEdit.Name = "HeaderBackcolorEdit";
            this.HeaderBackcolorEdit.SelectColor = System.Drawing.Color.White;
            this.HeaderBackcolorEdit.Size = new System.Drawing.Size(50, 20);
            this.HeaderBackcolorEdit.TabIndex = 28;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 127);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 7;
            this.label1.Text = "列头高度";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 65);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 2;
            this.label3.Text = "背景颜色";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 94);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "字体颜色";
            // 
            // HeaderForecolorEdit
            // 
            this.HeaderForecolorEdit.BackColor = System.Drawing.Color.White;
            this.HeaderForecolorEdit.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.HeaderForecolorEdit.Location = new System.Drawing.Point(72, 91);
            this.HeaderForecolorEdit.Name = "HeaderForecolorEdit";
            this.HeaderForecolorEdit.SelectColor = System.Drawing.Color.White;
            this.HeaderForecolorEdit.Size = new System.Drawing.Size(50, 20);
            this.HeaderForecolorEdit.TabIndex = 20;
            // 
            // btnConfirm
            // 
            this.btnConfirm.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnConfirm.ButtonText = "确定";
            this.btnConfirm.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnConfirm.Location = new System.Drawing.Point(394, 414);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(90, 25);
            this.btnConfirm.TabIndex = 33;
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnCancel.ButtonText = "取消";
            this.btnCancel.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnCancel.Location = new System.Drawing.Point(499, 414);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            this.btnCancel.TabIndex = 34;
            // 
            // btnRecover
            // 
            this.btnRecover.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnRecover.ButtonText = "恢复初始设置";
            this.btnRecover.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnRecover.Location = new System.Drawing.Point(18, 414);
            this.btnRecover.Name = "btnRecover";
            this.btnRecover.Size = new System.Drawing.Size(108, 25);
            this.btnRecover.TabIndex = 38;
            // 
            // devideLine
            // 
            this.devideLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.devideLine.IsDoubleLine = true;
            this.devideLine.IsHorizon = true;
            this.devideLine.Location = new System.Drawing.Point(0, 400);
            this.devideLine.Name = "devideLine";
            this.devideLine.Size = new System.Drawing.Size(603, 2);
            this.devideLine.TabIndex = 39;
            // 
            // gbTitle
            // 
            this.gbTitle.Controls.Add(this.txtHeaderHeight);
            this.gbTitle.Controls.Add(this.btnHeaderFont);
            this.gbTitle.Controls.Add(this.HeaderForecolorEdit);
            this.gbTitle.Controls.Add(this.HeaderBackcolorEdit);
            this.gbTitle.Controls.Add(this.label2);
            this.gbTitle.Controls.Add(this.label1);
            this.gbTitle.Controls.Add(this.label3);
            this.gbTitle.GroupName = "标题设定";
            this.gbTitle.IsBorderDrawDoubleLine = false;
            this.gbTitle.IsRounderRegion = true;
            this.gbTitle.Location = new System.Drawing.Point(315, 12);
            this.gbTitle.Name = "gbTitle";
            this.gbTitle.Size = new System.Drawing.Size(136, 154);
            this.gbTitle.TabIndex = 0;
            // 
            // gbContent
            // 
            this.gbContent.Controls.Add(this.txtRowHeight);
            this.gbContent.Controls.Add(this.btnContentFont);
            this.gbContent.Controls.Add(this.label5);
            this.gbContent.Controls.Add(this.ContentForecolorEdit);
            this.gbContent.Controls.Add(this.label4);
            this.gbContent.Controls.Add(this.ContentBackcolorEdit);
            this.gbContent.Controls.Add(this.label6);
            this.gbContent.GroupName = "内容设定";
            this.gbContent.IsBorderDrawDoubleLine = true;
            this.gbContent.IsRounderRegion = true;
            this.gbContent.Location = new System.Drawing.Point(457, 12);
            this.gbContent.Name = "gbContent";
            this.gbContent.Size = new System.Drawing.Size(136, 154);
            this.gbContent.TabIndex = 1;
            // 
            // gbOddEven
            // 
            this.gbOddEven.Controls.Add(this.checkOddEven);
            this.gbOddEven.Controls.Add(this.editEvenRowColor);
            this.gbOddEven.Controls.Add(this.label12);
            this.gbOddEven.Controls.Add(this.editOddRowColor);
            this.gbOddEven.Controls.Add(this.label8);
            this.gbOddEven.GroupName = "其他设定";
            this.gbOddEven.IsBorderDrawDoubleLine = false;
            this.gbOddEven.IsRounderRegion = true;
            this.gbOddEven.Location = new System.Drawing.Point(315, 177);
            this.gbOddEven.Name = "gbOddEven";
            this.gbOddEven.Size = new System.Drawing.Size(136, 120);
            this.gbOddEven.TabIndex = 1;
            // 
            // KnSetGridStyle
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(609, 480);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.IsAllowMaximized = false;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(609, 480);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(609, 480);
            this.Name = "KnSetGridStyle";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.KnSetGridStyle_Load);
            this.pnlMain.ResumeLayout(false);
            this.gbReseau.ResumeLayout(false);
            this.gbReseau.PerformLayout();
            this.gbFocuse.ResumeLayout(false);
            this.gbFocuse.PerformLayout();
            this.gbTitle.ResumeLayout(false);
            this.gbTitle.PerformLayout();
            this.gbContent.ResumeLayout(false);
            this.gbContent.PerformLayout();
            this.gbOddEven.ResumeLayout(false);
            this.gbOddEven.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		#region Dispose
		/// <summary>
		/// Overrides <see cref="Dispose" />
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer container when disposing is true and it is not null, then
			// always lets the base form release its own resources.
			if( disposing ) 
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		/// <summary>
		/// Stays null in this class, so the Dispose check above skips it.
		/// </summary>
		private IContainer components = null;
	    private KnUserCheckBox checkOddEven;
	    private KnUserCheckBox checkUseReseau;
	    private KnUserCheckBox checkUseTitleLine;
        private KnRadioButton cbFocuseBackColor;
        private KnRadioButton cbFocuseRectangleColor;
        private KnButton btnConfirm;
        private KnButton btnCancel;
        private KnButton btnRecover;
	    private KnButton btnHeaderFont;
	    private KnButton btnContentFont;
        private KnUserTextBox txtHeaderHeight;
        private KnUserTextBox txtRowHeight;
	    private KnUserDevideLine devideLine;
	    private KnUserGroupBox gbTitle;
	    private KnUserGroupBox gbContent;
	    private KnUserGroupBox gbOddEven;
	    private KnUserGroupBox gbReseau;
	    private KnUserGroupBox gbFocuse;
	}
}
