// Stand-in for FFImageLoading's SVG support: SvgCachedImage is a CachedImage for .svg sources (which,
// like any picture here, load as nothing), and SvgTransformation is a bindable transformation whose
// colour setting is kept.
using FFImageLoading.Forms;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : CachedImage
    {
        public static readonly BindableProperty ForceSvgDrawWidthProperty = BindableProperty.Create(
            nameof(ForceSvgDrawWidth), typeof(double), typeof(SvgCachedImage), 0d);

        public double ForceSvgDrawWidth { get => (double)GetValue(ForceSvgDrawWidthProperty); set => SetValue(ForceSvgDrawWidthProperty, value); }
    }

    public class SvgTransformation : BindableObject, ITransformation
    {
        // The app binds a Color to it; any value is kept as given.
        public static readonly BindableProperty HexColorsProperty = BindableProperty.Create(
            nameof(HexColors), typeof(object), typeof(SvgTransformation), null);

        public object HexColors { get => GetValue(HexColorsProperty); set => SetValue(HexColorsProperty, value); }
    }
}
