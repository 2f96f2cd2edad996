/*
 * Plugs the draw-line order window into the host as a function plugin and keeps at most one
 * instance of it open. Initialize registers the adapter and subscribes to its show, style and
 * close events. A style event arriving before show supplies the style and owner form that show
 * uses; without one, the default style and a null owner are used. Closing the window clears the
 * reference, so the next show creates a new one.
 */
using System.Windows.Forms;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.FuncAdapter;
using ElteRio.UI;

namespace KNDrawLineOrder
{
    public class KnDrawLineOrderPlugin : KNPlugin.KnIPlugin
    {
        private KnDrawLineOrder drawLine = null;
        private KnDrawLineOrderAdapter adapter = new KnDrawLineOrderAdapter();
        private Form finForm;

        private KnDrawLineStyle style = new KnDrawLineStyle();

        public KnDrawLineOrderPlugin()
        {
        }

        public void Initialize()
        {
            KnAdapters.RegisterAdapter(adapter);
            adapter.EventShow += new KnDrawLineOrderAdapter.Show(adapter_EventShow);
            adapter.EventSetStyle += new KnDrawLineOrderAdapter.SetStyle(adapter_EventSetStyle);
            adapter.EventClose += new KnDrawLineOrderAdapter.Close(adapter_EventClose);
        }

        /// <summary>
        /// Stores the style and owner for windows created later. An open window only gets its
        /// owner, position and topmost flag updated, not its styling. Example: an 800x600 owner at
        /// (100,50) puts the window's top-left corner at (500,350).
        /// </summary>
        void adapter_EventSetStyle(KnDrawLineStyle style, Form form)
        {
            this.style = style;
            finForm = form;
            if (drawLine != null)
            {
                drawLine.Owner = form;
                drawLine.Location = new System.Drawing.Point(finForm.Location.X+finForm.Width/2,finForm.Location.Y+finForm.Height/2);
                drawLine.TopMost = true;
            }
        }

        void adapter_EventShow()
        {
            // A show request while a window is already open does nothing.
            if (drawLine != null)
            {
                return;
            }

            drawLine = new KnDrawLineOrder(style);
            drawLine.Owner = finForm;
            drawLine.FormClosing += new FormClosingEventHandler(drawLine_FormClosing);
            drawLine.Show();
        }

        void adapter_EventClose()
        {
            if (drawLine == null)
            {
                return;
            }

            // Only a visible window is closed; the FormClosing handler then clears the reference.
            if (drawLine.Visible)
            {
                drawLine.Close();
            }
        }
                
        /// <summary>
        /// Clearing the reference here also covers the user closing the window directly, so a later
        /// show can build a fresh one.
        /// </summary>
        private  void drawLine_FormClosing(object sender, FormClosingEventArgs e)
        {
            drawLine = null;
        }

        public void SetParam(params object[] param)
        {
        }

        public void UnInitialize()
        {
        }

        public string GetPluginID()
        {
            return "DrawLineOrder";
        }

        public object GetControl()
        {
            return null;
        }

        public KNPlugin.KnPluginType GetPluginType()
        {
            return KNPlugin.KnPluginType.FUNC;
        }
    }
}
