using System.Windows.Forms;

namespace KNMultiWindow
{
    /// <summary>
    /// The split panel that KNWindowManager puts around two windows of a workspace tab (missing
    /// from the project; written from its callers): a plain SplitContainer, so DeleteWindow can tell
    /// its own split panels from other containers by type.
    /// </summary>
    public class KNSplitContainer : SplitContainer
    {
    }
}
