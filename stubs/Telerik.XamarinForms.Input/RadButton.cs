// Stand-in for Telerik UI for Xamarin's RadButton: a Xamarin.Forms Button (so Text, Command,
// CommandParameter, Clicked, Padding, BorderColor, BorderRadius … are Button's own) with the one
// property Button lacks, BorderThickness.
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
    public class RadButton : Button
    {
        public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create(
            nameof(BorderThickness), typeof(Thickness), typeof(RadButton), default(Thickness));

        public Thickness BorderThickness { get => (Thickness)GetValue(BorderThicknessProperty); set => SetValue(BorderThicknessProperty, value); }
    }
}
