/*
 * A settings page that lets the user pick a notification mode (none, window or sound) for four
 * events: trades, orders, cancels and conditional orders. IniView receives the shared settings
 * object and a style, applies the colors, and fills the code-to-text map. The Load handler then
 * fills the four dropdowns from that map, shows each saved code, and only afterwards attaches
 * handlers. From then on, each selection change writes its integer code straight back into the
 * settings object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DorriVik.BravaTor;

namespace KNSystemParams
{
    public class KnMessageTips : UserControl
    {
        /// <summary>
        /// Settings object edited in place; assigned by IniView, read by the Load handler and
        /// written by the four selection handlers.
        /// </summary>
        private KnSystemParams systemParams;
        private System.ComponentModel.IContainer components;
        private Panel pnlMessageTips;
        private TorriBex.KnUserLabel.KnUserLabel label25;
        private TorriBex.KnUserLabel.KnUserLabel label45;
        private TorriBex.KnUserLabel.KnUserLabel label46;
        private TorriBex.KnUserLabel.KnUserLabel label1;
        private TorriBex.KnUserDropDown.KnUserDropDown cbTradeTip;
        private TorriBex.KnUserDropDown.KnUserDropDown cbConditionTip;
        private TorriBex.KnUserDropDown.KnUserDropDown cbCancelOrderTip;
        private TorriBex.KnUserDropDown.KnUserDropDown cbOpenOrderTip;

        public KnMessageTips()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Maps the stored option code (0, 1, 2) to its display text; the same keys become the
        /// dropdown values.
        /// </summary>
        private Dictionary<int, string> MessageReferances = new Dictionary<int, string>();
        /// <summary>
        /// Must run before the control loads, because the Load handler reads systemParams and this
        /// map and would find them unset otherwise.
        /// </summary>
        public void IniView(KnSystemParams systemParams, KnSetSystemParamsStyle configStyle)
        {
            this.systemParams = systemParams;
            pnlMessageTips.Dock = DockStyle.Fill;

            BackColor = configStyle.FormBackColor;
            ForeColor = configStyle.PanelForeColor;
            // Only the label children are restyled here; the dropdowns get their look from
            // SetStyle below.
            foreach (var item in pnlMessageTips.Controls)
            {
                if (item is TorriBex.KnUserLabel.KnUserLabel)
                {
                    (item as TorriBex.KnUserLabel.KnUserLabel).BackColor = configStyle.PanelBackColor;
                    (item as TorriBex.KnUserLabel.KnUserLabel).ForeColor = configStyle.PanelForeColor;
                }
            }
            pnlMessageTips.BackColor = configStyle.PanelBackColor;


            cbTradeTip.SetStyle(configStyle.KnUserDropDownStyle);
            cbOpenOrderTip.SetStyle(configStyle.KnUserDropDownStyle);
            cbCancelOrderTip.SetStyle(configStyle.KnUserDropDownStyle);
            cbConditionTip.SetStyle(configStyle.KnUserDropDownStyle);
            IniMessageReferances();
        }

        private void IniMessageReferances()
        {
            // Cleared first so that a second IniView call does not make Add throw on a key that
            // already exists.
            MessageReferances.Clear();
            MessageReferances.Add(0, "不提示");
            MessageReferances.Add(1, "窗口提示");
            MessageReferances.Add(2, "声音提示");
        }

        private void KnMessageTips_Load(object sender, EventArgs e)
        {
            cbTradeTip.DropDownStyle = DropDownStyle.DropDownList;
            cbOpenOrderTip.DropDownStyle = DropDownStyle.DropDownList;
            cbCancelOrderTip.DropDownStyle = DropDownStyle.DropDownList;
            cbConditionTip.DropDownStyle = DropDownStyle.DropDownList;

            // Each entry is added with its text shown and its key as the item value, so Value
            // later yields the int code.
            foreach (var item in MessageReferances)
            {
                cbTradeTip.AddItem(item.Value, item.Key);
                cbOpenOrderTip.AddItem(item.Value, item.Key);
                cbCancelOrderTip.AddItem(item.Value, item.Key);
                cbConditionTip.AddItem(item.Value, item.Key);
            }
            // A saved code missing from the map, such as 5, leaves this dropdown with no selection
            // and the stored value untouched.
            if (MessageReferances.ContainsKey(systemParams.mTradeTip))
            {
                cbTradeTip.Text = MessageReferances[systemParams.mTradeTip];
            }

            if (MessageReferances.ContainsKey(systemParams.mIOrderTip))
            {
                cbOpenOrderTip.Text = MessageReferances[systemParams.mIOrderTip];
            }

            if (MessageReferances.ContainsKey(systemParams.mICancelTip))
            {
                cbCancelOrderTip.Text = MessageReferances[systemParams.mICancelTip];
            }

            if (MessageReferances.ContainsKey(systemParams.mIConditionTip))
            {
                cbConditionTip.Text = MessageReferances[systemParams.mIConditionTip];
            }

            // Handlers are attached only after the saved values are shown, so change events raised
            // while restoring them do not write back into systemParams.
            cbTradeTip.SelectedIndexChanged += cbTradeTip_SelectedValueChanged;
            cbOpenOrderTip.SelectedIndexChanged += cbOpenOrderTip_SelectedValueChanged;
            cbCancelOrderTip.SelectedIndexChanged += cbCancelOrderTip_SelectedValueChanged;
            cbConditionTip.SelectedIndexChanged += cbConditionTip_SelectedValueChanged;
        }

        private void cbTradeTip_SelectedValueChanged(object sender, EventArgs e)
        {
            // Value is the key passed to AddItem; choosing the third entry stores 2 here.
            systemParams.mTradeTip = (int)cbTradeTip.Value;
        }

        private void cbOpenOrderTip_SelectedValueChanged(object sender, EventArgs e)
        {
            systemParams.mIOrderTip = (int)cbOpenOrderTip.Value;
        }

        private void cbCancelOrderTip_SelectedValueChanged(object sender, EventArgs e)
        {
            systemParams.mICancelTip = (int)cbCancelOrderTip.Value;
        }

        private void cbConditionTip_SelectedValueChanged(object sender, EventArgs e)
        {
            systemParams.mIConditionTip = (int)cbConditionTip.Value;
        }

        protected override void Dispose(bool disposing)
        {
            // Only components registered in the designer container are released here; the base
            // call disposes the child controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout of four label and dropdown pairs inside one panel, and wires the
        /// Load handler last.
        /// </summary>
        private void InitializeComponent()
        {
            pnlMessageTips = new Panel();
            cbConditionTip = new TorriBex.KnUserDropDown.KnUserDropDown();
            cbCancelOrderTip = new TorriBex.KnUserDropDown.KnUserDropDown();
            cbOpenOrderTip = new TorriBex.KnUserDropDown.KnUserDropDown();
            cbTradeTip = new TorriBex.KnUserDropDown.KnUserDropDown();
            label1 = new TorriBex.KnUserLabel.KnUserLabel();
            label25 = new TorriBex.KnUserLabel.KnUserLabel();
            label45 = new TorriBex.KnUserLabel.KnUserLabel();
            label46 = new TorriBex.KnUserLabel.KnUserLabel();
            pnlMessageTips.SuspendLayout();
            SuspendLayout();

            pnlMessageTips.Controls.Add(cbConditionTip);
            pnlMessageTips.Controls.Add(cbCancelOrderTip);
            pnlMessageTips.Controls.Add(cbOpenOrderTip);
            pnlMessageTips.Controls.Add(cbTradeTip);
            pnlMessageTips.Controls.Add(label1);
            pnlMessageTips.Controls.Add(label25);
            pnlMessageTips.Controls.Add(label45);
            pnlMessageTips.Controls.Add(label46);
            pnlMessageTips.Location = new Point(20, 3);
            pnlMessageTips.Name = "pnlMessageTips";
            pnlMessageTips.Size = new Size(563, 425);
            pnlMessageTips.TabIndex = 213;

            cbConditionTip.BackColor = SystemColors.Control;
            cbConditionTip.DataSource = null;
            cbConditionTip.DisplayMember = "";
            cbConditionTip.DropDownStyle = DropDownStyle.DropDownList;
            cbConditionTip.Imemode = ImeMode.Disable;
            cbConditionTip.IsFouse = false;
            cbConditionTip.Location = new Point(139, 196);
            cbConditionTip.Name = "cbConditionTip";
            cbConditionTip.SelectIndex = -1;
            cbConditionTip.ShowText = "";
            cbConditionTip.Size = new Size(106, 25);
            cbConditionTip.TabIndex = 119;
            cbConditionTip.Value = null;
            cbConditionTip.ValueMember = "";

            cbCancelOrderTip.BackColor = SystemColors.Control;
            cbCancelOrderTip.DataSource = null;
            cbCancelOrderTip.DisplayMember = "";
            cbCancelOrderTip.DropDownStyle = DropDownStyle.DropDownList;
            cbCancelOrderTip.Imemode = ImeMode.Disable;
            cbCancelOrderTip.IsFouse = false;
            cbCancelOrderTip.Location = new Point(139, 138);
            cbCancelOrderTip.Name = "cbCancelOrderTip";
            cbCancelOrderTip.SelectIndex = -1;
            cbCancelOrderTip.ShowText = "";
            cbCancelOrderTip.Size = new Size(106, 25);
            cbCancelOrderTip.TabIndex = 118;
            cbCancelOrderTip.Value = null;
            cbCancelOrderTip.ValueMember = "";

            cbOpenOrderTip.BackColor = SystemColors.Control;
            cbOpenOrderTip.DataSource = null;
            cbOpenOrderTip.DisplayMember = "";
            cbOpenOrderTip.DropDownStyle = DropDownStyle.DropDownList;
            cbOpenOrderTip.Imemode = ImeMode.Disable;
            cbOpenOrderTip.IsFouse = false;
            cbOpenOrderTip.Location = new Point(139, 82);
            cbOpenOrderTip.Name = "cbOpenOrderTip";
            cbOpenOrderTip.SelectIndex = -1;
            cbOpenOrderTip.ShowText = "";
            cbOpenOrderTip.Size = new Size(106, 25);
            cbOpenOrderTip.TabIndex = 117;
            cbOpenOrderTip.Value = null;
            cbOpenOrderTip.ValueMember = "";

            cbTradeTip.BackColor = SystemColors.Control;
            cbTradeTip.DataSource = null;
            cbTradeTip.DisplayMember = "";
            cbTradeTip.DropDownStyle = DropDownStyle.DropDownList;
            cbTradeTip.Imemode = ImeMode.Disable;
            cbTradeTip.IsFouse = false;
            cbTradeTip.Location = new Point(139, 27);
            cbTradeTip.Name = "cbTradeTip";
            cbTradeTip.SelectIndex = -1;
            cbTradeTip.ShowText = "";
            cbTradeTip.Size = new Size(106, 25);
            cbTradeTip.TabIndex = 116;
            cbTradeTip.Value = null;
            cbTradeTip.ValueMember = "";

            label1.AutoSize = true;
            label1.DrawBorder = false;
            label1.DrawBorderColor = Color.FromArgb(63, 158, 14);
            label1.DrawUnderLine = false;
            label1.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            label1.IsLinkLabel = false;
            label1.IsRoundRegion = false;
            label1.LinkColor = Color.Red;
            label1.Location = new Point(39, 199);
            label1.Name = "label1";
            label1.RoundRadius = 2;
            label1.ShowText = "条件单提示";
            label1.Size = new Size(72, 20);
            label1.TabIndex = 89;
            label1.TextCenter = false;

            label25.AutoSize = true;
            label25.DrawBorder = false;
            label25.DrawBorderColor = Color.FromArgb(63, 158, 14);
            label25.DrawUnderLine = false;
            label25.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            label25.IsLinkLabel = false;
            label25.IsRoundRegion = false;
            label25.LinkColor = Color.Red;
            label25.Location = new Point(51, 142);
            label25.Name = "label25";
            label25.RoundRadius = 2;
            label25.ShowText = "撤单提示";
            label25.Size = new Size(58, 20);
            label25.TabIndex = 87;
            label25.TextCenter = false;

            label45.AutoSize = true;
            label45.DrawBorder = false;
            label45.DrawBorderColor = Color.FromArgb(63, 158, 14);
            label45.DrawUnderLine = false;
            label45.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            label45.IsLinkLabel = false;
            label45.IsRoundRegion = false;
            label45.LinkColor = Color.Red;
            label45.Location = new Point(51, 85);
            label45.Name = "label45";
            label45.RoundRadius = 2;
            label45.ShowText = "下单提示";
            label45.Size = new Size(58, 20);
            label45.TabIndex = 85;
            label45.TextCenter = false;

            label46.AutoSize = true;
            label46.DrawBorder = false;
            label46.DrawBorderColor = Color.FromArgb(63, 158, 14);
            label46.DrawUnderLine = false;
            label46.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            label46.IsLinkLabel = false;
            label46.IsRoundRegion = false;
            label46.LinkColor = Color.Red;
            label46.Location = new Point(51, 31);
            label46.Name = "label46";
            label46.RoundRadius = 2;
            label46.ShowText = "成交提示";
            label46.Size = new Size(58, 20);
            label46.TabIndex = 83;
            label46.TextCenter = false;

            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(pnlMessageTips);
            Name = "KnMessageTips";
            Size = new Size(678, 478);
            Load += KnMessageTips_Load;
            pnlMessageTips.ResumeLayout(false);
            pnlMessageTips.PerformLayout();
            ResumeLayout(false);
        }
    }
}
