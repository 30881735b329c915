/*
 * Builds the data template used for group headers: each header is a view cell holding a grey
 * two-row grid, with a centered micro-size label bound to the group's Key in a 30-unit row and a
 * white line in a 1-unit row below it.
 */
using MELVILIN.Models;
using MELVILIN.Services;
using Prism.Navigation;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.HomeWork
{
    public partial class HomeWorkPage : ContentView
    {

        private DataTemplate CreateGroupHeaderTemplate()
        {
            // The factory lambda runs each time the template creates content, so every header gets
            // its own label and separator.
            return new DataTemplate(() =>
            {
                var keyLabel = new Label {
                    FontSize=Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalOptions= LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // The bound context (the group) must expose Key.
                keyLabel.SetBinding(Label.TextProperty, "Key");

                var separator = new BoxView{
                    Margin = new Thickness(20,0,20,0),
                    BackgroundColor= Color.White,
                    HeightRequest= 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                // Row 1 is the 1-unit row, matching the separator's height. The label sets no row,
                // so it stays in row 0.
                Grid.SetRow(separator, 1);

                return new ViewCell
                {
                    View = new Grid
                    {
                        BackgroundColor = Color.FromHex("#E4E4E4"), RowDefinitions =
                        {
                            new RowDefinition { Height = 30 },
                            new RowDefinition { Height = 1 }
                        },
                        Children =
                        {
                            keyLabel,
                            separator
                        }
                    }
                };
            });
        }
    }
}
