namespace KNPlugin
{
    /// <summary>
    /// Contract of every plug-in (login, grids, windows, dialogs): the host finds it by its id,
    /// initialises it, hands it parameters, shows its control and uninitialises it.
    /// KNMultiWindow.IKNWindow extends it.
    /// </summary>
    public interface KnIPlugin
    {
        void Initialize();

        void SetParam(params object[] param);

        void UnInitialize();

        string GetPluginID();

        object GetControl();

        KnPluginType GetPluginType();
    }
}
