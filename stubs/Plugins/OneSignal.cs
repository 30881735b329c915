// Stand-in for Com.OneSignal: push notifications need the OneSignal service and a phone, so
// StartInit/EndInit only record the app id that the app starts with.
namespace Com.OneSignal.Abstractions
{
    public interface IOneSignal
    {
        IOneSignal StartInit(string appId);
        IOneSignal EndInit();
        string AppId { get; }
        bool Started { get; }
    }
}

namespace Com.OneSignal
{
    using Com.OneSignal.Abstractions;

    public static class OneSignal
    {
        public static IOneSignal Current { get; } = new OneSignalStandIn();
    }

    class OneSignalStandIn : IOneSignal
    {
        public string AppId { get; private set; }
        public bool Started { get; private set; }
        public IOneSignal StartInit(string appId) { AppId = appId; Started = false; return this; }
        public IOneSignal EndInit() { Started = AppId != null; return this; }
    }
}
