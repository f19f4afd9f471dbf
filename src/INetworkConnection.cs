/*
 * Contract exposing a read-only IsConnected flag and a parameterless check method.
 */
namespace TelneTo
{
    public interface INetworkConnection
    {
        bool IsConnected { get; }
        void CheckNetworkConnection();
    }
}
