/*
 * Contract for a component that names its KnAdapter type, answers or takes KnOperMessage calls
 * with extra parameters, and can be started and disposed.
 */
namespace ElteRio
{
    public interface KnIAdapter
    {
        KnAdapter GetAdapterType();

        object GetAssignData(KnOperMessage message, params object[] sendParams);

        void SendMessage(KnOperMessage message, params object[] sendParams);

        void Start();

        void Dispose();
    }
}
