// Stand-in for FFImageLoading's CircleTransformation and RoundedTransformation: the settings of a
// round or rounded crop, kept as given (no picture is loaded, so nothing is cropped).
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
        public CircleTransformation()
        {
        }

        public CircleTransformation(double borderSize, string borderHexColor)
        {
            BorderSize = borderSize;
            BorderHexColor = borderHexColor;
        }

        public double BorderSize { get; set; }

        public string BorderHexColor { get; set; }
    }

    public class RoundedTransformation : ITransformation
    {
        public RoundedTransformation(double radius)
        {
            Radius = radius;
        }

        public double Radius { get; set; }
    }
}
