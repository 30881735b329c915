// Stand-in for Syncfusion's SfListView enums (namespace Syncfusion.ListView.XForms), with the values
// the app names (plus the unset value where a property needs a default).
namespace Syncfusion.ListView.XForms
{
    /// <summary>How row heights are found: from ItemSize (None) or from the row's content (Height).</summary>
    public enum AutoFitMode
    {
        None,
        Height,
    }

    /// <summary>What kind of row a tap hit.</summary>
    public enum ItemType
    {
        Record,
        HeaderFooterView,
    }

    public enum LoadMoreOption
    {
        None,
        Manual,
    }

    public enum SelectionMode
    {
        None,
        Single,
    }

    public enum Orientation
    {
        Vertical,
        Horizontal,
    }
}
