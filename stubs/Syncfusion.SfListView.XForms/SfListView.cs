// Stand-in for Syncfusion's SfListView (namespace Syncfusion.ListView.XForms): a StackLayout whose
// rows come from ItemsSource through DataSource (its DisplayItems, grouped by its group descriptors)
// and Xamarin.Forms' BindableLayout, one row per item made from ItemTemplate (SelectedItemTemplate
// for the selected item); an ObservableCollection's changes add and remove rows. The header made
// from HeaderTemplate, with the list's binding context, shows above the rows (Headless.IRowList.Header).
// The phone stand-in taps a row through Headless.IRowList: unless SelectionMode is None the item
// becomes SelectedItem (SelectionChanged), then ItemTapped is raised with the item and TapCommand
// runs. QueryItemSize is raised for each row made and on ForceUpdateItemSize; Loaded once the page
// that holds the list has been built. Group header templates, load-more and scrolling are kept as
// set but not drawn (the phone's screen prints each group's key above its rows).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Headless;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public class SfListView : StackLayout, IRowList
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), null,
            propertyChanged: (b, o, n) => ((SfListView)b).OnItemsSourceChanged((IEnumerable)n));

        public static readonly BindableProperty DataSourceProperty = BindableProperty.Create(
            nameof(DataSource), typeof(Syncfusion.DataSource.DataSource), typeof(SfListView), null,
            propertyChanged: (b, o, n) => ((SfListView)b).OnDataSourceChanged(),
            defaultValueCreator: b => new Syncfusion.DataSource.DataSource());

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), null,
            propertyChanged: (b, o, n) => ((SfListView)b).RebuildRows());

        public static readonly BindableProperty SelectedItemTemplateProperty = BindableProperty.Create(
            nameof(SelectedItemTemplate), typeof(DataTemplate), typeof(SfListView), null,
            propertyChanged: (b, o, n) => ((SfListView)b).RebuildRows());

        public static readonly BindableProperty GroupHeaderTemplateProperty = BindableProperty.Create(
            nameof(GroupHeaderTemplate), typeof(DataTemplate), typeof(SfListView), null);

        public static readonly BindableProperty HeaderTemplateProperty = BindableProperty.Create(
            nameof(HeaderTemplate), typeof(DataTemplate), typeof(SfListView), null,
            propertyChanged: (b, o, n) => ((SfListView)b).OnHeaderTemplateChanged((DataTemplate)n));

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(
            nameof(SelectedItem), typeof(object), typeof(SfListView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfListView)b).OnSelectedItemChanged(o, n));

        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(
            nameof(SelectionMode), typeof(SelectionMode), typeof(SfListView), SelectionMode.Single);

        public static readonly BindableProperty SelectionBackgroundColorProperty = BindableProperty.Create(
            nameof(SelectionBackgroundColor), typeof(Color), typeof(SfListView), Color.Default);

        public static readonly BindableProperty SelectionForegroundColorProperty = BindableProperty.Create(
            nameof(SelectionForegroundColor), typeof(Color), typeof(SfListView), Color.Default);

        public static readonly BindableProperty TapCommandProperty = BindableProperty.Create(
            nameof(TapCommand), typeof(ICommand), typeof(SfListView), null);

        public static readonly BindableProperty AutoFitModeProperty = BindableProperty.Create(
            nameof(AutoFitMode), typeof(AutoFitMode), typeof(SfListView), AutoFitMode.None);

        public static readonly BindableProperty ItemSizeProperty = BindableProperty.Create(
            nameof(ItemSize), typeof(double), typeof(SfListView), 48d);

        // Not Syncfusion members; the app's XAML sets them, so they are kept as plain values.
        public static readonly BindableProperty ItemHeightProperty = BindableProperty.Create(
            nameof(ItemHeight), typeof(double), typeof(SfListView), -1d);

        public static readonly BindableProperty HasUnevenRowsProperty = BindableProperty.Create(
            nameof(HasUnevenRows), typeof(bool), typeof(SfListView), false);

        public static readonly BindableProperty ShowKeyFilterProperty = BindableProperty.Create(
            nameof(ShowKeyFilter), typeof(bool), typeof(SfListView), false);

        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(
            nameof(IsBusy), typeof(bool), typeof(SfListView), false);

        public static readonly BindableProperty IsStickyGroupHeaderProperty = BindableProperty.Create(
            nameof(IsStickyGroupHeader), typeof(bool), typeof(SfListView), false);

        public static readonly BindableProperty AllowGroupExpandCollapseProperty = BindableProperty.Create(
            nameof(AllowGroupExpandCollapse), typeof(bool), typeof(SfListView), false);

        public static readonly BindableProperty IsScrollBarVisibleProperty = BindableProperty.Create(
            nameof(IsScrollBarVisible), typeof(bool), typeof(SfListView), true);

        public static readonly BindableProperty LoadMoreCommandProperty = BindableProperty.Create(
            nameof(LoadMoreCommand), typeof(ICommand), typeof(SfListView), null);

        public static readonly BindableProperty LoadMoreCommandParameterProperty = BindableProperty.Create(
            nameof(LoadMoreCommandParameter), typeof(object), typeof(SfListView), null);

        public static readonly BindableProperty LoadMoreOptionProperty = BindableProperty.Create(
            nameof(LoadMoreOption), typeof(LoadMoreOption), typeof(SfListView), LoadMoreOption.None);

        // Hides StackLayout's own OrientationProperty: the list's orientation is Syncfusion's enum.
        public static new readonly BindableProperty OrientationProperty = BindableProperty.Create(
            nameof(Orientation), typeof(Orientation), typeof(SfListView), Orientation.Vertical);

        bool loadedRaised;

        public SfListView()
        {
            Spacing = 0;
            VisualContainer = new VisualContainer();
            RebuildRows();
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public Syncfusion.DataSource.DataSource DataSource { get => (Syncfusion.DataSource.DataSource)GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public DataTemplate SelectedItemTemplate { get => (DataTemplate)GetValue(SelectedItemTemplateProperty); set => SetValue(SelectedItemTemplateProperty, value); }
        public DataTemplate GroupHeaderTemplate { get => (DataTemplate)GetValue(GroupHeaderTemplateProperty); set => SetValue(GroupHeaderTemplateProperty, value); }
        public DataTemplate HeaderTemplate { get => (DataTemplate)GetValue(HeaderTemplateProperty); set => SetValue(HeaderTemplateProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public Color SelectionBackgroundColor { get => (Color)GetValue(SelectionBackgroundColorProperty); set => SetValue(SelectionBackgroundColorProperty, value); }
        public Color SelectionForegroundColor { get => (Color)GetValue(SelectionForegroundColorProperty); set => SetValue(SelectionForegroundColorProperty, value); }
        public ICommand TapCommand { get => (ICommand)GetValue(TapCommandProperty); set => SetValue(TapCommandProperty, value); }
        public AutoFitMode AutoFitMode { get => (AutoFitMode)GetValue(AutoFitModeProperty); set => SetValue(AutoFitModeProperty, value); }
        public double ItemSize { get => (double)GetValue(ItemSizeProperty); set => SetValue(ItemSizeProperty, value); }
        public double ItemHeight { get => (double)GetValue(ItemHeightProperty); set => SetValue(ItemHeightProperty, value); }
        public bool HasUnevenRows { get => (bool)GetValue(HasUnevenRowsProperty); set => SetValue(HasUnevenRowsProperty, value); }
        public bool ShowKeyFilter { get => (bool)GetValue(ShowKeyFilterProperty); set => SetValue(ShowKeyFilterProperty, value); }
        public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
        public bool IsStickyGroupHeader { get => (bool)GetValue(IsStickyGroupHeaderProperty); set => SetValue(IsStickyGroupHeaderProperty, value); }
        public bool AllowGroupExpandCollapse { get => (bool)GetValue(AllowGroupExpandCollapseProperty); set => SetValue(AllowGroupExpandCollapseProperty, value); }
        public bool IsScrollBarVisible { get => (bool)GetValue(IsScrollBarVisibleProperty); set => SetValue(IsScrollBarVisibleProperty, value); }
        public ICommand LoadMoreCommand { get => (ICommand)GetValue(LoadMoreCommandProperty); set => SetValue(LoadMoreCommandProperty, value); }
        public object LoadMoreCommandParameter { get => GetValue(LoadMoreCommandParameterProperty); set => SetValue(LoadMoreCommandParameterProperty, value); }
        public LoadMoreOption LoadMoreOption { get => (LoadMoreOption)GetValue(LoadMoreOptionProperty); set => SetValue(LoadMoreOptionProperty, value); }
        public new Orientation Orientation { get => (Orientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }

        /// <summary>Not public in Syncfusion either; the app finds it by name through reflection.</summary>
        internal VisualContainer VisualContainer { get; }

        public event ItemTappedEventHandler ItemTapped;
        public event QueryItemSizeEventHandler QueryItemSize;
        public event EventHandler<ListViewLoadedEventArgs> Loaded;
        public event EventHandler<ItemSelectionChangedEventArgs> SelectionChanged;

        /// <summary>The row views on screen, in the order of the items.</summary>
        public IList Rows => new List<View>(Children);

        /// <summary>The header drawn from HeaderTemplate, or null.</summary>
        public View Header { get; private set; }

        /// <summary>A tap on row <paramref name="index"/>, as the user's finger would make it.</summary>
        public void TapRow(int index)
        {
            var items = ((IEnumerable)DataSource ?? ItemsSource)?.Cast<object>().ToList() ?? new List<object>();
            if (index < 0 || index >= items.Count)
                throw new ArgumentOutOfRangeException(nameof(index), $"the list has {items.Count} rows");
            var item = items[index];
            if (SelectionMode != SelectionMode.None)
                SelectedItem = item;
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(item, ItemType.Record));
            var command = TapCommand;
            if (command != null && command.CanExecute(item))
                command.Execute(item);
        }

        /// <summary>Records the scroll offset (all rows are shown, so nothing moves).</summary>
        public void ScrollTo(double offset) => VisualContainer.ScrollOwner.ScrollToOffset(offset);

        /// <summary>Asks every row's size again (QueryItemSize).</summary>
        public void ForceUpdateItemSize()
        {
            foreach (var row in Children.ToList()) QueryRowSize(row);
        }

        /// <summary>Asks the sizes again from row <paramref name="index"/> on; -1 asks every row.</summary>
        public void ForceUpdateItemSize(int index)
        {
            var rows = Children.ToList();
            for (var i = Math.Max(0, index); i < rows.Count; i++) QueryRowSize(rows[i]);
        }

        /// <summary>Groups always show expanded here, so there is nothing to collapse.</summary>
        public void CollapseAll()
        {
        }

        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);
            if (child is View row) QueryRowSize(row);
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (Parent == null || loadedRaised) return;
            loadedRaised = true;
            // Raised after the code that built the page (and subscribed to Loaded) has run.
            try
            {
                Device.BeginInvokeOnMainThread(() => Loaded?.Invoke(this, new ListViewLoadedEventArgs()));
            }
            catch (InvalidOperationException)
            {
                // No phone stand-in running (no main thread to post to): raise it at once.
                Loaded?.Invoke(this, new ListViewLoadedEventArgs());
            }
        }

        void QueryRowSize(View row)
        {
            var handler = QueryItemSize;
            if (handler == null) return;
            var args = new QueryItemSizeEventArgs { Index = Children.IndexOf(row), ItemData = row.BindingContext, ItemSize = ItemSize };
            handler(this, args);
            if (args.Handled) row.HeightRequest = args.ItemSize;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (Header != null) SetInheritedBindingContext(Header, BindingContext);
        }

        void OnHeaderTemplateChanged(DataTemplate template)
        {
            if (Header != null) Header.Parent = null;
            Header = template == null ? null : RowTemplateSelector.RowView(template.CreateContent());
            if (Header != null) Header.Parent = this; // takes the list's binding context
        }

        void OnItemsSourceChanged(IEnumerable items)
        {
            DataSource.Source = items;
            ShowRows();
        }

        void OnDataSourceChanged()
        {
            if (DataSource != null) DataSource.Source = ItemsSource;
            ShowRows();
        }

        // The rows are the data source's display items (the items as given when there is no data source).
        void ShowRows() => BindableLayout.SetItemsSource(this, (IEnumerable)DataSource ?? ItemsSource);

        void OnSelectedItemChanged(object oldItem, object newItem)
        {
            SelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs(
                newItem == null ? new List<object>() : new List<object> { newItem },
                oldItem == null ? new List<object>() : new List<object> { oldItem }));
            if (SelectedItemTemplate != null) RebuildRows();
        }

        // A fresh selector makes BindableLayout build every row again with the current templates.
        void RebuildRows() => BindableLayout.SetItemTemplateSelector(this, new RowTemplateSelector(
            item => SelectedItemTemplate != null && item != null && Equals(item, SelectedItem) ? SelectedItemTemplate : ItemTemplate));
    }
}
