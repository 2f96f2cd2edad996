using IxveZa;

namespace ElteRio.ISM
{
    using IxveZa = global::IxveZa.IxveZa;

    /// <summary>
    /// History of the subscription manager: what happened to which subscription and its user
    /// count afterwards, written to the trace log.
    /// </summary>
    public static class Recorder
    {
        public static void Record(RecordType type, string key, int refCount)
        {
            IxveZa.Write(IxveZaEnum.Trace, "[ISM] {0} {1} 引用数：{2}", type, key, refCount);
        }
    }
}
