using System;
using System.Linq;
using System.Net.Http;
using System.Reactive.Disposables;
using System.Text.RegularExpressions;
using Headless;
using MELVILIN.Interfaces;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using SchoolServer;
using Xamarin.Forms;
using Xunit;

// One phone, one UI thread and one Application.Current: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MELVILIN.Tests
{
    /// <summary>
    /// Drives the real App on the phone stand-in against the school server stand-in, which
    /// starts once, in-process, on a free loopback port that MELVILIN_SERVER points at.
    /// </summary>
    public static class AppDriver
    {
        static readonly Lazy<WebApplication> server = new Lazy<WebApplication>(() =>
        {
            var app = SchoolServerHost.StartAsync("http://127.0.0.1:0").GetAwaiter().GetResult();
            Environment.SetEnvironmentVariable("MELVILIN_SERVER", app.Urls.First());
            return app;
        });

        public static bool Closed;

        class Closer : ICloseApplication
        {
            public void closeApplication() => Closed = true;
        }

        /// <summary>A new App on the phone, as the start program makes it; it opens PreLogin.</summary>
        public static App Start()
        {
            _ = server.Value;
            Phone.Start();
            DependencyService.RegisterSingleton<ICloseApplication>(new Closer());
            Closed = false;
            lock (Phone.Alerts)
            {
                // The last app's alerts go unanswered (cancelled), so the handlers waiting on them end.
                foreach (var alert in Phone.Alerts) alert.SetResult(false);
                Phone.Alerts.Clear();
            }
            Phone.Online = true;
            (Application.Current as App)?.Timer.Stop(); // the last app ends: its polling stops
            var app = Phone.Launch(() => new App());
            Settle();
            return app;
        }

        /// <summary>Waits for the app's work and requests, then tells the page that shows that it appears.</summary>
        public static void Settle()
        {
            Phone.Settle();
            Phone.Run(Screen.Track);
            Phone.Settle();
        }

        /// <summary>A user's action on the UI thread, then what it set going.</summary>
        public static void Do(Action action)
        {
            Phone.Run(action);
            Settle();
        }

        public static string Shown => Phone.Run(Screen.Print);

        /// <summary>The numbers ("#N") the screen shows for a kind of control ("date", "switch", "picker", "pull to refresh"), in screen order.</summary>
        public static string[] Numbers(string kind) => Regex.Matches(Shown, @"[\[(]" + kind + @" (#\d+)").Select(m => m.Groups[1].Value).ToArray();

        /// <summary>The number a list row showing <paramref name="row"/> shows before <paramref name="label"/> (an icon), else its first.</summary>
        public static string NumberInRow(string row, string label = "") =>
            Regex.Match(Shown.Split('\n').First(l => Regex.IsMatch(l, @"^\s*\d+\. ") && l.Contains(row)), @"\[tap (#\d+)\] ?" + Regex.Escape(label)).Groups[1].Value;
        public static Page Current => Phone.Run(() => Screen.Current);

        /// <summary>Does the action while the app's server address points at a free port where nothing listens.</summary>
        public static void ServerDown(Action action)
        {
            var server = Environment.GetEnvironmentVariable("MELVILIN_SERVER");
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            try
            {
                Environment.SetEnvironmentVariable("MELVILIN_SERVER", new UriBuilder(server) { Port = port }.ToString());
                action();
            }
            finally
            {
                Environment.SetEnvironmentVariable("MELVILIN_SERVER", server);
            }
        }

        /// <summary>A call to the server stand-in as another user's phone makes it: form keys and values ("profile_pic": a file's name to upload).</summary>
        public static void Post(string route, params string[] form)
        {
            using (var http = new HttpClient())
            using (var content = new MultipartFormDataContent())
            {
                for (int i = 0; i < form.Length; i += 2)
                    if (form[i] == "profile_pic") content.Add(new ByteArrayContent(new byte[] { 1 }), form[i], form[i + 1]);
                    else content.Add(new StringContent(form[i + 1]), form[i]);
                http.PostAsync(Environment.GetEnvironmentVariable("MELVILIN_SERVER") + "/" + route, content).Result.EnsureSuccessStatusCode();
            }
        }

        /// <summary>Changes the server stand-in's data where no route makes that change; disposing undoes it.</summary>
        internal static IDisposable Change(Action<Seed> change, Action<Seed> undo)
        {
            var store = server.Value.Services.GetRequiredService<Store>();
            lock (store.Gate) change(store.D);
            return Disposable.Create(() => { lock (store.Gate) undo(store.D); });
        }

        /// <summary>
        /// Taps a page colour and then the menu's second colour (#55bbd2) among the master's colour
        /// buttons, and checks the setting the pages bind to, the menu's background and its labels.
        /// </summary>
        public static void Recolour(Func<MELVILIN.Models.StudentSetting> setting, string pageColour)
        {
            Button Swatch(string colour) => Screen.Visible().OfType<Button>().Last(b => b.BackgroundColor == Color.FromHex(colour));
            Do(() => Swatch(pageColour).SendClicked());
            Do(() => Swatch("#55bbd2").SendClicked()); // the menu's row comes last
            Assert.Equal(Color.FromHex(pageColour), setting().PrimaryColor);
            Assert.Equal(Color.FromHex("#55bbd2"), setting().MenuBgColor);
            Assert.True(Phone.Run(() => Screen.Visible().OfType<Layout>().Any(l => l.BackgroundColor == Color.FromHex("#55bbd2"))));
            Assert.Equal(Color.FromHex("#ffffff"), Phone.Run(() => ((Label)Screen.Find("تصميم القائمة")).TextColor));
        }

        /// <summary>Starts the app and logs in from PreLogin as the role's button and the user given.</summary>
        public static App LogIn(string roleButton, string user, string password)
        {
            var app = Start();
            Do(() => Screen.Tap(roleButton));
            Do(() => Screen.Type("Email", user));
            Do(() => Screen.Type("EntryText", password));
            Do(() => Screen.Tap("LoginButton"));
            return app;
        }
    }
}
