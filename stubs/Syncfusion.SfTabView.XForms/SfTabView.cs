// Stand-in for Syncfusion's SfTabView: a ContentView that holds its tabs (Items, its content
// property) and shows a row of every tab's header (HeaderContent, else a label with the Title;
// tapping a header selects its tab) above the selected tab's Content. SelectedIndex switches the
// content and raises SelectionChanged. Tabs not shown still get the view's BindingContext.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.XForms.TabView
{
    /// <summary>
    /// SfTabView has no scrolling of its own here, since it is a ContentView holding a plain
    /// StackLayout, while Syncfusion's SfTabView pages between the tabs' contents itself.
    /// </summary>
    [ContentProperty(nameof(Items))]
    public class SfTabView : ContentView
    {
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(
            nameof(SelectedIndex), typeof(int), typeof(SfTabView), 0, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfTabView)b).OnSelectedIndexChanged((int)o, (int)n));

        /// <summary>
        /// Nothing in this stub reads EnableSwiping, so swiping never changes the tab; in
        /// Syncfusion's SfTabView, true lets the user swipe from one tab's content to the next.
        /// </summary>
        public static readonly BindableProperty EnableSwipingProperty = BindableProperty.Create(
            nameof(EnableSwiping), typeof(bool), typeof(SfTabView), true);

        public static readonly BindableProperty TabHeaderBackgroundColorProperty = BindableProperty.Create(
            nameof(TabHeaderBackgroundColor), typeof(Color), typeof(SfTabView), Color.Default,
            propertyChanged: (b, o, n) => ((SfTabView)b).headers.BackgroundColor = (Color)n);

        /// <summary>
        /// VisibleHeaderCount is stored but unused here, and every header is laid out in one row;
        /// in Syncfusion's SfTabView it sets how many headers show at once, with the rest scrolled
        /// into view.
        /// </summary>
        public static readonly BindableProperty VisibleHeaderCountProperty = BindableProperty.Create(
            nameof(VisibleHeaderCount), typeof(int), typeof(SfTabView), -1);

        public static readonly BindableProperty SelectionIndicatorSettingsProperty = BindableProperty.Create(
            nameof(SelectionIndicatorSettings), typeof(SelectionIndicatorSettings), typeof(SfTabView), null);

        readonly StackLayout headers = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
        readonly ContentView selectedContent = new ContentView();

        public SfTabView()
        {
            Items = new TabItemCollection();
            Items.CollectionChanged += OnItemsChanged;
            base.Content = new StackLayout { Spacing = 0, Children = { headers, selectedContent } };
        }

        public TabItemCollection Items { get; }

        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public bool EnableSwiping { get => (bool)GetValue(EnableSwipingProperty); set => SetValue(EnableSwipingProperty, value); }
        public Color TabHeaderBackgroundColor { get => (Color)GetValue(TabHeaderBackgroundColorProperty); set => SetValue(TabHeaderBackgroundColorProperty, value); }
        public int VisibleHeaderCount { get => (int)GetValue(VisibleHeaderCountProperty); set => SetValue(VisibleHeaderCountProperty, value); }
        public SelectionIndicatorSettings SelectionIndicatorSettings { get => (SelectionIndicatorSettings)GetValue(SelectionIndicatorSettingsProperty); set => SetValue(SelectionIndicatorSettingsProperty, value); }

        /// <summary>The tab selected now, or null when there are no tabs.</summary>
        public SfTabItem SelectedItem => SelectedIndex >= 0 && SelectedIndex < Items.Count ? Items[SelectedIndex] : null;

        public event EventHandler<TabSelectionChangedEventArgs> SelectionChanged;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var item in Items) ShareBindingContext(item);
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (SfTabItem item in e.OldItems) item.PropertyChanged -= OnItemChanged;
            if (e.NewItems != null)
                foreach (SfTabItem item in e.NewItems)
                {
                    item.PropertyChanged += OnItemChanged;
                    ShareBindingContext(item);
                }
            if (e.Action == NotifyCollectionChangedAction.Reset)
                foreach (var item in Items) { item.PropertyChanged -= OnItemChanged; item.PropertyChanged += OnItemChanged; }
            ShowTabs();
        }

        void OnItemChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == SfTabItem.ContentProperty.PropertyName
                || e.PropertyName == SfTabItem.HeaderContentProperty.PropertyName
                || e.PropertyName == SfTabItem.TitleProperty.PropertyName)
            {
                ShareBindingContext((SfTabItem)sender);
                ShowTabs();
            }
        }

        void OnSelectedIndexChanged(int oldIndex, int newIndex)
        {
            ShowTabs();
            SelectionChanged?.Invoke(this, new TabSelectionChangedEventArgs(newIndex, oldIndex));
        }

        void ShowTabs()
        {
            foreach (var old in headers.Children.OfType<ContentView>()) old.Content = null;
            headers.Children.Clear();
            for (var i = 0; i < Items.Count; i++)
            {
                var index = i;
                var header = new ContentView { Content = Items[i].HeaderContent ?? new Label { Text = Items[i].Title } };
                header.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => SelectedIndex = index) });
                headers.Children.Add(header);
            }

            var shown = SelectedItem?.Content;
            if (!ReferenceEquals(selectedContent.Content, shown))
            {
                var previous = selectedContent.Content;
                selectedContent.Content = shown;
                if (previous != null) SetInheritedBindingContext(previous, BindingContext);
            }
        }

        // A tab's views get the tab view's BindingContext even while they are not on screen.
        void ShareBindingContext(SfTabItem item)
        {
            SetInheritedBindingContext(item, BindingContext);
            if (item.Content != null && item.Content.Parent == null) SetInheritedBindingContext(item.Content, BindingContext);
            if (item.HeaderContent != null && item.HeaderContent.Parent == null) SetInheritedBindingContext(item.HeaderContent, BindingContext);
        }
    }

    /// <summary>A tab: its header (HeaderContent, or Title as text) and its Content.</summary>
    public class SfTabItem : BindableObject
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(
            nameof(Content), typeof(View), typeof(SfTabItem), null);

        public static readonly BindableProperty HeaderContentProperty = BindableProperty.Create(
            nameof(HeaderContent), typeof(View), typeof(SfTabItem), null);

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(
            nameof(Title), typeof(string), typeof(SfTabItem), null);

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public View HeaderContent { get => (View)GetValue(HeaderContentProperty); set => SetValue(HeaderContentProperty, value); }
        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    }

    public class TabItemCollection : ObservableCollection<SfTabItem>
    {
    }

    /// <summary>What SfTabView.SelectionChanged hands over: the tab selected now and the one before.</summary>
    public class TabSelectionChangedEventArgs : EventArgs
    {
        public TabSelectionChangedEventArgs(int index, int oldIndex)
        {
            Index = index;
            OldIndex = oldIndex;
        }

        public int Index { get; }

        public int OldIndex { get; }
    }

    public enum SelectionIndicatorPosition
    {
        Bottom,
        Top,
    }

    /// <summary>How the selected tab's header is marked (kept; nothing is drawn).</summary>
    public class SelectionIndicatorSettings : BindableObject
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(
            nameof(Color), typeof(Color), typeof(SelectionIndicatorSettings), Color.Default);

        public static readonly BindableProperty PositionProperty = BindableProperty.Create(
            nameof(Position), typeof(SelectionIndicatorPosition), typeof(SelectionIndicatorSettings), SelectionIndicatorPosition.Bottom);

        public static readonly BindableProperty StrokeThicknessProperty = BindableProperty.Create(
            nameof(StrokeThickness), typeof(double), typeof(SelectionIndicatorSettings), 2d);

        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public SelectionIndicatorPosition Position { get => (SelectionIndicatorPosition)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
        public double StrokeThickness { get => (double)GetValue(StrokeThicknessProperty); set => SetValue(StrokeThicknessProperty, value); }
    }
}
