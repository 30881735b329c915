/*
 * Builds the DataTemplate for a grouped list's section headers: a light-gray bar showing the
 * group's Key in small centered text, with a thin white line in the row beneath it.
 */
using System;
using Xamarin.Forms;


using Xamarin.Forms.Xaml;
using ImageCircle.Forms.Plugin.Abstractions;
using Syncfusion.ListView.XForms;
using Xam.Plugin.WebView.Abstractions;
using Syncfusion.ListView.XForms.Control.Helpers;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.Primitives;
using Telerik.XamarinForms.Common;

namespace MELVILIN.Views.Teacher.Exams
{
    public partial class ExamsPage : ContentView
    {
        private DataTemplate CreateGroupHeaderTemplate()
        {
            // The factory lambda runs for each header cell the list creates, so every group gets
            // its own Grid, Label and BoxView instead of sharing one view.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    BackgroundColor = Color.FromHex("#E4E4E4")
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                // This row is 1 unit tall to match the separator's HeightRequest, so the line
                // fills it exactly.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                var header = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // Binds to the cell's binding context, so the group object needs a Key property
                // for text to appear.
                header.SetBinding(Label.TextProperty, "Key");
                Grid.SetRow(header, 0);
                grid.Children.Add(header);

                // The 20-unit left and right margins keep the white line from reaching the edges
                // of the gray bar.
                var separator = new BoxView
                {
                    Margin = new Thickness(20, 0, 20, 0),
                    BackgroundColor = Color.White,
                    HeightRequest = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(separator, 1);
                grid.Children.Add(separator);

                return new ViewCell { View = grid };
            });
        }
    }
}
