// Stand-in for Syncfusion's DataSource (namespace Syncfusion.DataSource): wraps a list's items
// (Source) and shows them as DisplayItems, in order. GroupDescriptors are kept as set; items are not
// grouped. It is itself an enumerable of its DisplayItems that reports changes of the source, so it
// can be handed to a list as ItemsSource.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using Xamarin.Forms;

namespace Syncfusion.DataSource
{
    public class DataSource : IEnumerable, INotifyCollectionChanged, INotifyPropertyChanged
    {
        IEnumerable source;

        public DataSource()
        {
            GroupDescriptors = new ObservableCollection<GroupDescriptor>();
        }

        public ObservableCollection<GroupDescriptor> GroupDescriptors { get; }

        public bool AutoRefresh { get; set; }

        /// <summary>The items shown, in the source's order.</summary>
        public IList DisplayItems
        {
            get
            {
                var items = new List<object>();
                if (source != null)
                    foreach (var item in source) items.Add(item);
                return items;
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

        void OnSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DisplayItems)));
            CollectionChanged?.Invoke(this, e);
        }
    }

    /// <summary>Stand-in for Syncfusion's GroupDescriptor: the property items are grouped by (kept only).</summary>
    public class GroupDescriptor
    {
        public string PropertyName { get; set; }

        public DataTemplate DisplayContentTemplate { get; set; }
    }
}
