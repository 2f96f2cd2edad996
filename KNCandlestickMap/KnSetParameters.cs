/*
 * Dialog that edits the numeric parameters of one indicator config and hands the result back to
 * its owner. SetParameter must run before the form loads, because the Load handler reads
 * indicatorParm at once; SetStyle should also run first, since ShowData colours the labels from
 * the current style. On load, ShowData builds one label and one text box per parameter name, and
 * the window height is set from how many boxes were made. OK runs CheckTextValues, which writes
 * valid values into indicatorParm, then raises EventSaveConfig and closes. Defaults takes the
 * factory's default values, removes the built controls and builds them again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DorriVik.KnCandlestick;
using DorriVik.BravaTor;
using TorriBex.KnButton;
using TorriBex.KnFrameForm;
using TorriBex.KnRichText;
using TorriBex.KnUserTextBox;
using DorriVik;
using TorriBex.KnMessageBox;

namespace KNCandlestickMap
{
    public partial class KnSetParameters : KnFrameForm
    {
        /// <summary>
        /// Declared for owners to subscribe to; this form never raises EventModifypPrameters.
        /// </summary>
        public delegate void ModifypPrameters(LayerMapType layerMap, IndicatorEnum indicator);
        public delegate void SaveConfig(KnIndicatorConfig indicator);

        //保存按钮回传
        public event SaveConfig EventSaveConfig;

        //指标参数修改成功回传
        public event ModifypPrameters EventModifypPrameters;

        /// <summary>
        /// Replaced by SetStyle; until then ShowData uses a fresh default style for label colours
        /// and text box styles.
        /// </summary>
        private KnSetParameterStyle style = new KnSetParameterStyle();

        /// <summary>
        /// Holds the object returned by indicator.Copy() in SetParameter; every edit and every
        /// Defaults reset goes into this object, never into the argument.
        /// </summary>
        private KnIndicatorConfig indicatorParm = null;
        //参数标签列表
        private List<Label> labList = new List<Label>();
        //参数数值列表
        private List<KnUserTextBox> textList = new List<KnUserTextBox>();

        /// <summary>
        /// Used only by the Defaults button to look up default parameter values, so SetParameter
        /// must have set it before that button is clicked.
        /// </summary>
        KnCandlestickFactory factor = null;

        public KnSetParameters()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Escape closes the form on both key-down and system-key-down messages.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (msg.Msg == 0x100 || msg.Msg == 0x0104) //WM_KEYDOWN||WM_SYSKEYDOWN   
            {
                switch (keyData)
                {
                    case Keys.Escape: //如果是Esc键，执行相关操作   
                        {
                            this.Close();
                            break;
                        }
                }
            }
            // Returns false even for Escape, so the key still goes on to the base form's normal
            // key handling.
            return false;
        }

        public void SetStyle(KnSetParameterStyle style)
        {
            this.style = style;
            this.SetFrameStyle(style.KnSetParameterFramaStyle);
            btnOk.SetButtonStyle(style.KnButtonStyle);
            btnCancle.SetButtonStyle(style.KnButtonStyle);
            btnDefault.SetButtonStyle(style.KnButtonStyle);
            pnlMain.BackColor = style.PnlBackColor;
            pnlMain.ForeColor = style.PnlForeColor;
            richTextShow.SetStyle(style.KnRichTextStyle);
        }

        /// <summary>
        /// 设置整体参数
        /// </summary>
        /// <param name="candlestickFactor"></param>
        /// <param name="indicator"></param>
        public void SetParameter(KnCandlestickFactory candlestickFactor,
            KnIndicatorConfig indicator)
        {
            this.factor = candlestickFactor;

            // The form keeps the copy; the caller's config changes only if it takes the object
            // passed to EventSaveConfig.
            this.indicatorParm = indicator.Copy();
        }

        private void KnSetParameters_Load(object sender, EventArgs e)
        {
            richTextShow.spaceWidth = 6f;
            richTextShow.distance = 4.5f;
            this.Text = KnFuncHelp.StringToIndicator(this.indicatorParm.indicatorType.ToString());

            // Fills textList, and the size branches below depend on that count.
            ShowData(this.indicatorParm);

            //动态改变窗体大小
            if (textList.Count <= 2)
            {        
                // Height follows the parameter count: 0–2 boxes give 256, 3–4 give 289, 5–6 give
                // 331, and more than 6 keep the designer's fixed 330x328. Max, min and Size are
                // all set so the window cannot be resized.
                this.MaximumSize = new System.Drawing.Size(this.Width, 256);
                this.MinimumSize = new System.Drawing.Size(this.Width, 256);
                this.Size = new System.Drawing.Size(this.Width, 256);
            }
            else if (textList.Count > 2 && textList.Count <= 4)
            {
                this.MaximumSize = new System.Drawing.Size(this.Width, 289);
                this.MinimumSize = new System.Drawing.Size(this.Width, 289);
                this.Size = new System.Drawing.Size(this.Width, 289);
            }
            else if (textList.Count > 4 && textList.Count <= 6)
            {
                this.MaximumSize = new System.Drawing.Size(this.Width, 331);
                this.MinimumSize = new System.Drawing.Size(this.Width, 331);
                this.Size = new System.Drawing.Size(this.Width, 331);
            }

            // Handlers are attached in Load, not in the constructor, so they are added once each
            // time the form loads.
            this.btnDefault.OnButtonMouseClick += new KnButton.ButtonMouseClick(btnDefault_OnButtonMouseClick);
            this.btnCancle.OnButtonMouseClick += new KnButton.ButtonMouseClick(btnCancle_OnButtonMouseClick);
            this.btnOk.OnButtonMouseClick += new KnButton.ButtonMouseClick(btnOk_OnButtonMouseClick);
        }

        void btnOk_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            // Stops at the first invalid box; boxes checked before it have already written their
            // values into indicatorParm.
            if (!CheckTextValues()) return;

            if (EventSaveConfig != null)
            {
                EventSaveConfig(this.indicatorParm);
            }

            this.Close();
        }

        void btnCancle_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            this.Close();
        }

        void btnDefault_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            //恢复参数成默认
            KnIndicatorConfig tempIndicator = factor.GetDefaultParam(this.indicatorParm.indicatorType).Copy();
            // Only the values are replaced; parmsName, minValue, maxValue and prompt stay as they
            // were.
            this.indicatorParm.indicatorParms = tempIndicator.indicatorParms;

            //清空所有
            foreach (Label lab in labList)
            {
                // Both lists are cleared after the controls are removed so that ShowData can
                // rebuild them without duplicates.
                this.pnlMain.Controls.Remove(lab);            
            }

            foreach (KnUserTextBox textBox in this.textList)
            {
                this.pnlMain.Controls.Remove(textBox);
            }

            labList.Clear();
            textList.Clear();

            //显示主数据
            ShowData(this.indicatorParm);
        }

        private void ShowData(KnIndicatorConfig tempIndicator)
        {
            // Labels and boxes are laid out two per row. With the 100x24 box set below, parameter
            // 0 puts its label at (10,20) and its box at (52,15). Parameter 1 puts its label at
            // (155,20) and its box at (197,15). Parameter 2 starts a new row with its label at
            // (10,59).
            Point labPoint = new Point(10, 20);
            int row = 0;
            for (int i = 0; i < this.indicatorParm.parmsName.Count; i++)
            {
                Label lab = new Label();
                lab.ForeColor = style.PnlForeColor;
                lab.Text = this.indicatorParm.parmsName[i] + ":";
                lab.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
                lab.Location = labPoint;
                lab.AutoSize = true;
                this.pnlMain.Controls.Add(lab);
                labList.Add(lab);

                // The box sits 42 px right of its label and 5 px higher.
                labPoint = new Point(labPoint.X + 42, lab.Location.Y - 5);
                KnUserTextBox parmText = new KnUserTextBox();
                parmText.SetTextBoxStyle(style.KnUserTextBoxStyle);
                // A parameter with no minValue entry gets the range 1 to 4. The Tag stores
                // "index:min:max", which CheckTextValues splits apart again.
                if (i > tempIndicator.minValue.Count - 1)
                {
                    parmText.Tag = i.ToString() + ":" + 1.ToString() + ":" + 4.ToString();
                }
                else
                {
                    parmText.Tag = i.ToString() + ":" + tempIndicator.minValue[i].ToString()
                        + ":" + tempIndicator.maxValue[i].ToString();//存储参数最大值和最小值
                }

                parmText.Name = this.indicatorParm.parmsName[i] + i.ToString();
                parmText.Location = labPoint;
                // Shows the value at the same index as the name, so indicatorParms must have at
                // least as many entries as parmsName.
                parmText.ShowText = this.indicatorParm.indicatorParms[i].ToString();
                parmText.AutoSize = false;
                parmText.Size = new Size(100, 24);

                parmText.OnTextKeyPress += new KnUserTextBox.TextKeyPress(parmText_OnTextKeyPress);
                this.pnlMain.Controls.Add(parmText);
                textList.Add(parmText);
                row++;
                // After every second pair, X goes back to 10 and Y drops by the box height plus
                // 20; otherwise the next label starts 3 px right of this box at the label's own Y.
                if (row % 2 == 0)
                {
                    labPoint = new Point(10, labPoint.Y + parmText.Height + 20);
                }
                else
                {
                    labPoint = new Point(labPoint.X + parmText.Width + 3, lab.Location.Y);
                }
            }

            // tempIndicator supplies the ranges and the prompt. Both callers pass indicatorParm
            // itself.
            this.richTextShow.ShowText = tempIndicator.prompt;
        }

        /// <summary>
        /// 输入框的检测事件，只能输入Asc码为数值和退格的字符
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void parmText_OnTextKeyPress(object sender, KeyPressEventArgs e)
        {
            KnUserTextBox parmText = (KnUserTextBox)sender;

            // Only digits and backspace (char 8) get through, so a minus sign or decimal point
            // cannot be typed.
            if (e.KeyChar != ((char)8) && !char.IsDigit(e.KeyChar))
            {

                e.Handled = true;
            }
        }

        /// <summary>
        /// 参数值最大值及最小值判定
        /// </summary>
        private bool CheckTextValues()
        {
            // Boxes are checked in creation order, which matches the parameter index stored in
            // each Tag.
            foreach (KnUserTextBox textBox in this.textList)
            {
                int paramIndex = Convert.ToInt32(textBox.Tag.ToString().Split(':')[0]);
                int minValue = Convert.ToInt32(textBox.Tag.ToString().Split(':')[1]);
                int maxValue = Convert.ToInt32(textBox.Tag.ToString().Split(':')[2]);

                int value = 0;
                // The value must parse as an int and lie in [min, max], both ends inclusive. For
                // example, with Tag "0:2:250", 12 is stored and 300 is rejected.
                if (int.TryParse(textBox.ShowText, out value) && value >= minValue && value <= maxValue)
                {
                    this.indicatorParm.indicatorParms[paramIndex] = value;
                }
                else
                {
                    // The invalid box is reset to its minimum before the message appears, and
                    // false keeps the form open.
                    textBox.ShowText = minValue.ToString();
                    KnMessageShow.ShowDialog(string.Format(textBox.Name + "项请输入{0}到{1}的有效值！", minValue, maxValue), "提示");

                    return false;
                }
            }

            return true;
        }
    }
}
