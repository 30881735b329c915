// Stand-in for Telerik UI for Xamarin's RadListView: a list whose rows come from ItemsSource and the
// item template (see FormsListViewControlBase); with GroupDescriptors the rows are grouped by the
// first descriptor's property (each key once with its items under it, keys in the order they first
// come) and made again when the items change. The phone stand-in taps a row through
// Headless.IRowList (ItemTapped, ItemTapCommand and, unless SelectionMode is None, the selection:
// SelectedItem, SelectionChanged, ItemSelected, SelectedItemChangedCommand) and pulls it to refresh
// through Headless.IRefreshable (IsPullToRefreshActive set, PullToRefreshCommand run). With swipe
// enabled, each row shows its swipe content under the item, as if swiped open. Group header
// templates, the header and the layout definition are kept as set but not drawn (the phone's screen
// prints each group's key above its rows).
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Headless;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using SelectionMode = Telerik.XamarinForms.DataControls.ListView.SelectionMode;

namespace Telerik.XamarinForms.DataControls
{
    /// <summary>
    /// Every row is a child of a StackLayout, built at once and never scrolled or virtualized,
    /// whereas Telerik's RadListView scrolls and creates rows only as they come into view.
    /// </summary>
    public class RadListView : FormsListViewControlBase, IRowList, IRefreshable
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(RadListView), null,
            propertyChanged: (b, o, n) => ((RadListView)b).OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(
            nameof(SelectedItem), typeof(object), typeof(RadListView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((RadListView)b).OnSelectedItemChanged(o, n));

        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(
            nameof(SelectionMode), typeof(SelectionMode), typeof(RadListView), SelectionMode.Single);

        public static readonly BindableProperty ItemSelectionModeProperty = BindableProperty.Create(
            nameof(ItemSelectionMode), typeof(SelectionMode), typeof(RadListView), SelectionMode.Single);

        public static readonly BindableProperty SelectionBackgroundColorProperty = BindableProperty.Create(
            nameof(SelectionBackgroundColor), typeof(Color), typeof(RadListView), Color.Default);

        public static readonly BindableProperty ItemTapCommandProperty = BindableProperty.Create(
            nameof(ItemTapCommand), typeof(ICommand), typeof(RadListView), null);

        public static readonly BindableProperty SelectedItemChangedCommandProperty = BindableProperty.Create(
            nameof(SelectedItemChangedCommand), typeof(ICommand), typeof(RadListView), null);

        public static readonly BindableProperty PullToRefreshCommandProperty = BindableProperty.Create(
            nameof(PullToRefreshCommand), typeof(ICommand), typeof(RadListView), null);

        public static readonly BindableProperty IsPullToRefreshActiveProperty = BindableProperty.Create(
            nameof(IsPullToRefreshActive), typeof(bool), typeof(RadListView), false, BindingMode.TwoWay);

        public static readonly BindableProperty IsPullToRefreshEnabledProperty = BindableProperty.Create(
            nameof(IsPullToRefreshEnabled), typeof(bool), typeof(RadListView), false);

        public static readonly BindableProperty IsScrollToEndModeProperty = BindableProperty.Create(
            nameof(IsScrollToEndMode), typeof(bool), typeof(RadListView), false);

        public static readonly BindableProperty HasUnevenRowsProperty = BindableProperty.Create(
            nameof(HasUnevenRows), typeof(bool), typeof(RadListView), false);

        public static readonly BindableProperty ItemSizeProperty = BindableProperty.Create(
            nameof(ItemSize), typeof(double), typeof(RadListView), -1d);

        public static readonly BindableProperty IsItemSwipeEnabledProperty = BindableProperty.Create(
            nameof(IsItemSwipeEnabled), typeof(bool), typeof(RadListView), false,
            propertyChanged: (b, o, n) => ((RadListView)b).RebuildRows());

        public static readonly BindableProperty ItemSwipeContentTemplateProperty = BindableProperty.Create(
            nameof(ItemSwipeContentTemplate), typeof(DataTemplate), typeof(RadListView), null,
            propertyChanged: (b, o, n) => ((RadListView)b).RebuildRows());

        /// <summary>
        /// SwipeOffset and SwipeThreshold are kept but unused, because no swipe gesture exists
        /// here; in Telerik's RadListView they size the revealed area and set how far a swipe must
        /// go.
        /// </summary>
        public static readonly BindableProperty SwipeOffsetProperty = BindableProperty.Create(
            nameof(SwipeOffset), typeof(Thickness), typeof(RadListView), default(Thickness));

        public static readonly BindableProperty SwipeThresholdProperty = BindableProperty.Create(
            nameof(SwipeThreshold), typeof(double), typeof(RadListView), 0d);

        public static readonly BindableProperty GroupHeaderTemplateProperty = BindableProperty.Create(
            nameof(GroupHeaderTemplate), typeof(DataTemplate), typeof(RadListView), null);

        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(
            nameof(Header), typeof(object), typeof(RadListView), null);

        public static readonly BindableProperty LayoutDefinitionProperty = BindableProperty.Create(
            nameof(LayoutDefinition), typeof(ListViewLayoutBase), typeof(RadListView), null);

        public RadListView()
        {
            GroupDescriptors = new ObservableCollection<PropertyGroupDescriptor>();
            GroupDescriptors.CollectionChanged += (s, e) => ShowRows();
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public SelectionMode ItemSelectionMode { get => (SelectionMode)GetValue(ItemSelectionModeProperty); set => SetValue(ItemSelectionModeProperty, value); }
        public Color SelectionBackgroundColor { get => (Color)GetValue(SelectionBackgroundColorProperty); set => SetValue(SelectionBackgroundColorProperty, value); }
        public ICommand ItemTapCommand { get => (ICommand)GetValue(ItemTapCommandProperty); set => SetValue(ItemTapCommandProperty, value); }
        public ICommand SelectedItemChangedCommand { get => (ICommand)GetValue(SelectedItemChangedCommandProperty); set => SetValue(SelectedItemChangedCommandProperty, value); }
        public ICommand PullToRefreshCommand { get => (ICommand)GetValue(PullToRefreshCommandProperty); set => SetValue(PullToRefreshCommandProperty, value); }
        public bool IsPullToRefreshActive { get => (bool)GetValue(IsPullToRefreshActiveProperty); set => SetValue(IsPullToRefreshActiveProperty, value); }
        public bool IsPullToRefreshEnabled { get => (bool)GetValue(IsPullToRefreshEnabledProperty); set => SetValue(IsPullToRefreshEnabledProperty, value); }
        public bool IsScrollToEndMode { get => (bool)GetValue(IsScrollToEndModeProperty); set => SetValue(IsScrollToEndModeProperty, value); }
        public bool HasUnevenRows { get => (bool)GetValue(HasUnevenRowsProperty); set => SetValue(HasUnevenRowsProperty, value); }
        public double ItemSize { get => (double)GetValue(ItemSizeProperty); set => SetValue(ItemSizeProperty, value); }
        public bool IsItemSwipeEnabled { get => (bool)GetValue(IsItemSwipeEnabledProperty); set => SetValue(IsItemSwipeEnabledProperty, value); }
        public DataTemplate ItemSwipeContentTemplate { get => (DataTemplate)GetValue(ItemSwipeContentTemplateProperty); set => SetValue(ItemSwipeContentTemplateProperty, value); }
        public Thickness SwipeOffset { get => (Thickness)GetValue(SwipeOffsetProperty); set => SetValue(SwipeOffsetProperty, value); }
        public double SwipeThreshold { get => (double)GetValue(SwipeThresholdProperty); set => SetValue(SwipeThresholdProperty, value); }
        public DataTemplate GroupHeaderTemplate { get => (DataTemplate)GetValue(GroupHeaderTemplateProperty); set => SetValue(GroupHeaderTemplateProperty, value); }
        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public ListViewLayoutBase LayoutDefinition { get => (ListViewLayoutBase)GetValue(LayoutDefinitionProperty); set => SetValue(LayoutDefinitionProperty, value); }
        public ObservableCollection<PropertyGroupDescriptor> GroupDescriptors { get; }

        /// <summary>With swipe enabled, each row shows the swipe content under the item (swiped open).</summary>
        protected override DataTemplate SwipeTemplate => IsItemSwipeEnabled ? ItemSwipeContentTemplate : null;

        public event EventHandler<ItemTapEventArgs> ItemTapped;
        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
        public event EventHandler<NotifyCollectionChangedEventArgs> SelectionChanged;

        /// <summary>A tap on row <paramref name="index"/>, as the user's finger would make it.</summary>
        public void TapRow(int index)
        {
            var item = ItemAt(BindableLayout.GetItemsSource(this), index);
            ItemTapped?.Invoke(this, new ItemTapEventArgs(item));
            if (SelectionMode != SelectionMode.None && ItemSelectionMode != SelectionMode.None)
                SelectedItem = item;
            Run(ItemTapCommand, item);
        }

        /// <summary>A pull to refresh: the list says it is refreshing and runs PullToRefreshCommand.</summary>
        public void Refresh()
        {
            // Refresh runs even when IsPullToRefreshEnabled is false, since this stub never checks
            // it; Telerik's RadListView offers pull to refresh only when that property is true.
            IsPullToRefreshActive = true;
            Run(PullToRefreshCommand, null);
        }

        void OnItemsSourceChanged(IEnumerable oldItems, IEnumerable newItems)
        {
            if (oldItems is INotifyCollectionChanged oldSource) oldSource.CollectionChanged -= OnItemsChanged;
            if (newItems is INotifyCollectionChanged newSource) newSource.CollectionChanged += OnItemsChanged;
            ShowRows();
        }

        // Ungrouped, the rows follow the items' own changes; grouped, they are made again.
        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (GroupDescriptors.Count > 0) ShowRows();
        }

        void ShowRows()
        {
            var property = GroupDescriptors.FirstOrDefault()?.PropertyName;
            SetRowsSource(property == null || ItemsSource == null ? ItemsSource
                : ItemsSource.Cast<object>().GroupBy(item => item?.GetType().GetProperty(property)?.GetValue(item)).SelectMany(group => group).ToList());
        }

        bool IRefreshable.Heard => PullToRefreshCommand != null;

        void OnSelectedItemChanged(object oldItem, object newItem)
        {
            NotifyCollectionChangedEventArgs change;
            if (newItem == null)
                change = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, oldItem);
            else if (oldItem == null)
                change = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newItem);
            else
                change = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItem, oldItem);
            SelectionChanged?.Invoke(this, change);
            ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(newItem, IndexOf(newItem)));
            Run(SelectedItemChangedCommand, newItem);
        }

        int IndexOf(object item)
        {
            var index = 0;
            if (item != null && BindableLayout.GetItemsSource(this) is IEnumerable rows)
                foreach (var each in rows)
                {
                    if (Equals(each, item)) return index;
                    index++;
                }
            return -1;
        }

        static void Run(ICommand command, object parameter)
        {
            if (command != null && command.CanExecute(parameter))
                command.Execute(parameter);
        }
    }
}
