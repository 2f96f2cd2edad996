/*
 * A dialog for picking a custom candlestick period, as a whole number plus a unit, and sending it
 * to the chart adapter. It also keeps up to ten saved periods in a binary file and shows them as
 * buttons. LoadingData is the hub: it re-reads the file into customParam and rebuilds the favorite
 * buttons in a five-wide window that starts at startBtn. The arrow labels, the collect button and
 * the manage button all change startBtn or the file, then call LoadingData again. Applying a
 * period, from the OK button or a favorite, goes one of two ways. If InputManager says the owner
 * handles messages, it goes to the owner's active adapter. Otherwise it is broadcast through
 * KnAdapters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Xml.Linq;

using TorriBex.KnFrameForm;
using TorriBex.KnButton;
using TorriBex.KnUserDropDown;
using TorriBex.KnUserTextBox;
using TorriBex.KnMessageBox;
using DorriVik;
using DorriVik.BravaTor;
using DorriVik.KnCandlestick;
using ElteRio;
using ElteRio.UI;
using IxveZa;
using KNMultiWindow;

namespace KNCandlestickMap
{
    public partial class KnCustomCycle : KnFrameForm
    {
        /// <summary>
        /// Null until LoadingData first runs. The collect and manage handlers read it, and they are
        /// attached in Load only after LoadingData.
        /// </summary>
        private KnCustomPeriod customParam;
        /// <summary>
        /// Starts as a default instance so LoadingData can style the favorite buttons even if
        /// SetStyle is never called.
        /// </summary>
        private KnCustomCycleStyle style = new KnCustomCycleStyle();
        /// <summary>
        /// The favorite buttons currently on pnlMain, so the next LoadingData can remove them
        /// before building new ones.
        /// </summary>
        private List<KnButton> buttons = new List<KnButton>();
        /// <summary>
        /// Index of the first favorite in the visible window of five. For example, with 8 favorites
        /// and startBtn 3, favorites 3 to 7 are shown.
        /// </summary>
        private int startBtn = 0;
        /// <summary>
        /// Units offered in the dropdown, in dropdown order. The constructor replaces this list
        /// with the caller's list.
        /// </summary>
        private List<KNPeriodUnit> unitList = new List<KNPeriodUnit>();

        public KnCustomCycle(List<KNPeriodUnit> unit)
        {
            InitializeComponent();

            unitList = unit;
        }

        /// <summary>
        /// 设置风格
        /// </summary>
        /// <param name="style"></param>
        public void SetStyle(KnCustomCycleStyle style)
        {
            // The style is stored before LoadingData runs, because LoadingData applies
            // style.KnButtonStyle to each favorite button it rebuilds.
            this.style = style;
            SetFrameStyle(style.KnCustomCycleFrameStyle);

            btnOK.SetButtonStyle(style.KnButtonStyle);
            btnAdmin.SetButtonStyle(style.KnButtonStyle);
            btnCollection.SetButtonStyle(style.KnButtonStyle);
            txtPeriod.SetTextBoxStyle(style.KnUserTextBoxStyle);
            comUnit.SetStyle(style.KnUserDropDownStyle);
            LoadingData();
        }

        /// <summary>
        /// 自定义周期Load
        /// </summary>
        private void KnCustomCycle_Load(object sender, EventArgs e)
        {
            // Image keys join a base name with the current skin flag. If a skin has no such image,
            // the arrow label keeps no image.
            if (KnDataCenter.ImageMap.ContainsKey("goleft" + KnDataCenter.IndividualConfig.SkinFlag.ToString()))
            {
                lbleft.Image = KnDataCenter.ImageMap["goleft" + KnDataCenter.IndividualConfig.SkinFlag.ToString()];
            }

            if (KnDataCenter.ImageMap.ContainsKey("goright" + KnDataCenter.IndividualConfig.SkinFlag.ToString()))
            {
                lbright.Image = KnDataCenter.ImageMap["goright" + KnDataCenter.IndividualConfig.SkinFlag.ToString()];
            }
            // Dropdown items are the localized texts from EnumToString. Later code reads ShowText
            // back through StringToEnum, so the two methods must stay inverse to each other.
            comUnit.DropDownStyle = DropDownStyle.DropDownList;
            foreach (KNPeriodUnit unit in unitList)
            {
                comUnit.AddItem(EnumToString(unit));
            }
            comUnit.SelectIndex = 0;
            LoadingData();
            // Handlers are attached only after the first LoadingData, so customParam is already
            // set when any button can fire.
            btnOK.OnButtonMouseClick += new KnButton.ButtonMouseClick(btnOK_OnButtonMouseClick);
            btnAdmin.OnButtonMouseClick += new KnButton.ButtonMouseClick(btnAdmin_OnButtonMouseClick);
            btnCollection.OnButtonMouseClick += new KnButton.ButtonMouseClick(btnCollection_OnButtonMouseClick);
            txtPeriod.OnTextValueChanged += new KnUserTextBox.TextValueChanged(txtPeriod_OnTextValueChanged);
            txtPeriod.OnTextKeyPress += new KnUserTextBox.TextKeyPress(txtPeriod_OnTextKeyPress);
            txtPeriod.ShowText = "1";
        }

        void txtPeriod_OnTextKeyPress(object sender, KeyPressEventArgs e)
        {
            // Only backspace (char 8) and digits get through. Every other key is marked handled
            // and never reaches the text.
            if ((e.KeyChar != 8) && (!Char.IsDigit(e.KeyChar)))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// 应用事件
        /// </summary>
        private void btnOK_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            // Owner-routed path. A non-chart active adapter first has its window switched to the
            // chart window type. That type is the first whose leading custom attribute is a
            // KNWindowDescriptionAttribute with AdapterType ADAPTERCHART. The payload is the unit
            // as an int, then the period.
            if (InputManager.GetIsHandleMessage(this.Owner))
            {
                var candle = InputManager.GetActiveAdapter(this.Owner);
                if (candle != null)
                {
                    if (candle.GetAdapterType() != KnAdapter.ADAPTERCHART)
                    {
                        var windowControl = KNWindowManager.GetWindowControl(candle);
                        KNWindowManager.ChangeContentType(
                            windowControl,
                            KNWindowManager.GetWindowTypes().
                                FirstOrDefault(
                                    _ => (_.Item1.GetCustomAttributes(false).
                                        FirstOrDefault() as
                                        KNWindowDescriptionAttribute).AdapterType == KnAdapter.ADAPTERCHART).Item1);
                        // The window's content was just replaced, so the active adapter is fetched
                        // again to reach the new chart adapter.
                        candle = InputManager.GetActiveAdapter(this.Owner);
                    }
                    // Convert.ToInt32 needs digits in txtPeriod. The key filter and
                    // txtPeriod_OnTextValueChanged keep it that way.
                    candle.SendMessage(KnOperMessage.CUTPERIODUNIT, new object[] { (int)StringToEnum(comUnit.ShowText), Convert.ToInt32(txtPeriod.ShowText) });
                }
            }
            else
            {
                // Global path: the instrument is switched before the period is sent. After that,
                // the tools bar marks the "Custom" item as selected.
                SwitchInstrument();
                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CUTPERIODUNIT, new object[] { (int)StringToEnum(comUnit.ShowText), Convert.ToInt32(txtPeriod.ShowText) });
                KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, new object[] { "Custom", true });
            }
        }

        /// <summary>
        /// 收藏
        /// </summary>
        private void btnCollection_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            // Saved periods are capped at ten. Past the cap, a message box is shown and nothing is
            // stored.
            if (customParam.button.Count >= 10)
            {
                KnMessageShow.ShowDialog("最多只能收藏10个！", "提示");
                return;
            }
            KnCustomButton temp = new KnCustomButton();
            // The label is the parsed number followed by the unit text. Typing "05" with minutes
            // gives "5" plus the minute text, so "05" and "5" count as the same favorite.
            temp.BtnText = Convert.ToInt32(txtPeriod.ShowText).ToString() + comUnit.ShowText;
            temp.peroid = Convert.ToInt32(txtPeriod.ShowText);
            temp.unit = StringToEnum(comUnit.ShowText);

            // A period whose label already exists is silently ignored, so no duplicate is written
            // to the file.
            if (customParam.button.Select(_ => _.BtnText).Contains(temp.BtnText))
            {
                return;
            }
            customParam.button.Add(temp);
            // The file is written before LoadingData, because LoadingData reloads customParam from
            // that file.
            KnDealBinaryFile.SaveBinaryFile<KnCustomPeriod>(customParam, Properties.Resources.CustomCycle);
            // Scrolls so the new favorite is the last one visible. For example, 7 favorites give
            // startBtn 2, which shows favorites 2 to 6.
            if (customParam.button.Count > 5)
            {
                startBtn = customParam.button.Count - 5;
            }
            LoadingData();
        }

        /// <summary>
        /// 管理
        /// </summary>
        private void btnAdmin_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            // The manage dialog gets the same customParam instance.
            KnManageCycle admin = new KnManageCycle(customParam);
            admin.SetStyle(style.KnManageCycleStyle);
            admin.ShowDialog();
            DialogResult result = admin.DialogResult;
            // Only on OK does the list reset to the first favorite. LoadingData then re-reads the
            // file, so the buttons match what is stored. On any other result nothing is rebuilt.
            if (result == DialogResult.OK)
            {
                startBtn = 0;
                LoadingData();
            }
        }

        /// <summary>
        /// 处理键盘消息
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Windows message codes for key down and system key down. Escape closes the dialog on
            // either one.
            const int wmKeydown = 0x0100;
            const int wmSyskeydown = 0x0104;
            if ((msg.Msg == wmKeydown) || (msg.Msg == wmSyskeydown))
            {
                switch (keyData)
                {
                    //关闭窗口
                    case Keys.Escape:
                        Close();
                        break;
                }
            }
            // Always returns false, so every key, Escape included, still goes on to normal
            // processing.
            return false;
        }

        /// <summary>
        ///文本框人工改变事件
        /// </summary>
        private void txtPeriod_OnTextValueChanged(object sender, EventArgs e)
        {
            // Validates the typed period against a range chosen by the selected unit. A bad or
            // out-of-range entry resets the text to the minimum and shows the allowed range.
            int temp = 0;
            int min = 0;
            int max = 0;
            KNPeriodUnit unit = StringToEnum(comUnit.ShowText);
            // Allowed ranges are minutes 1 to 60, hours 1 to 24, days 1 to 1000, months 1 to 100
            // and years 1 to 20. A unit with no case here, such as KN_PERIOD_QUARTER, leaves min
            // and max at 0.
            switch (unit)
            {
                case KNPeriodUnit.KN_PERIOD_MIN:
                    min = 1;
                    max = 60;
                    break;
                case KNPeriodUnit.KN_PERIOD_HOUR:
                    min = 1;
                    max = 24;
                    break;
                case KNPeriodUnit.KN_PERIOD_DAY:
                    min = 1;
                    max = 1000;
                    break;
                case KNPeriodUnit.KN_PERIOD_MONTH:
                    min = 1;
                    max = 100;
                    break;
                case KNPeriodUnit.KN_PERIOD_YEAR:
                    min = 1;
                    max = 20;
                    break;
            }
            // Empty text fails TryParse, so clearing the box also resets it to the minimum.
            if (!Int32.TryParse(txtPeriod.ShowText, out temp))
            {
                txtPeriod.ShowText = min.ToString();
                KnMessageShow.ShowDialog(String.Format("请输入{0}到{1}的有效值!", min, max), string.Empty);
                return;
            }
            else
            {
                // For example, with hours selected, "30" is above 24, so the text becomes "1" and
                // the message shows the range 1 to 24.
                if (temp > max || temp < min)
                {
                    txtPeriod.ShowText = min.ToString();
                    KnMessageShow.ShowDialog(String.Format("请输入{0}到{1}的有效值!", min, max), string.Empty);
                }
            }
        }

        private void tempBtn_Click(object sender, EventArgs e)
        {
            // Tag holds the KnCustomButton that LoadingData attached, so the saved unit and period
            // are used rather than the text box.
            KnButton btn = sender as KnButton;
            KnCustomButton temp = btn.Tag as KnCustomButton;
            // Same routing as the OK button. In the global path, though, the period is sent before
            // the instrument switch and no tool item is selected.
            if (InputManager.GetIsHandleMessage(this.Owner))
            {
                var candle = InputManager.GetActiveAdapter(this.Owner);
                if (candle != null)
                {
                    if (candle.GetAdapterType() != KnAdapter.ADAPTERCHART)
                    {
                        var windowControl = KNWindowManager.GetWindowControl(candle);
                        KNWindowManager.ChangeContentType(
                            windowControl,
                            KNWindowManager.GetWindowTypes().
                                FirstOrDefault(
                                    _ => (_.Item1.GetCustomAttributes(false).
                                        FirstOrDefault() as KNWindowDescriptionAttribute).
                                        AdapterType == KnAdapter.ADAPTERCHART).Item1);
                        candle = InputManager.GetActiveAdapter(this.Owner);
                    }
                    candle.SendMessage(KnOperMessage.CUTPERIODUNIT,new object[] { (int)temp.unit,temp.peroid} );
                }
            }
            else
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CUTPERIODUNIT, new object[] { (int)temp.unit, temp.peroid });
                SwitchInstrument();
            }
        }

        /// <summary>
        /// 切换品种
        /// </summary>
        private void SwitchInstrument()
        {
            // Picks which grid to read the instrument from. The last selected grid "Market" means
            // the market grid, and anything else means the optional list.
            string subWindow = KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETLASTSELECTGRID, null).ToString();

            KnAdapter adp = subWindow == "Market" ? KnAdapter.ADAPTERMARKETGRID : KnAdapter.ADAPTEROPTIONAL;

            string subType = KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETSELECTEDTAB, null).ToString();
            string instrument = KnAdapters.GetAssignData(adp, KnOperMessage.GETSELECTEDROW, null).ToString();
            // An empty selection in the optional list falls back to the market grid's selected
            // row.
            if (instrument == "")
            {
                instrument = KnAdapters.GetAssignData(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.GETSELECTEDROW, null).ToString();
            }
            // When the selected tab is Tick or Candlestick, that view's own instrument replaces
            // the grid selection.
            if (subType == "Tick")
            {
                instrument = KnAdapters.GetAssignData(KnAdapter.ADAPTERTICKMAP, KnOperMessage.GETTICKINSTRUMENT, null).ToString();
            }
            if (subType == "Candlestick")
            {
                instrument = KnAdapters.GetAssignData(KnAdapter.ADAPTERCHART, KnOperMessage.GETCANDLESTICKINSTRUMENT, null).ToString();
            }
            // The chosen instrument goes to the handicap and chart adapters. The tab, tools and
            // sizer are then set to the candlestick view with the sizer scrollbar hidden.
            KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.CUTINSTRUMENT, new object[] { instrument });
            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CUTINSTRUMENT, new object[] { instrument });
            KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.ExchangeSubWindow, new object[] { false });
            KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSELECTED,
            new object[] { "Candlestick", true });
            KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, new object[] { "Candlestick", true });
            KnAdapters.SendMessage(KnAdapter.ADAPTERSIZER, KnOperMessage.SETSIZERSCROLLBARVISIBLE, new object[] { false });
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void LoadingData()
        {
            // x is the left margin of the first favorite, y the gap between favorites and z their
            // top.
            int x = 20, y = 5, z = 10;
            // Reloads from the file on every call, so the file, not memory, is the source of the
            // list. With no file, the list starts empty.
            if (File.Exists(Properties.Resources.CustomCycle))
            {
                customParam = KnDealBinaryFile.LoadBinaryFile<KnCustomPeriod>(Properties.Resources.CustomCycle);
            }
            else
            {
                customParam = new KnCustomPeriod();
            }

            // Old buttons are removed from the panel before the list is cleared. Without this,
            // earlier rebuilds would leave stale buttons on screen.
            foreach (KnButton btn in buttons)
            {
                pnlMain.Controls.Remove(btn);
            }
            buttons.Clear();

            // Only favorites from startBtn onward are built. Those before the window are not
            // created at all.
            for (int i = startBtn; i < customParam.button.Count; i++)
            {
                KnButton tempBtn = new KnButton();
                tempBtn.ButtonText = customParam.button[i].BtnText;
                tempBtn.Width = 65;
                tempBtn.SetButtonStyle(style.KnButtonStyle);
                if (buttons.Count == 0)
                {
                    tempBtn.Location = new System.Drawing.Point(x, z);
                }
                else
                {
                    // Each button sits right after the previous one. With width 65 and gap 5, the
                    // X positions are 20, 90, 160, 230 and 300.
                    int locationx = buttons.Last().Location.X + buttons.Last().Width + y;
                    tempBtn.Location = new System.Drawing.Point(locationx, z);
                }
                tempBtn.Tag = customParam.button[i];
                tempBtn.OnButtonMouseClick += new KnButton.ButtonMouseClick(tempBtn_Click);
                buttons.Add(tempBtn);
                // Buttons beyond the fifth are laid out but hidden, so exactly the five from
                // startBtn show.
                if (buttons.Count > 5)
                {
                    tempBtn.Visible = false;
                }
                pnlMain.Controls.Add(tempBtn);
            }

            // Arrows appear only with more than five favorites. At the start only right shows, at
            // the end (startBtn plus 5 equals the count) only left, and between them both. With 8
            // favorites, startBtn 0 gives right, 3 gives left, and 1 or 2 give both.
            lbleft.Visible = false;
            lbright.Visible = false;
            if (customParam.button.Count > 5)
            {
                if (startBtn == 0)
                {
                    lbright.Visible = true;
                    lbleft.Visible = false;
                }
                else
                {
                    if ((startBtn + 5) == customParam.button.Count)
                    {
                        lbleft.Visible = true;
                        lbright.Visible = false;
                    }
                    else
                    {
                        if ((startBtn > 0) && (startBtn < customParam.button.Count))
                        {
                            lbright.Visible = true;
                            lbleft.Visible = true;
                        }
                    }
                }
            }
        }

        private void lbright_Click(object sender, EventArgs e)
        {
            // Right is visible only while more favorites lie past the window, so clicks keep
            // startBtn at or below the count minus 5.
            startBtn += 1;
            LoadingData();
        }

        private void lbleft_Click(object sender, EventArgs e)
        {
            // Left is visible only when startBtn is above 0, so clicks keep it at zero or more.
            startBtn -= 1;
            LoadingData();
        }

        private void KnCustomCycle_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The owner-routed path touches nothing on close. Otherwise the tools bar goes back to
            // the selected tab, replacing the "Custom" selection set by the OK button.
            if (InputManager.GetIsHandleMessage(this.Owner)) return;
            string subType = KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETSELECTEDTAB).ToString();
            KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, new object[] { subType, true });
        }

        /// <summary>
        /// 枚举类型转字符串
        /// </summary>
        private string EnumToString(KNPeriodUnit unit)
        {
            // Returns the localized unit text. A unit without a case returns the empty string.
            string result = string.Empty;
            switch (unit)
            {
                case KNPeriodUnit.KN_PERIOD_MIN:
                    result = Properties.Resources.minute;
                    break;
                case KNPeriodUnit.KN_PERIOD_HOUR:
                    result = Properties.Resources.hour;
                    break;
                case KNPeriodUnit.KN_PERIOD_DAY:
                    result = Properties.Resources.day;
                    break;
                case KNPeriodUnit.KN_PERIOD_MONTH:
                    result = Properties.Resources.month;
                    break;
                case KNPeriodUnit.KN_PERIOD_QUARTER:
                    result = Properties.Resources.season;
                    break;
                case KNPeriodUnit.KN_PERIOD_YEAR:
                    result = Properties.Resources.year;
                    break;
            }
            return result;
        }

        /// <summary>
        ///字符串转枚举
        /// </summary>
        private KNPeriodUnit StringToEnum(string str)
        {
            // Text that matches no unit, including the empty string, maps to minutes.
            KNPeriodUnit t = KNPeriodUnit.KN_PERIOD_MIN;
            if (str == Properties.Resources.minute)
            {
                t = KNPeriodUnit.KN_PERIOD_MIN;
            }
            else if (str == Properties.Resources.hour)
            {
                t = KNPeriodUnit.KN_PERIOD_HOUR;
            }
            else if (str == Properties.Resources.day)
            {
                t = KNPeriodUnit.KN_PERIOD_DAY;
            }
            else if (str == Properties.Resources.month)
            {
                t = KNPeriodUnit.KN_PERIOD_MONTH;
            }
            else if (str == Properties.Resources.season)
            {
                t = KNPeriodUnit.KN_PERIOD_QUARTER;
            }
            else if (str == Properties.Resources.year)
            {
                t = KNPeriodUnit.KN_PERIOD_YEAR;
            }
            return t;
        }

        /// <summary>
        /// 选择单元更改事件
        /// </summary>
        private void comUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            
        }
    }
}
