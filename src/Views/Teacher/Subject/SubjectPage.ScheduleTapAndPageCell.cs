/*
 * Routes taps on schedule buttons to other parts of the app through MessagingCenter, and builds
 * the row layout used to show page entries. A tapped schedule either triggers navigation or
 * toggles a modal, depending on its inner key. The cell builder nests an icon, a name bound to
 * PageName and a coloured side marker inside bordered grids.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Teacher.Subject
{
    public partial class SubjectPage : ContentView
    {
        public void OnToScheduleTapped(object sender, System.EventArgs e)
        {
            // The button's binding context must be a KeyValuePair<int, KeyValuePair<string,
            // string>>; any other context makes the tap do nothing.
            if ((sender as ImageButton).BindingContext is KeyValuePair<int, KeyValuePair<string, string>> SelectedSchedule)
            {
                // For example, inner key "Math" sends the whole pair with "NavigateToSTAB", while
                // an empty key or "All " (with trailing space) sends only the inner value string
                // with "ToggleModal".
                if (!string.IsNullOrEmpty(SelectedSchedule.Value.Key) && SelectedSchedule.Value.Key != "All ")
                {
                    MessagingCenter.Send(this, "NavigateToSTAB", SelectedSchedule);
                }
                else
                {
                    MessagingCenter.Send(this, "ToggleModal", SelectedSchedule.Value.Value);
                }
            }
        }

        /// <summary>
        /// Each call builds a new ViewCell and view tree, so no views are shared between rows.
        /// </summary>
        private static object CreatePageCell()
        {
            var icon = new Label
            {
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "\uF0B2",
                TextColor = Color.FromHex("#000000"),
                VerticalTextAlignment = TextAlignment.Center
            };
            icon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

            var iconLayout = new StackLayout
            {
                Margin = new Thickness(5, 0, 5, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            iconLayout.Children.Add(icon);
            Grid.SetColumn(iconLayout, 0);

            var pageName = new Label
            {
                FontSize = 13,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The text comes from the PageName property of whatever object the cell is bound to.
            pageName.SetBinding(Label.TextProperty, "PageName");

            var nameLayout = new StackLayout
            {
                Margin = new Thickness(5),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            nameLayout.Children.Add(pageName);
            Grid.SetColumn(nameLayout, 1);

            var marker = new Grid
            {
                BackgroundColor = Color.FromHex("#FAB25D")
            };
            Grid.SetColumn(marker, 2);

            var content = new Grid
            {
                BackgroundColor = Color.White,
                RowSpacing = 0
            };
            // The icon column has zero width, so the name column and the 4-unit marker column
            // share the row's width.
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0) });
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
            content.Children.Add(iconLayout);
            content.Children.Add(nameLayout);
            content.Children.Add(marker);

            // The 1-unit padding lets this grey background show as a thin frame around the white
            // content.
            var border = new Grid
            {
                Padding = new Thickness(1),
                BackgroundColor = Color.FromHex("#E4E4E4"),
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            border.Children.Add(content);

            // The top and side padding leave a light gap between stacked 50-unit rows.
            var container = new Grid
            {
                Padding = new Thickness(4, 4, 4, 0),
                BackgroundColor = Color.FromHex("#F5F5F5"),
                HeightRequest = 50,
                RowSpacing = 0
            };
            container.Children.Add(border);

            return new ViewCell { View = container };
        }
    }
}
