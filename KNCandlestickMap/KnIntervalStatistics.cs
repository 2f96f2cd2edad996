/*
 * Shows a fixed-size dialog that summarises the candlesticks passed to UpdateText: first and last
 * update time, first open, highest high, lowest low, last close, total volume, percent change and
 * bar count. UpdateText also stores the bar count. DealTimeEvent checks that count before it turns
 * clicks on the start and end time controls into EventStaticsMove calls. SetStyle recolours the
 * controls, and Load makes the value boxes read-only and wires up the click handlers. Closing
 * raises EventEndStatics and clears isShow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorriBex.KnFrameForm;
using DorriVik;
using DorriVik.KnCandlestick;
using System.Drawing;
using System.Windows.Forms;
using DorriVik.BravaTor;
using System.ComponentModel;
using TorriBex.KnUserTimeEdit;
using TorriBex.KnUserTextBox;
using TorriBex.KnButton;

namespace KNCandlestickMap
{
    public class KnIntervalStatistics : KnFrameForm
    {
        #region Label
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label10;
        #endregion

        #region Foreground
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label labCount;
        private KnButton btnClose;
        private KnUserTextBox txtStartPrice;
        private KnUserTextBox txtHeightPrice;
        private KnUserTextBox txtLowPrice;
        private KnUserTextBox txtEndPrice;
        private KnUserTextBox txtVolume;
        private KnUserTextBox txtRose;
        private KnUserTimeShow timeShowStart;
        private KnUserTimeShow timeShowEnd;
        #endregion
        /// <summary>
        /// Set to true in the Load handler, and back to false by the close button and the
        /// FormClosed handler.
        /// </summary>
        public bool isShow = false;
        public delegate void EndStatics();
        /// <summary>
        /// DealTimeEvent invokes this with its value and keepvalue numbers as the two arguments.
        /// </summary>
        public delegate void StaticsMove(int direction,int value);
        public event StaticsMove EventStaticsMove;
        public event EndStatics EventEndStatics;
        /// <summary>
        /// Number of candlesticks in the last UpdateText call; it stays 0 until the first call.
        /// </summary>
        int dataCount = 0;
        KnIntervalStatisticsStyle style = new KnIntervalStatisticsStyle();
        private System.ComponentModel.IContainer components = null;

        public KnIntervalStatistics()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Stores the style and pushes its frame, button, text box and time edit parts to the
        /// matching controls, then sets the fore colour of the labels.
        /// </summary>
        public void SetStyle(KnIntervalStatisticsStyle style)
        {
            this.style = style;
            base.SetFrameStyle(style.KnIntervalStatisticsFrameStyle);
            btnClose.SetButtonStyle(style.KnButtonStyle);
            txtStartPrice.SetTextBoxStyle(style.KnUserTextBoxStyle);
            txtHeightPrice.SetTextBoxStyle(style.KnUserTextBoxStyle);
            txtLowPrice.SetTextBoxStyle(style.KnUserTextBoxStyle);
            txtEndPrice.SetTextBoxStyle(style.KnUserTextBoxStyle);
            txtVolume.SetTextBoxStyle(style.KnUserTextBoxStyle);
            txtRose.SetTextBoxStyle(style.KnUserTextBoxStyle);
            timeShowStart.SetTimeEditStyle(style.KnUserTimeEditStyle);
            timeShowEnd.SetTimeEditStyle(style.KnUserTimeEditStyle);
            // Only direct children of pnlMain are visited, so just the labels placed straight on
            // the panel are recoloured.
            foreach(Control ctrl in pnlMain.Controls)
            {
                if(ctrl is Label)
                {
                    ctrl.ForeColor = style.PnlForeColor;
                }
            }
        }

        #region 初始化
        /// <summary>
        /// The ReadOnly settings here override the false values given in InitializeComponent, and
        /// the click handlers are attached only from this point.
        /// </summary>
        private void KnIntervalStatistics_Load(object sender, EventArgs e)
        {
            isShow = true;
            timeShowStart.StringFormat = "HH:mm:ss";
            timeShowEnd.StringFormat = "HH:mm:ss";
            txtStartPrice.ReadOnly = true;
            txtHeightPrice.ReadOnly = true;
            txtLowPrice.ReadOnly = true;
            txtEndPrice.ReadOnly = true;
            txtVolume.ReadOnly = true;
            txtRose.ReadOnly = true;
            timeShowStart.OnMouseClickEvent += timeShowStart_OnMouseClickEvent;
            timeShowEnd.OnMouseClickEvent += timeShowEnd_OnMouseClickEvent;
            btnClose.OnButtonMouseClick += btnClose_OnButtonMouseClick;
        }
        private void timeShowStart_OnMouseClickEvent(object sender, MouseEventArgs e,bool isClickUp)
        {
            DealTimeEvent("Start", isClickUp);
        }
        private void timeShowEnd_OnMouseClickEvent(object sender, MouseEventArgs e, bool isClickUp)
        {
            DealTimeEvent("End", isClickUp);
        }

        /// <summary>
        /// Closes the form on Escape for key-down and system-key-down messages (0x100 and 0x104);
        /// returning false leaves the key to normal processing.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 256;
            const int WM_SYSKEYDOWN = 260;
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                switch (keyData)
                {
                    case (Keys.Escape):
                        this.Close();
                        break;
                }
            }
            return false;
        }

        #endregion


        #region private
        /// <summary>
        /// 处理时间事件
        /// </summary>
        /// <param name="flag">事件来源（Start、End）</param>
        /// <param name="isClickUp">是否向上点击</param>
        private void DealTimeEvent(string flag, bool isClickUp)
        {
            // Direction is +1 for up and -1 for down; the numbers passed on are 1 and 2 for Start
            // up, 1 and 1 for Start down, 2 and 1 for End up, and 2 and 2 for End down.
            int direction = 0;
            int value = 0;
            int keepvalue = 0;
            if (flag == "Start")
            {
                direction = isClickUp ? 1 : -1;
                value = isClickUp ? 1 : 1;
                keepvalue = isClickUp ? 2 : 1;
            }
            else if (flag == "End")
            {
                direction = isClickUp ? 1 : -1;
                value = isClickUp ? 2 : 2;
                keepvalue = isClickUp ? 1 : 2;
            }
            // Nothing happens without a subscriber. With one, a click is dropped when dataCount
            // plus direction is below 3: with 3 bars, a down click gives 2 and returns, while an
            // up click gives 4 and passes.
            if (EventStaticsMove != null)
            {
                if (dataCount + direction < 3)
                {
                    return;
                }
                EventStaticsMove(value, keepvalue);
            }
        }
        #endregion

        /// <summary>
        /// 更新显示数据
        /// </summary>
        public void UpdateText(List<KNCandlestickData> candlestickData)
        {
            // The list must be non-empty, since First, Last, Max and Min throw on an empty
            // sequence; the first element supplies the start time and open, and the last supplies
            // the end time and close.
            timeShowStart.Value = KnTimeHelper.StampToDateTime(candlestickData.Select(data => data.value.updateTime).First().ToString());
            timeShowEnd.Value = KnTimeHelper.StampToDateTime(candlestickData.Select(data => data.value.updateTime).Last().ToString());
            txtStartPrice.ShowText = candlestickData.Select(data => data.value.open).First().ToString();
            txtHeightPrice.ShowText = candlestickData.Select(data => data.value.high).Max().ToString();  
            txtLowPrice.ShowText = candlestickData.Select(data => data.value.low).Min().ToString();
            txtEndPrice.ShowText = candlestickData.Select(data => data.value.close).Last().ToString();
            txtVolume.ShowText = candlestickData.Select(data => data.value.volume).Sum().ToString();
            // The percent change runs from the first bar's close, not its open, to the last bar's
            // close: closes of 10 and 10.5 give (0.5 / 10) * 100, shown as 5.00%.
            txtRose.ShowText = (((candlestickData.Last().value.close - candlestickData.First().value.close)/candlestickData.First().value.close)*100).ToString("f2") + "%";
            labCount.Text = "共" + candlestickData.Count.ToString() + "个";
            // Kept for the minimum-count check in DealTimeEvent.
            dataCount = candlestickData.Count;
        }

        /// <summary>
        /// Close then also runs the FormClosed handler, which raises EventEndStatics and clears
        /// isShow again.
        /// </summary>
        private void btnClose_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            EventEndStatics();
            isShow = false;
            this.Close();
        }

        private void KnIntervalStatistics_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void KnIntervalStatistics_FormClosed(object sender, FormClosedEventArgs e)
        {
            EventEndStatics();
            isShow = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed 307 by 330 form, adds every control to pnlMain from the base frame
        /// form, and hooks the FormClosing, FormClosed and Load handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.labCount = new System.Windows.Forms.Label();
            this.btnClose = new TorriBex.KnButton.KnButton();
            this.txtStartPrice = new TorriBex.KnUserTextBox.KnUserTextBox();
            this.txtHeightPrice = new TorriBex.KnUserTextBox.KnUserTextBox();
            this.txtLowPrice = new TorriBex.KnUserTextBox.KnUserTextBox();
            this.txtEndPrice = new TorriBex.KnUserTextBox.KnUserTextBox();
            this.txtVolume = new TorriBex.KnUserTextBox.KnUserTextBox();
            this.txtRose = new TorriBex.KnUserTextBox.KnUserTextBox();
            this.timeShowStart = new TorriBex.KnUserTimeEdit.KnUserTimeShow();
            this.timeShowEnd = new TorriBex.KnUserTimeEdit.KnUserTimeShow();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.pnlMain.Controls.Add(this.timeShowEnd);
            this.pnlMain.Controls.Add(this.timeShowStart);
            this.pnlMain.Controls.Add(this.txtRose);
            this.pnlMain.Controls.Add(this.txtVolume);
            this.pnlMain.Controls.Add(this.txtEndPrice);
            this.pnlMain.Controls.Add(this.txtLowPrice);
            this.pnlMain.Controls.Add(this.txtHeightPrice);
            this.pnlMain.Controls.Add(this.txtStartPrice);
            this.pnlMain.Controls.Add(this.btnClose);
            this.pnlMain.Controls.Add(this.label1);
            this.pnlMain.Controls.Add(this.label2);
            this.pnlMain.Controls.Add(this.labCount);
            this.pnlMain.Controls.Add(this.label3);
            this.pnlMain.Controls.Add(this.label8);
            this.pnlMain.Controls.Add(this.label4);
            this.pnlMain.Controls.Add(this.label5);
            this.pnlMain.Controls.Add(this.label6);
            this.pnlMain.Controls.Add(this.label7);
            this.pnlMain.Controls.Add(this.label10);
            this.pnlMain.Size = new System.Drawing.Size(301, 303);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(26, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "起始时间";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(26, 51);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "结束时间";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(36, 81);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 12);
            this.label3.TabIndex = 2;
            this.label3.Text = "起初价";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(36, 111);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 12);
            this.label4.TabIndex = 3;
            this.label4.Text = "最高价";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(36, 141);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(41, 12);
            this.label5.TabIndex = 4;
            this.label5.Text = "最低价";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(36, 171);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(41, 12);
            this.label6.TabIndex = 5;
            this.label6.Text = "期末价";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(36, 201);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(41, 12);
            this.label7.TabIndex = 6;
            this.label7.Text = "成交量";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(24, 231);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(53, 12);
            this.label10.TabIndex = 9;
            this.label10.Text = "区间涨幅";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(235, 118);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(53, 12);
            this.label8.TabIndex = 27;
            this.label8.Text = "分析周期";
            // 
            // labCount
            // 
            this.labCount.AutoSize = true;
            this.labCount.Location = new System.Drawing.Point(235, 143);
            this.labCount.Name = "labCount";
            this.labCount.Size = new System.Drawing.Size(0, 12);
            this.labCount.TabIndex = 28;
            // 
            // btnClose
            // 
            this.btnClose.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnClose.ButtonText = "关闭";
            this.btnClose.Location = new System.Drawing.Point(200, 265);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(73, 25);
            this.btnClose.TabIndex = 29;
            // 
            // txtStartPrice
            // 
            this.txtStartPrice.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.txtStartPrice.Imemode = System.Windows.Forms.ImeMode.NoControl;
            this.txtStartPrice.IsFouse = false;
            this.txtStartPrice.Location = new System.Drawing.Point(83, 75);
            this.txtStartPrice.Name = "txtStartPrice";
            this.txtStartPrice.PassWordChar = '\0';
            this.txtStartPrice.ReadOnly = false;
            this.txtStartPrice.ShowText = "";
            this.txtStartPrice.Size = new System.Drawing.Size(140, 24);
            this.txtStartPrice.TabIndex = 30;
            this.txtStartPrice.WaterText = "";
            this.txtStartPrice.WaterTextShow = false;
            // 
            // txtHeightPrice
            // 
            this.txtHeightPrice.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.txtHeightPrice.Imemode = System.Windows.Forms.ImeMode.NoControl;
            this.txtHeightPrice.IsFouse = false;
            this.txtHeightPrice.Location = new System.Drawing.Point(83, 105);
            this.txtHeightPrice.Name = "txtHeightPrice";
            this.txtHeightPrice.PassWordChar = '\0';
            this.txtHeightPrice.ReadOnly = false;
            this.txtHeightPrice.ShowText = "";
            this.txtHeightPrice.Size = new System.Drawing.Size(140, 24);
            this.txtHeightPrice.TabIndex = 31;
            this.txtHeightPrice.WaterText = "";
            this.txtHeightPrice.WaterTextShow = false;
            // 
            // txtLowPrice
            // 
            this.txtLowPrice.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.txtLowPrice.Imemode = System.Windows.Forms.ImeMode.NoControl;
            this.txtLowPrice.IsFouse = false;
            this.txtLowPrice.Location = new System.Drawing.Point(83, 135);
            this.txtLowPrice.Name = "txtLowPrice";
            this.txtLowPrice.PassWordChar = '\0';
            this.txtLowPrice.ReadOnly = false;
            this.txtLowPrice.ShowText = "";
            this.txtLowPrice.Size = new System.Drawing.Size(140, 24);
            this.txtLowPrice.TabIndex = 32;
            this.txtLowPrice.WaterText = "";
            this.txtLowPrice.WaterTextShow = false;
            // 
            // txtEndPrice
            // 
            this.txtEndPrice.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.txtEndPrice.Imemode = System.Windows.Forms.ImeMode.NoControl;
            this.txtEndPrice.IsFouse = false;
            this.txtEndPrice.Location = new System.Drawing.Point(83, 165);
            this.txtEndPrice.Name = "txtEndPrice";
            this.txtEndPrice.PassWordChar = '\0';
            this.txtEndPrice.ReadOnly = false;
            this.txtEndPrice.ShowText = "";
            this.txtEndPrice.Size = new System.Drawing.Size(140, 24);
            this.txtEndPrice.TabIndex = 33;
            this.txtEndPrice.WaterText = "";
            this.txtEndPrice.WaterTextShow = false;
            // 
            // txtVolume
            // 
            this.txtVolume.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.txtVolume.Imemode = System.Windows.Forms.ImeMode.NoControl;
            this.txtVolume.IsFouse = false;
            this.txtVolume.Location = new System.Drawing.Point(83, 195);
            this.txtVolume.Name = "txtVolume";
            this.txtVolume.PassWordChar = '\0';
            this.txtVolume.ReadOnly = false;
            this.txtVolume.ShowText = "";
            this.txtVolume.Size = new System.Drawing.Size(140, 24);
            this.txtVolume.TabIndex = 34;
            this.txtVolume.WaterText = "";
            this.txtVolume.WaterTextShow = false;
            // 
            // txtRose
            // 
            this.txtRose.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.txtRose.Imemode = System.Windows.Forms.ImeMode.NoControl;
            this.txtRose.IsFouse = false;
            this.txtRose.Location = new System.Drawing.Point(83, 225);
            this.txtRose.Name = "txtRose";
            this.txtRose.PassWordChar = '\0';
            this.txtRose.ReadOnly = false;
            this.txtRose.ShowText = "";
            this.txtRose.Size = new System.Drawing.Size(140, 24);
            this.txtRose.TabIndex = 35;
            this.txtRose.WaterText = "";
            this.txtRose.WaterTextShow = false;
            // 
            // timeShowStart
            // 
            this.timeShowStart.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.timeShowStart.Location = new System.Drawing.Point(83, 15);
            this.timeShowStart.Name = "timeShowStart";
            this.timeShowStart.Size = new System.Drawing.Size(140, 24);
            this.timeShowStart.StringFormat = "HH:mm:ss";
            this.timeShowStart.TabIndex = 36;
            this.timeShowStart.Value = new System.DateTime(2017, 12, 15, 11, 33, 15, 673);
            // 
            // timeShowEnd
            // 
            this.timeShowEnd.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.timeShowEnd.Location = new System.Drawing.Point(83, 45);
            this.timeShowEnd.Name = "timeShowEnd";
            this.timeShowEnd.Size = new System.Drawing.Size(140, 24);
            this.timeShowEnd.StringFormat = "HH:mm:ss";
            this.timeShowEnd.TabIndex = 37;
            this.timeShowEnd.Value = new System.DateTime(2017, 12, 15, 11, 33, 15, 673);
            // 
            // KnIntervalStatistics
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(307, 330);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.IsAllowMaximized = false;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(307, 330);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(307, 330);
            this.Name = "KnIntervalStatistics";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "区间统计";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.KnIntervalStatistics_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.KnIntervalStatistics_FormClosed);
            this.Load += new System.EventHandler(KnIntervalStatistics_Load);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
