/*
 * A fixed-size dialog that shows and edits one point of a line drawn on a candlestick chart. The
 * constructor takes a LineLocationStuct carrying the point data, line ID, point index, price
 * format, a candlestick factory and a chart map. Load fills the time and price boxes and attaches
 * the button handlers. The time arrows move the point to the next or previous candle, and the
 * open, close, high and low buttons set its price from the current candle. Each edit reads the
 * candle through GetCandlestickData and then sends the changed point to the map through
 * ModifyLinePoint.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using DorriVik;
using DorriVik.KnCandlestick;
using DorriVik.BravaTor;

namespace KNCandlestickMap.Ui
{
    public partial class KnLineLocation : TorriBex.KnFrameForm.KnFrameForm
    {

        /// <summary>
        /// Replaced by the constructor argument; every handler reads the point state from this
        /// field.
        /// </summary>
        LineLocationStuct lineLocationStuct = new LineLocationStuct();

        /// <summary>
        /// Holds the default style until SetStyle is called.
        /// </summary>
        KnLineLocationStyle style = new KnLineLocationStyle();

        public KnLineLocation(LineLocationStuct lineLocationStuct)
        {
            InitializeComponent();
            this.lineLocationStuct = lineLocationStuct;
        }

        /// <summary>
        /// 设置风格
        /// </summary>
        /// <param name="style"></param>
        public void SetStyle(KnLineLocationStyle style)
        {
            // SetStyle reaches into controls built by InitializeComponent, so it only works after
            // the constructor has run.
            this.style = style;

            this.SetFrameStyle(style.fromStyle);

            this.timeEdit.SetTimeEditStyle(style.timeStyle);

            this.txtPrice.SetTextBoxStyle(style.textBoxStyle);

            // All four price buttons share one button style, and both labels share one label
            // style.
            this.btnOpen.SetButtonStyle(style.KnButtonStyle);
            this.btnClose.SetButtonStyle(style.KnButtonStyle);
            this.btnHeight.SetButtonStyle(style.KnButtonStyle);
            this.btnLow.SetButtonStyle(style.KnButtonStyle);

            this.knUserLabel1.SetStyle(style.labelStyle);
            this.knUserLabel2.SetStyle(style.labelStyle);
        }

        private void KnLineLocation_Load(object sender, EventArgs e)
        {
            // Read-only, so the time can only change through the arrow buttons, which keep it on
            // an existing candle time.
            this.timeEdit.SetReadOnly(true);
            if (lineLocationStuct.data != null)
            {
                // Without data the time box keeps its designer default and the price box stays
                // empty, and the step and price buttons do nothing.
                this.timeEdit.Value = KnTimeHelper.StampToDateTime(lineLocationStuct.data.xTime);
                this.txtPrice.ShowText = lineLocationStuct.data.yValue.ToString(lineLocationStuct.priceFormat);
            }
            //禁用最大化功能
            this.IsAllowMaximized = false;
            // Handlers are attached in Load, not in the constructor, so they only fire once the
            // form has loaded.
            this.btnOpen.OnButtonMouseClick += btnOpen_OnButtonMouseClick;
            this.btnClose.OnButtonMouseClick += btnClose_OnButtonMouseClick;
            this.btnHeight.OnButtonMouseClick += btnHeight_OnButtonMouseClick;
            this.btnLow.OnButtonMouseClick += btnLow_OnButtonMouseClick;
            timeEdit.OnMouseClickButton += timeEdit_OnMouseClickButton;
        }

        /// <summary>
        /// 点击时间框
        /// 
        /// 前进---后退
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="isClickUp"></param>
        private void timeEdit_OnMouseClickButton(object sender, bool isClickUp)
        {
            KNCandlestickData candleskData = new KNCandlestickData();
            if (this.lineLocationStuct.data == null)
            {
                return;
            }
            // Up moves one candle forward and down one back; from index 10 an up click asks for 11
            // and a down click for 9.
            int candlestickIndex = this.lineLocationStuct.data.candlestickIndex + (isClickUp ? 1 : -1);//修改坐标索引
            if (!this.GetCandlestickData(candlestickIndex, ref candleskData))
            {
                // If the factory has no candle at the new index, the index, the time and the map
                // all stay unchanged.
                return;
            }
            // The time is updated and the ready flag cleared before the map is told, so the map
            // receives the new time; yValue is left as it is, so the price stays while the time
            // moves.
            this.lineLocationStuct.data.xTime = candleskData.value.updateTime;
            this.lineLocationStuct.data.candlestickIsReady = false;
            this.ModifyLinePoint();
            // The new index is stored only after the candle lookup succeeded, keeping the index
            // and xTime on the same candle.
            this.lineLocationStuct.data.candlestickIndex = candlestickIndex;
            this.timeEdit.Value = KnTimeHelper.StampToDateTime(candleskData.value.updateTime);
        }

        /// <summary>
        /// 使用开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOpen_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            //获得时k线时间不变
            KNCandlestickData candleskData = new KNCandlestickData();
            if (this.lineLocationStuct.data == null)
            {
                return;
            }
            int candlestickIndex = this.lineLocationStuct.data.candlestickIndex;

            if (!this.GetCandlestickData(candlestickIndex, ref candleskData))
            {
                return;
            }
            // Only the price changes; the candle index and time stay as they are.
            double v = candleskData.value.open;
            this.txtPrice.ShowText = v.ToString(lineLocationStuct.priceFormat);
            this.lineLocationStuct.data.yValue = v;
            //修改点信息
            this.ModifyLinePoint();
        }

        private void btnClose_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            if (this.lineLocationStuct.data == null)
            {
                return;
            }
            // Same steps as the open button, but it takes the candle's close price.
            KNCandlestickData candleskData = new KNCandlestickData();
            int candlestickIndex = this.lineLocationStuct.data.candlestickIndex;
            if (!this.GetCandlestickData(candlestickIndex, ref candleskData))
            {
                return;
            }
            double v = candleskData.value.close;
            this.txtPrice.ShowText = v.ToString(lineLocationStuct.priceFormat);
            this.lineLocationStuct.data.yValue = v;
            this.ModifyLinePoint();
        }


        private void btnHeight_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            if (this.lineLocationStuct.data == null)
            {
                return;
            }
            // Same steps as the open button, but it takes the candle's high price.
            KNCandlestickData candleskData = new KNCandlestickData();
            int candlestickIndex = this.lineLocationStuct.data.candlestickIndex;
            if (!this.GetCandlestickData(candlestickIndex, ref candleskData))
            {
                return;
            }
            double v = candleskData.value.high;
            this.txtPrice.ShowText = v.ToString(lineLocationStuct.priceFormat);
            this.lineLocationStuct.data.yValue = v;

            this.ModifyLinePoint();
        }

        private void btnLow_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            if (this.lineLocationStuct.data == null)
            {
                return;
            }
            // Same steps as the open button, but it takes the candle's low price.
            KNCandlestickData candleskData = new KNCandlestickData();
            int candlestickIndex = this.lineLocationStuct.data.candlestickIndex;
            if (!this.GetCandlestickData(candlestickIndex, ref candleskData))
            {
                return;
            }
            double v = candleskData.value.low;
            this.txtPrice.ShowText = v.ToString(lineLocationStuct.priceFormat);
            this.lineLocationStuct.data.yValue = v;

            this.ModifyLinePoint();
        }

        //根据K线索引获得K线数据
        private bool GetCandlestickData(int candlestickIndex, ref KNCandlestickData candleskData)
        {
            // With no factory every lookup fails, so the handlers that call this return without
            // changing anything.
            if (this.lineLocationStuct.candlestickFactory == null)
            {
                return false;
            }
            // The factory fills candleskData through the ref argument, and its success flag is
            // returned unchanged.
            bool res = this.lineLocationStuct.candlestickFactory.GetCandlestickDataByIndex(candlestickIndex, ref candleskData);
            if (!res)
            {
                return false;
            }
            return true;
        }

        //修改点
        private void ModifyLinePoint()
        {
            // With no map, edits stay in the point data and the chart is not updated.
            if (this.lineLocationStuct.candlestickMap == null)
            {
                return;
            }
            this.lineLocationStuct.candlestickMap.ModifyLinePoint(this.lineLocationStuct.lineID,
                this.lineLocationStuct.data, this.lineLocationStuct.pointIndex);
        }
    }
}
