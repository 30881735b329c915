// Stand-in for Telerik UI for Xamarin's Telerik.XamarinForms.Primitives.AnimationType: which busy
// animation RadBusyIndicator plays. Only the values the app names.
namespace Telerik.XamarinForms.Primitives
{
    public enum AnimationType
    {
        Animation6,
        Animation7,
        Animation8,
        Animation9,
        DoublePinchHorizontal,
    }
}
