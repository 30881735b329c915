/*
 * Builds the data template for list group headers: each header is a light grey two-row grid with a
 * small centred label bound to the group's Key, above a thin white divider inset from both edges,
 * wrapped in a cell.
 */
using MELVILIN.Models;
using Newtonsoft.Json;
using Prism.Common;
using Prism.Navigation;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reactive.Linq;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using System.Reactive.Disposables;
using BadgeView.Forms.Plugin.Abstractions;
using System.Linq.Expressions;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using MELVILIN.Models;
using Com.OneSignal;
using Plugin.FilePicker;
using Plugin.Share;
using Syncfusion.SfPullToRefresh.XForms;
using Telerik.XamarinForms.DataControls;
using Plugin.Share;
using Plugin.Share.Abstractions;

namespace MELVILIN.Views.Teacher.Classes
{
    public partial class ClassesPage : ContentView
    {
        private DataTemplate CreateGroupHeaderTemplate()
        {
            // The factory lambda runs once per header cell that is created, so each header gets
            // its own grid, label and divider rather than sharing one set of views.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    BackgroundColor = Color.FromRgb(228, 228, 228)
                };
                // Fixed heights make each header 31 units tall: 30 for the text row and 1 for the
                // divider row.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                var keyLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // The binding resolves against the group object the list assigns as the cell's
                // binding context, so that object needs a Key property.
                keyLabel.SetBinding(Label.TextProperty, "Key");
                Grid.SetRow(keyLabel, 0);
                grid.Children.Add(keyLabel);

                // The 1-unit height fills the 1-unit second row, and the 20-unit side margins keep
                // the line short of both edges.
                var divider = new BoxView
                {
                    Margin = new Thickness(20, 0, 20, 0),
                    BackgroundColor = Color.White,
                    HeightRequest = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(divider, 1);
                grid.Children.Add(divider);

                return new ViewCell { View = grid };
            });
        }
    }
}
