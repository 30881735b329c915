/*
 * Builds in code a Telerik list-view cell that draws one list item as nested grids: a gray outer
 * padding grid, a 1-unit gray border grid, a white frame, and a three-column content grid. The
 * wide first column shows the bound Title above a row that holds the bound DateAr and the bound
 * Finished value with a fixed caption. The second column holds a hidden glyph, and the third is a
 * thin colored strip. Every value comes from bindings, so each label reads the property of
 * whatever item becomes the cell's BindingContext.
 */
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.TasksAndFiles
{
    public partial class TasksAndFilesPage : ContentView
    {

        /// <summary>
        /// Each call creates a new cell and a new view tree, so no view instance is shared between
        /// cells built by separate calls; the result is returned as object, typed as
        /// ListViewTemplateCell.
        /// </summary>
        public object LoadDataTemplate()
        {
            var tab = new ListViewTemplateCell();

            var row1 = new RowDefinition();
            // The single star row lets the white frame fill whatever height the border grid leaves
            // it.
            row1.SetValue(RowDefinition.HeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString("*"));

            // Layout of cells
            var stackLayout = new Grid();
            // With HeightRequest 120 and only a top pad of 4, the height left for the frame is 120
            // - 4 - 1 - 1 = 114 after the border grid's 1-unit padding, if the request is honored;
            // no bottom pad means consecutive rows sit 4 units apart.
            stackLayout.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(4, 4, 4, 0));
            stackLayout.SetValue(VisualElement.BackgroundColorProperty, Color.FromRgb(0.9607843160629272, 0.9607843160629272, 0.9607843160629272));
            stackLayout.SetValue(VisualElement.HeightRequestProperty, 120d);
            stackLayout.SetValue(Grid.RowSpacingProperty, 0d);

            var mainFrame = new Grid();
            mainFrame.SetValue(VisualElement.BackgroundColorProperty, Color.White);
            mainFrame.RowDefinitions.Add(row1);

            //Add a color Box
            var colorBox = new Grid();
            // The 1-unit padding exposes this grid's slightly darker gray as a thin border around
            // the white frame added into it.
            colorBox.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(1));
            colorBox.SetValue(VisualElement.BackgroundColorProperty, Color.FromRgb(0.8941176533699036, 0.8941176533699036, 0.8941176533699036));
            colorBox.SetValue(Grid.ColumnSpacingProperty, 0d);
            colorBox.SetValue(Grid.RowSpacingProperty, 0d);
            {

                // content of box
                var contentCon = new Grid();
                contentCon.SetValue(Grid.RowProperty, 0);
                contentCon.SetValue(Grid.RowSpacingProperty, 0d);

                //define columns
                var feature = new ColumnDefinition();
                // Star width takes what the fixed columns leave: at an outer width of 360, 360 - 8
                // - 2 - 5 - 4 = 341 units.
                feature.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("*"));
                contentCon.ColumnDefinitions.Add(feature);

                var line = new ColumnDefinition();
                line.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("5"));
                contentCon.ColumnDefinitions.Add(line);


                var number = new ColumnDefinition();
                number.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("4"));
                contentCon.ColumnDefinitions.Add(number);

                //defind layout
                var contentLayout = new Grid();
                contentLayout.SetValue(Grid.ColumnProperty, 0);
                // With the 10-unit margin, the 114 units of frame height leave 94 here, split as
                // 40 for the date row and 54 for the title row.
                contentLayout.SetValue(Grid.MarginProperty, new Thickness(10, 10, 10, 10));



                var row_one = new RowDefinition();
                row_one.SetValue(RowDefinition.HeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString("*"));
                contentLayout.RowDefinitions.Add(row_one);

                var row_two = new RowDefinition();
                row_two.SetValue(RowDefinition.HeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString("40"));
                contentLayout.RowDefinitions.Add(row_two);

                var subItem = new StackLayout();
                subItem.SetValue(Grid.RowProperty, 0);
                // End alignment pushes the title to the right edge, matching the right-aligned
                // text of every other label in the cell.
                subItem.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);

                var itemTitle = new Label();
                itemTitle.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.End);

                itemTitle.SetValue(Label.FontSizeProperty, (double)new FontSizeConverter().ConvertFromInvariantString("13"));
                itemTitle.SetBinding(Label.TextProperty, new Binding("Title"));
                itemTitle.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);

                subItem.Children.Add(itemTitle);

                contentLayout.Children.Add(subItem);
                contentCon.Children.Add(contentLayout);

                //define number cell
                var date = new Grid();
                date.SetValue(Grid.RowProperty, 1);
                // The 10-unit top and bottom margins use 20 of the row's 40 units, leaving 20 for
                // the date and Finished labels.
                date.SetValue(Grid.MarginProperty, new Thickness(0, 10, 0, 10));
                // Two default (star) columns split the date row in half: the date on the left
                // half, the Finished group on the right half.
                date.ColumnDefinitions.Add(new ColumnDefinition());
                date.ColumnDefinitions.Add(new ColumnDefinition());
                //confifure layout num
                var dateGrid = new StackLayout();
                dateGrid.SetValue(Grid.ColumnProperty, 0);
                dateGrid.SetValue(Grid.MarginProperty, new Thickness(0));
                dateGrid.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
                var dateLabel = new Label();
                dateLabel.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.End);

                dateLabel.SetValue(Label.FontSizeProperty, (double)new FontSizeConverter().ConvertFromInvariantString("12"));
                dateLabel.SetBinding(Label.TextProperty, new Binding("DateAr"));
                dateLabel.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
                dateGrid.Children.Add(dateLabel);
                date.Children.Add(dateGrid);

                // remaining time
                var reminingTimeLayout = new StackLayout();

                reminingTimeLayout.SetValue(Grid.ColumnProperty, 1);
                reminingTimeLayout.SetValue(Grid.MarginProperty, new Thickness(0));
                reminingTimeLayout.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
                // Horizontal orientation with remValue added first puts the value to the left of
                // the fixed caption, so the pair reads caption-then-value from right to left.
                reminingTimeLayout.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);



                var remText = new Label();
                remText.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.End);
                remText.SetValue(Label.FontSizeProperty, (double)new FontSizeConverter().ConvertFromInvariantString("12"));
                remText.SetValue(Label.TextProperty, "انتهى : ");
                remText.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);

                var remValue = new Label();
                remValue.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.End);
                remValue.SetValue(Label.FontSizeProperty, (double)new FontSizeConverter().ConvertFromInvariantString("12"));
                remValue.SetBinding(Label.TextProperty, new Binding("Finished"));
                // TaskColor is bound here and on the glyph below, so one item property colors both
                // the Finished text and the glyph.
                remValue.SetBinding(Label.TextColorProperty, new Binding("TaskColor"));
                remValue.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);

                reminingTimeLayout.Children.Add(remValue);
                reminingTimeLayout.Children.Add(remText);

                date.Children.Add(reminingTimeLayout);
                contentLayout.Children.Add(date);

                // <!---finish content of box-->

                var mainLineG = new Grid();
                mainLineG.SetValue(Grid.ColumnProperty, 1);
                // This column starts hidden and nothing in this method makes it visible, so the
                // glyph only appears if code elsewhere changes IsVisible on it.
                mainLineG.SetValue(VisualElement.IsVisibleProperty, false);

                var check = new Label();
                check.SetValue(View.MarginProperty, new Thickness(10));
                // The font comes from a dynamic resource keyed "FontAwesome", so the glyph renders
                // only if that key resolves in an enclosing resource dictionary, and it updates if
                // the resource changes.
                check.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
                check.SetValue(Label.FontSizeProperty, (double)new FontSizeConverter().ConvertFromInvariantString("30"));
                check.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                check.SetValue(Label.TextProperty, "\uF111");
                check.SetBinding(Label.TextColorProperty, new Binding("TaskColor"));
                check.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);

                mainLineG.Children.Add(check);


                contentCon.Children.Add(mainLineG);
                //finish boxInside content

                //start boxInsdie lineAfter
                var lineAfter = new Grid();
                // Placed in the 4-unit third column, this grid draws a fixed-color vertical strip
                // along the right edge of the white frame.
                lineAfter.SetValue(Grid.ColumnProperty, 2);
                lineAfter.SetValue(VisualElement.BackgroundColorProperty, Color.FromRgb(0.9803921580314636, 0.6980392336845398, 0.364705890417099));


                // Adding the frame to the border grid before the frame gets its content does not
                // matter; the tree is only laid out after it is assigned to the cell.
                colorBox.Children.Add(mainFrame);
                contentCon.Children.Add(lineAfter);
                //finish after content

                mainFrame.Children.Add(contentCon);
                //finishing
                stackLayout.Children.Add(colorBox);
                //finish  box
            }
            // The outermost grid becomes the cell's view, so its padding, background and height
            // request define the whole row.
            tab.View = stackLayout;//final stackLayout
            return tab;
        }
    }
}
