/*
 * Bundles the styles for an instrument selector's buttons, frame, list and tree views, search box,
 * labels and divider line, each created with its defaults so none is null on a new instance.
 */
namespace DorriVik.BravaTor
{
    public class KnInstrumentSelectorStyle
    {
        
        public KnButtonStyle buttonStyle = new KnButtonStyle();
        public KnFrameStyle frameStyle = new KnFrameStyle();
        public KnListViewStyle listViewStyle = new KnListViewStyle();
        public KnTreeListViewStyle treeListViewStyle = new KnTreeListViewStyle();
        public KnSearchTextBoxStyle textBoxStyle = new KnSearchTextBoxStyle();
        public KnUserLabelStyle labelStyle = new KnUserLabelStyle();
        public KnUserDevideLineStyle userDevideLineStyle = new KnUserDevideLineStyle();
    }
}
