// Stand-in for Telerik UI for Xamarin's Telerik.XamarinForms.Common.Location: which side of a
// list row its border is drawn on (ListViewItemStyle.BorderLocation). Only the values the app names.
namespace Telerik.XamarinForms.Common
{
    public enum Location
    {
        None,
        Bottom,
    }
}
