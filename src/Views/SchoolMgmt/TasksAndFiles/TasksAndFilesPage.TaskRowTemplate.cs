/*
 * Builds in code the view for one task row of a Telerik list view: a light-gray card holding a
 * one-unit gray border around a white panel. Inside the panel, a three-column grid holds the text
 * area, a hidden icon column and a narrow orange accent strip. The text area stacks the bound
 * title above a row that pairs the date with the finished value and its fixed caption. All text
 * and both colours come from bindings to the row item's Title, DateAr, Finished and TaskColor
 * properties.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Telerik.XamarinForms.DataControls.ListView;

namespace MELVILIN.Views.SchoolMgmt.TasksAndFiles
{
    public partial class TasksAndFilesPage : ContentView
    {
        private sealed partial class TaskCellTemplate
        {
            /// <summary>
            /// Each call builds a new, separate set of views and wraps it in a template cell, so no
            /// view object is shared between rows.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var titleLabel = new Label {
                    FontSize = 13,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                };
                // The binding path is resolved against the row item that the list view assigns as
                // the cell's binding context.
                titleLabel.SetBinding(Label.TextProperty, "Title");

                var titleStack = new StackLayout {
                    HorizontalOptions = LayoutOptions.End,
                    Children = {
                        titleLabel
                    }
                };
                // Row 0 of the content grid is the star-sized row, so the title gets whatever
                // height the 40-unit date row leaves over.
                Grid.SetRow(titleStack, 0);

                var dateLabel = new Label {
                    FontSize = 12,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                };
                dateLabel.SetBinding(Label.TextProperty, "DateAr");

                var dateStack = new StackLayout {
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.End,
                    Children = {
                        dateLabel
                    }
                };
                // The date and finished stacks share the date grid's two equal star columns, each
                // taking half of the text area's width.
                Grid.SetColumn(dateStack, 0);

                var finishedLabel = new Label {
                    FontSize = 12,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                };
                finishedLabel.SetBinding(Label.TextProperty, "Finished");
                // The finished value uses the same TaskColor binding as the icon, so both show the
                // same colour for each item.
                finishedLabel.SetBinding(Label.TextColorProperty, "TaskColor");

                var finishedCaptionLabel = new Label {
                    FontSize = 12,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "انتهى : ",
                };

                // A horizontal stack places its children in order, so the value sits before the
                // caption rather than after it.
                var finishedStack = new StackLayout {
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.End,
                    Orientation = StackOrientation.Horizontal,
                    Children = {
                        finishedLabel,
                        finishedCaptionLabel
                    }
                };
                Grid.SetColumn(finishedStack, 1);

                var dateGrid = new Grid {
                    Margin = new Thickness(0, 10, 0, 10),
                    ColumnDefinitions = {
                        new ColumnDefinition (),
                        new ColumnDefinition ()
                    },
                    Children = {
                        dateStack,
                        finishedStack
                    }
                };
                // Within this 40-unit row, the date grid's 10-unit top and bottom margins leave 20
                // units for the date and finished labels.
                Grid.SetRow(dateGrid, 1);

                var contentGrid = new Grid {
                    Margin = new Thickness(10, 10, 10, 10),
                    RowDefinitions = {
                        new RowDefinition () { Height = new GridLength(1, GridUnitType.Star) },
                        new RowDefinition () { Height = new GridLength(40, GridUnitType.Absolute) }
                    },
                    Children = {
                        titleStack,
                        dateGrid
                    }
                };
                // Column 0 of the row grid is the only star column, so the text area takes all
                // width left after the 5 and 4 unit columns.
                Grid.SetColumn(contentGrid, 0);

                var iconLabel = new Label {
                    Margin = new Thickness(10),
                    FontSize = 30,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Text = "\uF111"
                };
                // The font is looked up as a dynamic resource, so the glyph renders only if a
                // resource keyed "FontAwesome" is defined somewhere up the tree.
                iconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
                iconLabel.SetBinding(Label.TextColorProperty, "TaskColor");

                var iconGrid = new Grid {
                    IsVisible = false,
                    Children = {
                        iconLabel
                    }
                };
                // Column 1 has an absolute width of 5, so it still reserves those 5 units while
                // this grid is hidden.
                Grid.SetColumn(iconGrid, 1);

                var accentGrid = new Grid {
                    BackgroundColor = Color.FromRgba(250, 178, 93, 255),
                };
                // This empty grid shows only its background, drawing a 4-unit vertical strip along
                // the row's far edge.
                Grid.SetColumn(accentGrid, 2);

                var rowGrid = new Grid {
                    RowSpacing = 0,
                    ColumnDefinitions = {
                        new ColumnDefinition () { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition () { Width = new GridLength(5, GridUnitType.Absolute) },
                        new ColumnDefinition () { Width = new GridLength(4, GridUnitType.Absolute) }
                    },
                    Children = {
                        contentGrid,
                        iconGrid,
                        accentGrid
                    }
                };
                // The row grid declares no row definitions, so it has one implicit row filling the
                // white panel.
                Grid.SetRow(rowGrid, 0);

                var cardGrid = new Grid {
                    Padding = new Thickness(4, 4, 4, 0),
                    BackgroundColor = Color.FromRgba(245, 245, 245, 255),
                    HeightRequest = 120,
                    RowSpacing = 0,
                    Children = {
                        new Grid {
                            // A one-unit padding around a white child leaves this grid's gray
                            // background visible only as a thin border.
                            Padding = new Thickness(1),
                            BackgroundColor = Color.FromRgba(228, 228, 228, 255),
                            ColumnSpacing = 0,
                            RowSpacing = 0,
                            Children = {
                                new Grid {
                                    // Height budget: 120 minus 4 top padding and 2 border units
                                    // leaves 114, and the content margins take 20 more, leaving 94
                                    // units for the title row and the 40-unit date row.
                                    BackgroundColor = Color.White,
                                    RowDefinitions = {
                                        new RowDefinition () { Height = new GridLength(1, GridUnitType.Star) }
                                    },
                                    Children = {
                                        rowGrid
                                    }
                                }
                            }
                        }
                    }
                };

                var cell = new ListViewTemplateCell {
                    View = cardGrid
                };
                // A fresh name scope per cell keeps any names registered inside one row's views
                // from clashing with those of other rows.
                NameScope.SetNameScope(cell, new NameScope());
                return cell;
            }
        }
    }
}
