// Stand-in for Syncfusion's SfPullToRefresh: a ContentView that shows its PullableContent (its
// content property). The phone stand-in pulls it through Headless.IRefreshable: IsRefreshing becomes
// true, Refreshing is raised, and unless a handler cancels, RefreshCommand and Command run. As with the
// real control, the app sets IsRefreshing back to false when it is done.
using System;
using System.Windows.Input;
using Headless;
using Xamarin.Forms;

namespace Syncfusion.SfPullToRefresh.XForms
{
    public delegate void RefreshingEventHandler(object sender, RefreshingEventArgs e);

    public class RefreshingEventArgs : EventArgs
    {
        /// <summary>Set by a handler to stop the refresh (the commands are then not run).</summary>
        public bool Cancel { get; set; }
    }

    public enum TransitionType
    {
        SlideOnTop,
        Push,
        PullOn,
    }

    [ContentProperty(nameof(PullableContent))]
    public class SfPullToRefresh : ContentView, IRefreshable
    {
        public static readonly BindableProperty PullableContentProperty = BindableProperty.Create(
            nameof(PullableContent), typeof(View), typeof(SfPullToRefresh), null,
            propertyChanged: (b, o, n) => ((ContentView)b).Content = (View)n);

        public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create(
            nameof(IsRefreshing), typeof(bool), typeof(SfPullToRefresh), false, BindingMode.TwoWay);

        public static readonly BindableProperty RefreshCommandProperty = BindableProperty.Create(
            nameof(RefreshCommand), typeof(ICommand), typeof(SfPullToRefresh), null);

        // Not Syncfusion members; the app's XAML sets them, so they are kept (Command runs like RefreshCommand).
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
            nameof(Command), typeof(ICommand), typeof(SfPullToRefresh), null);

        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(
            nameof(IsBusy), typeof(bool), typeof(SfPullToRefresh), false, BindingMode.TwoWay);

        /// <summary>
        /// These appearance values, and the threshold, content sizes and transition below, are only
        /// stored: nothing here draws a pulling or refreshing view. The real control shows a
        /// progress indicator while refreshing.
        /// </summary>
        public static readonly BindableProperty RefreshingViewBackgroundColorProperty = BindableProperty.Create(
            nameof(RefreshingViewBackgroundColor), typeof(Color), typeof(SfPullToRefresh), Color.Default);

        public static readonly BindableProperty ProgressBackgroundColorProperty = BindableProperty.Create(
            nameof(ProgressBackgroundColor), typeof(Color), typeof(SfPullToRefresh), Color.Default);

        public static readonly BindableProperty PullingThresholdProperty = BindableProperty.Create(
            nameof(PullingThreshold), typeof(double), typeof(SfPullToRefresh), 200d);

        public static readonly BindableProperty RefreshContentHeightProperty = BindableProperty.Create(
            nameof(RefreshContentHeight), typeof(double), typeof(SfPullToRefresh), 48d);

        public static readonly BindableProperty RefreshContentWidthProperty = BindableProperty.Create(
            nameof(RefreshContentWidth), typeof(double), typeof(SfPullToRefresh), 48d);

        public static readonly BindableProperty TransitionModeProperty = BindableProperty.Create(
            nameof(TransitionMode), typeof(TransitionType), typeof(SfPullToRefresh), TransitionType.SlideOnTop);

        public View PullableContent { get => (View)GetValue(PullableContentProperty); set => SetValue(PullableContentProperty, value); }
        public bool IsRefreshing { get => (bool)GetValue(IsRefreshingProperty); set => SetValue(IsRefreshingProperty, value); }
        public ICommand RefreshCommand { get => (ICommand)GetValue(RefreshCommandProperty); set => SetValue(RefreshCommandProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
        public Color RefreshingViewBackgroundColor { get => (Color)GetValue(RefreshingViewBackgroundColorProperty); set => SetValue(RefreshingViewBackgroundColorProperty, value); }
        public Color ProgressBackgroundColor { get => (Color)GetValue(ProgressBackgroundColorProperty); set => SetValue(ProgressBackgroundColorProperty, value); }
        public double PullingThreshold { get => (double)GetValue(PullingThresholdProperty); set => SetValue(PullingThresholdProperty, value); }
        public double RefreshContentHeight { get => (double)GetValue(RefreshContentHeightProperty); set => SetValue(RefreshContentHeightProperty, value); }
        public double RefreshContentWidth { get => (double)GetValue(RefreshContentWidthProperty); set => SetValue(RefreshContentWidthProperty, value); }
        public TransitionType TransitionMode { get => (TransitionType)GetValue(TransitionModeProperty); set => SetValue(TransitionModeProperty, value); }

        public event RefreshingEventHandler Refreshing;

        /// <summary>A pull to refresh, as the user's finger would make it.</summary>
        public void Refresh()
        {
            IsRefreshing = true;
            var args = new RefreshingEventArgs();
            Refreshing?.Invoke(this, args);
            if (args.Cancel) return;
            Run(RefreshCommand);
            Run(Command);
        }

        bool IRefreshable.Heard => Refreshing != null || RefreshCommand != null || Command != null;

        static void Run(ICommand command)
        {
            if (command != null && command.CanExecute(null))
                command.Execute(null);
        }
    }
}
