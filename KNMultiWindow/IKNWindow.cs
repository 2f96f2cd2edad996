/*
 * Declares what a hosted window must provide as both a Win32 window and a KnIPlugin: a title, a
 * context menu and whether it can be removed. It also raises lifecycle events, accepts parameters
 * one key-value pair at a time and carries a NeedSaveCount counter.
 */
using System;
using System.Collections.Generic;
using KNPlugin;
using System.Windows.Forms;

namespace KNMultiWindow
{
    public interface IKNWindow : IWin32Window, KnIPlugin
    {
        string Title { get; }
        ContextMenuStrip MyContextMenuStrip { get; }
        bool Removable { get; }
        void WindowModeInitialize();

        event EventHandler Loaded;
        event EventHandler Actived;
        event EventHandler Hovered;
        event EventHandler Leaved;
        event EventHandler WindowModeInitialized;

        void SetParameter(KeyValuePair<string, object> parameter);

        Dictionary<string, object> Parameters { get; }

        int NeedSaveCount { get; set; }
    }
}
