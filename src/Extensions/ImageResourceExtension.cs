/*
 * XAML markup extension whose content value, Source, names an embedded resource image. A null
 * Source yields null. On UWP the resource is looked up in the executing assembly, and on other
 * platforms a null assembly is passed.
 */
using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Extensions
{
    [ContentProperty("Source")]
    public class ImageResourceExtension : IMarkupExtension
    {
       

        public string Source { get; set; }
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // Only null returns early. An empty string still goes on to ImageSource.FromResource.
            if (Source == null)
            {
                return null;
            }
            if (Device.RuntimePlatform == "UWP")
            {
                return ImageSource.FromResource(Source, System.Reflection.Assembly.GetExecutingAssembly());
            }
            else
            {
                ImageSource imageSource = ImageSource.FromResource(Source, (Assembly)null);
               return imageSource;
            }
        }
    }
}
