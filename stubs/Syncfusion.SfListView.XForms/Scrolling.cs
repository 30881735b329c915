// Stand-in for Syncfusion's SfListView scrolling internals that the app reaches by reflection:
// SfListView's non-public property VisualContainer, whose non-public property ScrollOwner is the
// list's ExtendedScrollView. The app reads ScrollRows.ScrollLineIndex and ScrollOwner.ScrollY and
// hands the latter back to SfListView.ScrollTo, which records it here. The rows themselves are not
// scrolled (the phone stand-in shows every row).
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public class VisualContainer
    {
        internal VisualContainer()
        {
            ScrollRows = new ScrollAxisBase();
            ScrollOwner = new ExtendedScrollView();
        }

        public ScrollAxisBase ScrollRows { get; }

        internal ExtendedScrollView ScrollOwner { get; }
    }

    /// <summary>The list's row axis: which row is first on screen.</summary>
    public class ScrollAxisBase
    {
        public int ScrollLineIndex { get; internal set; }
    }

    /// <summary>The list's scroll view; ScrollY is the scrolled offset.</summary>
    public class ExtendedScrollView : ScrollView
    {
        internal void ScrollToOffset(double y) => ((IScrollViewController)this).SetScrolledPosition(0, y);
    }
}
