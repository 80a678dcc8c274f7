// Stand-in for Unity's legacy UnityEngine.Network and NetworkPlayer (engine not available here): called members only.
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace UnityEngine
{
    public struct NetworkPlayer
    {
        /// <summary>
        /// Every NetworkPlayer in this stub reports this machine's first IPv4 address. In Unity, a
        /// NetworkPlayer for a connected peer reports that peer's address.
        /// </summary>
        public string ipAddress
        {
            get
            {
                try
                {
                    foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
                    {
                        if (nic.OperationalStatus != OperationalStatus.Up || nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                        {
                            continue;
                        }
                        foreach (var address in nic.GetIPProperties().UnicastAddresses)
                        {
                            if (address.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                return address.Address.ToString();
                            }
                        }
                    }
                }
                catch (NetworkInformationException)
                {
                }
                return "127.0.0.1";
            }
        }
    }

    public class Network
    {
        public static NetworkPlayer player
        {
            get { return new NetworkPlayer(); }
        }
    }
}
