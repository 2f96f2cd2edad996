/*
 * Runs an instrument picker dialog: an exchange/product tree and a search box fill the left list
 * (listInstrument), and buttons or double-clicks copy entries into the right list
 * (listInstrumentSelect). dicSelectItems is shared state that mirrors the right list as instrument
 * ID to display text; callers may fill it before the form loads to pre-populate the right list.
 * OnLoad must run first, since it seeds the right list, wires every event handler and builds the
 * tree. When OK is pressed, SelectedInstrumentsId is read from the right list, not from
 * dicSelectItems.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ElteRio;
using TorriBex.KnUserTreeListView;
using System.Linq;
using TorriBex.KnUserListView;
using DorriVik.BravaTor;
using DorriVik;

namespace TorriBex.KnInstrumentsSelector
{
    public partial class BrowseInstrumentsDialog : KnFrameForm.KnFrameForm
    {

        /// <summary>
        /// Selected instruments keyed by instrument ID, valued by the "ID Name" display text used
        /// in both lists. Handlers keep it in step with listInstrumentSelect. The type buttons
        /// replace it with a new dictionary instead of merging into it.
        /// </summary>
        public Dictionary<string,string> dicSelectItems = new Dictionary<string, string>();

        /// <summary>
        /// Stays null unless OK is pressed; it is then taken from the right list's items in the
        /// order the list holds them.
        /// </summary>
        public string[] SelectedInstrumentsId { get; private set; }

        /// <summary>
        /// Replaced by whatever SetStyle receives.
        /// </summary>
        private KnInstrumentSelectorStyle style = new KnInstrumentSelectorStyle();

        public BrowseInstrumentsDialog()
        {
            InitializeComponent();
            
        }
        protected override void OnLoad(EventArgs e)
        {
            // Pre-fills the right list from entries a caller put into dicSelectItems before the
            // dialog was shown.
            if (dicSelectItems != null)  listInstrumentSelect.AddItems(dicSelectItems);
            knTreeExchange.OnTreeListViewItems += new KnTreeListView.DeSelectListItems(KnTreeExchange_OnTreeListViewItems);
            listInstrument.OnDoubleClickItem += new KnListView.DoubleClickItem(KnListInstruments_OnDoubleClickItem);
            listInstrumentSelect.OnDoubleClickItem += new KnListView.DoubleClickItem(KnListInstrumentSelect_OnDoubleClickItem);
            txtInstrument.OnTextValueChanged += new TorriBex.KnSearchTextBox.KnSearchTextBox.TextValueChanged(TxtInstrument_OnTextValueChanged);
            txtInstrument.OnMouseClick += new TorriBex.KnSearchTextBox.KnSearchTextBox.UserMouseClick(TxtInstrument_OnMouseClick);
            txtInstrument.OnTextKeyDown += new TorriBex.KnSearchTextBox.KnSearchTextBox.TextKeyDown(TxtInstrument_OnTextKeyDown);
            BtnMoveUp.MouseDown += new MouseEventHandler(BtnMoveUp_MouseDown);
            BtnMoveDown.MouseDown += new MouseEventHandler(BtnMoveDown_MouseDown);
            
            // The search icons are looked up by a key that has the current skin flag appended, so
            // each skin gets its own pair of images.
            txtInstrument.SearchImage  = KnDataCenter.GetImageMap("instrumentsearch"+KnDataCenter.IndividualConfig.SkinFlag.ToString());
            txtInstrument.SelectSearchImage = KnDataCenter.GetImageMap("instrumentsearch_m" + KnDataCenter.IndividualConfig.SkinFlag.ToString());
               
            // Fills the exchange tree before base.OnLoad raises the Load event, so Load
            // subscribers already see a populated tree.
            LoadData();
            base.OnLoad(e);
        }

        /// <summary>
        /// After moving the focused row of the right list down one place, rebuilds dicSelectItems
        /// from the list so both hold the same entries in the list's new order. Does nothing while
        /// nothing is selected.
        /// </summary>
        void BtnMoveDown_MouseDown(object sender, MouseEventArgs e)
        {
            if (dicSelectItems == null || dicSelectItems.Count == 0) return;
            listInstrumentSelect.MoveItem(1);
            dicSelectItems.Clear();
            foreach (var instrumentitem in listInstrumentSelect.DicShowListItems)
            {
                dicSelectItems.Add(instrumentitem.Value.value, instrumentitem.Value.displayText);
            }
        }

        /// <summary>
        /// Same as the move-down handler but moves the row up one place (-1) before rebuilding
        /// dicSelectItems from the list.
        /// </summary>
        void BtnMoveUp_MouseDown(object sender, MouseEventArgs e)
        { 
            if (dicSelectItems ==null || dicSelectItems.Count == 0) return;
            listInstrumentSelect.MoveItem(-1);
            dicSelectItems.Clear();
            foreach (var instrumentitem in listInstrumentSelect.DicShowListItems)
            {
                dicSelectItems.Add(instrumentitem.Value.value,instrumentitem.Value.displayText);
            }
        }

        /// <summary>
        /// Arrow keys typed in the search box move the left list's selection one row up or down.
        /// </summary>
        void TxtInstrument_OnTextKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Up)
            {
                listInstrument.MoveSelectItem(-1);
            }
            if (e.KeyData == Keys.Down)
            {
                listInstrument.MoveSelectItem(1);
            }
        }

        /// <summary>
        /// Filters every known instrument whose ID or name contains the trimmed search text, either
        /// upper-cased or as typed. For example "rb" keeps IDs containing "RB" or "rb". Results are
        /// keyed by instrument ID for ToDictionary.
        /// </summary>
        void TxtInstrument_OnMouseClick(object sender, MouseEventArgs e)
        {
            listInstrument.AddItemsSerach(KnDataCenter.GetAllInstrumentInfo().Where(o =>
            (o.szInstrumentID.Contains(txtInstrument.ShowText.Trim().ToUpper()) || o.szInstrumentName.Contains(txtInstrument.ShowText.Trim().ToUpper())||o.szInstrumentID.Contains(txtInstrument.ShowText.Trim()))
            ||
            o.szInstrumentName.Contains(txtInstrument.ShowText.Trim())).ToDictionary(o => o.szInstrumentID, o => o.szInstrumentID+" "+o.szInstrumentName));
            
            // When the left list has a selected row, the tree is synced to that instrument's
            // exchange and product.
            if(listInstrument.SelectItem ==null ) return ;
            ReSelectExchange(listInstrument.SelectItem);
        }

        /// <summary>
        /// Looks up the instrument behind a list row and, if found, expands only its exchange node,
        /// clears exchange selection and marks only the matching product child as selected. Returns
        /// without touching the tree when the lookup fails.
        /// </summary>
        private void ReSelectExchange(KnListViewItems listViewItem)
        {
            KNInstrumentField instrument = new KNInstrumentField();
            if (!KnDataCenter.GetInstrumentInfo(listViewItem.value, ref instrument)) return;
            foreach (var item in knTreeExchange.KnTreeListViewItems)
            {
                // Top-level tree items hold exchange records and their children hold product
                // records, as built by LoadData, so these casts depend on that layout.
                if (((KNDtSrvExchangeField)item.value).szExchangeID == instrument.szExchangeID)
                {
                    item.isExpend = true;
                    item.isSelect = false;
                }
                else
                {
                    item.isExpend = false;
                    item.isSelect = false; 
                }
                foreach (var child in item.Children)
                {
                    if (((KNDtSrvProductField)child.value).szProductID == instrument.szProductID) child.isSelect = true;
                    else child.isSelect = false;
                }
            }
            // After the flags are set, asks the tree to focus the entry for this instrument ID.
            knTreeExchange.FoucsItemExchage(listViewItem.value);
        }

        /// <summary>
        /// Applies one style object to the frame and to every child control, and keeps it in the
        /// style field.
        /// </summary>
        public void SetStyle(DorriVik.BravaTor.KnInstrumentSelectorStyle instrumentSelectorStyle)
        {
            SetFrameStyle(instrumentSelectorStyle.frameStyle);
            style = instrumentSelectorStyle;
            //button
            BtnAdd.SetButtonStyle(instrumentSelectorStyle.buttonStyle);
            BtnCancel.SetButtonStyle(instrumentSelectorStyle.buttonStyle);
            BtnOK.SetButtonStyle(instrumentSelectorStyle.buttonStyle);
            BtnRemove.SetButtonStyle(instrumentSelectorStyle.buttonStyle);
            BtnMainInstrument.SetButtonStyle(instrumentSelectorStyle.buttonStyle);
            BtnSelectAll.SetButtonStyle(instrumentSelectorStyle.buttonStyle);
            btnCancleAll.SetButtonStyle(instrumentSelectorStyle.buttonStyle);
            BtnMainInstrument.SetButtonStyle(instrumentSelectorStyle.buttonStyle);
            BtnInstrument.SetButtonStyle(instrumentSelectorStyle.buttonStyle);
            BtnMoveUp.SetButtonStyle(instrumentSelectorStyle.buttonStyle);
            BtnMoveDown.SetButtonStyle(instrumentSelectorStyle.buttonStyle);
            BtnMainContinue.SetButtonStyle(instrumentSelectorStyle.buttonStyle);
            //tree
            knTreeExchange.SetTreeListViewStyle(instrumentSelectorStyle.treeListViewStyle);
            //line
            kudLine.SetStyle(instrumentSelectorStyle.userDevideLineStyle);
            //list
            listInstrument.SetListViewStyle(instrumentSelectorStyle.listViewStyle);
            listInstrumentSelect.SetListViewStyle(instrumentSelectorStyle.listViewStyle);
            //textbox
            txtInstrument.SetTextBoxStyle(instrumentSelectorStyle.textBoxStyle);
        }

        /// <summary>
        /// Builds a two-level tree: one node per exchange and, under each, one child per product
        /// whose exchange ID matches. Each node stores its source record as its value, which later
        /// handlers cast back.
        /// </summary>
        private void LoadData()
        {
            foreach (var exchange in KnDataCenter.GetAllExchangeInfo())
            {
                var re =  knTreeExchange.Add(exchange.szExchangeName,exchange);
                foreach (var product in KnDataCenter.GetAllProductInfo().Where(x => x.szExchangeID == exchange.szExchangeID))
                {
                    var reItem =  re.Add(product.szProductName, product);  

                }
            }

        }

        void TxtInstrument_OnTextValueChanged(object sender, EventArgs e)
        {
            // With empty or blank text, the left list falls back to the instruments of the first
            // product returned by GetAllProductInfo.
            if (txtInstrument.ShowText == null || txtInstrument.ShowText.Trim() == string.Empty)
                listInstrument.AddItemsSerach(KnDataCenter.GetAllInstrumentInfo().Where(o =>
            o.szProductID == KnDataCenter.GetAllProductInfo().FirstOrDefault().szProductID).ToDictionary(o => o.szInstrumentID, o => o.szInstrumentID + " " + o.szInstrumentName));
            else
            {
                // Otherwise searches with the upper-cased text together with the upper-cased
                // result of KnFuncHelp.ConvertChinase applied to the same text.
                listInstrument.AddItemsSerach(KnDataCenter.GetInstrumentByString(txtInstrument.ShowText.Trim().ToString().ToUpper(), KnFuncHelp.ConvertChinase(txtInstrument.ShowText.Trim().ToString()).ToUpper()).ToDictionary(o => o.szInstrumentID, o => o.szInstrumentID + " " + o.szInstrumentName));
            }
            if (listInstrument.SelectItem == null) return;
            ReSelectExchange(listInstrument.SelectItem);
        }

        /// <summary>
        /// Double-clicking a row in the right list drops it from both dicSelectItems and the list,
        /// then redraws the list.
        /// </summary>
        void KnListInstrumentSelect_OnDoubleClickItem(KnListViewItems listViewItem, int index)
        {
            if(dicSelectItems.Keys.Contains(listViewItem.value)) dicSelectItems.Remove(listViewItem.value);
            listInstrumentSelect.Remove(listViewItem.value);
            listInstrumentSelect.RefDrawItems();
        }

        /// <summary>
        /// Double-clicking a row in the left list records it in dicSelectItems if not already
        /// there, adds it to the right list and focuses it there.
        /// </summary>
        void KnListInstruments_OnDoubleClickItem(KnListViewItems listViewItem, int index)
        {
            if (dicSelectItems == null) dicSelectItems = new Dictionary<string, string>();
            if (!dicSelectItems.Keys.Contains(listViewItem.value)) dicSelectItems.Add(listViewItem.value, listViewItem.displayText);
            listInstrumentSelect.AddItems(new Dictionary<string, string>() { { listViewItem.value, listViewItem.displayText } });
            listInstrumentSelect.FoucsItem(listViewItem.value);
        }

        /// <summary>
        /// Fills the left list with the instruments under the clicked tree node. Level 0 is an
        /// exchange node, matched by exchange ID only; deeper nodes are products, matched by both
        /// exchange and product ID.
        /// </summary>
        private void KnTreeExchange_OnTreeListViewItems(KnTreeListViewItem ListTreeListViewItems)//exchange and product
        {
            listInstrument.Clear();
            Dictionary<string, string> dic = new Dictionary<string,string>();
            if (ListTreeListViewItems.Level != 0)
            {
                KNDtSrvProductField productItem = (KNDtSrvProductField)ListTreeListViewItems.value;  
                dic = KnDataCenter.GetAllInstrumentInfo().Where(x=>x.szExchangeID ==productItem.szExchangeID&&x.szProductID == productItem.szProductID).ToDictionary(o => o.szInstrumentID, o => o.szInstrumentID + " " + o.szInstrumentName);
            }
            else 
            {
                KNDtSrvExchangeField productItem = (KNDtSrvExchangeField)ListTreeListViewItems.value;  
                dic = KnDataCenter.GetAllInstrumentInfo().Where(x=>x.szExchangeID ==productItem.szExchangeID).ToDictionary(o => o.szInstrumentID, o => o.szInstrumentID + " " + o.szInstrumentName);
            }
            listInstrument.AddItemsSerach(dic);
        }

        /// <summary>
        /// Setting DialogResult on a modal form closes it once the handler returns.
        /// </summary>
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// The form closes only after this handler returns, so SelectedInstrumentsId is assigned
        /// before the caller reads it. An empty right list yields an empty array rather than null.
        /// </summary>
        private void BtnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            if (listInstrumentSelect.DicShowListItems.Count == 0) { SelectedInstrumentsId = new string[0]; }
            else SelectedInstrumentsId = listInstrumentSelect.DicShowListItems.Select(x => x.Value.value).ToArray();
        }

        /// <summary>
        /// Adds every row currently shown in the left list to dicSelectItems, skipping IDs already
        /// present, then passes the whole dictionary to the right list and focuses its last key.
        /// </summary>
        private void BtnSelectAll_Click(object sender, EventArgs e)
        {
            if (listInstrument.DicShowListItems.Count == 0) return;
            foreach (var ListViewItems in listInstrument.DicShowListItems)
            {
                if (dicSelectItems == null)
                {
                    dicSelectItems = new Dictionary<string, string>();
                    dicSelectItems.Add(ListViewItems.Value.value, ListViewItems.Value.displayText);  
                }
                if (!dicSelectItems.Keys.Contains(ListViewItems.Value.value)) dicSelectItems.Add(ListViewItems.Value.value, ListViewItems.Value.displayText);
            }
            listInstrumentSelect.AddItems(dicSelectItems);
            listInstrumentSelect.FoucsItem(dicSelectItems.LastOrDefault().Key);  
        }



        /// <summary>
        /// Adds the rows selected in the left list. dicSelectItems collects them across clicks,
        /// while dic holds only this click's rows, and only dic is passed to AddItems.
        /// </summary>
        private void BtnAdd_Click(object sender, EventArgs e)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            if (listInstrument.SelectListItems != null && listInstrument.SelectListItems.Count != 0)
            {
                foreach (KnListViewItems Listviewitem in listInstrument.SelectListItems)
                {
                    // A null or empty dictionary is recreated with this row. The Contains check
                    // below then skips it, so it is not added twice.
                    if (dicSelectItems == null||dicSelectItems.Count == 0)
                    {
                        dicSelectItems = new Dictionary<string,string>();  
                        dicSelectItems.Add(Listviewitem.value, Listviewitem.displayText);      
                    }
                    if(!dicSelectItems.Keys.Contains(Listviewitem.value) )
                        dicSelectItems.Add(Listviewitem.value, Listviewitem.displayText);
                    dic.Add(Listviewitem.value,Listviewitem.displayText);
                }
                if (dicSelectItems == null || dicSelectItems.Count == 0) return;
                listInstrumentSelect.AddItems(dic);
                listInstrumentSelect.FoucsItem(listInstrument.SelectListItems.LastOrDefault().value);  
            }
        }

        /// <summary>
        /// Removes either all multi-selected rows of the right list or, when none are
        /// multi-selected, the single selected row, from both the list and dicSelectItems.
        /// </summary>
        private void BtnRemove_Click(object sender, EventArgs e)
        {
            if (listInstrumentSelect.SelectItem == null || listInstrumentSelect.SelectListItems == null) return;
            if (listInstrumentSelect.SelectListItems != null && listInstrumentSelect.SelectListItems.Count != 0)
            {
                foreach (KnListViewItems ListViewitem in listInstrumentSelect.SelectListItems)
                {
                    if(dicSelectItems.Keys.Contains(ListViewitem.value))dicSelectItems.Remove(ListViewitem.value);
                    listInstrumentSelect.Remove(ListViewitem.value);
                }
            }
            else
            {
                if (listInstrumentSelect.SelectItem  == null) return;
                // In this branch the row is first ensured in dicSelectItems and then removed, so
                // it is absent from the dictionary afterwards either way.
                if (dicSelectItems == null || dicSelectItems.Count == 0)
                {
                    dicSelectItems = new Dictionary<string, string>();
                    dicSelectItems.Add(listInstrumentSelect.SelectItem.value, listInstrumentSelect.SelectItem.displayText);
                }
                if (!dicSelectItems.Keys.Contains(listInstrumentSelect.SelectItem.value))dicSelectItems.Add(listInstrumentSelect.SelectItem.value, listInstrumentSelect.SelectItem.displayText);
                dicSelectItems.Remove(listInstrumentSelect.SelectItem.value);
                listInstrumentSelect.Remove(listInstrumentSelect.SelectItem.value);
            }
            // Redraws after removal, then clears the multi-selection so later removals start from
            // an empty selection.
            listInstrumentSelect.RefDrawItems();
            listInstrumentSelect.SelectListItems.Clear();

        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            
            base.OnClosing(e);
        }

        /// <summary>
        /// Empties both the right list and dicSelectItems together. Returns early when the list is
        /// already empty.
        /// </summary>
        private void BtnCancleAll_Click(object sender, EventArgs e)
        {
            if (listInstrumentSelect.DicShowListItems.Count == 0) return;
            listInstrumentSelect.Clear();
            dicSelectItems.Clear();
        }

        /// <summary>
        /// Type 1 moves the left list's instruments that pass the first filter of
        /// GetInstrumentByType into the right list. dicSelectItems becomes exactly that batch, and
        /// focus is skipped when nothing was added.
        /// </summary>
        private void BtnMainInstrument_Click(object sender, EventArgs e)
        {
            if (listInstrument.DicShowListItems == null || listInstrument.DicShowListItems.Count == 0) return;
            string lastInstrument = string.Empty;
            var mapInstruments = GetInstrumentByType(1, ref lastInstrument);
            listInstrumentSelect.AddItems(mapInstruments);
            dicSelectItems = mapInstruments;
            if (lastInstrument == string.Empty) { return; }
            listInstrumentSelect.FoucsItem(lastInstrument);
        }

        /// <summary>
        /// Same flow as the type-1 button, using filter type 2.
        /// </summary>
        private void BtnInstrument_Click(object sender, EventArgs e)
        {
            if (listInstrument.DicShowListItems == null || listInstrument.DicShowListItems.Count == 0) return;
            string lastInstrument = string.Empty;
            var mapInstruments = GetInstrumentByType(2, ref lastInstrument);
            listInstrumentSelect.AddItems(mapInstruments);  
            dicSelectItems = mapInstruments;
            if (lastInstrument == string.Empty) { return; }
            listInstrumentSelect.FoucsItem(lastInstrument);
        }

        /// <summary>
        /// Same flow with filter type 3, except that focus is requested even when lastInstrument is
        /// empty, and dicSelectItems receives a copy of the batch rather than the same dictionary.
        /// </summary>
        private void BtnMainContinue_Click(object sender, EventArgs e)
        {
            if (listInstrument.DicShowListItems == null || listInstrument.DicShowListItems.Count == 0) return;
            string lastInstrument = string.Empty;
            var mapInstruments = GetInstrumentByType(3, ref lastInstrument);
            listInstrumentSelect.AddItems(mapInstruments);
            listInstrumentSelect.FoucsItem(lastInstrument);
            dicSelectItems = mapInstruments.ToDictionary(o => o.Key, o => o.Value);

        }
        /// <summary>
        /// 选择合约 1 主力 2非主力 3 主力连续
        /// </summary>
        private Dictionary<string, string> GetInstrumentByType(int type, ref string lastInstrument)
        {
            // Walks the rows shown in the left list, skips IDs with no instrument info, applies
            // the type filter, skips duplicate IDs, and reports the last added ID through
            // lastInstrument. The caller's value is left unchanged when nothing passes.
            Dictionary<string, string> mapInstruments = new Dictionary<string, string>();
            
                foreach (var listViewItems in listInstrument.DicShowListItems)
                {
                    KNInstrumentField instrument = new KNInstrumentField();
                    if (!KnDataCenter.GetInstrumentInfo(listViewItems.Value.value, ref instrument)) continue;
                    // Type 1 keeps an instrument only if its tag is non-null, its fieldType is not
                    // Normal and its tag contains "主力". The first part short-circuits, so Contains
                    // is never called on a null tag.
                    if (type == 1 && (!(instrument.tag != null && instrument.fieldType != KNInstrumentFieldType.Normal) || !instrument.tag.Contains("主力")))
                    {
                        continue;
                    }
                    else if (type == 2 && (!(instrument.fieldType != KNInstrumentFieldType.Normal && instrument.tag != null) || instrument.tag.Contains("主力")))
                    {
                        // Type 2 keeps non-Normal instruments with a non-null tag that does not
                        // contain "主力". For rows A (non-Normal, tag "主力"), B (non-Normal, other
                        // tag) and C (Normal): type 1 gives {A}, type 2 gives {B} and type 3 gives
                        // {C}.
                        continue;
                    }
                    else if (type == 3 && instrument.fieldType != KNInstrumentFieldType.Normal)
                    {
                        // Type 3 keeps only instruments whose fieldType is Normal.
                        continue;
                    }
                    if (mapInstruments.ContainsKey(instrument.szInstrumentID)) continue;
                    mapInstruments.Add(instrument.szInstrumentID, instrument.szInstrumentID + " " + instrument.szInstrumentName);
                    lastInstrument = instrument.szInstrumentID;
                }
            
            return mapInstruments;

        }

    }
}
