/*
 * Implements a two-state toggle control that draws one of four skin images, chosen by whether it
 * is checked and whether the mouse is over it. A click flips Checked and raises CheckedChanged,
 * while hover and leave events set a flag. Each of these changes invalidates the control so
 * OnPaint runs again. OnPaint loads any images it does not yet have from
 * ElteRio.KnDataCenter.ImageMap, using the current SkinFlag, then centres the chosen image.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace KNMultiWindow
{
    public class KnLinkButton : UserControl
    {
        /// <summary>
        /// Backing field for Checked; it starts false, so the unlinked images are shown first.
        /// </summary>
        private Boolean _checked;
        /// <summary>
        /// True between a hover event and the next mouse leave; it selects the "_m" hover variant
        /// of each image.
        /// </summary>
        private Boolean isMouseHover;
        /// <summary>
        /// The four image fields are filled lazily in OnPaint and then kept.
        /// </summary>
        private Image imgLink;
        private Image imgUnlink;
        private Image imgLinkHover;
        private Image imgUnlinkHover;
        public KnLinkButton()
        {
            InitializeComponent();
            this._checked = false;
        }

        public Boolean Checked
        {
            set
            {
                // Setting Checked in code repaints, even when the value is unchanged, but does not
                // raise CheckedChanged; only OnClick raises it.
                this._checked = value;
                this.Invalidate();
            }
            get
            {
                return this._checked;
            }
        }

        /// <summary>
        /// 是否选定条框的事件
        /// </summary>
        public event EventHandler CheckedChanged;

        protected override void OnClick(EventArgs e)
        {
            // The state is flipped before the event fires, so handlers already see the new value
            // (false becomes true on the first click).
            this.Checked = !this.Checked;
            if (this.CheckedChanged != null)
            {
                this.CheckedChanged(this, EventArgs.Empty);
            }
            this.Invalidate();
            base.OnClick(e);
        }

        /// <summary>
        /// 移入触发
        /// </summary>
        protected override void OnMouseHover(EventArgs e)
        {
            this.isMouseHover = true;
            this.Invalidate();
            base.OnMouseHover(e);
        }
        /// <summary>
        /// 移出触发
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            this.isMouseHover = false;
            this.Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // In the designer the method returns before drawing anything, including base painting.
            if (this.DesignMode == true)
            {
                //设计模式不执行
                return;
            }
            if (this.imgLink == null)
            {
                // The lookup key is the base name followed by SkinFlag; a lookup is attempted only
                // while the field is still null, so a found image stays cached.
                if (ElteRio.KnDataCenter.ImageMap.ContainsKey("link" + ElteRio.KnDataCenter.IndividualConfig.SkinFlag))
                {
                    this.imgLink = ElteRio.KnDataCenter.ImageMap["link" + ElteRio.KnDataCenter.IndividualConfig.SkinFlag];
                }
            }
            if (this.imgLinkHover == null)
            {
                if (ElteRio.KnDataCenter.ImageMap.ContainsKey("link_m" + ElteRio.KnDataCenter.IndividualConfig.SkinFlag))
                {
                    this.imgLinkHover = ElteRio.KnDataCenter.ImageMap["link_m" + ElteRio.KnDataCenter.IndividualConfig.SkinFlag];
                }
            }
            if (this.imgUnlink == null)
            {
                if (ElteRio.KnDataCenter.ImageMap.ContainsKey("nolink" + ElteRio.KnDataCenter.IndividualConfig.SkinFlag))
                {
                    this.imgUnlink = ElteRio.KnDataCenter.ImageMap["nolink" + ElteRio.KnDataCenter.IndividualConfig.SkinFlag];
                }
            }
            if (this.imgUnlinkHover == null)
            {
                if (ElteRio.KnDataCenter.ImageMap.ContainsKey("nolink_m" + ElteRio.KnDataCenter.IndividualConfig.SkinFlag))
                {
                    this.imgUnlinkHover = ElteRio.KnDataCenter.ImageMap["nolink_m" + ElteRio.KnDataCenter.IndividualConfig.SkinFlag];
                }
            }
            // Mapping: checked uses link or link_m, unchecked uses nolink or nolink_m, with the
            // "_m" image used while hovering.
            Image img = null;
            if (this.Checked)
            {
                if (this.isMouseHover)
                {
                    img = this.imgLinkHover;
                }
                else
                {
                    img = this.imgLink;
                }
            }
            else
            {
                if (this.isMouseHover)
                {
                    img = this.imgUnlinkHover;
                }
                else
                {
                    img = this.imgUnlink;
                }
            }
            // Integer centring: with a Width of 40 and an image 16 wide, x is 20 - 8 = 12.
            Int32 x = this.Width / 2 - img.Width / 2;
            Int32 y = this.Height / 2 - img.Height / 2;
            e.Graphics.DrawImage(img, x, y);

            // Base painting runs after the image is drawn, so Paint event handlers draw on top of
            // it.
            base.OnPaint(e);
        }

        #region Clean-up

        protected override void Dispose(Boolean disposing)
        {
            // Components are released only on explicit disposal, not during finalisation.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // KnLinkButton
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "KnLinkButton";
            this.ResumeLayout(false);

        }

        #endregion

        private IContainer components = null;
    }
}
