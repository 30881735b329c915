// Stand-in for Plugin.Connectivity: reports this machine's real network state while the phone's
// network is on (Headless.Phone.Online, which the start program's `offline` and `online` turn off
// and on), none while it is off. The school server may be on this machine, so an interface that
// is up, loopback included, counts.
using System.Linq;
using System.Net.NetworkInformation;
using Headless;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    using Plugin.Connectivity.Abstractions;

    public static class CrossConnectivity
    {
        static IConnectivity current;
        public static bool IsSupported => true;
        public static IConnectivity Current => current ?? (current = new MachineConnectivity());
        public static void Dispose() => current = null;
    }

    class MachineConnectivity : IConnectivity
    {
        public bool IsConnected => Phone.Online && NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up || n.NetworkInterfaceType == NetworkInterfaceType.Loopback);
    }
}
