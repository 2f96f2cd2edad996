namespace KNAfterwardsTip.Properties
{
    /// <summary>
    /// The after-trade tip's sound files, relative to the program folder. None ships: a missing
    /// file plays nothing (KnAfterwardsTipPlugin.SoundStart checks File.Exists).
    /// </summary>
    internal static class Resources
    {
        /// <summary>New order.</summary>
        internal static string OrderInster
        {
            get { return "Sound\\OrderInster.wav"; }
        }

        /// <summary>Fill.</summary>
        internal static string Deal
        {
            get { return "Sound\\Deal.wav"; }
        }

        /// <summary>Triggered condition order.</summary>
        internal static string Condition
        {
            get { return "Sound\\Condition.wav"; }
        }

        /// <summary>Cancel.</summary>
        internal static string CancelOrder
        {
            get { return "Sound\\CancelOrder.wav"; }
        }
    }
}
