/*
 * Builds the subject badge shown for each homework item in code rather than XAML. Each template
 * creates a small white label bound to the item's SubjectAr, places it in a flat rounded frame 26
 * units tall, and puts that frame in a transparent grid 100 units wide. ViewCellTemplate gives the
 * badge a grey background and wraps it in a ViewCell. GridTemplate gives it a blue-green
 * background and returns the bare grid.
 */
using Com.OneSignal;
using FFImageLoading;
using MELVILIN.Views.Common;
using Syncfusion.SfPullToRefresh.XForms;
using Syncfusion.XForms.TabView;
using System.Runtime.CompilerServices;
using Telerik.XamarinForms.Common.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.StudentV2.TasksHomeWork
{
	public partial class TasksHomeWorkPage : ContentView
	{
		private sealed class ViewCellTemplate
		{
			internal TasksHomeWorkPage root;

			internal object LoadDataTemplate()
			{
				var subjectLabel = new Label
				{
					FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
					HorizontalTextAlignment = TextAlignment.Center,
					TextColor = Color.White,
					VerticalTextAlignment = TextAlignment.Center
				};
				// The text comes only from the item's binding context, so the label shows nothing
				// until an item is bound.
				subjectLabel.SetBinding(Label.TextProperty, "SubjectAr");

				// Zero margin and padding let the label fill the frame, so its centring places the
				// text in the middle of the badge.
				var subjectFrame = new Frame
				{
					Margin = new Thickness(0),
					Padding = new Thickness(0),
					BackgroundColor = Color.FromHex("#727171"),
					CornerRadius = 10f,
					HasShadow = false,
					HeightRequest = 26,
					VerticalOptions = LayoutOptions.Center,
					Content = subjectLabel
				};

				var grid = new Grid
				{
					BackgroundColor = Color.Transparent,
					WidthRequest = 100
				};
				grid.Children.Add(subjectFrame);

				// The ViewCell wrapper is what list views that need a Cell for each row expect.
				return new ViewCell { View = grid };
			}
		}

		private sealed class GridTemplate
		{
			internal TasksHomeWorkPage root;

			internal object LoadDataTemplate()
			{
				var subjectLabel = new Label
				{
					FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
					HorizontalTextAlignment = TextAlignment.Center,
					TextColor = Color.White,
					VerticalTextAlignment = TextAlignment.Center
				};
				subjectLabel.SetBinding(Label.TextProperty, "SubjectAr");

				var subjectFrame = new Frame
				{
					Margin = new Thickness(0),
					Padding = new Thickness(0),
					BackgroundColor = Color.FromHex("#589AAA"),
					CornerRadius = 10f,
					HasShadow = false,
					HeightRequest = 26,
					VerticalOptions = LayoutOptions.Center,
					Content = subjectLabel
				};

				var grid = new Grid
				{
					BackgroundColor = Color.Transparent,
					WidthRequest = 100
				};
				grid.Children.Add(subjectFrame);

				// This returns the grid as a plain View, for hosts that take views rather than
				// cells.
				return grid;
			}
		}

		private sealed partial class EmptyTemplate
		{
			internal TasksHomeWorkPage root;
		}
	}
}
