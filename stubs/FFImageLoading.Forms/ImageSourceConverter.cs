// Stand-in for FFImageLoading's ImageSourceConverter: turns a string into an ImageSource, an address
// (scheme other than file) into a UriImageSource and anything else into a FileImageSource.
using System;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (value == null) return null;
            if (Uri.TryCreate(value, UriKind.Absolute, out var uri) && uri.Scheme != "file")
                return ImageSource.FromUri(uri);
            return ImageSource.FromFile(value);
        }
    }
}
