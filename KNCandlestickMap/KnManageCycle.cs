/*
 * Edits the button list of the KnCustomPeriod returned by cycle.Copy(), not the object passed in.
 * Load fills the list box and then attaches the button handlers. Left, right and delete change
 * cycleList.button, rebuild the list box with LoadingData, and then restore a selection. Confirm
 * writes cycleList to the binary file named by the CustomCycle resource and closes with
 * DialogResult.OK, while Escape closes without saving.
 */
using System.Windows.Forms;
using DorriVik;
using DorriVik.KnCandlestick;
using DorriVik.BravaTor;

namespace KNCandlestickMap
{
    /// <summary>
    /// 管理自定义周期
    /// </summary>
    public partial class KnManageCycle : TorriBex.KnFrameForm.KnFrameForm
    {

        #region 属性

        /// <summary>
        /// Default style; SetStyle replaces it and applies it to the frame, the four buttons and
        /// the list colors.
        /// </summary>
        KnManageCycleStyle style = new KnManageCycleStyle();
        KnCustomPeriod cycleList = null;

        #endregion

        #region 构造函数

        public KnManageCycle(KnCustomPeriod cycle)
        {
            InitializeComponent();

            // cycleList is the only list the handlers edit and Confirm saves, so later edits do
            // not touch the object passed in.
            this.cycleList = cycle.Copy();
        }

        #region 键盘响应

        /// <summary>
        /// [重写键盘响应事件]重写进程主消息循环响应
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        {
                            //关闭窗口
                            Close();
                            break;
                        }
                }
            }
            // Returning false, even after Escape, reports the key as unhandled here, so normal key
            // processing still runs.
            return false;
        }

        #endregion 
        #endregion

        #region 基类函数 重写部分
        /// <summary>
        /// 样式更新
        /// </summary>
        /// <param name="style"></param>
        public void SetStyle(KnManageCycleStyle style)
        {
            this.style = style;
            SetFrameStyle(style.KnManageCycleFrameStyle);

            btnConfirm.SetButtonStyle(style.KnButtonStyle);
            btnDelete.SetButtonStyle(style.KnButtonStyle);
            btnRight.SetButtonStyle(style.KnButtonStyle);
            btnLeft.SetButtonStyle(style.KnButtonStyle);
            lisCycle.BackColor = style.ListViewBackColor;
            lisCycle.ForeColor = style.ListViewForeColor;
        }

        #endregion

        #region 事件
       
        private void KnManageCycle_Load(object sender, System.EventArgs e)
        {
            // The list is filled before the click handlers are attached, so no handler runs
            // against an empty list box during Load.
            LoadingData();
            this.btnLeft.OnButtonMouseClick += new TorriBex.KnButton.KnButton.ButtonMouseClick(btnLeft_OnButtonMouseClick);
            this.btnRight.OnButtonMouseClick += new TorriBex.KnButton.KnButton.ButtonMouseClick(btnRight_OnButtonMouseClick);
            this.btnDelete.OnButtonMouseClick += new TorriBex.KnButton.KnButton.ButtonMouseClick(btnDelete_OnButtonMouseClick);
            this.btnConfirm.OnButtonMouseClick += new TorriBex.KnButton.KnButton.ButtonMouseClick(btnConfirm_OnButtonMouseClick);
        }
          
        void btnLeft_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            if (lisCycle.Items.Count == 0)
            {
                return;
            }

            KnCustomButton item = lisCycle.SelectedItem as KnCustomButton;
            if (item == null)
            {
                return;
            }
            // The list box holds the same objects as cycleList.button in the same order, so this
            // index is also the item's row. Example: with A, B, C and C selected, index 2 becomes
            // A, C, B and row 1 is selected.
            int index = cycleList.button.IndexOf(item);

            if (index - 1 < 0)
            {
                return;
            }

            cycleList.button.RemoveAt(index);
            cycleList.button.Insert(index - 1, item);

            LoadingData();
            this.lisCycle.SelectedIndex = index - 1;
        }

        void btnRight_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            if (lisCycle.Items.Count == 0)
            {
                return;
            }
            KnCustomButton item = lisCycle.SelectedItem as KnCustomButton;
            if (item == null)
            {
                return;
            }
            int index = cycleList.button.IndexOf(item);

            // LoadingData keeps the list box count equal to cycleList.button.Count, so this stops
            // the last item from moving past the end.
            if (index + 1 >= this.lisCycle.Items.Count)
            {
                return;
            }

            cycleList.button.RemoveAt(index);
            cycleList.button.Insert(index + 1, item);

            LoadingData();
            this.lisCycle.SelectedIndex = index + 1;
        }

        void btnDelete_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            // The row is read before LoadingData clears the selection, because it is needed to
            // pick the next row.
            int index = this.lisCycle.SelectedIndex;
            KnCustomButton item = this.lisCycle.SelectedItem as KnCustomButton;
            cycleList.button.Remove(item);
            LoadingData();
            // Example with three items: deleting row 1 leaves two, 2 > 1, so row 1 (the old row 2)
            // is selected; deleting row 2 leaves two, so row 1 is selected.
            if (this.lisCycle.Items.Count > index)
            {
                this.lisCycle.SelectedIndex = index;
            }
            else
            {
                this.lisCycle.SelectedIndex = index - 1;
            }
        }

        void btnConfirm_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            this.DialogResult = DialogResult.OK;

            // Only this path saves; closing by Escape leaves the file unchanged.
            KnDealBinaryFile.SaveBinaryFile<KnCustomPeriod>(this.cycleList, Properties.Resources.CustomCycle);
            this.Close();
        }

        private void LoadingData()
        {
            // Clearing the items also clears the selection, so each caller sets SelectedIndex
            // again after this runs.
            lisCycle.Items.Clear();
            foreach(KnCustomButton item in cycleList.button)
            {
                this.lisCycle.Items.Add(item);
            }
            this.lisCycle.ValueMember = "btnText";
            if (lisCycle.SelectedItems.Count > 0)
            {
                lisCycle.SelectedIndex = 0;
            }
        }

        private void CycleList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (lisCycle.SelectedItems.Count == 0)
            {

            }
        }
        #endregion     

    }
}
