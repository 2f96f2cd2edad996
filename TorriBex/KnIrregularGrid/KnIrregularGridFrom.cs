/*
 * Shows a fixed-size dialog that paints rows inside a panel, each with key, centre and
 * right-aligned value text on alternating backgrounds. LoadingData sets the rows as a whole and
 * AddData appends one row at a time, while colours, fonts and sizes come from the style given to
 * SetFromStyle. Draw does all the painting, both on the panel's Paint event and right after each
 * AddData.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using DorriVik.BravaTor;
using TorriBex.KnFrameForm;
using DorriVik;

namespace TorriBex.KnIrregularGrid
{
    public partial class KnIrregularGridFrom : KnFrameForm.KnFrameForm
    {
        /// <summary>
        /// LoadingData stores the caller's list itself and not a copy, so rows later appended by
        /// AddData also land in the caller's list.
        /// </summary>
        private List<KnRows> rowsList = new List<KnRows>();
        private KnCapitalStyle style = new KnCapitalStyle();
        public KnIrregularGridFrom()
        {
            InitializeComponent();
        }

        public void LoadingData(List<KnRows> rowsList)
        {
            this.rowsList = rowsList;
        }

        public void AddData(KnRows rows)
        {
            // The row is appended on the UI thread, so the redraw on the UI thread includes
            // it.
            if (InvokeRequired)
            {
                Invoke(new Action(() =>
                {
                    rowsList.Add(rows);
                    Draw();
                }));
            }
            else
            {
                rowsList.Add(rows);
                Draw();
            }
        }

        public void SetFromName(string fromName)
        {
            Text = fromName;
        }
        /// <summary>
        /// 设置窗体样式
        /// </summary>
        public void SetFromStyle(KnCapitalStyle style)
        {
            // Only stores the style and does not redraw, so the rows keep their old look until the
            // panel next repaints.
            this.style = style;
            SetFrameStyle(style.fromStyle);
            btnOk.SetButtonStyle(style.KnButtonStyle);
        }

        /// <summary>
        /// Returns without painting while the form or panel has no window handle or the panel has
        /// zero size. That happens when AddData runs before the form is shown.
        /// </summary>
        private void Draw()
        {
            if (!IsHandleCreated)
                return;
            if (!panGrid.IsHandleCreated)
                return;
            if (panGrid.Width == 0 || panGrid.Height == 0)
                return;
            Graphics graphics = panGrid.CreateGraphics();
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            graphics.Clear(style.oddRowsBrush.Color);
            int i = 0;
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Far;
            foreach (var item in rowsList)
            {
                // thisY is taken before i is incremented. The first row therefore lies at y 0 with
                // i equal to 1 and gets the odd brush; with rowHeight 20 the second row lies at y
                // 20, has i equal to 2 and gets the even brush.
                int thisY = i * style.rowHeight;
                i++;
                //底色
                if (i % 2 == 0)
                {
                    //偶
                    graphics.FillRectangle(style.evenRowsBrush, new Rectangle(0, thisY, panGrid.Width, style.rowHeight));
                }
                else
                {
                    //奇
                    graphics.FillRectangle(style.oddRowsBrush, new Rectangle(0, thisY, panGrid.Width, style.rowHeight));
                }
                //文字
                graphics.DrawString(item.key, style.rowsTextFont, style.keyFontBrush, new Point(style.rowsXkeyStart + item.leftMargin, thisY + 3));
                graphics.DrawString(item.centerValue, style.rowsTextFont, style.keyFontBrush, new Point(style.rowsXkeyStart + item.centerMargin, thisY + 3));
                Brush valueBrush = style.valueFontBrush;
                if (item.enableULColor)
                {
                    valueBrush = style.GetULBrush(KnFuncHelp.CompareDouble(Convert.ToDouble(item.value), 0));
                }
                // Far alignment makes the point the right end of the text. With a panel 413 wide
                // and rightMargin 10, the value ends at x 403.
                graphics.DrawString(item.value, style.rowsTextFont, valueBrush, new Point(panGrid.Width - item.rightMargin, thisY + 3), format);
            }
            //边框
            graphics.DrawRectangle(new Pen(style.BorderColor), 0, 0, panGrid.Width - 1, panGrid.Height - 1);
            graphics.Dispose();
        }

        private void panGrid_Paint(object sender, PaintEventArgs e)
        {
            Draw();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
