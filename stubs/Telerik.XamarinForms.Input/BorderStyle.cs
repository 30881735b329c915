// Stand-in for Telerik UI for Xamarin's BorderStyle: a bag of border settings (colour, thickness,
// corner radius) that the app builds in code and puts into a ResourceDictionary.
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
    public class BorderStyle : BindableObject
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(
            nameof(BorderColor), typeof(Color), typeof(BorderStyle), Color.Default);

        public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create(
            nameof(BorderThickness), typeof(Thickness), typeof(BorderStyle), default(Thickness));

        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(
            nameof(CornerRadius), typeof(double), typeof(BorderStyle), 0d);

        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public Thickness BorderThickness { get => (Thickness)GetValue(BorderThicknessProperty); set => SetValue(BorderThicknessProperty, value); }
        public double CornerRadius { get => (double)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
    }
}
