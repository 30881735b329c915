/*
 * Builds the swipe-row view for the tasks list in code. It makes two coloured cells, each holding
 * an icon label and a single-tap recognizer. Each recognizer's command is resolved from the page's
 * mainContent binding context. Its command parameter binds to ID on the row's own binding context.
 * LoadDataTemplate reads mainContent through root, so root must be set before it runs.
 */
using Prism.Common;


using Xamarin.Forms;
namespace MELVILIN.Views.Parent.TasksHomeWork
{
	public partial class TasksHomeWorkPage : ContentView
	{
        /// <summary>
        /// The tasks list's swipe content: delete and edit buttons for the row's task.
        /// </summary>
        private sealed class TasksSwipeTemplate
        {
        /// <summary>
        /// Must be assigned before LoadDataTemplate is called, because mainContent dereferences it;
        /// a null root throws when the first binding is built.
        /// </summary>
        internal TasksHomeWorkPage root;

        /// <summary>
        /// Evaluated on every access, so it always reflects root's current mainContent rather than
        /// a copy taken earlier.
        /// </summary>
        Grid mainContent => root.mainContent;

        /// <summary>
        /// Each call creates new labels, recognizers and grids, so calling it once per row gives
        /// every row its own view tree.
        /// </summary>
        internal object LoadDataTemplate()
        {
            var deleteIcon = new Label
            {
                HorizontalOptions=LayoutOptions.Center,
                VerticalOptions=LayoutOptions.Center,
                FontSize=20,
                HorizontalTextAlignment=TextAlignment.Center,
                Text="\uf1f8",
                TextColor=Color.White
            };
            // Set as a dynamic resource, so the glyph text uses whatever font the "FontAwesome"
            // resource key resolves to at runtime.
            deleteIcon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

            var editIcon = new Label
            {
                HorizontalOptions=LayoutOptions.Center,
                VerticalOptions=LayoutOptions.Center,
                FontSize=20,
                HorizontalTextAlignment=TextAlignment.Center,
                Text="\uf044",
                TextColor=Color.White
            };
            editIcon.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

            var deleteTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The source is mainContent because the row's binding context is the task item, not
            // the object exposing DeleteCMD.
            deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteCMD", source: mainContent));
            // With no source given, ID is read from the row's inherited binding context, so the
            // command receives that row's ID.
            deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("ID"));
            var editTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditTaskCMD", source: mainContent));
            editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("ID"));

            // The 120-unit first column holds the button pair, and the star column takes the
            // remaining width with no content. The padding is 4 on the left, top and right and 0
            // at the bottom.
            return new Grid
            {
                Padding = new Thickness(4, 4, 4, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition{Width = new GridLength(120)},
                    new ColumnDefinition{Width = new GridLength(1, GridUnitType.Star)},
                },
                Children ={
                    {
                    new Grid{
                        // The two 50-unit columns use 100 of the 120 units available, leaving 20
                        // empty.
                        ColumnDefinitions =
                        {
                            new ColumnDefinition{Width=new GridLength(50)},
                            new ColumnDefinition{Width=new GridLength(50)}
                        },
                        Children={
                            {
                            new Grid
                            {
                                // The cell fills its column, so taps anywhere on the coloured area
                                // reach the recognizer, not only taps on the icon.
                                BackgroundColor=Color.FromRgb(0, 158, 218),
                                HorizontalOptions=LayoutOptions.Fill,
                                VerticalOptions=LayoutOptions.Fill,
                                GestureRecognizers=
                                {
                                    deleteTap
                                },
                                Children={
                                    new Grid
                                    {
                                        // This wrapper grid centres the icon inside the filled
                                        // cell.
                                        HorizontalOptions=LayoutOptions.Center,
                                        VerticalOptions=LayoutOptions.Center,
                                        Children={
                                            deleteIcon
                                        }
                                    }
                                }
                            }, 0, 0
                            },
                            {
                        new Grid
                            {
                                // Placed at column 1, row 0, this cell sits directly right of the
                                // first one.
                                BackgroundColor=Color.FromRgb(220, 89, 95),
                                HorizontalOptions=LayoutOptions.Fill,
                                VerticalOptions=LayoutOptions.Fill,
                                GestureRecognizers=
                                {
                                    editTap
                                },
                                Children={
                                    new Grid
                                    {
                                        HorizontalOptions=LayoutOptions.Center,
                                        VerticalOptions=LayoutOptions.Center,
                                        Children={
                                            editIcon
                                        }
                                    }
                                }
                            }, 1, 0
                            },
                        }
                    }, 0, 0
                    }
                }
            };
        }
        }
    }
}
