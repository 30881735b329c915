/*
 * Builds the visual tree for one row of a Telerik list view, which shows a file entry. Each row's
 * labels bind to the row item's Title and IconText. Tapping the row runs OpenFileCmd from the
 * binding context of the element named "mainContent", passing the item's FileLocation.
 * LoadDataTemplate creates the controls and nests them: content grid, then border grid, then outer
 * row grid. FindReference resolves the named element through the name scopes of parentValues.
 */
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MELVILIN.Views.Parent.SchoolWallInfoFilesMoral
{
    public partial class SchoolWallInfoFilesMoralPage : ContentView
    {
        private sealed partial class DataTemplateLoader
        {
            internal object LoadDataTemplate()
            {
                var openFileTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The source is resolved once, when the template loads, not once per row. The path
                // starts at BindingContext, so the command comes from the named element's context
                // rather than from the row item.
                openFileTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OpenFileCmd", source: FindReference("mainContent")));
                // With no source, this binding uses the row's own binding context, so each tap
                // passes that row's file location.
                openFileTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("FileLocation"));

                var fileIconLabel = new Label
                {
                    FontSize = 18,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = "\uF0B2",
                    TextColor = Color.Black,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // A dynamic resource updates the font if the "FontAwesome" resource changes after
                // the cell is built.
                fileIconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

                var fileIconStack = new StackLayout
                {
                    Margin = new Thickness(5, 0, 5, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(fileIconStack, 0);
                fileIconStack.Children.Add(fileIconLabel);

                var titleLabel = new Label
                {
                    FontSize = 13,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));

                var titleStack = new StackLayout
                {
                    Margin = new Thickness(5),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(titleStack, 1);
                titleStack.Children.Add(titleLabel);

                var typeIconLabel = new Label
                {
                    FontSize = 20,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.Black,
                    VerticalTextAlignment = TextAlignment.Center
                };
                typeIconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
                // IconText is bound rather than fixed, so each item supplies its own glyph in this
                // FontAwesome label.
                typeIconLabel.SetBinding(Label.TextProperty, new Binding("IconText"));

                var typeIconStack = new StackLayout
                {
                    Margin = new Thickness(5, 0, 0, 5),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(typeIconStack, 2);
                typeIconStack.Children.Add(typeIconLabel);

                // An empty grid used only for its background colour, which fills the 4-unit column
                // 3 as a strip at the right edge.
                var accentBar = new Grid { BackgroundColor = Color.FromHex("#FAB25D") };
                Grid.SetColumn(accentBar, 3);

                var contentGrid = new Grid
                {
                    BackgroundColor = Color.White,
                    RowSpacing = 0
                };
                // Fixed widths total 0 + 35 + 4 = 39, and the star column 1 takes the rest. For
                // example, a 300-unit-wide grid leaves 261 for the title. Column 0 gets zero
                // width, so the icon placed there takes no horizontal space.
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0) });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
                // The recognizer sits on the whole content grid, so a tap anywhere in it triggers
                // the command, not only a tap on the title.
                contentGrid.GestureRecognizers.Add(openFileTap);
                contentGrid.Children.Add(fileIconStack);
                contentGrid.Children.Add(titleStack);
                contentGrid.Children.Add(typeIconStack);
                contentGrid.Children.Add(accentBar);

                // The 1-unit padding lets this grid's grey background show around the white
                // content grid as a thin border.
                var borderGrid = new Grid
                {
                    Padding = new Thickness(1),
                    BackgroundColor = Color.FromHex("#E4E4E4"),
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };
                borderGrid.Children.Add(contentGrid);

                // The padding has no bottom edge, so the top padding of the next row forms the
                // 4-unit gap between rows.
                var rowGrid = new Grid
                {
                    Padding = new Thickness(4, 4, 4, 0),
                    BackgroundColor = Color.FromHex("#F5F5F5"),
                    HeightRequest = 50,
                    RowSpacing = 0
                };
                rowGrid.Children.Add(borderGrid);

                return new ListViewTemplateCell { View = rowGrid };
            }

            /// <summary>
            /// Returns the first match found, searching parentValues in order, or null when there
            /// are no parents, no scope or no match.
            /// </summary>
            private object FindReference(string name)
            {
                if (parentValues == null)
                    return null;

                foreach (var parent in parentValues)
                {
                    // Entries that are not BindableObjects can't carry a name scope, so they are
                    // skipped.
                    var bindable = parent as BindableObject;
                    if (bindable == null)
                        continue;

                    var found = NameScope.GetNameScope(bindable)?.FindByName(name);
                    if (found != null)
                        return found;
                }

                return null;
            }
        }
    }
}
