/*
 * Gives the page's grouped list a header built in code: after the XAML loads, each group header
 * becomes a grey grid with a small centred label bound to Key above an inset white line.
 */
using System.Reactive.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.SchoolMgmt.Behaviour
{
    public partial class BehaviourPage : ContentView
    {
        public BehaviourPage()
        {
            // Must run first, since it creates listView from the XAML.
            InitializeComponent();
            listView.GroupHeaderTemplate = LoadDataTemplate();
        }

        private DataTemplate LoadDataTemplate()
        {
            // The factory runs once per header, so each group gets its own grid and views.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    BackgroundColor = Color.FromHex("#E4E4E4")
                };
                // Row 0 is the 30-unit label row; row 1 matches the separator's 1-unit height.
                grid.RowDefinitions.Add(new RowDefinition { Height = 30 });
                grid.RowDefinitions.Add(new RowDefinition { Height = 1 });

                var headerLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(headerLabel, 0);
                headerLabel.SetBinding(Label.TextProperty, "Key");
                grid.Children.Add(headerLabel);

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
