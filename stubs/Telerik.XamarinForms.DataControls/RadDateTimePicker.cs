// Stand-in for Telerik UI for Xamarin's RadDateTimePicker, kept in namespace
// Telerik.XamarinForms.DataControls because that is where the app's XAML writes it. A Xamarin.Forms
// DatePicker whose Date follows SelectedValue (two-way; the time of day of SelectedValue is kept
// when the date is changed); DisplayDateStart/End bound the dates, the format strings are kept.
using System;
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataControls
{
    /// <summary>
    /// Deriving from DatePicker means only a date can be picked, so the time of day comes solely
    /// from SelectedValue; Telerik's RadDateTimePicker can also pick the time.
    /// </summary>
    public class RadDateTimePicker : DatePicker
    {
        public static readonly BindableProperty SelectedValueProperty = BindableProperty.Create(
            nameof(SelectedValue), typeof(DateTime?), typeof(RadDateTimePicker), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) =>
            {
                var picker = (RadDateTimePicker)b;
                if (n is DateTime value && picker.Date != value.Date)
                    picker.Date = value.Date;
            });

        public static readonly BindableProperty DisplayDateStartProperty = BindableProperty.Create(
            nameof(DisplayDateStart), typeof(DateTime), typeof(RadDateTimePicker), new DateTime(1900, 1, 1),
            propertyChanged: (b, o, n) => ((RadDateTimePicker)b).MinimumDate = (DateTime)n);

        public static readonly BindableProperty DisplayDateEndProperty = BindableProperty.Create(
            nameof(DisplayDateEnd), typeof(DateTime), typeof(RadDateTimePicker), new DateTime(2100, 12, 31),
            propertyChanged: (b, o, n) => ((RadDateTimePicker)b).MaximumDate = (DateTime)n);

        /// <summary>
        /// No border is drawn from BorderThickness in this stub, unlike Telerik's picker, which
        /// draws one around its field.
        /// </summary>
        public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create(
            nameof(BorderThickness), typeof(Thickness), typeof(RadDateTimePicker), default(Thickness));

        public static readonly BindableProperty CultureProperty = BindableProperty.Create(
            nameof(Culture), typeof(string), typeof(RadDateTimePicker), null);

        public static readonly BindableProperty DateFormatProperty = BindableProperty.Create(
            nameof(DateFormat), typeof(string), typeof(RadDateTimePicker), null);

        public static readonly BindableProperty FormatStringProperty = BindableProperty.Create(
            nameof(FormatString), typeof(string), typeof(RadDateTimePicker), null,
            propertyChanged: (b, o, n) => ((RadDateTimePicker)b).Format = (string)n);

        public static readonly BindableProperty HourDisplayFormatProperty = BindableProperty.Create(
            nameof(HourDisplayFormat), typeof(string), typeof(RadDateTimePicker), null);

        public static readonly BindableProperty MinuteDisplayFormatProperty = BindableProperty.Create(
            nameof(MinuteDisplayFormat), typeof(string), typeof(RadDateTimePicker), null);

        public DateTime? SelectedValue { get => (DateTime?)GetValue(SelectedValueProperty); set => SetValue(SelectedValueProperty, value); }
        public DateTime DisplayDateStart { get => (DateTime)GetValue(DisplayDateStartProperty); set => SetValue(DisplayDateStartProperty, value); }
        public DateTime DisplayDateEnd { get => (DateTime)GetValue(DisplayDateEndProperty); set => SetValue(DisplayDateEndProperty, value); }
        public Thickness BorderThickness { get => (Thickness)GetValue(BorderThicknessProperty); set => SetValue(BorderThicknessProperty, value); }
        public string Culture { get => (string)GetValue(CultureProperty); set => SetValue(CultureProperty, value); }
        public string DateFormat { get => (string)GetValue(DateFormatProperty); set => SetValue(DateFormatProperty, value); }
        public string FormatString { get => (string)GetValue(FormatStringProperty); set => SetValue(FormatStringProperty, value); }
        public string HourDisplayFormat { get => (string)GetValue(HourDisplayFormatProperty); set => SetValue(HourDisplayFormatProperty, value); }
        public string MinuteDisplayFormat { get => (string)GetValue(MinuteDisplayFormatProperty); set => SetValue(MinuteDisplayFormatProperty, value); }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == DateProperty.PropertyName)
            {
                var time = SelectedValue?.TimeOfDay ?? TimeSpan.Zero;
                var value = Date.Date + time;
                if (SelectedValue != value) SelectedValue = value;
            }
        }
    }
}
