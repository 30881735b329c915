// Stand-in for Prism's page navigation: pages registered by name are built through the
// container, bound to their view model when their own code gives them none, and shown: an
// absolute name ("/Name") replaces the application's main page, a relative one is pushed
// modally over the page that asks, as Prism does outside a NavigationPage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Ioc;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public interface INavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        void Add(string key, object value);
        bool ContainsKey(string key);
        T GetValue<T>(string key);
        bool TryGetValue<T>(string key, out T value);
    }

    public class NavigationParameters : INavigationParameters
    {
        readonly List<KeyValuePair<string, object>> entries = new List<KeyValuePair<string, object>>();
        public void Add(string key, object value) => entries.Add(new KeyValuePair<string, object>(key, value));
        public bool ContainsKey(string key) => entries.Any(e => e.Key == key);
        public object this[string key] => entries.FirstOrDefault(e => e.Key == key).Value;
        public T GetValue<T>(string key) => TryGetValue<T>(key, out var value) ? value : default;
        public bool TryGetValue<T>(string key, out T value)
        {
            foreach (var e in entries)
                if (e.Key == key && e.Value is T v) { value = v; return true; }
            value = default;
            return false;
        }
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => entries.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A view model told when its page is navigated to or away from.</summary>
    public interface INavigationAware
    {
        void OnNavigatedTo(INavigationParameters parameters);
        void OnNavigatedFrom(INavigationParameters parameters);
    }

    public interface INavigationResult
    {
        bool Success { get; }
        Exception Exception { get; }
    }

    class NavigationResult : INavigationResult
    {
        public bool Success { get; set; }
        public Exception Exception { get; set; }
    }

    public interface INavigationService
    {
        Task<INavigationResult> NavigateAsync(string name);
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters);
        Task<INavigationResult> GoBackAsync();
        Task<INavigationResult> GoBackAsync(INavigationParameters parameters);
    }

    /// <summary>Navigation from one page (or, for the application, from no page).</summary>
    public class PageNavigationService : INavigationService
    {
        readonly PrismContainer container;
        public Page Page { get; set; }

        public PageNavigationService(PrismContainer container, Page page)
        {
            this.container = container;
            Page = page;
        }

        public Task<INavigationResult> NavigateAsync(string name) => NavigateAsync(name, null);

        public async Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters)
        {
            try
            {
                parameters = parameters ?? new NavigationParameters();
                bool absolute = name.StartsWith("/");
                var segments = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                if (segments.Length == 0) throw new ArgumentException("no page named", nameof(name));
                // Only the last segment becomes a page here, and any text after a "?" stays part
                // of the name. Prism builds a page for each segment of a deep link such as "/A/B"
                // and reads "?key=value" pairs into the parameters.
                var page = CreatePage(segments[segments.Length - 1]);
                var app = Application.Current;
                var from = absolute ? app.MainPage : (Page ?? app.MainPage);
                Notify(from, vm => vm.OnNavigatedFrom(parameters));
                if (absolute || app.MainPage == null)
                    app.MainPage = page;
                else
                    await (from ?? app.MainPage).Navigation.PushModalAsync(page, false);
                Notify(page, vm => vm.OnNavigatedTo(parameters));
                return new NavigationResult { Success = true };
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("navigation to " + name + " failed: " + e);
                return new NavigationResult { Success = false, Exception = e };
            }
        }

        public Task<INavigationResult> GoBackAsync() => GoBackAsync(null);

        public async Task<INavigationResult> GoBackAsync(INavigationParameters parameters)
        {
            parameters = parameters ?? new NavigationParameters();
            var app = Application.Current;
            // The top modal page over the main page is popped whichever page asks. Prism goes back
            // from the page whose navigation service is called.
            var stack = app.MainPage?.Navigation.ModalStack;
            if (stack == null || stack.Count == 0) return new NavigationResult { Success = false };
            var top = stack[stack.Count - 1];
            await app.MainPage.Navigation.PopModalAsync(false);
            Notify(top, vm => vm.OnNavigatedFrom(parameters));
            var now = stack.Count > 0 ? stack[stack.Count - 1] : app.MainPage;
            Notify(now, vm => vm.OnNavigatedTo(parameters));
            return new NavigationResult { Success = true };
        }

        Page CreatePage(string name)
        {
            if (!container.Pages.TryGetValue(name, out var pageType))
                throw new KeyNotFoundException("no page is registered for navigation as \"" + name + "\"");
            var navigation = new PageNavigationService(container, null);
            var page = (Page)container.Resolve(pageType, new Dictionary<Type, object> { [typeof(INavigationService)] = navigation });
            navigation.Page = page;
            if (page.BindingContext == null && ViewModelLocator.GetAutowireViewModel(page) != false)
                ViewModelLocator.Autowire(page);
            return page;
        }

        static void Notify(Page page, Action<INavigationAware> action)
        {
            // Only the binding context is told here. Prism calls INavigationAware on both the page
            // and its view model.
            if (page?.BindingContext is INavigationAware aware) action(aware);
        }
    }
}

namespace Prism.Services
{
    /// <summary>Shows dialogs on the application's current page.</summary>
    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);
        Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);
    }

    public class PageDialogService : IPageDialogService
    {
        public Task DisplayAlertAsync(string title, string message, string cancelButton)
            => Application.Current.MainPage.DisplayAlert(title, message, cancelButton);
        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton)
            => Application.Current.MainPage.DisplayAlert(title, message, acceptButton, cancelButton);
    }

    /// <summary>Named by a piece of the app as a collection's item type only.</summary>
    public interface INavigationPage { }
}
