// Stand-in for Telerik UI for Xamarin's RadPicker, kept in namespace Telerik.XamarinForms.DataControls
// because that is where the app's XAML writes it. A Xamarin.Forms Picker (ItemsSource, SelectedItem,
// TextColor, FontSize …); DisplayMemberPath / ItemDisplayMemberPath name the item property shown,
// Placeholder is shown as the picker's Title, and the border and clock settings are kept.
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataControls
{
    public class RadPicker : Picker
    {
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(
            nameof(Placeholder), typeof(string), typeof(RadPicker), null,
            propertyChanged: (b, o, n) => ((RadPicker)b).Title = (string)n);

        public static readonly BindableProperty DisplayMemberPathProperty = BindableProperty.Create(
            nameof(DisplayMemberPath), typeof(string), typeof(RadPicker), null,
            propertyChanged: (b, o, n) => ((RadPicker)b).ShowMember((string)n));

        public static readonly BindableProperty ItemDisplayMemberPathProperty = BindableProperty.Create(
            nameof(ItemDisplayMemberPath), typeof(string), typeof(RadPicker), null,
            propertyChanged: (b, o, n) => ((RadPicker)b).ShowMember((string)n));

        /// <summary>
        /// BorderColor and BorderThickness, like Padding, ClockIdentifier and
        /// TitleSelectorShowClearButton below, are only stored in this stub: nothing reads them, so
        /// no border is drawn, unlike Telerik's picker, which draws its border from these two
        /// values.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(
            nameof(BorderColor), typeof(Color), typeof(RadPicker), Color.Default);

        public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create(
            nameof(BorderThickness), typeof(Thickness), typeof(RadPicker), default(Thickness));

        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(
            nameof(Padding), typeof(Thickness), typeof(RadPicker), default(Thickness));

        public static readonly BindableProperty ClockIdentifierProperty = BindableProperty.Create(
            nameof(ClockIdentifier), typeof(string), typeof(RadPicker), null);

        public static readonly BindableProperty TitleSelectorShowClearButtonProperty = BindableProperty.Create(
            nameof(TitleSelectorShowClearButton), typeof(bool), typeof(RadPicker), true);

        public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
        public string DisplayMemberPath { get => (string)GetValue(DisplayMemberPathProperty); set => SetValue(DisplayMemberPathProperty, value); }
        public string ItemDisplayMemberPath { get => (string)GetValue(ItemDisplayMemberPathProperty); set => SetValue(ItemDisplayMemberPathProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public Thickness BorderThickness { get => (Thickness)GetValue(BorderThicknessProperty); set => SetValue(BorderThicknessProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public string ClockIdentifier { get => (string)GetValue(ClockIdentifierProperty); set => SetValue(ClockIdentifierProperty, value); }
        public bool TitleSelectorShowClearButton { get => (bool)GetValue(TitleSelectorShowClearButtonProperty); set => SetValue(TitleSelectorShowClearButtonProperty, value); }

        void ShowMember(string path) => ItemDisplayBinding = string.IsNullOrEmpty(path) ? null : new Binding(path);
    }
}
