// Stand-in for FFImageLoading's CachedImage: a Xamarin.Forms Image (Source, Aspect, layout, gestures
// are Image's own) with FFImageLoading's loading options kept as set. Nothing is downloaded or
// decoded: with no phone to draw on, an image (present or missing) loads as nothing. Transformations
// are kept, and those that are bindable get the image's BindingContext.
using System.Collections.Generic;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public static readonly BindableProperty DownsampleToViewSizeProperty = BindableProperty.Create(
            nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);

        public static readonly BindableProperty DownsampleHeightProperty = BindableProperty.Create(
            nameof(DownsampleHeight), typeof(double), typeof(CachedImage), 0d);

        public static readonly BindableProperty DownsampleUseDipUnitsProperty = BindableProperty.Create(
            nameof(DownsampleUseDipUnits), typeof(bool), typeof(CachedImage), false);

        public static readonly BindableProperty DownsampleToParentProperty = BindableProperty.Create(
            nameof(DownsampleToParent), typeof(bool), typeof(CachedImage), false);

        public static readonly BindableProperty TransparencyEnabledProperty = BindableProperty.Create(
            nameof(TransparencyEnabled), typeof(bool), typeof(CachedImage), true);

        public bool DownsampleToViewSize { get => (bool)GetValue(DownsampleToViewSizeProperty); set => SetValue(DownsampleToViewSizeProperty, value); }
        public double DownsampleHeight { get => (double)GetValue(DownsampleHeightProperty); set => SetValue(DownsampleHeightProperty, value); }
        public bool DownsampleUseDipUnits { get => (bool)GetValue(DownsampleUseDipUnitsProperty); set => SetValue(DownsampleUseDipUnitsProperty, value); }
        public bool DownsampleToParent { get => (bool)GetValue(DownsampleToParentProperty); set => SetValue(DownsampleToParentProperty, value); }
        public bool TransparencyEnabled { get => (bool)GetValue(TransparencyEnabledProperty); set => SetValue(TransparencyEnabledProperty, value); }

        /// <summary>What would be applied to the loaded picture (kept; no picture is loaded).</summary>
        public List<ITransformation> Transformations { get; set; } = new List<ITransformation>();

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (Transformations == null) return;
            foreach (var transformation in Transformations)
                if (transformation is BindableObject bindable) SetInheritedBindingContext(bindable, BindingContext);
        }
    }
}
