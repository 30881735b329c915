// The start: does the phone's part and no more. It starts the phone stand-in, creates the real
// MELVILIN.App (which opens PreLogin itself), prints the page on screen as text and takes the
// user's actions from standard input, one a line.
using System;
using Headless;
using MELVILIN.Interfaces;
using Xamarin.Forms;

namespace MELVILIN.Example
{
    /// <summary>ICloseApplication, the phone's part: leaving the app ends the program.</summary>
    class CloseApplication : ICloseApplication
    {
        /// <summary>
        /// RequestQuit sets Phone.Quit, which the read loop checks before each line, so the program
        /// ends after the current action and its Show.
        /// </summary>
        public void closeApplication() => Phone.RequestQuit();
    }

    static class Program
    {
        /// <summary>
        /// Printed once at start and again for any verb the switch does not know.
        /// </summary>
        const string Help = "actions: type NAME TEXT | tap NAME-or-text | enter NAME | choose PICKER N | date PICKER yyyy-MM-dd | toggle SWITCH | row LIST N | refresh LIST | back | pick PATH | sleep | resume | offline | online | link URL | show | quit";

        static int Main()
        {
            // UTF-8 output lets non-ASCII page text, such as the login alerts, print as written.
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            Phone.Start();
            Phone.WentOutside += what => Console.WriteLine("[phone] " + what);
            // Registered after Start and before Launch, so it is in place before the app is
            // created.
            DependencyService.RegisterSingleton<ICloseApplication>(new CloseApplication());

            // The app is kept so that sleep, resume and link can send those events to it.
            var app = Phone.Launch(() => new App());
            Show();
            Console.WriteLine(Help);

            string line;
            // Ends when input runs out or the app has asked to quit.
            while (!Phone.Quit && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                // Splits at the first space only. For example, "type UserName ali" gives the verb
                // "type" and the rest "UserName ali", which the type case splits again into
                // "UserName" and "ali".
                var parts = line.Split(new[] { ' ' }, 2);
                string verb = parts[0], rest = parts.Length > 1 ? parts[1].Trim() : "";
                Console.WriteLine("> " + line);
                try
                {
                    switch (verb)
                    {
                        case "quit": return 0;
                        case "show": break;
                        case "type":
                            var typed = rest.Split(new[] { ' ' }, 2);
                            Phone.Run(() => Screen.Type(typed[0], typed.Length > 1 ? typed[1] : ""));
                            break;
                        case "tap": Phone.Run(() => Screen.Tap(rest)); break;
                        case "enter": Phone.Run(() => Screen.Complete(rest)); break;
                        case "choose":
                            // LastIndexOf lets the picker name contain spaces: "choose Role picker
                            // 2" gives "Role picker" and 2. With no space, chosen is -1 and
                            // Substring throws; the catch below prints the message.
                            var chosen = rest.LastIndexOf(' ');
                            Phone.Run(() => Screen.Choose(rest.Substring(0, chosen), int.Parse(rest.Substring(chosen + 1))));
                            break;
                        case "date":
                            var dated = rest.LastIndexOf(' ');
                            // Parsed with invariant culture, so yyyy-MM-dd reads the same whatever
                            // the machine's culture.
                            Phone.Run(() => Screen.Date(rest.Substring(0, dated), DateTime.Parse(rest.Substring(dated + 1), System.Globalization.CultureInfo.InvariantCulture)));
                            break;
                        case "toggle": Phone.Run(() => Screen.Toggle(rest)); break;
                        case "row":
                            var cut = rest.LastIndexOf(' ');
                            Phone.Run(() => Screen.Row(rest.Substring(0, cut), int.Parse(rest.Substring(cut + 1))));
                            break;
                        case "refresh": Phone.Run(() => Screen.Refresh(rest)); break;
                        case "back": Phone.Run(Screen.Back); break;
                        // Only sets the answer for the next picker; continue skips Show because
                        // nothing on screen changed.
                        case "pick": Phone.PickedFile = rest; Console.WriteLine("the next picker answers " + rest); continue;
                        case "sleep": Phone.Run(() => app.SendSleep()); break;
                        case "resume": Phone.Run(() => app.SendResume()); break;
                        // Only flips the flag that the connectivity plugin reports; the page is
                        // shown again as it is.
                        case "offline": Phone.Online = false; break;
                        case "online": Phone.Online = true; break;
                        case "link": Phone.Run(() => app.SendOnAppLinkRequestReceived(new Uri(rest))); break;
                        // continue skips Show after printing the help.
                        default: Console.WriteLine(Help); continue;
                    }
                }
                catch (Exception e)
                {
                    // Prints the inner exception's message when there is one, otherwise the
                    // exception's own, and then reads the next line.
                    Console.WriteLine("! " + (e.InnerException ?? e).Message);
                }
                Show();
            }
            if (Phone.Quit) Console.WriteLine("[phone] the app closed");
            return 0;
        }

        /// <summary>
        /// Settles before Track so the page is complete, and again after it so anything Track
        /// queued is finished before Screen.Print runs on the UI thread.
        /// </summary>
        static void Show()
        {
            Phone.Settle();
            Phone.Run(Screen.Track);
            Phone.Settle();
            Console.Write(Phone.Run(Screen.Print));
        }
    }
}
