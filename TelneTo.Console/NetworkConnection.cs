// The machine's network state: connected while a network interface other than loopback is up.
using System.Linq;
using System.Net.NetworkInformation;

namespace TelneTo.Head
{
    public class NetworkConnection : INetworkConnection
    {
        public bool IsConnected { get; private set; }

        public void CheckNetworkConnection()
        {
            IsConnected = NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
        }
    }
}
