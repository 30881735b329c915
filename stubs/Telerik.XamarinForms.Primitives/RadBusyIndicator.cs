// Stand-in for Telerik UI for Xamarin's RadBusyIndicator: a ContentView that shows its Content and,
// while IsBusy, a running activity indicator (or the AnimationContent given) laid over it. The
// content stays in the tree while busy so that its bindings and named elements keep working.
using Xamarin.Forms;

namespace Telerik.XamarinForms.Primitives
{
    [ContentProperty(nameof(Content))]
    public class RadBusyIndicator : ContentView
    {
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(
            nameof(IsBusy), typeof(bool), typeof(RadBusyIndicator), false,
            propertyChanged: (b, o, n) => ((RadBusyIndicator)b).UpdateIndicator());

        // Not a Telerik member; one page binds it, so it is kept as a plain flag.
        public static readonly BindableProperty IsRunningProperty = BindableProperty.Create(
            nameof(IsRunning), typeof(bool), typeof(RadBusyIndicator), false);

        public static readonly BindableProperty AnimationTypeProperty = BindableProperty.Create(
            nameof(AnimationType), typeof(AnimationType), typeof(RadBusyIndicator), AnimationType.Animation9);

        public static readonly BindableProperty AnimationContentColorProperty = BindableProperty.Create(
            nameof(AnimationContentColor), typeof(Color), typeof(RadBusyIndicator), Color.Default,
            propertyChanged: (b, o, n) => ((RadBusyIndicator)b).spinner.Color = (Color)n);

        public static readonly BindableProperty AnimationContentWidthRequestProperty = BindableProperty.Create(
            nameof(AnimationContentWidthRequest), typeof(double), typeof(RadBusyIndicator), -1d,
            propertyChanged: (b, o, n) => ((RadBusyIndicator)b).spinner.WidthRequest = (double)n);

        public static readonly BindableProperty AnimationContentHeightRequestProperty = BindableProperty.Create(
            nameof(AnimationContentHeightRequest), typeof(double), typeof(RadBusyIndicator), -1d,
            propertyChanged: (b, o, n) => ((RadBusyIndicator)b).spinner.HeightRequest = (double)n);

        public static readonly BindableProperty AnimationContentProperty = BindableProperty.Create(
            nameof(AnimationContent), typeof(View), typeof(RadBusyIndicator), null,
            propertyChanged: (b, o, n) => ((RadBusyIndicator)b).UpdateIndicator());

        // The app writes Content="" as well as a View, so the content is typed object: a View is
        // shown, anything else shows nothing.
        public static new readonly BindableProperty ContentProperty = BindableProperty.Create(
            nameof(Content), typeof(object), typeof(RadBusyIndicator), null,
            propertyChanged: (b, o, n) => ((RadBusyIndicator)b).UpdateContent(n as View));

        readonly Grid host = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
        readonly ActivityIndicator spinner = new ActivityIndicator { IsVisible = false, IsRunning = false };
        View shownContent;
        View shownIndicator;

        public RadBusyIndicator()
        {
            base.Content = host;
            UpdateIndicator();
        }

        public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
        public bool IsRunning { get => (bool)GetValue(IsRunningProperty); set => SetValue(IsRunningProperty, value); }
        public AnimationType AnimationType { get => (AnimationType)GetValue(AnimationTypeProperty); set => SetValue(AnimationTypeProperty, value); }
        public Color AnimationContentColor { get => (Color)GetValue(AnimationContentColorProperty); set => SetValue(AnimationContentColorProperty, value); }
        public double AnimationContentWidthRequest { get => (double)GetValue(AnimationContentWidthRequestProperty); set => SetValue(AnimationContentWidthRequestProperty, value); }
        public double AnimationContentHeightRequest { get => (double)GetValue(AnimationContentHeightRequestProperty); set => SetValue(AnimationContentHeightRequestProperty, value); }
        public View AnimationContent { get => (View)GetValue(AnimationContentProperty); set => SetValue(AnimationContentProperty, value); }
        public new object Content { get => GetValue(ContentProperty); set => SetValue(ContentProperty, value); }

        void UpdateContent(View view)
        {
            if (shownContent != null) host.Children.Remove(shownContent);
            shownContent = view;
            if (view != null) host.Children.Insert(0, view);
        }

        void UpdateIndicator()
        {
            var indicator = AnimationContent ?? (View)spinner;
            if (!ReferenceEquals(indicator, shownIndicator))
            {
                if (shownIndicator != null) host.Children.Remove(shownIndicator);
                shownIndicator = indicator;
                host.Children.Add(indicator);
            }
            indicator.IsVisible = IsBusy;
            spinner.IsRunning = IsBusy;
        }
    }

    /// <summary>Stand-in for Telerik's BusyIndicatorCustomContent: the view shown as the busy animation.</summary>
    public class BusyIndicatorCustomContent : ContentView
    {
    }
}
