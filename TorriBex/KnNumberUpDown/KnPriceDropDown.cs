/*
 * A drop-down list of price-type choices for a KnPriceUpDown, hosted in a ToolStripDropDown and
 * painted by hand onto a panel. Items live in cbItems under the order they were added, and
 * showItems holds the ones whose text contains the current selector, keyed by visible row.
 * Keyboard, mouse and wheel input move a highlight or scroll offset (offsetY, in rows), then
 * redraw. Committing a row pushes its value to the parent, raises SelectedIndexChanged when the
 * index differs, and closes the list. ParentCombox must be set before showing, committing or
 * previewing, because those paths call it directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DorriVik;
using DorriVik.BravaTor;

using TorriBex.KNScrollBar;

namespace TorriBex.KnNumberUpDown
{
	public class KnPriceDropDown : ToolStripDropDown 
	{
		/// <summary>
		/// Raised through SelectedIndexChanged only when a committed item's index differs from the
		/// last one.
		/// </summary>
		public delegate void SelectedIndexChange();
		public delegate void ThrowErrorMessage(string error);

		#region 控件内的数据
		public event SelectedIndexChange SelectedIndexChanged;
		public event ThrowErrorMessage OnThrowErrorMessage;

		/// <summary>
		/// Setting the selector refilters the rows, resizes the panel to fit them, resets scrolling
		/// to the top and repaints.
		/// </summary>
		public string Selector
		{
			get { return selector; }
			set
			{
				selector = value;
				SelectItem();
				SetHeight();
				SetScrollBar();
				DrawItems();
			}
		}

		/// <summary>
		/// Reads the cbItems key of the last committed item, or -1 after ClearItems; writing it
		/// selects by cbItems key, not by visible row.
		/// </summary>
		public int SelectIndex
		{
			get { return selectIndex; }
			set { SetSelectIndex(value); }
		}

		public KNTPriceType SelectValue
		{
			get { return selectValue; }
			set { selectValue = value; }
		}

		public KnPriceUpDown ParentCombox
		{
			get { return parentCombox; }
			set { parentCombox = value; }
		}
		/// <summary>
		/// cbItems keys are insertion positions 0, 1, 2…; showItems keys are always the 0-based row
		/// of each item in the filtered list.
		/// </summary>
		private Dictionary<int, ComboboxItem> cbItems = new Dictionary<int, ComboboxItem>();
		private Dictionary<int, ComboboxItem> showItems = new Dictionary<int, ComboboxItem>();

		/// <summary>
		/// Scroll position measured in rows, not pixels, and may be fractional when the scroll bar
		/// is dragged.
		/// </summary>
		private float offsetY = 0f;
		private KnDropDownStyle style = new KnDropDownStyle();
		private string selector = "";
		private int selectIndex = -1;
		private KNTPriceType selectValue = KNTPriceType.LimitPrice;
		private KnPriceUpDown parentCombox = null;

		private Panel panelShow;
		private Panel panel;

		KnScrollBar scrollBar;

		private IContainer components = null;

		#endregion
		/// <summary>
		/// Changes colours and the scroll bar look only; the panel sizes and the border inset set
		/// in the constructor are left as they are.
		/// </summary>
		public void SetStyle(KnDropDownStyle style)
		{
			this.style = style;

			panel.BackColor = style.TextBackColor;
			panelShow.BackColor = style.TextBackColor;
			scrollBar.SetScrollBarStyle(style.scrollBarStyle);

			if (Visible)
			{
				DrawItems();
			}
		}

		/// <summary>
		/// The outer panel draws the border, and panelShow sits 1 pixel inside it when a border is
		/// drawn. Anchoring makes panelShow follow later size changes of panel.
		/// </summary>
		public KnPriceDropDown()
		{
			InitializeComponent();

			panel = new Panel();
			panel.Size = new System.Drawing.Size(Width, style.MinHeight);

			panelShow = new Panel();
			if (style.IsDrawBorder)
			{
				panelShow.Location = new Point(1, 1);
				panelShow.Size = new System.Drawing.Size(panel.Width - 2, panel.Height - 2);
			}
			else
			{
				panelShow.Location = new Point(0, 0);
				panelShow.Size = new System.Drawing.Size(panel.Width, panel.Height);
			}

			panel.Controls.Add(panelShow);

			IniScrollBar();

			scrollBar.OnScrollBarLostFocus += scrollBar_OnScrollBarLostFocus;


			panelShow.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			panelShow.Paint += panelShow_Paint;
			panel.Paint += panel_Paint;

			panelShow.MouseDown += panelShow_MouseDown;
			panelShow.MouseMove += panelShow_MouseMove;
			panelShow.MouseWheel += panelShow_MouseWheel;
			panelShow.LostFocus += panelShow_LostFocus;
		}

		public KnPriceDropDown(IContainer container) : this()
		{
			container.Add(this);
		}

		/// <summary>
		/// Uses the field rather than the Selector setter, so filtering happens here and the scroll
		/// bar is set up by the Paint handler. The panel takes the parent's width and the height of
		/// the filtered rows, and the list opens just below the parent.
		/// </summary>
		public void ShowDropDown(string selector = "")
		{
			this.selector = selector;
			SelectItem();

			panel.Size = new Size(parentCombox.Width, GetHeight());

			ToolStripControlHost hostItem = new ToolStripControlHost(panel);
			hostItem.Margin = Padding.Empty;
			hostItem.Padding = Padding.Empty;
			hostItem.AutoSize = false;
			Padding = Padding.Empty;

			Items.Clear();
			Items.Add(hostItem);

			Show(parentCombox, 0, parentCombox.Height);
		}

		/// <summary>
		/// The bar is a child of panelShow, so panelShow.ContainsFocus stays true while the bar has
		/// focus, and the lost-focus handlers do not close the list.
		/// </summary>
		private void IniScrollBar()
		{
			scrollBar = new KnScrollBar();
			scrollBar.Visible = false;
			scrollBar.IsHorizon = false;
			scrollBar.Width = 10;
			scrollBar.Location = new System.Drawing.Point(panelShow.Width - scrollBar.Width, 0);
			scrollBar.Height = panelShow.Height;
			scrollBar.Minimum = 0;
			// Placeholder range; SetScrollBar sets the real maximum once the row count is known.
			scrollBar.Maximum = 1;

			panelShow.Controls.Add(scrollBar);

			scrollBar.BarValueChangedEvent += scrollBar_BarValueChangedEvent;
		}

		public void ClearItems()
		{
			cbItems.Clear();
			showItems.Clear();
			selectIndex = -1;
		}

		/// <summary>
		/// Items added without a value take KNTPriceType.LimitPrice. The item's key is its position in
		/// cbItems, and its rectangle is laid out at that row.
		/// </summary>
		public void AddItem(string item)
		{
			ComboboxItem comboboxitem = new ComboboxItem();
			comboboxitem.itemIndex = cbItems.Count;
			comboboxitem.displayText = item;
			comboboxitem.isSelected = false;
			comboboxitem.isShow = true;
			comboboxitem.value = KNTPriceType.LimitPrice;
			comboboxitem.rectange = new Rectangle(0, comboboxitem.itemIndex * style.DropItemHeight, panelShow.Width, style.DropItemHeight);

			cbItems.Add(comboboxitem.itemIndex, comboboxitem);

			ComboboxItem showItem = comboboxitem.Copy();
			showItem.itemIndex = comboboxitem.itemIndex;
			showItems.Add(showItems.Count, showItem);
		}

		public void AddItem(string text, KNTPriceType value)
		{
			ComboboxItem comboboxitem = new ComboboxItem();
			comboboxitem.itemIndex = cbItems.Count;
			comboboxitem.displayText = text;
			comboboxitem.isSelected = false;
			comboboxitem.isShow = true;
			comboboxitem.value = value;
			comboboxitem.rectange = new Rectangle(0, comboboxitem.itemIndex * style.DropItemHeight, panelShow.Width, style.DropItemHeight);

			cbItems.Add(comboboxitem.itemIndex, comboboxitem);

			ComboboxItem showItem = comboboxitem.Copy();
			showItem.itemIndex = comboboxitem.itemIndex;
			showItems.Add(showItems.Count, showItem);
		}

		/// <summary>
		/// Returns the text of the first shown item with an equal value; hidden items and no match
		/// give an empty string.
		/// </summary>
		public string GetDisplayText(KNTPriceType value)
		{
			foreach (var kpv in cbItems)
			{
				if (!kpv.Value.isShow)
				{
					continue;
				}

				if (!kpv.Value.value.Equals(value))
				{
					continue;
				}

				return kpv.Value.displayText;
			}

			return string.Empty;
		}

		/// <summary>
		/// Only currently shown items are searched. Unmatched text returns KNTPriceType.LimitPrice.
		/// </summary>
		public KNTPriceType GetValue(string text)
		{
			foreach (var kpv in cbItems)
			{
				if (!kpv.Value.isShow)
				{
					continue;
				}

				if (kpv.Value.displayText != text)
				{
					continue;
				}

				return kpv.Value.value;
			}

			return KNTPriceType.LimitPrice;
		}

		/// <summary>
		/// Moves the highlight one row; with nothing highlighted it highlights the first row
		/// instead. The value is previewed on the parent, but SelectIndex and the event are left
		/// for OnPressEnter.
		/// </summary>
		public void MoveSelectItem(bool isMoveDown)
		{
			if (showItems.Count == 0)
				return;

			lock (showItems)
			{
				ComboboxItem item;
				Graphics g = panelShow.CreateGraphics();

				if (showItems.ToList().Where(a => a.Value.isSelected).Count() == 0)
				{
					item = showItems.ElementAt(0).Value;
					item.isSelected = true;
					DrawItem(g, item, 0);
					ShowItemText(item);

					return;
				}

				// Ends as the visible row of the highlighted item, used below to pick the
				// neighbouring row.
				int index = 0;
				//首先，移除已选项的样式效果
				foreach (var kp in showItems)
				{
					if (!kp.Value.isSelected)
					{
						index++;
						continue;
					}
					else
					{
						//两种情况不移动：向下移且已为最下项；向上移且已为最上项
						if (isMoveDown && index == showItems.Count - 1)
						{
							return;
						}
						if (!isMoveDown && index == 0)
						{
							return;
						}

						kp.Value.isSelected = false;
						DrawItem(g, kp.Value, index * style.DropItemHeight);
						
						break;
					}
				}


				// For example, three rows with row 1 highlighted: moving down gives 2, moving up
				// gives 0; the early returns above already stop moves past either end.
				index = isMoveDown ? Math.Min(index + 1, showItems.Count - 1) : Math.Max(index - 1, 0);

				item = showItems.ElementAt(index).Value;

				//show items
				item.isSelected = true;

				// If the new row lies above or below the visible window, scroll one row, and
				// ScrollEvent repaints every row, including the new highlight. Example: row height
				// 20, panel 100 high, offsetY 0; row 5 gives 6 > 0 + 5, so the list scrolls down.
				if (index < offsetY)
				{
					ScrollEvent(false);
					ShowItemText(item);
				}
				else if (index + 1 > offsetY + panelShow.Height * 1f / style.DropItemHeight)
				{
					ScrollEvent(true);
					ShowItemText(item);
				}
				else
				{
					DrawItem(g, item, index * style.DropItemHeight);
					ShowItemText(item);
				}
			}
		}

		/// <summary>
		/// Commits the highlighted row the way a click does; with nothing highlighted it just
		/// closes.
		/// </summary>
		public void OnPressEnter()
		{
			if (showItems.ToList().Where(a => a.Value.isSelected).Count() == 0)
			{
				Close();
				return;
			}

			foreach (var kp in showItems)
			{
				if (!kp.Value.isSelected)
				{
					continue;
				}

				parentCombox.Focus();
				parentCombox.SetPriceType(kp.Value.value);

				selectValue = kp.Value.value;
				CheckSelectIndexChange(kp.Value.itemIndex);
				Close();

				return;
			}
		}

		/// <summary>
		/// Pushes the highlighted value to the parent without closing or changing SelectIndex.
		/// </summary>
		public void ShowSelectItemText()
		{
			foreach (var kp in showItems)
			{
				if (!kp.Value.isSelected)
				{
					continue;
				}
				parentCombox.Focus();
				parentCombox.SetPriceType(kp.Value.value);

				return;
			}
		}

		public void ShowItemText(ComboboxItem item)
		{
			parentCombox.SetPriceType(item.value);
		}

		/// <summary>
		/// Item rectangles take the full panel width, which makes clicks across the whole row hit
		/// the item.
		/// </summary>
		public void SetWidth(int width)
		{
			panel.Width = width;
			panelShow.Size = style.IsDrawBorder ? new System.Drawing.Size(panel.Width - 2, panel.Height - 2) : new System.Drawing.Size(panel.Width, panel.Height);

			if (cbItems.Count == 0)
			{
				return;
			}

			lock (cbItems)
			{
				cbItems.ToList().ForEach(a => a.Value.rectange.Width = (float)width);
			}

			if (showItems.Count == 0)
			{
				return;
			}

			lock (showItems)
			{
				showItems.ToList().ForEach(a => a.Value.rectange.Width = (float)width);
			}
		}

		/// <summary>
		/// Handles dragging of the scroll bar; a value equal to the current offset is ignored to
		/// avoid a redundant repaint.
		/// </summary>
		void scrollBar_BarValueChangedEvent(object sender, float value)
		{
			if (offsetY == value)
				return;

			offsetY = value;
			DrawItems();
		}

		/// <summary>
		/// Rebuilds showItems from cbItems and clears every highlight. An empty selector shows all
		/// items under their original keys; otherwise a case-sensitive Contains test keeps matches
		/// and renumbers them 0, 1, 2…
		/// </summary>
		private void SelectItem()
		{
			//根据selector重建数据显示队列
			if (selector == "")
			{
				lock (cbItems)
				{
					cbItems.ToList().ForEach(a =>
					{
						a.Value.isSelected = false;
						a.Value.isShow = true;
					});

					showItems = cbItems.ToDictionary(p => p.Key, p => p.Value);
				}

				return;
			}


			lock (cbItems)
			{
				int index = 0;
				bool isShow = false;

				showItems.Clear();

				cbItems.ToList().ForEach(a =>
				{
					a.Value.isSelected = false;

					//筛选数据，若包含 selector，则在showItems里添加此项，index需+1；若不包含，则index不变
					isShow = a.Value.displayText.Contains(selector);
					a.Value.isShow = isShow;

					if (!isShow)
						return;

					showItems.Add(index, a.Value);

					index++;
				});
			}
		}



		/// <summary>
		/// 根据showItems的数据，绘制出下拉区的内容
		/// </summary>
		private void DrawItems()
		{
			// A panel of zero width or height cannot back a Bitmap, so drawing is skipped.
			if (panelShow.Width == 0 || panelShow.Height == 0)
				return;

			if (cbItems.Count == 0)
				return;

			int index = 0;

			// Rows are drawn into an off-screen bitmap first and copied to the panel in one step.
			Bitmap bmp = new Bitmap(panelShow.Width, panelShow.Height);
			Graphics g = Graphics.FromImage(bmp);
			g.Clear(style.TextBackColor);

			foreach (var kp in showItems)
			{
				DrawItem(g, kp.Value, index * style.DropItemHeight);
				index++;
			}

			panelShow.CreateGraphics().DrawImage(bmp, 0, 0);
		}

		/// <summary>
		/// 绘制相应项
		/// </summary>
		/// <param name="g">绘制所依赖的Graphics</param>
		/// <param name="item">此项的数据</param>
		/// <param name="startY">此项的Y</param>
		private void DrawItem(Graphics g, ComboboxItem item, float startY)
		{
			// Converts the row offset into pixels so rows above the window are drawn at negative
			// Y.
			float offset = offsetY * style.DropItemHeight;

			// Stores the unscrolled row position, which the mouse handlers then hit-test after
			// adding the same pixel offset.
			item.rectange.Y = startY;

			g.FillRectangle(new SolidBrush(item.isSelected ? style.TextSelectBackColor : style.TextBackColor),
				new RectangleF(0, startY - offset, item.rectange.Width, item.rectange.Height));

			Font font = item.isSelected ? style.TextSelectFont : style.TextFont;
			SizeF sF = KnFontHelper.CalculateTextSize(g, item.displayText, font);

			// Example: row height 20 and text height 14 put the text 4 pixels below the row top.
			g.DrawString(item.displayText, font, new SolidBrush(item.isSelected ? style.TextSelectForeColor : style.TextForeColor),
				item.rectange.Location.X, startY - offset + (style.DropItemHeight - sF.Height + 2f) / 2);
			//多加2，是起到一个调整画出文字位置的作用
		}

		/// <summary>
		/// Example: 3 rows of 20 pixels with a border give 62, with no border 61; the result never
		/// exceeds MaxHeight, and an empty list gives MinHeight.
		/// </summary>
		public int GetHeight()
		{
			int height = style.MinHeight;
			if (showItems.Count == 0)
			{
				return height;
			}

			height = showItems.Count * style.DropItemHeight + (style.IsDrawBorder ? 2 : 1);
			return height > style.MaxHeight ? style.MaxHeight : height;
		}

		private void SetHeight()
		{
			panel.Height = GetHeight();
		}

		/// <summary>
		/// 用户主动选择下拉项中条目
		/// </summary>
		/// <param name="index"></param>
		private void SetSelectIndex(int index)
		{
			// Negative or unknown keys are ignored; a valid key updates the parent and selectValue
			// but leaves the list open.
			if (index < 0)
				return;

			if (cbItems.Count == 0)
				return;

			if (!cbItems.ContainsKey(index))
				return;

			ComboboxItem item = cbItems[index];

			parentCombox.SetPriceType(item.value);

			selectValue = item.value;
			CheckSelectIndexChange(item.itemIndex);
		}

		private void SetScrollBar()
		{
			// The bar appears only when the rows are taller than the panel. Example: 10 rows of 20
			// in a 100-pixel panel show 5 rows, so Maximum is 5. Either branch scrolls back to the
			// top.
			if (showItems.Count * style.DropItemHeight > panelShow.Height)
			{
				scrollBar.Location = new System.Drawing.Point(panelShow.Width - scrollBar.Width, 0);
				scrollBar.Height = panelShow.Height;
				scrollBar.Minimum = 0;
				scrollBar.Maximum = showItems.Count - panelShow.Height * 1f / style.DropItemHeight;

				scrollBar.SetSlide(panelShow.Height, showItems.Count * style.DropItemHeight);
				scrollBar.SetValue(0);
				offsetY = 0;

				scrollBar.Visible = true;
			}
			else
			{

				scrollBar.Visible = false;
				scrollBar.SetValue(0);
				offsetY = 0;
			}
		}

		private void CheckSelectIndexChange(int index)
		{
			if(selectIndex == index)
				return;

			selectIndex = index;

			if (SelectedIndexChanged == null)
				return;

			SelectedIndexChanged();
		}

		#region event
		/// <summary>
		/// Taking focus here makes panelShow_LostFocus close the list once focus leaves it. Only
		/// rows whose highlight changes are repainted, so moving within one row redraws nothing.
		/// </summary>
		void panelShow_MouseMove(object sender, MouseEventArgs e)
		{
			panelShow.Focus();

			if (showItems.Count == 0)
				return;

			bool isCon = false;
			int index = 0;

			Graphics g = panelShow.CreateGraphics();

			// Maps the cursor into unscrolled content coordinates. Example: row height 20, offsetY
			// 2, cursor Y 15 gives 55, inside row 2 (40 to 60).
			PointF p = new PointF(e.Location.X, e.Location.Y + offsetY * style.DropItemHeight);

			foreach (var kp in showItems)
			{
				isCon = kp.Value.rectange.Contains(p);

				if (isCon == kp.Value.isSelected)
				{
					index++;
					continue;
				}

				kp.Value.isSelected = isCon;
				DrawItem(g, kp.Value, index * style.DropItemHeight);
				index++;
			}
		}

		/// <summary>
		/// Left and right clicks both commit the row under the cursor; clicks below the last row do
		/// nothing.
		/// </summary>
		void panelShow_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left && e.Button != MouseButtons.Right)
			{
				return;
			}

			if (showItems.Count == 0)
				return;

			PointF p = new PointF(e.Location.X, e.Location.Y + offsetY * style.DropItemHeight);

			foreach (var kp in showItems)
			{
				if (!kp.Value.rectange.Contains(p))
				{
					continue;
				}

				parentCombox.Focus();
				parentCombox.SetPriceType(kp.Value.value);
				 
				selectValue = kp.Value.value;
				CheckSelectIndexChange(kp.Value.itemIndex);
				Close();
				return;
			}

		}

		void panelShow_MouseWheel(object sender, MouseEventArgs e)
		{
			SetMouseWheel(e.Delta);
		}

		/// <summary>
		/// Negative delta (wheel toward the user) scrolls down one row; nothing happens while the
		/// scroll bar is hidden.
		/// </summary>
		public void SetMouseWheel(int delta)
		{
			if (!scrollBar.Visible)
				return;

			ScrollEvent(delta < 0 ? true : false);
		}

		/// <summary>
		/// Steps one row within the scroll bar range, keeps the bar in step, then repaints.
		/// </summary>
		private void ScrollEvent(bool scrollDown)
		{
			if (scrollDown)
			{
				if (offsetY >= scrollBar.Maximum)
					return;

				offsetY = Math.Min(offsetY + 1, scrollBar.Maximum);
			}
			else
			{
				if (offsetY <= scrollBar.Minimum)
					return;

				offsetY = Math.Max(offsetY - 1, scrollBar.Minimum);
			}

			scrollBar.SetValue(offsetY);
			DrawItems();
		}

		/// <summary>
		/// Every repaint refilters with the current selector, so highlights are cleared and
		/// scrolling returns to the top.
		/// </summary>
		void panelShow_Paint(object sender, PaintEventArgs e)
		{
			SelectItem();
			SetScrollBar();
			DrawItems();
		}

		/// <summary>
		/// Draws a 1-pixel frame around the whole panel in the style's border colour.
		/// </summary>
		void panel_Paint(object sender, PaintEventArgs e)
		{
			if (!style.IsDrawBorder)
				return;

			ControlPaint.DrawBorder(e.Graphics, panel.ClientRectangle,
				style.BorderColor, 1, ButtonBorderStyle.Solid,
				style.BorderColor, 1, ButtonBorderStyle.Solid,
				style.BorderColor, 1, ButtonBorderStyle.Solid,
				style.BorderColor, 1, ButtonBorderStyle.Solid);
		}
		#endregion

		#region 向控件外发消息
		//向parentCombox发送error消息
		private void SendThrowErrorMessage(string error, params object[] param)
		{
			// The message is built with string.Format, so error must be a valid format string for
			// the given arguments.
			if (OnThrowErrorMessage == null)
				return;

			OnThrowErrorMessage(string.Format(error, param));
		}

		#endregion

		/// <summary>
		/// Focus moving from the bar into panelShow or another child keeps the list open; anywhere
		/// else closes it.
		/// </summary>
		void scrollBar_OnScrollBarLostFocus()
		{
			if (panelShow.ContainsFocus)
				return;

			Close();
		}

		private void panelShow_LostFocus(object sender, EventArgs e)
		{
			if (panelShow.ContainsFocus)
				return;

			Close();
		}

		#region 自动生成

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		/// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
		protected override void Dispose(bool disposing)
		{
			// Frees the designer container, then lets ToolStripDropDown release its own resources.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region 组件设计器生成的代码

		/// <summary> 
		/// 设计器支持所需的方法 - 不要修改
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		#endregion
		#endregion
	}
}
