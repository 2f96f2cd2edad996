/*
 * A borderless popup list that shows keyboard-search suggestions near a given point, driven from
 * outside by arrow-key moves and Enter. LoadingData fills both a lookup map of entries and the
 * list control. Choosing an item, by click or by Enter, reaches SendMessage, which uses the
 * entry's type to decide. Non-instrument entries are sent to the chart as an indicator switch.
 * Instrument entries hide the handicap panel, switch the chart, tick map, handicap and
 * order-insert panels to the instrument, and select the Tick or Candlestick tab according to the
 * tab that was current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DorriVik;
using TorriBex;
using ElteRio;
using TorriBex.KnUserListView;
using System.Drawing;
using DorriVik.BravaTor;

namespace KNSearchEngine
{
    public partial class KnContractFrom : Form
    {
        KnSearchEngineStyle style = new KnSearchEngineStyle();

        /// <summary>
        /// Maps each entry's value object to its full KeyBoardData; SendMessage finds an entry by
        /// comparing each key's ToString with the chosen item's displayText.
        /// </summary>
        public Dictionary<object, KeyBoardData> keyValuePairs = new Dictionary<object, KeyBoardData>();

        public KnContractFrom(KnSearchEngineStyle style)
        {
            InitializeComponent();
            // Reading Handle here makes WinForms create the window handle before the shadow is
            // applied.
            KnFuncHelp.SetFormShadow(this.Handle);
            this.style = style;
            knListInstruments.SetListViewStyle(style.listViewStyle);
            this.Paint+=new PaintEventHandler(KnContractFrom_Paint);
            // Row colour no longer follows the mouse, so only the selected row is highlighted.
            knListInstruments.IsMouseRowChangeColor = false;
            knListInstruments.OnSelectItem += new KnListView.ClickItem(KnListInstruments_OnSelectItem);
        }
        
        void KnContractFrom_Paint(object sender, PaintEventArgs e)
        {
            
        }

        /// <summary>
        /// 设置位置
        /// </summary>
        /// <param name="point"></param>
        public void SetLocation(Point point)
        { 
            Rectangle desktopArea = Screen.GetWorkingArea(this);
            Point showPoint = point;
            // Height of the bottom status bar, fetched from another adapter, so a flipped popup
            // also clears that bar.
            int height = (int)KnAdapters.GetAssignData(KnAdapter.ADAPTERBOTTOMSTATUS, KnOperMessage.GETBOTTOMSTATUSHEIGHT);
          // Flips the popup above the point when it would run past the working area's bottom.
          // Example: with area top 0 and height 1040, point.Y 1000 and form height 157, 1000+157 >
          // 1040, so Y becomes 1000-157-statusHeight.
          if (point.Y - desktopArea.Location.Y + this.Height > desktopArea.Height)
            {
                showPoint.Y = point.Y - this.Height - height;
            }

            // Placed here, not centred on the screen when first shown.
            StartPosition = FormStartPosition.Manual;
            Location = showPoint;
            BackColor = style.BackColor;
        }
        /// <summary>
        /// 加载数据
        /// </summary>
        public void LoadingData(List<KeyBoardData> data)
        {
            // Cleared first so results from the previous search do not linger; a duplicate value
            // in one batch makes Add throw.
            keyValuePairs.Clear();
            foreach (var da in data)
            {
                keyValuePairs.Add(da.value, da);
            }
            // The list key is the text before the first '|', trimmed, and the value is the whole
            // string; "A1 | Name" gives key "A1". Two entries with the same leading part make
            // ToDictionary throw.
            knListInstruments.AddItemsSerach(data.ToDictionary(o => o.value.ToString().Split('|')[0].Trim(), o => o.value.ToString()));
        }

        private void listData_MouseClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// listview 的点击事件
        /// </summary>
        /// <param name="listViewItem"></param>
        void KnListInstruments_OnSelectItem(KnListViewItems listViewItem)
        {
            KNInstrumentField tempInstrument = new KNInstrumentField();
            // A click on an item with no instrument info does nothing.
            if (!KnDataCenter.GetInstrumentInfo(listViewItem.value, ref tempInstrument))
                return;
            // Instruments whose field type cannot switch to the detail view only get a notice
            // dialog, and no switch happens.
            if (!KnDataCenter.CanSwitchToDetailInfo(tempInstrument.fieldType))
            {
                TorriBex.KnMessageBox.KnMessageShow.ShowDialog(string.Format("组合合约暂不支持查看分时"), "提示");
            }
            else
                SendMessage(listViewItem);
        }

        /// <summary>
        /// 选中 一条数据 或者回车 时 触发的方法
        /// </summary>
        /// <param name="item"></param>
        public void SendMessage(KnListViewItems item)
        {
            if (item == null)
                return;
            // Any entry type other than an instrument id is taken as an indicator name and sent to
            // the chart, and nothing else is switched.
            if (keyValuePairs.FirstOrDefault(o => o.Key.ToString() == item.displayText).Value.valueType != KnKeyBoardEnum.InstremuntID)
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CUTINDICATOR, KnFuncHelp.IndicatorTostring(item.value.ToString().Trim()));
                return;
            }
            // The current tab is read before any switching, because both branches below depend on
            // where the user was.
            string currentName = KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETSELECTEDTAB, null).ToString();

            KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.SETHANDICAPVISIBLE, false);
            KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.UNSUB, false);

            // Only the Candlestick tab switches the chart directly here; other tabs rely on the
            // tab change and refresh below.
            if (currentName == "Candlestick")
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CUTINSTRUMENT, item.value);
            }
            string getName = string.Empty;
            // Market, Tick and Optional lead to the Tick tab with the tick map switched; every
            // other tab leads to Candlestick. getName is later passed to the toolbar to match.
            if (currentName == "Market" || currentName == "Tick" || currentName == "Optional")
            {
                getName = "Tick";
                KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.CUTINSTRUMENT, item.value);
                KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSELECTED, new object[] { "Tick", true });
            }
            else
            {
                getName = "Candlestick";
                KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSELECTED, new object[] { "Candlestick", true });
            }

            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.REFRESH);
            //收藏夹加载 
            KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.OPTIONALREFERDATA);
            KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.REFRESH);
            KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.CUTINSTRUMENT, item.value);
            // Pre-fills the order-insert panel for the instrument as open, buy, speculation, with
            // a zero value and the source tag "Contract".
            KnAdapters.SendMessage(KnAdapter.ADAPTERORDERINSERT, KnOperMessage.CUTINSTRUMENTTOSETORDERINSERT, item.value, false, false, false, false, KNTOffset.Open, KNTDirection.Buy, KNTHedgeFlag.Speculation, 0, "Contract");
            KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, getName, true);
        }


        /// <summary>
        /// 方向键 改变选中状态
        /// </summary>
        /// <param name="flag"></param>
        public void SelectChange(int flag)
        {
            knListInstruments.MoveSelectItem(flag);
        }

        /// <summary>
        /// 回车触发
        /// </summary>
        public void KeyEnter()
        {
            // Enter goes straight to SendMessage, skipping the instrument-info check done on
            // click; a null selection returns there.
            SendMessage(knListInstruments.SelectItem);
        }
    }
}
