/*
 * Lets the user pick one instrument in a dialog. On load, the left tree is filled with exchanges
 * and their products, except products of class 3. Clicking a tree node refills the right list with
 * the instruments of that node. Typing in the search box, or clicking it, replaces the list with
 * search results, and the list's selection is then mirrored onto the tree. The Up and Down keys in
 * the search box move the list selection. Enter, the OK button, a double-click or the list's enter
 * event all set DialogResult to OK and copy the selection into dicSelectItem; Cancel only sets
 * DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Data.Common;
using ElteRio;
using DorriVik.BravaTor;
using DorriVik;
using TorriBex.KnUserTreeListView;
using TorriBex.KnUserListView;
using TorriBex.KnSearchTextBox;
using TorriBex.KnUserDevideLine;

namespace TorriBex.KnInstrumentsSelector
{
    public partial class OneInstrumentsDialog : KnFrameForm.KnFrameForm
    {
        #region 变量

        /// <summary>
        /// 输出的数据列
        /// </summary>
        public KnListViewItems dicSelectItem
        {
            // Stays null until a confirming handler runs; each of them then sets it to the list
            // selection or to a new empty item, so after an OK result it is not null.
            get;
            private set;
        }

        KnOneInstrumentStyle style = new KnOneInstrumentStyle();

        #endregion

        #region 构造与控件函数

        public OneInstrumentsDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 设置控件样式
        /// </summary>
        /// <param name="oneInstrumentStyle"></param>
        public void SetStyle(KnOneInstrumentStyle oneInstrumentStyle)
        {
            SetFrameStyle(oneInstrumentStyle.frameStyle);
            // Kept in a field, and each child control gets its own part of the style object.
            style = oneInstrumentStyle;

            BtnCancel.SetButtonStyle(oneInstrumentStyle.buttonStyle);
            BtnOK.SetButtonStyle(oneInstrumentStyle.buttonStyle);
            knTreeExchange.SetTreeListViewStyle(oneInstrumentStyle.treeListViewStyle);
            knListInstrumentSelect.SetListViewStyle(oneInstrumentStyle.listViewStyle);
            txtInstrument.SetTextBoxStyle(oneInstrumentStyle.textBoxStyle);
            kudLine.SetStyle(oneInstrumentStyle.userDevideLineStyle);          
        }

        protected override void OnLoad(EventArgs e)
        {
            // Only one instrument can be selected, which matches the single SelectItem read when
            // the dialog is confirmed.
            this.knListInstrumentSelect.IsSelectMutli = false;
            // Handlers are attached here rather than in the constructor, and LoadData runs before
            // base.OnLoad, so the tree is already filled when Load subscribers see the form.
            this.knTreeExchange.OnTreeListViewItems += new KnTreeListView.DeSelectListItems(KnTreeExchange_OnTreeListViewItems);
            this.txtInstrument.OnTextValueChanged += new KnSearchTextBox.KnSearchTextBox.TextValueChanged(TxtInstrument_OnTextValueChanged);
            this.txtInstrument.OnMouseClick += new KnSearchTextBox.KnSearchTextBox.UserMouseClick(TxtInstrument_OnMouseClick);
            this.txtInstrument.OnTextKeyDown += new KnSearchTextBox.KnSearchTextBox.TextKeyDown(TxtInstrument_OnTextKeyDown);
            this.knListInstrumentSelect.OnClickEnter += new KnListView.ClickEnter(KnListInstrumentSelect_OnClickEnter);
            this.knListInstrumentSelect.OnDoubleClickItem += new KnListView.DoubleClickItem(KnListInstrumentSelect_OnDoubleClickItem);
            // The image key is the base name followed by the current skin flag, so each skin picks
            // its own icon pair.
            this.txtInstrument.SearchImage = KnDataCenter.GetImageMap("instrumentsearch" + KnDataCenter.IndividualConfig.SkinFlag);
            this.txtInstrument.SelectSearchImage = KnDataCenter.GetImageMap("instrumentsearch_m" + KnDataCenter.IndividualConfig.SkinFlag);
            LoadData();
            base.OnLoad(e);
        }

        /// <summary>
        /// The event arguments are ignored; the result comes from the list's current SelectItem,
        /// the same as with BtnOK_Click.
        /// </summary>
        void KnListInstrumentSelect_OnDoubleClickItem(KnListViewItems listViewItem, int index)
        {
            this.DialogResult = DialogResult.OK;
            if (knListInstrumentSelect.SelectItem != null)
            {
                dicSelectItem = knListInstrumentSelect.SelectItem;
            }
            else
            {
                dicSelectItem = new KnListViewItems();
            }
        }

        void KnListInstrumentSelect_OnClickEnter()
        {
            this.DialogResult = DialogResult.OK;
            if (knListInstrumentSelect.SelectItem != null)
            {
                dicSelectItem = knListInstrumentSelect.SelectItem;
            }
            else
            {
                dicSelectItem = new KnListViewItems();
            }
        }

        void TxtInstrument_OnTextKeyDown(object sender, KeyEventArgs e)
        {
            // KeyData also holds modifier keys, so Shift+Up and similar combinations match none of
            // these checks.
            if (e.KeyData == Keys.Up)
            {
                knListInstrumentSelect.MoveSelectItem(-1);
            }

            if (e.KeyData == Keys.Down)
            {
                knListInstrumentSelect.MoveSelectItem(1);
            }

            if (e.KeyData == Keys.Return)
            {
                // Enter in the search box confirms the dialog exactly as the OK button does.
                BtnOK_Click(sender, e);
            }
        }



        /// <summary>
        /// 数据加载
        /// </summary>
        void LoadData()
        {
            List<KNDtSrvExchangeField> listExchange = KnDataCenter.GetAllExchangeInfo();
            foreach (KNDtSrvExchangeField exchange in listExchange)
            {
                // Builds a two-level tree: exchanges at level 0 and their products at level 1.
                // Each node's value holds the record that the click handlers later cast back.
                KnTreeListViewItem oneTreeItem = knTreeExchange.Add(exchange.szExchangeName, exchange);
                var productItems = KnDataCenter.GetAllProductInfo().Where(x => x.szExchangeID == exchange.szExchangeID && x.nProductClass != 3);
                foreach (KNDtSrvProductField oneProductItem in productItems)
                {
                    KnTreeListViewItem tlvItem = oneTreeItem.Add(oneProductItem.szProductName, oneProductItem);
                }
            }
        }

        /// <summary>
        /// 交易所树点击刷新右边合约列表
        /// </summary>
        void KnTreeExchange_OnTreeListViewItems(KnTreeListViewItem ListTreeListViewItems)
        {
            // The list is cleared before the new set is computed. Keys are instrument IDs and the
            // text is the ID, a space and the name. ToDictionary throws if two matching
            // instruments share an ID.
            this.knListInstrumentSelect.Clear();
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // Any level other than 0 is taken to be a product node, so its value is cast to a
            // product record.
            if (ListTreeListViewItems.Level != 0)
            {
                //对产品树点击时
                KNDtSrvProductField selectProduct = (KNDtSrvProductField)ListTreeListViewItems.value;
                dic = KnDataCenter.GetAllInstrumentInfo().Where(x => x.szExchangeID == selectProduct.szExchangeID && x.szProductID == selectProduct.szProductID)
                    .ToDictionary(o => o.szInstrumentID, o => o.szInstrumentID + " " + o.szInstrumentName);
            }
            else
            {
                //对交易所树点击时
                KNDtSrvExchangeField selectExchange = (KNDtSrvExchangeField)ListTreeListViewItems.value;
                // An exchange click leaves out options, while a product click does not filter by
                // field type.
                dic = KnDataCenter.GetAllInstrumentInfo().Where(x=>x.szExchangeID == selectExchange.szExchangeID && x.fieldType!=KNInstrumentFieldType.Option)
                    .ToDictionary(o => o.szInstrumentID, o => o.szInstrumentID + " " + o.szInstrumentName);
            }
            knListInstrumentSelect.AddItemsSerach(dic);
        }

        /// <summary>
        /// 搜索框文字改变时刷新
        /// </summary>
        void TxtInstrument_OnTextValueChanged(object sender, EventArgs e)
        {
            // Empty or whitespace-only text shows the instruments of the first product that
            // GetAllProductInfo returns.
            if (this.txtInstrument.ShowText == null || this.txtInstrument.ShowText.Trim() == string.Empty)
            {
                knListInstrumentSelect.AddItemsSerach(KnDataCenter.GetAllInstrumentInfo()
                    .Where(o => o.szProductID == KnDataCenter.GetAllProductInfo().FirstOrDefault().szProductID)
                    .ToDictionary(o => o.szInstrumentID, o => o.szInstrumentID + " " + o.szInstrumentName));
            }
            else
            {
                // Two search keys are passed: the trimmed text in upper case, and the
                // ConvertChinase result of the same text in upper case.
                knListInstrumentSelect.AddItemsSerach(KnDataCenter.GetInstrumentByString(this.txtInstrument.ShowText.Trim().ToString().ToUpper(), KnFuncHelp.ConvertChinase(this.txtInstrument.ShowText.Trim().ToString()).ToUpper())
                    .ToDictionary(o => o.szInstrumentID, o => o.szInstrumentID + " " + o.szInstrumentName));
            }
            // After the list is refilled, the tree is synced only if the list reports a selection.
            if (knListInstrumentSelect.SelectItem!=null)
            {
                ReSelectExchange(knListInstrumentSelect.SelectItem);
            }
        }

        /// <summary>
        /// 单击搜索框刷新
        /// </summary>
        void TxtInstrument_OnMouseClick(object sender, MouseEventArgs e)
        {
            // Unlike the text-changed path, there is no empty-text branch, so a click with an
            // empty box still runs the string search.
            knListInstrumentSelect.AddItemsSerach(KnDataCenter.GetInstrumentByString(this.txtInstrument.ShowText.Trim().ToString().ToUpper(), KnFuncHelp.ConvertChinase(this.txtInstrument.ShowText.Trim().ToString()).ToUpper())
                    .ToDictionary(o => o.szInstrumentID, o => o.szInstrumentID + " " + o.szInstrumentName));
            if (knListInstrumentSelect.SelectItem != null)
            {
                ReSelectExchange(knListInstrumentSelect.SelectItem);
            }
        }

        /// <summary>
        /// 右边选择合约，左边选择联动
        /// </summary>
        /// <param name="listViewItem"></param>
        private void ReSelectExchange(KnListViewItems listViewItem)
        {
            KNInstrumentField instrument = new KNInstrumentField();
            //判断字符串是否合法
            if (!KnDataCenter.GetInstrumentInfo(listViewItem.value, ref instrument))
            { return; }

            foreach (var one in knTreeExchange.KnTreeListViewItems)
            {
                // Only the matching exchange is expanded and the others are collapsed; exchange
                // nodes are always left unselected.
                if (((KNDtSrvExchangeField)one.value).szExchangeID == instrument.szExchangeID)
                {
                    //展开
                    one.isExpend = true;
                    one.isSelect = false;
                }
                else
                {
                    //折叠
                    one.isExpend = false;
                    one.isSelect = false;
                }

                foreach (var two in one.Children)
                {
                    // The match uses only the product ID, so products with the same ID under
                    // different exchanges would all be marked as selected.
                    if (((KNDtSrvProductField)two.value).szProductID == instrument.szProductID)
                    {
                        //选中
                        two.isSelect = true;
                    }
                    else
                    {
                        two.isSelect = false;
                    }
                }
            }

            // After the flags are set, the tree is asked to focus on the node for the chosen
            // instrument's value.
            knTreeExchange.FoucsItemExchage(listViewItem.value);
        }

        void BtnOK_Click(object sender, EventArgs e)
        {
            // DialogResult is set before dicSelectItem; for a modal form the closing takes effect
            // only after this handler returns, so the property is filled in time.
            this.DialogResult = DialogResult.OK;
            if (knListInstrumentSelect.SelectItem != null)
            {
                dicSelectItem = knListInstrumentSelect.SelectItem;
            }
            else
            {
                dicSelectItem = new KnListViewItems();
            }
        }

        void BtnCancel_Click(object sender, EventArgs e)
        {
            // dicSelectItem is left as it was, so callers should check DialogResult first.
            this.DialogResult = DialogResult.Cancel;
        }
        #endregion
    }
}
