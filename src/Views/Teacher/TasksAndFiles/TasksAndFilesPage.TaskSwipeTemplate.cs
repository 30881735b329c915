/*
 * Builds in code the view for a swipe item: a grid whose left column holds two square tap targets,
 * one raising the page's DeleteCMD and one its EditTaskCMD, each passed the row's ID.
 * LoadDataTemplate first calls FindMainContent to find the element named mainContent on the
 * enclosing TasksAndFilesPage. It then uses that element as the binding source, so the commands
 * resolve against the page's BindingContext, while the ID still binds against the row's own
 * BindingContext.
 */
using System.Linq;
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.TasksAndFiles
{
    public partial class TasksAndFilesPage : ContentView
    {
        private sealed partial class ca
        {
            internal object LoadDataTemplate ()
            {
                // If no enclosing page is found this is null, and the command bindings below are
                // then created without an explicit source.
                object mainContent = FindMainContent ();

                var rootGrid = new Grid {
                    Padding = new Thickness (4.0, 4.0, 4.0, 0.0)
                };
                // The first column is fixed at 120 units and the second takes the remaining width;
                // the two 50-unit button columns fill only 100 of the 120.
                rootGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (120) });
                rootGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });

                var buttonsGrid = new Grid ();
                // Only column 0 is filled here; the star column gets no content from this method.
                Grid.SetColumn (buttonsGrid, 0);
                buttonsGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (50) });
                buttonsGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (50) });

                var deleteButton = new Grid {
                    BackgroundColor = new Color (0.0, 0.6196078658103943, 0.8549019694328308, 1.0),
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill
                };
                Grid.SetColumn (deleteButton, 0);
                var deleteTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The path starts with BindingContext because the source is the mainContent
                // element, not the row, so DeleteCMD is read from that element's BindingContext.
                deleteTap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.DeleteCMD", source: mainContent));
                deleteTap.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("ID"));
                deleteButton.GestureRecognizers.Add (deleteTap);

                var deleteIconGrid = new Grid {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                var deleteIcon = new Label {
                    FontSize = 20,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = "\uF1F8",
                    TextColor = Color.White,
                    VerticalOptions = LayoutOptions.Center
                };
                // The font family is a dynamic resource, so the glyph depends on a "FontAwesome"
                // resource being available and follows it if it changes.
                deleteIcon.SetDynamicResource (Label.FontFamilyProperty, "FontAwesome");
                deleteIconGrid.Children.Add (deleteIcon);
                deleteButton.Children.Add (deleteIconGrid);
                buttonsGrid.Children.Add (deleteButton);

                var editButton = new Grid {
                    BackgroundColor = new Color (0.8627451062202454, 0.3490196168422699, 0.37254902720451355, 1.0),
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill
                };
                Grid.SetColumn (editButton, 1);
                var editTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // Same wiring as the delete target, but the command comes from EditTaskCMD on the
                // page's BindingContext.
                editTap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.EditTaskCMD", source: mainContent));
                editTap.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("ID"));
                editButton.GestureRecognizers.Add (editTap);

                var editIconGrid = new Grid {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                var editIcon = new Label {
                    FontSize = 20,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = "\uF044",
                    TextColor = Color.White,
                    VerticalOptions = LayoutOptions.Center
                };
                editIcon.SetDynamicResource (Label.FontFamilyProperty, "FontAwesome");
                editIconGrid.Children.Add (editIcon);
                editButton.Children.Add (editIconGrid);
                buttonsGrid.Children.Add (editButton);

                rootGrid.Children.Add (buttonsGrid);
                return rootGrid;
            }

            private object FindMainContent ()
            {
                // FirstOrDefault yields null when parentValues holds no TasksAndFilesPage, and the
                // null-conditional call then returns null instead of calling FindByName.
                var page = parentValues.OfType<TasksAndFilesPage> ().FirstOrDefault ();
                return page?.FindByName<object> ("mainContent");
            }
        }
    }
}
