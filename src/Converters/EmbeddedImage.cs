/*
 * XAML markup extension that turns ResourceId into an image from a resource embedded in the
 * assembly holding this class, or yields null when ResourceId is null, empty or whitespace.
 */
using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Converters
{
    public class EmbeddedImage : IMarkupExtension
    {
        public string ResourceId { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (String.IsNullOrWhiteSpace(ResourceId))
                return null;

			return ImageSource.FromResource(ResourceId, Assembly.GetExecutingAssembly());
        }
    }
}
