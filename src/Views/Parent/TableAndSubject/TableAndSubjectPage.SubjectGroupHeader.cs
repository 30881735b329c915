/*
 * Builds, in code, the group-header cell for the page's subjects list and handles the page's
 * property changes. LoadDataTemplate makes a new grey Grid on each call, puts a label bound to Key
 * in a 30-unit row and a white separator in a 1-unit row, and wraps the grid in a ViewCell.
 */
using System;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Parent.TableAndSubject
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TableAndSubjectPage : ContentView
	{
		/// <summary>
		/// The subjects list's group header: the group's Key over a thin white line.
		/// </summary>
		private sealed class xh
		{
			internal object[] parentValues;

			internal TableAndSubjectPage root;

			internal object LoadDataTemplate()
			{
                Grid grid = new Grid();
                grid.BackgroundColor = Color.FromRgb(228, 228, 228);
                // Row 0 holds the label. Row 1 is one unit tall, which matches the separator's
                // HeightRequest.
                grid.RowDefinitions.Add(new RowDefinition { Height = Convert.ToDouble(30) });
                grid.RowDefinitions.Add(new RowDefinition { Height = Convert.ToDouble(1) });

                // The size comes from the named size "Micro" through FontSizeConverter, so the
                // actual value depends on the platform.
                var label = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("Micro"),
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(label, 0);
                // The path resolves against each group's binding context, so the group object must
                // expose a Key property.
                label.SetBinding(Label.TextProperty, "Key");

                // A margin of 20 on each side keeps the separator off the header's edges.
                var boxView = new BoxView
                {
                    Margin = new Thickness(20, 0, 20, 0),
                    BackgroundColor = Color.White,
                    HeightRequest = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(boxView, 1);

                grid.Children.Add(label);
                grid.Children.Add(boxView);
                // The grid goes inside a ViewCell, which is the cell object the template returns.
                return new ViewCell { View = grid };

			}
		}

        protected override void OnPropertyChanged(string propertyName = null)
        {
            // The base call runs first so the usual change notification still happens.
            base.OnPropertyChanged(propertyName);
            if (propertyName == "BindingContext")
            {
                this.BindingContext = BindingContext;
            }
        }
    }
}
