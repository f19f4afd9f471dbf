// Replaces the NuGet package "Xam.Plugin.Connectivity" (namespaces Plugin.Connectivity and
// Plugin.Connectivity.Abstractions), which NuGet does not serve here. Real checks on this machine:
// IsConnected asks the network interfaces, IsRemoteReachable makes a TCP connection.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
        Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000);
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new MachineConnectivity();

        class MachineConnectivity : IConnectivity
        {
            // Connected while a network interface other than loopback is up.
            public bool IsConnected => NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);

            // Reachable when a TCP connection to host:port opens within msTimeout milliseconds.
            public async Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000)
            {
                using (var client = new TcpClient())
                {
                    try
                    {
                        Task connect = client.ConnectAsync(host, port);
                        if (await Task.WhenAny(connect, Task.Delay(msTimeout)) != connect)
                            return false;
                        await connect;
                        return client.Connected;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
            }
        }
    }
}
