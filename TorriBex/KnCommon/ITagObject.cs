namespace TorriBex.KnCommon
{
    /// <summary>
    /// An object that hands out the tag it carries, read-only.
    /// </summary>
    public interface ITagObject
    {
        object Tag { get; }
    }
}
