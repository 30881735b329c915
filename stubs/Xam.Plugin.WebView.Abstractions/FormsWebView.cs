// Stand-in for the Xam.Plugin.WebView plugin's FormsWebView: a View that holds the address (or
// content) it would show in Source. There is no browser on the phone stand-in, so nothing is
// loaded or recorded, and Navigating (which the app's busy indicators bind to) stays false.
using Xamarin.Forms;

namespace Xam.Plugin.WebView.Abstractions
{
    public class FormsWebView : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(
            nameof(Source), typeof(string), typeof(FormsWebView), null);

        public static readonly BindableProperty NavigatingProperty = BindableProperty.Create(
            nameof(Navigating), typeof(bool), typeof(FormsWebView), false);

        public string Source { get => (string)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }

        /// <summary>Whether a page is loading; never, here.</summary>
        public bool Navigating { get => (bool)GetValue(NavigatingProperty); protected set => SetValue(NavigatingProperty, value); }
    }

    /// <summary>A FormsWebView with a Title, as the app's XAML writes it.</summary>
    public class FormsWebViewControl : FormsWebView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(
            nameof(Title), typeof(string), typeof(FormsWebViewControl), null);

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    }
}
