/*
 * Lazily supplies the attendance list view model and builds a list row template. Each row is a
 * bound page name inside a light tile with a thin grey frame and an orange strip on its right
 * edge.
 */
using MELVILIN.ViewModels.Teacher.Attendance;
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.Attendance
{
    public partial class AttendancePage : ContentView
    {
        #region Fields

        /// <summary>
        /// Backing store for ViewModel; stays null until the property is first read.
        /// </summary>
        private AttendanceListViewModel _viewModel;

        #endregion

        #region Property

        /// <summary>
        /// The first read creates the view model, and every later read returns that same instance.
        /// </summary>
        public AttendanceListViewModel ViewModel
            => _viewModel ?? (_viewModel = new AttendanceListViewModel());

        #endregion

        #region Templates

        private static DataTemplate CreatePageItemTemplate()
        {
            // The factory runs once per cell, so each row gets its own view tree rather than
            // sharing controls.
            return new DataTemplate(() =>
            {
                var iconLabel = new Label
                {
                    FontSize = 18,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = "\uF0B2",
                    TextColor = Color.FromRgb(0, 0, 0),
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The font is looked up by resource key and is tracked dynamically, so a later
                // change to that resource restyles existing rows.
                iconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

                var iconLayout = new StackLayout
                {
                    Margin = new Thickness(5, 0, 5, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                iconLayout.Children.Add(iconLabel);
                Grid.SetColumn(iconLayout, 0);

                var nameLabel = new Label
                {
                    FontSize = 13,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Binds to PageName on the row's binding context, which is the list item.
                nameLabel.SetBinding(Label.TextProperty, "PageName");

                var nameLayout = new StackLayout
                {
                    Margin = new Thickness(5),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                nameLayout.Children.Add(nameLabel);
                Grid.SetColumn(nameLayout, 1);

                var accent = new Grid
                {
                    BackgroundColor = Color.FromHex("#FAB25D")
                };
                Grid.SetColumn(accent, 2);

                var content = new Grid
                {
                    BackgroundColor = Color.FromHex("#F7F7F7"),
                    RowSpacing = 0
                };
                // Column widths are 0, star and 4. The icon column gets no width, the name fills
                // the rest, and the accent becomes a 4-unit strip.
                content.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0) });
                content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                content.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
                content.Children.Add(iconLayout);
                content.Children.Add(nameLayout);
                content.Children.Add(accent);

                // The 1-unit padding lets this grey background show as a frame around the content
                // grid.
                var border = new Grid
                {
                    Padding = new Thickness(1),
                    BackgroundColor = Color.FromHex("#E4E4E4"),
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };
                border.Children.Add(content);

                // Top and side padding with none at the bottom leaves a 4-unit gap between stacked
                // rows.
                var container = new Grid
                {
                    Padding = new Thickness(4, 4, 4, 0),
                    BackgroundColor = Color.FromHex("#F5F5F5"),
                    HeightRequest = 50,
                    RowSpacing = 0
                };
                container.Children.Add(border);

                return new ViewCell { View = container };
            });
        }

        #endregion
    }
}
