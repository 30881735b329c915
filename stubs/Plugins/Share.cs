// Stand-in for Plugin.Share: opening a link in the browser is done by the phone, outside the
// app, so it is recorded by the phone stand-in (Headless.Phone.Outside).
using System.Threading.Tasks;
using Headless;

namespace Plugin.Share.Abstractions
{
    public class BrowserOptions { }

    public interface IShare
    {
        Task<bool> OpenBrowser(string url, BrowserOptions options = null);
    }
}

namespace Plugin.Share
{
    using Plugin.Share.Abstractions;

    public static class CrossShare
    {
        public static bool IsSupported => true;
        public static IShare Current { get; } = new PhoneShare();
    }

    class PhoneShare : IShare
    {
        public Task<bool> OpenBrowser(string url, BrowserOptions options = null)
        {
            Phone.Outside("browser " + url);
            return Task.FromResult(true);
        }
    }
}
