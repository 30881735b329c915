// Stand-in for Syncfusion's SfCircularGauge (namespace Syncfusion.SfGauge.XForms): a ContentView
// that holds its Scales (with their Ranges, tick settings and gradient stops) and Headers, and shows
// each header's Text as a label; no dial is drawn. Headers, scales and ranges get the gauge's
// BindingContext, so their bindings (Header.Text, Range.EndValue) follow the page's view model.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Syncfusion.SfGauge.XForms
{
    public class SfCircularGauge : ContentView
    {
        readonly StackLayout headerLabels = new StackLayout { Spacing = 0 };

        public SfCircularGauge()
        {
            Headers = new ObservableCollection<Header>();
            Scales = new ObservableCollection<Scale>();
            Headers.CollectionChanged += OnPartsChanged;
            Scales.CollectionChanged += OnPartsChanged;
            Content = headerLabels;
        }

        public ObservableCollection<Header> Headers { get; }

        public ObservableCollection<Scale> Scales { get; }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var header in Headers) SetInheritedBindingContext(header, BindingContext);
            foreach (var scale in Scales) SetInheritedBindingContext(scale, BindingContext);
        }

        void OnPartsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
                foreach (BindableObject part in e.NewItems) SetInheritedBindingContext(part, BindingContext);

            headerLabels.Children.Clear();
            foreach (var header in Headers)
            {
                // Only Text reaches the label. FontFamily, ForegroundColor and Position are kept
                // but not applied, while Syncfusion's gauge draws each header with them.
                var label = new Label();
                label.SetBinding(Label.TextProperty, new Binding(nameof(Header.Text), source: header));
                headerLabels.Children.Add(label);
            }
        }
    }

    /// <summary>A text shown on the gauge.</summary>
    public class Header : BindableObject
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text), typeof(string), typeof(Header), null);

        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(
            nameof(FontFamily), typeof(string), typeof(Header), null);

        public static readonly BindableProperty ForegroundColorProperty = BindableProperty.Create(
            nameof(ForegroundColor), typeof(Color), typeof(Header), Color.Default);

        public static readonly BindableProperty PositionProperty = BindableProperty.Create(
            nameof(Position), typeof(Point), typeof(Header), default(Point));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public Color ForegroundColor { get => (Color)GetValue(ForegroundColorProperty); set => SetValue(ForegroundColorProperty, value); }
        public Point Position { get => (Point)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
    }

    /// <summary>The gauge's dial: its angles, rim, ticks and coloured ranges (kept; nothing is drawn).</summary>
    public class Scale : BindableObject
    {
        public Scale()
        {
            Ranges = new ObservableCollection<Range>();
            Ranges.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                    foreach (Range range in e.NewItems) SetInheritedBindingContext(range, BindingContext);
            };
        }

        public ObservableCollection<Range> Ranges { get; }

        public double StartAngle { get; set; }
        public double SweepAngle { get; set; }
        public bool ShowLabels { get; set; }
        public bool ShowRim { get; set; }
        public bool ShowTicks { get; set; }
        public Color RimColor { get; set; }
        public TickSettings MajorTickSettings { get; set; }
        public TickSettings MinorTickSettings { get; set; }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var range in Ranges) SetInheritedBindingContext(range, BindingContext);
        }
    }

    /// <summary>A coloured arc of the dial from StartValue to EndValue.</summary>
    public class Range : BindableObject
    {
        public static readonly BindableProperty StartValueProperty = BindableProperty.Create(
            nameof(StartValue), typeof(double), typeof(Range), 0d);

        public static readonly BindableProperty EndValueProperty = BindableProperty.Create(
            nameof(EndValue), typeof(double), typeof(Range), 0d);

        public Range()
        {
            GradientStops = new ObservableCollection<GaugeGradientStop>();
        }

        public double StartValue { get => (double)GetValue(StartValueProperty); set => SetValue(StartValueProperty, value); }
        public double EndValue { get => (double)GetValue(EndValueProperty); set => SetValue(EndValueProperty, value); }
        public Color Color { get; set; }
        public double Thickness { get; set; }
        public double Offset { get; set; }
        public ObservableCollection<GaugeGradientStop> GradientStops { get; }
    }

    public class TickSettings
    {
        public double Length { get; set; }
        public double Thickness { get; set; }
        public double Offset { get; set; }
        public Color Color { get; set; }
    }

    public class GaugeGradientStop
    {
        public double Value { get; set; }
        public Color Color { get; set; }
    }
}
