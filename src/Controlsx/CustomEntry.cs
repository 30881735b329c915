/*
 * Entry subclass that adds five bindable properties for border color, border width, corner radius,
 * a curved-corner switch and the return key text; the class itself only stores these values and
 * reads none of them.
 */
using Xamarin.Forms;

namespace MELVILIN.Controlsx
{
    public class CustomEntry : Entry
    {
        public static readonly BindableProperty IsCurvedCornersEnabledProperty = BindableProperty.Create(nameof(IsCurvedCornersEnabled), typeof(bool), typeof(CustomEntry), true);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CustomEntry), Color.Gray);
        /// <summary>
        /// Device.OnPlatform takes the iOS, Android and Windows Phone values in that order, so the
        /// default width is 1 on iOS and 2 on the others. It is evaluated once, when the static
        /// field is initialized.
        /// </summary>
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(int), typeof(CustomEntry), Device.OnPlatform(1, 2, 2));
        /// <summary>
        /// The defaults are written as double literals because the property is typed double; an int
        /// default would fail the type check when the property is created.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(CustomEntry), Device.OnPlatform(6.0, 7.0, 7.0));
        public static readonly BindableProperty ReturnKeyTypeProperty = BindableProperty.Create(nameof(ReturnKeyType), typeof(string), typeof(CustomEntry), "Done");

        public int BorderWidth
        {
            get { return (int)GetValue(CustomEntry.BorderWidthProperty); }
            set { SetValue(CustomEntry.BorderWidthProperty, value); }
        }

        public double CornerRadius
        {
            get { return (double)GetValue(CustomEntry.CornerRadiusProperty); }
            set { SetValue(CustomEntry.CornerRadiusProperty, value); }
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(CustomEntry.BorderColorProperty); }
            set { SetValue(CustomEntry.BorderColorProperty, value); }
        }

        public bool IsCurvedCornersEnabled
        {
            get { return (bool)GetValue(CustomEntry.IsCurvedCornersEnabledProperty); }
            set { SetValue(CustomEntry.IsCurvedCornersEnabledProperty, value); }
        }

        public string ReturnKeyType
        {
            get { return (string)GetValue(CustomEntry.ReturnKeyTypeProperty); }
            set { SetValue(CustomEntry.ReturnKeyTypeProperty, value); }
        }

   
    }
}
