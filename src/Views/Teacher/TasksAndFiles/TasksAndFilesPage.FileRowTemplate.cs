/*
 * Builds in code the row template for a Telerik list view of files: a 50-unit-high framed row with
 * a delete glyph, a centered title, a file icon and a narrow colored strip on the right.
 * LoadDataTemplate creates all elements first, puts them in one shared name scope, styles them,
 * then nests them from the innermost grid outward and returns the cell. Each tap's command is
 * bound through the element that FindReference resolves for "BusyIndicator21", while command
 * parameters and label texts bind to the row's own item. A tap therefore runs a command from that
 * element's context and passes a value from its own row.
 */
using System;

using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace MELVILIN.Views.Teacher.TasksAndFiles{
	public partial class TasksAndFilesPage{

		private sealed partial class cb
		{
			internal object LoadDataTemplate ()
			{
				ColumnDefinition deleteColumn = new ColumnDefinition ();
				ColumnDefinition titleColumn = new ColumnDefinition ();
				ColumnDefinition iconColumn = new ColumnDefinition ();
				ColumnDefinition accentColumn = new ColumnDefinition ();
				TapGestureRecognizer deleteTap = new TapGestureRecognizer ();
				Label deleteLabel = new Label ();
				StackLayout deleteStack = new StackLayout ();
				TapGestureRecognizer titleTap = new TapGestureRecognizer ();
				Label titleLabel = new Label ();
				StackLayout titleStack = new StackLayout ();
				TapGestureRecognizer iconTap = new TapGestureRecognizer ();
				Label iconLabel = new Label ();
				StackLayout iconStack = new StackLayout ();
				Grid accentGrid = new Grid ();
				Grid innerGrid = new Grid ();
				Grid borderGrid = new Grid ();
				Grid outerGrid = new Grid ();
				ListViewTemplateCell cell = new ListViewTemplateCell ();

				// Every element gets the same NameScope, so a reference lookup that walks these
				// elements checks one scope before moving on to the objects in parentValues.
				Xamarin.Forms.Internals.NameScope nameScope = new Xamarin.Forms.Internals.NameScope ();
				foreach (BindableObject element in new BindableObject[] {
					cell, outerGrid, borderGrid, innerGrid,
					deleteColumn, titleColumn, iconColumn, accentColumn,
					deleteStack, deleteTap, deleteLabel,
					titleStack, titleTap, titleLabel,
					iconStack, iconTap, iconLabel,
					accentGrid
				}) {
					Xamarin.Forms.Internals.NameScope.SetNameScope (element, nameScope);
				}

				// The top padding is 4 and the bottom padding is 0, so stacked rows are 4 apart.
				// The grey outer background shows in that gap and at the sides.
				outerGrid.SetValue (Xamarin.Forms.Layout.PaddingProperty, new Thickness (4, 4, 4, 0));
				outerGrid.SetValue (VisualElement.BackgroundColorProperty, Color.FromRgb (245, 245, 245));
				outerGrid.SetValue (VisualElement.HeightRequestProperty, 50d);
				outerGrid.SetValue (Grid.RowSpacingProperty, 0d);

				// A 1-unit padding on this grey grid, with the white inner grid filling the rest,
				// draws a 1-unit border around the row content.
				borderGrid.SetValue (Xamarin.Forms.Layout.PaddingProperty, new Thickness (1));
				borderGrid.SetValue (VisualElement.BackgroundColorProperty, Color.FromRgb (228, 228, 228));
				borderGrid.SetValue (Grid.ColumnSpacingProperty, 0d);
				borderGrid.SetValue (Grid.RowSpacingProperty, 0d);

				innerGrid.SetValue (VisualElement.BackgroundColorProperty, Color.White);
				innerGrid.SetValue (Grid.RowSpacingProperty, 0d);
				// Columns are 35 for delete, star for the title, 35 for the icon and 4 for the
				// strip. Example: on a 360-wide row, the outer padding (8) and border (2) leave
				// 350, so the title column gets 350 - 35 - 35 - 4 = 276.
				deleteColumn.SetValue (ColumnDefinition.WidthProperty, new GridLengthTypeConverter ().ConvertFromInvariantString ("35"));
				innerGrid.ColumnDefinitions.Add (deleteColumn);
				titleColumn.SetValue (ColumnDefinition.WidthProperty, new GridLengthTypeConverter ().ConvertFromInvariantString ("*"));
				innerGrid.ColumnDefinitions.Add (titleColumn);
				iconColumn.SetValue (ColumnDefinition.WidthProperty, new GridLengthTypeConverter ().ConvertFromInvariantString ("35"));
				innerGrid.ColumnDefinitions.Add (iconColumn);
				accentColumn.SetValue (ColumnDefinition.WidthProperty, new GridLengthTypeConverter ().ConvertFromInvariantString ("4"));
				innerGrid.ColumnDefinitions.Add (accentColumn);

				deleteStack.SetValue (Grid.ColumnProperty, 0);
				deleteStack.SetValue (View.MarginProperty, new Thickness (5, 0, 5, 0));
				deleteStack.SetValue (View.HorizontalOptionsProperty, LayoutOptions.Center);
				deleteStack.SetValue (View.VerticalOptionsProperty, LayoutOptions.Center);
				// The ancestors go from the tap up to the cell, nearest first. The element found
				// becomes the binding source, so the path BindingContext.DeleteDocument reads the
				// command from that element's context rather than from the row item.
				object deleteSource = FindReference ("BusyIndicator21", deleteTap, deleteStack, innerGrid, borderGrid, outerGrid, cell);
				deleteTap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.DeleteDocument", source: deleteSource));
				// This binding has no source, so it uses the row item and passes its Title to the
				// delete command, not its FileLocation.
				deleteTap.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("Title"));
				deleteTap.SetValue (TapGestureRecognizer.NumberOfTapsRequiredProperty, 1);
				deleteStack.GestureRecognizers.Add (deleteTap);
				// A dynamic resource for the font lets the label follow later changes to the
				// "FontAwesome" resource.
				deleteLabel.SetDynamicResource (Label.FontFamilyProperty, "FontAwesome");
				deleteLabel.SetValue (Label.FontSizeProperty, 18d);
				deleteLabel.SetValue (Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
				deleteLabel.SetValue (Label.TextProperty, "\uF014");
				deleteLabel.SetValue (Label.TextColorProperty, new Color (1, 0, 0, 1));
				deleteLabel.SetValue (Label.VerticalTextAlignmentProperty, TextAlignment.Center);
				deleteStack.Children.Add (deleteLabel);
				innerGrid.Children.Add (deleteStack);

				titleStack.SetValue (Grid.ColumnProperty, 1);
				titleStack.SetValue (View.MarginProperty, new Thickness (5));
				titleStack.SetValue (View.HorizontalOptionsProperty, LayoutOptions.Center);
				titleStack.SetValue (View.VerticalOptionsProperty, LayoutOptions.Center);
				object titleSource = FindReference ("BusyIndicator21", titleTap, titleStack, innerGrid, borderGrid, outerGrid, cell);
				// The title and icon taps bind the same command and parameter, so tapping either
				// area sends the item's FileLocation to OpenFileCmd.
				titleTap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.OpenFileCmd", source: titleSource));
				titleTap.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("FileLocation"));
				titleTap.SetValue (TapGestureRecognizer.NumberOfTapsRequiredProperty, 1);
				titleStack.GestureRecognizers.Add (titleTap);
				titleLabel.SetValue (Label.FontSizeProperty, 13d);
				titleLabel.SetValue (Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
				titleLabel.SetBinding (Label.TextProperty, new Binding ("Title"));
				titleLabel.SetValue (Label.VerticalTextAlignmentProperty, TextAlignment.Center);
				titleStack.Children.Add (titleLabel);
				innerGrid.Children.Add (titleStack);

				iconStack.SetValue (Grid.ColumnProperty, 2);
				iconStack.SetValue (View.MarginProperty, new Thickness (5, 0, 5, 0));
				iconStack.SetValue (View.HorizontalOptionsProperty, LayoutOptions.Center);
				iconStack.SetValue (View.VerticalOptionsProperty, LayoutOptions.Center);
				object iconSource = FindReference ("BusyIndicator21", iconTap, iconStack, innerGrid, borderGrid, outerGrid, cell);
				iconTap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.OpenFileCmd", source: iconSource));
				iconTap.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("FileLocation"));
				iconTap.SetValue (TapGestureRecognizer.NumberOfTapsRequiredProperty, 1);
				iconStack.GestureRecognizers.Add (iconTap);
				iconLabel.SetDynamicResource (Label.FontFamilyProperty, "FontAwesome");
				iconLabel.SetValue (Label.FontSizeProperty, 20d);
				iconLabel.SetValue (Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
				// The icon glyph comes from the item's IconText, while the delete glyph is fixed
				// for every row.
				iconLabel.SetBinding (Label.TextProperty, new Binding ("IconText"));
				iconLabel.SetValue (Label.TextColorProperty, new Color (0, 0, 0, 1));
				iconLabel.SetValue (Label.VerticalTextAlignmentProperty, TextAlignment.Center);
				iconStack.Children.Add (iconLabel);
				innerGrid.Children.Add (iconStack);

				accentGrid.SetValue (Grid.ColumnProperty, 3);
				accentGrid.SetValue (VisualElement.BackgroundColorProperty, Color.FromRgb (250, 178, 93));
				innerGrid.Children.Add (accentGrid);

				// Each level is added to its parent only after its own children are in place, and
				// the cell's View is set last to the finished tree.
				borderGrid.Children.Add (innerGrid);
				outerGrid.Children.Add (borderGrid);
				cell.View = outerGrid;
				return cell;
			}

			/// <summary>
			/// Builds a parent chain of the given ancestors followed by the parentValues entries
			/// and resolves the name with ReferenceExtension, which checks the name scopes along
			/// that chain in order.
			/// </summary>
			private object FindReference (string name, params object[] ancestors)
			{
				object[] parents = new object[ancestors.Length + parentValues.Length];
				Array.Copy (ancestors, 0, parents, 0, ancestors.Length);
				Array.Copy (parentValues, 0, parents, ancestors.Length, parentValues.Length);
				XamlServiceProvider serviceProvider = new XamlServiceProvider ();
				// The target property is null because the result is used only as a binding source,
				// not assigned to a property.
				serviceProvider.Add (typeof(IProvideValueTarget), new SimpleValueTargetProvider (parents, null));
				return new ReferenceExtension { Name = name }.ProvideValue (serviceProvider);
			}

		}
	}
}
