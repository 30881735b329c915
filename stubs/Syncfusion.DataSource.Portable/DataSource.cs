// Stand-in for Syncfusion's DataSource (namespace Syncfusion.DataSource): wraps a list's items
// (Source) and shows them as DisplayItems: in the source's order, or, with GroupDescriptors, grouped by
// the first descriptor's property (each key once with its items under it, keys in the order they
// first come). It is itself an enumerable of its DisplayItems that reports changes of the source and
// of the descriptors, so it can be handed to a list as ItemsSource.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.DataSource
{
    public class DataSource : IEnumerable, INotifyCollectionChanged, INotifyPropertyChanged
    {
        IEnumerable source;

        public DataSource()
        {
            GroupDescriptors = new ObservableCollection<GroupDescriptor>();
            GroupDescriptors.CollectionChanged += (s, e) => OnSourceChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public ObservableCollection<GroupDescriptor> GroupDescriptors { get; }

        public bool AutoRefresh { get; set; }

        /// <summary>The items shown: in the source's order, or grouped by the first group descriptor's property.</summary>
        public IList DisplayItems
        {
            get
            {
                var items = new List<object>();
                if (source != null)
                    foreach (var item in source) items.Add(item);
                var property = GroupDescriptors.FirstOrDefault()?.PropertyName;
                if (property == null) return items;
                return items.GroupBy(item => item?.GetType().GetProperty(property)?.GetValue(item)).SelectMany(group => group).ToList();
            }
        }

        /// <summary>The items wrapped (a list sets it from its ItemsSource).</summary>
        public IEnumerable Source
        {
            get => source;
            set
            {
                if (ReferenceEquals(source, value)) return;
                if (source is INotifyCollectionChanged oldSource) oldSource.CollectionChanged -= OnSourceChanged;
                source = value;
                if (source is INotifyCollectionChanged newSource) newSource.CollectionChanged += OnSourceChanged;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Source)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DisplayItems)));
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        public IEnumerator GetEnumerator() => DisplayItems.GetEnumerator();

        // Grouped, a change of the source can move rows anywhere: the whole list is shown again.
        void OnSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DisplayItems)));
            CollectionChanged?.Invoke(this, GroupDescriptors.Count > 0 ? new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset) : e);
        }
    }

    /// <summary>Stand-in for Syncfusion's GroupDescriptor: the property items are grouped by (DisplayContentTemplate kept only).</summary>
    public class GroupDescriptor
    {
        public string PropertyName { get; set; }

        public DataTemplate DisplayContentTemplate { get; set; }
    }
}
