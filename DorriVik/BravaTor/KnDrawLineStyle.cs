/*
 * Holds only three nested styles, frame, button and number up-down, as public fields that
 * serialize as child elements.
 */
using DorriVik.BravaTor;
using System.Xml.Serialization;
namespace DorriVik.BravaTor
{
    public class KnDrawLineStyle
    {
        public KnFrameStyle fromStyle = new KnFrameStyle();

        public KnButtonStyle KnButtonStyle = new KnButtonStyle();

        public KnNumberUpDownStyle KnNumberUpDownStyle = new KnNumberUpDownStyle();
    }
}
