/*
 * Works as the go-between for the grid style and grid column settings views. The show messages
 * store the style or column dictionary they carry and raise an event to open the view.
 * GetAssignData hands those stored values and the confirm flag back on the matching GET messages.
 * SetGridStyle and SetIsConfirmToSetGrid let callers overwrite the style and the flag directly.
 * The two style messages only pass a view style through to their event.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DorriVik;
using DorriVik.BravaTor;

namespace ElteRio.ConfigAdapter {

    public class KnSetGridAdapter : KnIAdapter {

        private KnGridStyle gridStyle;
        private Dictionary<string, KnGridColumnStyle> gridColumnStyles;
        /// <summary>
        /// Stays false until SetIsConfirmToSetGrid is called. It can be read through
        /// GetIsConfirmToSetGrid or through GETISCONFIRMTOSETGRID, which returns it boxed as
        /// object.
        /// </summary>
        private bool isConfirmToSetGrid = false;
        /// <summary>
        /// Always ADAPTERSETGRID. The adapter value carried in SHOWSETGRIDSTYLEFORM is only
        /// forwarded to the event and never changes this field.
        /// </summary>
        private KnAdapter adapterType = KnAdapter.ADAPTERSETGRID;

        public delegate void ShowSetGridStyleForm(KnGridStyle style, string gridName, KnAdapter adapterType);

        public delegate void ShowSetGridColumnForm(Dictionary<string, KnGridColumnStyle> columnStyles, string gridName);

        public delegate void SetGridStyleFormStyle(KnSetGridStyleFormStyle style);

        public delegate void SetGridColumnFormStyle(KnSetGridColumnFormStyle style);

        public event SetGridStyleFormStyle OnSetGridStyleFormStyle;

        public event SetGridColumnFormStyle OnSetGridColumnFormStyle;

        public event ShowSetGridStyleForm OnShowSetGridStyleForm;

        public event ShowSetGridColumnForm OnShowSetGridColumnForm;

        public KnAdapter GetAdapterType() {
            return adapterType;
        }

        public void SetIsConfirmToSetGrid(bool isConfirm) {
            isConfirmToSetGrid = isConfirm;
        }

        public void SetGridStyle(KnGridStyle gridStyle) {
            this.gridStyle = gridStyle;
        }

        public bool GetIsConfirmToSetGrid() {
            return isConfirmToSetGrid;
        }

        /// <summary>
        /// Returns null for any other message, and also for the style or columns while they have
        /// not been set yet.
        /// </summary>
        public object GetAssignData(KnOperMessage message, params object[] sendParams) {

            switch (message) {

                case KnOperMessage.GETSETGRIDSTYLE:
                    return gridStyle;
                case KnOperMessage.GETSETGRIDCOLUMNSTYLES:
                        return gridColumnStyles;
                case KnOperMessage.GETISCONFIRMTOSETGRID:
                        return isConfirmToSetGrid;
            }

            return null;
        }

        public void SendMessage(KnOperMessage message, params object[] sendParams) {

            switch (message) {

                case KnOperMessage.SHOWSETGRIDSTYLEFORM:

                    // SHOWSETGRIDSTYLEFORM needs a KnGridStyle at [0], a grid name at [1] and a
                    // KnAdapter at [2]. With fewer than three items it logs the error and stops.
                    if (sendParams.Count() < 3) {
                        IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.ERROR, "[KnSetGridAdapter] 打开grid样式的窗口样式出错 :{0}", sendParams);
                        break;
                    }

                    // The style is stored even when no handler is attached, so a later
                    // GETSETGRIDSTYLE still returns it. A null name at [1] makes the ToString call
                    // throw.
                    gridStyle = (KnGridStyle)sendParams[0];
                    KnAdapter adapter = (KnAdapter)sendParams[2];

                    if (OnShowSetGridStyleForm != null) {

                        OnShowSetGridStyleForm(gridStyle, sendParams[1].ToString(), adapter);
                    }

                    break;

                case KnOperMessage.SHOWSETGRIDCOLUMNFORM:

                    // Needs the column dictionary at [0] and a grid name at [1].
                    if (sendParams.Count() < 2) {
                        IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.ERROR, "[KnSetGridAdapter] 打开grid列属性窗口样式出错 :{0}", sendParams);
                        break;
                    }
                    // Stored before the event, so GETSETGRIDCOLUMNSTYLES returns this same
                    // dictionary instance afterwards.
                    gridColumnStyles = (Dictionary<string, KnGridColumnStyle>)sendParams[0];

                    if (OnShowSetGridColumnForm != null) {

                        OnShowSetGridColumnForm((Dictionary<string, KnGridColumnStyle>)sendParams[0], sendParams[1].ToString());
                    }

                    break;

                case KnOperMessage.SETGRIDSTYLEFORMSTYLE:
                    if (sendParams.Count() == 0) {
                        IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.ERROR, "[KnSetGridAdapter] 设置grid样式的窗口样式出错 :{0}", sendParams);
                        break;
                    }
                    // Only a non-empty array gets past the check above. The cast happens only when
                    // a handler exists, so a wrong type throws only in that case.
                    if (OnSetGridStyleFormStyle != null) {

                        KnSetGridStyleFormStyle gridStyleFormStyle = (KnSetGridStyleFormStyle)sendParams[0];

                        OnSetGridStyleFormStyle(gridStyleFormStyle);
                    }

                    break;

                case KnOperMessage.SETGRIDCOLUMNFORMSTYLE:

                    if (sendParams.Count() == 0) {
                        IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.ERROR, "[KnSetGridAdapter] 设置grid列属性的窗口样式出错 :{0}", sendParams);
                        break;
                    }
                    if (OnSetGridColumnFormStyle != null) {

                        KnSetGridColumnFormStyle gridColumnFormStyle = (KnSetGridColumnFormStyle)sendParams[0];

                        OnSetGridColumnFormStyle(gridColumnFormStyle);
                    }

                    break;
            }
        }

        public void Start() {
        }

        public void Dispose() {
        }
    }
}
