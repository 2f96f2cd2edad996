using DorriVik;
using DorriVik.BravaTor;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TorriBex.KNSizer {
    public partial class KnProductSizer {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "KnProductSizer";
            this.Size = new System.Drawing.Size(855, 27);
            this.Load += new System.EventHandler(this.KnProductSizer_Load);
            this.ResumeLayout(false);
        }

        public void SetStyle(KnProductSizerStyle style) {
            this.style = style;
            this.Invalidate();
        }

        public void ClearSizers() {
            lock (productButtons) {
                this.productButtons.Clear();
            }
        }

        public void AppendSizerButton(string name, string exchangeID, string text, int height, ProductSizerType sizerType) {
            lock (productButtons) {
                KnProductButton productButton = new KnProductButton();
                productButton.Name = name;
                productButton.ExchangeID = exchangeID;
                productButton.Text = text;
                SizeF size = KnFontHelper.CalculateTextSize(this.CreateGraphics(), text, style.TextFont);
                Size buttonSize = new Size((int)size.Width + 2 * style.TextMargin, this.Height - 2 * style.BorderWidth);
                Point pointLocation = new Point(0, 0);
                if (productButtons.Count == 0)
                    pointLocation = new Point(style.LeftMargin, style.BorderWidth);
                else
                    pointLocation = new Point(productButtons.Values.Sum(i => i.Rect.Width) + style.LeftMargin, style.BorderWidth);

                productButton.TextPoint = new Point(pointLocation.X + style.TextMargin, (int)(height - size.Height + 4) / 2);
                productButton.Rect = new Rectangle(pointLocation, buttonSize);
                productButton.SizerType = sizerType;
                productButtons.Add(name, productButton);
            }
        }

        public void OnInvidate() {
            this.Invalidate();
            if (productButtons.Count == 0) {
                if (OnHideProductSizer != null) {
                    OnHideProductSizer.Invoke();
                }
            }
        }

        /// <summary>
        /// 改变按钮的选择状态
        /// </summary>
        /// <param name="selected">选择状态</param>
        public void ChangeButtonAllSelected(bool selected) {
            Graphics g = this.CreateGraphics();
            lock (productButtons) {
                foreach (var item in productButtons.Values) {
                    if (item.Selected == selected) {
                        continue;
                    }
                    item.Selected = selected;
                    this.InvokeDrawSizerButton(g, item);
                }
            }
        }
    }
}
