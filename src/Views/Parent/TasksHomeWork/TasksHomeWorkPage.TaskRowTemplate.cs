/*
 * Builds, in code rather than XAML, the cell shown for each entry of this page's tasks list, plus
 * two helpers that set bindings and dynamic resources inline inside object initializers.
 * LoadDataTemplate returns a Telerik ListViewTemplateCell whose view is a nest of grids: gray
 * padding frames a white card, and the card is split into a wide content column, a narrow hidden
 * icon column and a thin orange strip. The labels read Title, DateAr, Finished and TaskColor from
 * the cell's binding context through WithBinding, so each cell shows whatever item the list
 * assigns to it.
 */
using MELVILIN.Services;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Parent.TasksHomeWork
{
    public partial class TasksHomeWorkPage : ContentView
    {
        /// <summary>
        /// SetBinding returns void, so this wrapper returns the same instance after binding
        /// property to path. That lets a control be created, configured and bound as one expression
        /// inside a Children initializer. Nesting two calls binds two properties on one object, as
        /// the Finished label does with Text and TextColor. The path is resolved later against the
        /// element's BindingContext, not when the call is made.
        /// </summary>
        static T WithBinding<T>(T target, BindableProperty property, string path) where T : BindableObject
        {
            // A missing or misspelled path does not throw here; it only leaves the property at its
            // default once the context is set.
            target.SetBinding(property, path);
            return target;
        }

        /// <summary>
        /// Same pattern as WithBinding, for SetDynamicResource: the property tracks the resource
        /// named by key and picks up later changes to that resource. The constraint is Element
        /// rather than BindableObject because SetDynamicResource is defined on Element.
        /// </summary>
        static T WithDynamicResource<T>(T target, BindableProperty property, string key) where T : Element
        {
            // If no resource with this key is found, the property keeps its current value rather
            // than failing.
            target.SetDynamicResource(property, key);
            return target;
        }

        /// <summary>
        /// The tasks list's row.
        /// </summary>
        private sealed class TasksItemTemplate
        {
        /// <summary>
        /// Reference to the owning page, assigned from outside because the class declares no
        /// constructor; nothing in LoadDataTemplate depends on it being set.
        /// </summary>
        internal TasksHomeWorkPage root;

        /// <summary>
        /// Creates a brand new view tree on each call, so no control instance is shared between
        /// rows. Height trace: the outer grid asks for 120; its top padding of 4 leaves 116; the
        /// 1-unit border padding on each side leaves 114 of white card; the content grid's 10-unit
        /// top and bottom margin leaves 94 for the title and date rows.
        /// </summary>
        public object LoadDataTemplate()
        {
            // The returned cell's View is the whole row; the list decides its binding context,
            // which every bound label inherits down the tree.
            return new ListViewTemplateCell
            {
                View =
                new Grid
                {
                    Padding = new Thickness(4, 4, 4, 0),
                    BackgroundColor = Color.FromRgb(245, 245, 245),
                    HeightRequest = 120,
                    RowSpacing = 0,
                    Children =
                            {
                                new Grid
                                {
                                    // A 1-unit padding around a darker gray grid whose only child
                                    // is white makes that gray show as a thin border around the
                                    // card.
                                    Padding = new Thickness(1),
                                    BackgroundColor = Color.FromRgb(228, 228, 228),
                                    ColumnSpacing = 0,
                                    RowSpacing = 0,
                                    Children =
                                    {
                                      new Grid
                                      {
                                        // One star row so the white card stretches to fill all the
                                        // space its bordered parent gives it.
                                        BackgroundColor = Color.White,
                                        RowDefinitions =
                                        {
                                            new RowDefinition{ Height=  (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") },
                                        },
                                        Children =
                                        {
                                          {
                                          new Grid
                                            {
                                                // Three columns: "*" for the text, a fixed 5 for a
                                                // grid that is built with IsVisible set to false and
                                                // holds a FontAwesome glyph whose font family comes
                                                // from the "FontAwesome" dynamic resource and whose
                                                // color is bound to TaskColor, and a fixed 4 for the
                                                // orange strip. GridLengthTypeConverter parses the
                                                // same strings XAML does, so "*" is one star share
                                                // and a bare number is absolute units. The star
                                                // column gets whatever width the two fixed columns
                                                // leave.
                                                RowSpacing= 0,
                                                ColumnDefinitions =
                                                {
                                                    new ColumnDefinition{Width=(GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*")},
                                                    new ColumnDefinition{Width=(GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("5")},
                                                    new ColumnDefinition{Width=(GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("4")},
                                                },
                                          Children ={
                                                    {
                                                        new Grid
                                                        {
                                                            // Two rows: the title takes the flexible star
                                                            // height, the date line a fixed 40. Children below
                                                            // are added as {view, column, row}, that is
                                                            // Add(view, left, top), so "0, 1" means column 0,
                                                            // row 1, not row 0, column 1.
                                                            Margin=new Thickness(10,10,10,10),
                                                            RowDefinitions =
                                                            {
                                                                new RowDefinition{ Height=  (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") },
                                                                new RowDefinition{ Height=  (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("40") },
                                                            },
                                                            Children =
                                                            {
                                                                {
                                                                new StackLayout
                                                                {
                                                                    // End options push the title's stack to the right
                                                                    // edge of column 0, and end text alignment keeps
                                                                    // wrapped lines flush right as well.
                                                                    HorizontalOptions =LayoutOptions.End,
                                                                    Children =
                                                                     {
                                                                         WithBinding(new Label
                                                                        {
                                                                            FontSize = 13,
                                                                            HorizontalTextAlignment = TextAlignment.End,
                                                                            VerticalTextAlignment = TextAlignment.Center
                                                                        }, Label.TextProperty, "Title")
                                                                     }
                                                                }, 0, 0
                                                                },
                                                                {
                                                                new Grid
                                                                {
                                                                    // Inside the fixed 40-unit row, a 10-unit margin top
                                                                    // and bottom leaves 20 units of height for the two
                                                                    // labels. Both ColumnDefinitions leave Width unset,
                                                                    // which defaults to one star each, so the date and
                                                                    // the finished value get equal halves.
                                                                    Margin =new Thickness(0,10,0,10),
                                                                    ColumnDefinitions =
                                                                    {
                                                                        new ColumnDefinition{  },
                                                                        new ColumnDefinition{  },
                                                                    },
                                                                    Children =
                                                                    {
                                                                            {
                                                                            new StackLayout
                                                                            {
                                                                                // The date stack sits in column 0, the left half,
                                                                                // aligned to that half's right edge.
                                                                                Margin  =  0,
                                                                                HorizontalOptions =LayoutOptions.End,
                                                                                Children =
                                                                                         {
                                                                                             WithBinding(new Label
                                                                                            {
                                                                                                FontSize = 12,
                                                                                                HorizontalTextAlignment = TextAlignment.End,
                                                                                                VerticalTextAlignment = TextAlignment.Center
                                                                                            }, Label.TextProperty, "DateAr"),
                                                                                         }
                                                                            }, 0, 0
                                                                            },
                                                                            {
                                                                             new StackLayout
                                                                            {
                                                                                // Placed in column 1, the right half. In a
                                                                                // horizontal stack, children are laid out in the
                                                                                // order they are added along the flow direction, so
                                                                                // the bound Finished value comes first and the fixed
                                                                                // Arabic caption follows it. Only the value takes
                                                                                // TaskColor as its text color; the caption keeps the
                                                                                // default color and has no binding.
                                                                                Margin  =  0,
                                                                                HorizontalOptions = LayoutOptions.End,
                                                                                Orientation = StackOrientation.Horizontal,
                                                                                Children =
                                                                                         {
                                                                                                WithBinding(WithBinding(new Label
                                                                                                {
                                                                                                    FontSize = 12,
                                                                                                    HorizontalTextAlignment = TextAlignment.End,
                                                                                                    VerticalTextAlignment = TextAlignment.Center
                                                                                                }, Label.TextProperty, "Finished"), Label.TextColorProperty, "TaskColor"),
                                                                                                new Label
                                                                                                {
                                                                                                    FontSize = 12,
                                                                                                    HorizontalTextAlignment = TextAlignment.End,
                                                                                                    Text="انتهى : ",
                                                                                                    VerticalTextAlignment = TextAlignment.Center
                                                                                                }
                                                                                         }
                                                                            }, 1, 0
                                                                            }
                                                                    }
                                                                }, 0, 1
                                                                },
                                                            }
                                                        }, 0, 0
                                                    },
                                                    {
                                                        new Grid
                                                        {IsVisible=false,
                                                            Children=
                                                            {
                                                                 WithBinding(WithDynamicResource(new Label
                                                                {
                                                                     Margin=new Thickness(10),
                                                                     FontSize = 30,
                                                                     HorizontalOptions = LayoutOptions.Center,
                                                                     Text ="\uF111",
                                                                     VerticalOptions = LayoutOptions.Center
                                                                 }, Label.FontFamilyProperty, "FontAwesome"), Label.TextColorProperty, "TaskColor")
                                                             }
                                                        }, 1, 0
                                                    },
                                                    {
                                                        new Grid
                                                        {
                                                            // The strip fills column 2: 4 units wide and,
                                                            // because grid children stretch by default, the full
                                                            // height of the card.
                                                            BackgroundColor=Color.FromRgb(250, 178, 93)

                                                        }, 2, 0
                                                    },
                                            }
                                                }, 0, 0
                                          }
                                        }
                                      }
                                    }
                                },

                            }
                }
            };
        }
        }
    }
}
