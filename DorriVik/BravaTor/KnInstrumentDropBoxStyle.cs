/*
 * Groups the text box, product drop-down and drop-down styles an instrument drop box uses, each
 * created with defaults.
 */
namespace DorriVik.BravaTor
{
    public class KnInstrumentDropBoxStyle
    {
        public KnUserTextBoxStyle KnUserTextBoxStyle = new KnUserTextBoxStyle();
        public KnProductDropDownStyle KnProductDropDownStyle = new KnProductDropDownStyle();
        public KnDropDownStyle KnDropDownStyle = new KnDropDownStyle();
    }
}
