/*
 * Collects the frame, button, time editor, text box and label styles for a line location form.
 * Copy duplicates each nested style through its own Copy, so the result shares no style objects
 * with the source.
 */
namespace DorriVik.BravaTor
{
    public class KnLineLocationStyle
    {
        public KnFrameStyle fromStyle = new KnFrameStyle();
        public KnButtonStyle KnButtonStyle = new KnButtonStyle();
        public KnUserTimeEditStyle timeStyle = new KnUserTimeEditStyle();
        public KnUserTextBoxStyle textBoxStyle = new KnUserTextBoxStyle();
        public KnUserLabelStyle labelStyle = new KnUserLabelStyle();

        public KnLineLocationStyle Copy()
        {
            KnLineLocationStyle tmp = new KnLineLocationStyle()
            {
                fromStyle = this.fromStyle.Copy(),
                KnButtonStyle = this.KnButtonStyle.Copy(),
                timeStyle = this.timeStyle.Copy(),
                labelStyle = this.labelStyle.Copy(),
                textBoxStyle = this.textBoxStyle.Copy()
            };

            return tmp;
        }
    }
}
