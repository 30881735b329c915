// The phone's screen, for the start program and the tests: which page shows, the page as text
// (title, labels, entries with their x:Name, buttons, list rows numbered, tappable views and
// controls without a name or text numbered "#N"), and the user's touches (type into an entry,
// tap a button or a tappable view, choose, set a date, turn a switch, tap a list row, pull to
// refresh, the back button). Everything here runs on the UI thread (wrap calls in Phone.Run).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Headless
{
    public static class Screen
    {
        static Page shown;
        static List<View> tappables = new List<View>();

        /// <summary>
        /// The controls on screen that carry a number ("#N" in the printout), in screen order: every
        /// view that takes a tap, and each button, picker, date picker, switch and pull to refresh
        /// that has neither a name nor a text to be found by.
        /// </summary>
        public static List<View> Tappables() => Visible().OfType<View>().Where(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any()
            || (v is Button || v is Picker || v is DatePicker || v is Switch || v is IRefreshable && !(v is IRowList)) && NameOf(v) == null && string.IsNullOrWhiteSpace(TextOf(v))).ToList();

        /// <summary>The page on top: the last modal page, else the main page (a navigation page's current page).</summary>
        public static Page Current
        {
            get
            {
                var main = Application.Current?.MainPage;
                if (main == null) return null;
                var modal = main.Navigation.ModalStack;
                var page = modal.Count > 0 ? modal[modal.Count - 1] : main;
                while (true)
                {
                    if (page is NavigationPage nav && nav.CurrentPage != null) page = nav.CurrentPage;
                    else if (page is FlyoutPage flyout && flyout.Detail != null) page = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                    else if (page is TabbedPage tabs && tabs.CurrentPage != null) page = tabs.CurrentPage;
                    else return page;
                }
            }
        }

        /// <summary>Tells the page that shows now, if it changed, that it appears (and the last one that it went).</summary>
        public static void Track()
        {
            var now = Current;
            if (now == shown) return;
            shown?.SendDisappearing();
            shown = now;
            if (now == null) return;
            // Drawn on the phone: from now on its alerts show.
            now.IsPlatformEnabled = true;
            if (Application.Current.MainPage != null) Application.Current.MainPage.IsPlatformEnabled = true;
            now.SendAppearing();
        }

        // ---- reading the screen ----

        public static IEnumerable<Element> Visible(Element root = null)
        {
            root = root ?? Current;
            if (root == null) yield break;
            if (root is VisualElement v && !v.IsVisible) yield break;
            yield return root;
            foreach (var child in Children(root))
                foreach (var e in Visible(child))
                    yield return e;
        }

        static IEnumerable<Element> Children(Element e)
        {
            if (e is IRowList rowList) return new Element[] { rowList.Header }.Where(h => h != null).Concat(e.LogicalChildren.Where(c => c is View));
            if (e is ListView list) return list.TemplatedItems.OfType<ViewCell>().Select(c => c.View).Where(c => c != null);
            if (e is ContentPage page) return page.Content == null ? new Element[0] : new Element[] { page.Content };
            if (e is ContentView cv) return cv.Content == null ? new Element[0] : new Element[] { cv.Content };
            if (e is ScrollView sv) return sv.Content == null ? new Element[0] : new Element[] { sv.Content };
            if (e is Layout<View> layout) return layout.Children;
            return e.LogicalChildren.Where(c => c is View);
        }

        /// <summary>The x:Name the element has in the nearest name scope, or null.</summary>
        public static string NameOf(Element e)
        {
            for (Element scopeOwner = e; scopeOwner != null; scopeOwner = scopeOwner.Parent)
            {
                if (NameScope.GetNameScope(scopeOwner) is NameScope scope
                    && typeof(NameScope).GetField("_values", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(scope) is Dictionary<object, string> values
                    && values.TryGetValue(e, out var name))
                    return name;
            }
            return string.IsNullOrEmpty(e.StyleId) || e.StyleId == e.GetType().FullName ? null : e.StyleId;
        }

        public static string TextOf(Element e)
        {
            switch (e)
            {
                case Label l: return l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text;
                case Button b: return b.Text;
                case Entry en: return en.Text;
                case Editor ed: return ed.Text;
                case Picker p: return p.Title;
                case Span s: return s.Text;
                default:
                    var text = e.GetType().GetProperty("Text", BindingFlags.Public | BindingFlags.Instance);
                    return text?.PropertyType == typeof(string) ? (string)text.GetValue(e) : null;
            }
        }

        /// <summary>The page as text, one line an element worth showing.</summary>
        public static string Print()
        {
            var page = Current;
            var sb = new StringBuilder();
            if (page == null) return "(no page)\n";
            sb.Append("== ").Append(page.GetType().Name);
            if (!string.IsNullOrEmpty(page.Title)) sb.Append(": ").Append(page.Title);
            sb.Append(" ==\n");
            tappables = Tappables();
            Print(page, sb, 0);
            lock (Phone.Alerts)
                foreach (var alert in Phone.Alerts)
                    sb.Append($"[alert {alert.Title}: {alert.Message}]{(alert.Accept != null ? " [" + alert.Accept + "]" : "")}{(alert.Cancel != null ? " [" + alert.Cancel + "]" : "")}\n");
            return sb.ToString();
        }

        static void Print(Element e, StringBuilder sb, int depth)
        {
            if (e is VisualElement v && !v.IsVisible) return;
            var line = Describe(e);
            if (line != null) sb.Append(' ', depth * 2).Append(line).Append('\n');
            if (e is IRowList || e is ListView)
            {
                // A list's header shows above its rows, not numbered.
                var header = (e as IRowList)?.Header;
                if (header != null) Print(header, sb, depth + 1);
                var rows = Children(e).Where(r => r != header).ToList();
                var group = GroupProperty(e);
                object key = null;
                for (int i = 0; i < rows.Count; i++)
                {
                    // A grouped list shows each group's key above its rows.
                    var item = rows[i].BindingContext;
                    var next = group == null ? null : item?.GetType().GetProperty(group)?.GetValue(item);
                    if (group != null && (i == 0 || !Equals(next, key))) sb.Append(' ', depth * 2 + 2).Append('[').Append(next).Append("]\n");
                    key = next;
                    sb.Append(' ', depth * 2 + 2).Append(i + 1).Append(". ").Append(Flatten(rows[i])).Append('\n');
                }
                return;
            }
            if (e is Picker || e is DatePicker) return;  // their choices are on their own line
            foreach (var child in Children(e)) Print(child, sb, line != null ? depth + 1 : depth);
        }

        /// <summary>The property a list groups its items by: its own group descriptors, or its data source's.</summary>
        static string GroupProperty(Element list)
        {
            object Descriptors(object owner) => owner?.GetType().GetProperty("GroupDescriptors")?.GetValue(owner);
            var descriptors = Descriptors(list)
                ?? Descriptors(list.GetType().GetProperty("DataSource")?.GetValue(list))
                ?? Descriptors(list.GetType().GetProperty("ItemsSource")?.GetValue(list));
            var first = (descriptors as IEnumerable)?.Cast<object>().FirstOrDefault();
            return first?.GetType().GetProperty("PropertyName")?.GetValue(first) as string;
        }

        /// <summary>A numbered control's "#N" before the rest of its description.</summary>
        static string Number(Element e, string rest)
        {
            var k = e is View v ? tappables.IndexOf(v) + 1 : 0;
            return k == 0 ? rest : rest.Length == 0 ? "#" + k : "#" + k + " " + rest;
        }

        /// <summary>"[tap #N] " before a label that a numbered view around it takes taps for.</summary>
        static string TapNumber(Label l)
        {
            Tappable(l, out var owner);
            var k = owner != null ? tappables.IndexOf(owner) + 1 : 0;
            return k > 0 ? $"[tap #{k}] " : "";
        }

        /// <summary>"[tap #N NAME]" for a view that takes a tap and has a name or no label with text showing its number.</summary>
        static string TapView(Element e, string name)
        {
            if (!(e is View view) || !view.GestureRecognizers.OfType<TapGestureRecognizer>().Any()) return null;
            if (name == null && Visible(view).OfType<Label>().Any(l => !string.IsNullOrWhiteSpace(TextOf(l)) && Tappable(l, out var owner) != null && owner == view)) return null;
            var number = Number(view, name ?? "");
            return number == "" ? null : $"[tap {number}]";
        }

        static string Describe(Element e)
        {
            var name = NameOf(e);
            string n = name != null ? name + ": " : "";
            switch (e)
            {
                case Button b: return $"[button {Number(b, n + b.Text)}]";
                case Entry en: return $"[entry {n}{(string.IsNullOrEmpty(en.Text) ? "(" + en.Placeholder + ")" : en.IsPassword ? new string('*', en.Text.Length) : en.Text)}]";
                case Editor ed: return $"[editor {n}{(string.IsNullOrEmpty(ed.Text) ? "(" + ed.Placeholder + ")" : ed.Text)}]";
                case Picker p: return $"[picker {Number(p, n + (p.SelectedIndex >= 0 ? p.Items.ElementAtOrDefault(p.SelectedIndex) ?? p.SelectedItem?.ToString() : "(" + p.Title + ")"))}] choices: {string.Join(" / ", p.Items.Select((c, i) => i + 1 + ". " + c))}";
                case DatePicker d: return $"[date {Number(d, n + d.Date.ToString("yyyy-MM-dd"))}]";
                case Switch s: return $"[switch {Number(s, n + (s.IsToggled ? "on" : "off"))}]";
                case Label l:
                    var text = TextOf(l);
                    if (string.IsNullOrWhiteSpace(text)) return TapView(l, name);
                    return TapNumber(l) + n + text.Trim().Replace("\n", " ");
                case WebView w: return $"[web {n}{(w.Source as UrlWebViewSource)?.Url}]";
                case IRowList _: return $"list {(name ?? "(no name)")}:";
                case ListView _: return $"list {(name ?? "(no name)")}:";
            }
            if (e is IRefreshable && Number(e, name ?? "") is string pull && pull != "") return $"(pull to refresh {pull})";
            var source = e.GetType().GetProperties().FirstOrDefault(p => p.Name == "Source");
            if (e.GetType().Name.Contains("WebView") && source != null) return $"[web {n}{source.GetValue(e)}]";
            return TapView(e, name);
        }

        /// <summary>A row on one line: its texts joined (a label that a numbered view takes taps for with "[tap #N] ").</summary>
        public static string Flatten(Element row)
        {
            var texts = Visible(row).Where(x => !(x is Button)).Select(x => TapView(x, null) ?? (string.IsNullOrWhiteSpace(TextOf(x)) ? null : (x is Label l ? TapNumber(l) : "") + TextOf(x).Trim().Replace("\n", " "))).Where(t => t != null);
            var buttons = Visible(row).OfType<Button>().Select(b => Number(b, string.IsNullOrWhiteSpace(b.Text) ? "" : b.Text)).Where(b => b != "").Select(b => "[" + b + "]");
            return string.Join(" | ", texts.Concat(buttons));
        }

        // ---- finding ----

        /// <summary>An element on screen by x:Name, else by the text it shows.</summary>
        public static Element Find(string nameOrText)
        {
            var all = Visible().ToList();
            if (nameOrText.StartsWith("#") && int.TryParse(nameOrText.Substring(1), out var k) && k >= 1 && Tappables() is var taps && k <= taps.Count)
                return taps[k - 1];
            return all.FirstOrDefault(e => NameOf(e) == nameOrText)
                ?? all.FirstOrDefault(e => TextOf(e)?.Trim() == nameOrText)
                ?? all.FirstOrDefault(e => TextOf(e)?.Contains(nameOrText) == true)
                ?? throw new InvalidOperationException($"nothing named or showing \"{nameOrText}\" on {Current?.GetType().Name}");
        }

        public static Element FindList(string name)
        {
            var lists = Visible().Where(e => e is IRowList || e is ListView).ToList();
            return lists.FirstOrDefault(e => NameOf(e) == name)
                ?? (int.TryParse(name, out var k) && k >= 1 && k <= lists.Count ? lists[k - 1] : null)
                ?? throw new InvalidOperationException($"no list \"{name}\" on {Current?.GetType().Name}");
        }

        static TapGestureRecognizer Tappable(Element e, out View owner)
        {
            for (var x = e; x != null; x = x.Parent)
                if (x is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
                {
                    owner = v;
                    return tap;
                }
            owner = null;
            return null;
        }

        static TapGestureRecognizer Tappable(Element e) => Tappable(e, out _);

        // ---- touching ----

        public static void Type(string name, string text)
        {
            switch (Find(name))
            {
                case Entry entry: entry.Text = text; break;
                case Editor editor: editor.Text = text; break;
                case SearchBar bar: bar.Text = text; break;
                case var other: throw new InvalidOperationException($"\"{name}\" is a {other.GetType().Name}, not an entry");
            }
        }

        /// <summary>Picks the N-th choice (from 1) of a picker.</summary>
        public static void Choose(string name, int number)
        {
            if (!(Find(name) is Picker picker)) throw new InvalidOperationException($"\"{name}\" is not a picker");
            picker.SelectedIndex = number - 1;
        }

        /// <summary>Sets a date picker's date.</summary>
        public static void Date(string name, DateTime date)
        {
            if (!(Find(name) is DatePicker picker)) throw new InvalidOperationException($"\"{name}\" is not a date picker");
            picker.Date = date;
        }

        /// <summary>Turns a switch over.</summary>
        public static void Toggle(string name)
        {
            if (!(Find(name) is Switch toggle)) throw new InvalidOperationException($"\"{name}\" is not a switch");
            toggle.IsToggled = !toggle.IsToggled;
        }

        /// <summary>Return on the keyboard in an entry.</summary>
        public static void Complete(string name) => ((Entry)Find(name)).SendCompleted();

        public static void Tap(string nameOrText)
        {
            lock (Phone.Alerts)
            {
                var alert = Phone.Alerts.FirstOrDefault(a => a.Accept == nameOrText || a.Cancel == nameOrText);
                if (alert != null)
                {
                    Phone.Alerts.Remove(alert);
                    alert.SetResult(alert.Accept == nameOrText);
                    return;
                }
            }
            var e = Find(nameOrText);
            if (e is Button button)
            {
                button.SendClicked();
                return;
            }
            var tap = Tappable(e, out var owner);
            if (tap == null) throw new InvalidOperationException($"\"{nameOrText}\" can't be tapped");
            tap.SendTapped(owner);
        }

        public static void Row(string list, int number)
        {
            var e = FindList(list);
            if (e is IRowList rows) rows.TapRow(number - 1);
            else if (e is ListView view)
            {
                var cell = view.TemplatedItems.ElementAt(number - 1) as Cell;
                view.NotifyRowTapped(number - 1, cell);
            }
        }

        /// <summary>
        /// Pulls to refresh at the named or numbered element: of the pulls it is or sits in (a list
        /// in a pull-to-refresh), the nearest that someone listens to, else the nearest.
        /// </summary>
        public static void Refresh(string name)
        {
            var all = Visible().ToList();
            var e = name.StartsWith("#") ? Find(name)
                : all.FirstOrDefault(x => NameOf(x) == name && (x is IRefreshable || x is ListView)) ?? all.FirstOrDefault(x => NameOf(x) == name);
            if (e is ListView list)
            {
                list.BeginRefresh();
                return;
            }
            var pulls = new List<IRefreshable>();
            for (var x = e; x != null; x = x.Parent)
                if (x is IRefreshable pull) pulls.Add(pull);
            (pulls.FirstOrDefault(p => p.Heard) ?? pulls.FirstOrDefault() ?? throw new InvalidOperationException($"nothing to pull to refresh at \"{name}\"")).Refresh();
        }

        /// <summary>The phone's back button; at the first page the phone leaves the app.</summary>
        public static void Back()
        {
            var page = Current;
            if (page == null || page.SendBackButtonPressed()) return;
            var main = Application.Current.MainPage;
            if (main.Navigation.ModalStack.Count > 0) main.Navigation.PopModalAsync(false);
            else if (main is NavigationPage nav && nav.Navigation.NavigationStack.Count > 1) nav.PopAsync(false);
            else Phone.RequestQuit();
        }
    }
}
