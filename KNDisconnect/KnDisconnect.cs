/*
 * Shows a fixed-size reconnect notice for one disconnect reason, picks an icon and text from that
 * reason, and closes itself five seconds after loading. SetStyle should come before the form
 * loads, because Load applies whichever style is stored at that moment, otherwise the default
 * style. The timer started in Load is stopped in FormClosing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DorriVik.BravaTor;
using DorriVik;
using TorriBex.KnFrameForm;
using ElteRio;

namespace KNDisconnect
{
    public partial class KnDisconnect : KnFrameForm
    {
        /// <summary>
        /// Fixed at construction; it drives both the icon choice and the label text.
        /// </summary>
        private KnDisconnectEnum enumData;//断线原因
        
        private KnDisconnectStyle style = new KnDisconnectStyle();//显示样式

        private Timer timer = new Timer();//计时器
        public KnDisconnect(KnDisconnectEnum data)
        {
            InitializeComponent();
            enumData = data;
        }

        /// <summary>
        /// 设置样式
        /// </summary>
        /// <param name="style">样式</param>
        public void SetStyle(KnDisconnectStyle style)
        {
            this.style = style;
            SetFrameStyle(style.fromStyle);
        }
        /// <summary>
        /// 断线时窗口显示的图像
        /// </summary>
        private void IniImageShow()
        {
            // The two failure reasons get icon 2 and every other reason gets icon 1. The skin flag
            // is appended to the key, so each skin needs both keys in the image map.
            pnlImage.BackgroundImage = enumData == KnDisconnectEnum.ReconnectFail ||
                                       enumData == KnDisconnectEnum.CloseReconnectFail
                                           ? KnDataCenter.ImageMap["disconnectFormIcon2" + KnDataCenter.IndividualConfig.SkinFlag]
                                           : KnDataCenter.ImageMap["disconnectFormIcon1" + KnDataCenter.IndividualConfig.SkinFlag];
        }
        /// <summary>
        /// 打开窗口
        /// </summary>
        private void KnDisconnect_Load(object sender, EventArgs e)
        {
            Text = "尝试重新连接";
            IniImageShow();
            labDisconnect.Text = KnEnumReflection.ReflectionDisconnect(enumData) + "正在尝试重新连接。。。。";
            labDisconnect.Font = style.TextFont;
            labDisconnect.ForeColor = style.FontColor;
            int intScreenWidth = Screen.PrimaryScreen.Bounds.Width;//屏幕的宽
            int intScreenHeight = Screen.PrimaryScreen.Bounds.Height;//屏幕的高
            // Width and Height are pinned to 300x250, so on a 1920x1080 screen the form sits at
            // (1620, 830), flush with the bottom-right corner.
            Location = new Point(intScreenWidth - Width,intScreenHeight - Height);
            timer.Tick += timer_Tick;
            timer.Interval = 5000;
            timer.Start();
        }
        /// <summary>
        /// Runs once, 5000 ms after Load. Closing triggers FormClosing, which stops the timer so it
        /// cannot tick again.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            Close();
        }

        private void KnDisconnect_FormClosing(object sender, FormClosingEventArgs e)
        {
            timer.Stop();
        }
    }
}
