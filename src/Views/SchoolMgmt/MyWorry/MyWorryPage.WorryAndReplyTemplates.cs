/*
 * Builds, in code, the two card views for this page: one lists a worry with a button to reply, and
 * one shows a worry's full details with an editor and a save button for the reply. Each card puts
 * bound value labels in grid column 1 and fixed Arabic captions in column 2, row by row, with each
 * cell wrapped in a StackLayout. Both cards are nested the same way, with the content next to a
 * 4-unit orange strip, inside a 1-unit grey frame, on a light grey outer grid. Commands and fonts
 * come from an element found by name and from resources, so both must exist when a builder runs.
 */
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.SchoolMgmt.MyWorry
{
    public partial class MyWorryPage : ContentView
    {
        /// <summary>
        /// Shared caption colour for the labels made by both AddCaptionCell and CreateCaptionCell.
        /// </summary>
        private static readonly Color CaptionColor = Color.FromHex("#398AFF");

        /// <summary>
        /// Returns the reply card, whose labels and editor bind to whatever BindingContext the
        /// caller later gives the returned root.
        /// </summary>
        private View CreateWorryDetailsView()
        {
            // Rows by index: row 0 is a 20-unit gap that is never filled, rows 1–5 are 50-unit
            // value/caption pairs, row 6 is 100 units for the editor, and row 7 takes the rest for
            // the save button.
            var details = new Grid { RowSpacing = 1 };
            details.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            details.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(250) });
            details.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            details.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            details.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            details.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            details.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            details.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            details.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100) });
            details.RowDefinitions.Add(new RowDefinition());

            // Each value row is added before its caption, and both use the same row index, so the
            // pair sits side by side.
            AddValueCell(details, "Title", 1);
            AddCaptionCell(details, "العنوان", 1);
            AddValueCell(details, "Body", 2);
            AddCaptionCell(details, "الأقتراح", 2);
            AddValueCell(details, "CreatedDate", 3);
            AddCaptionCell(details, "تاريخ الاقتراح", 3);
            AddValueCell(details, "Answered", 4);
            AddCaptionCell(details, "تـم الإجابـة", 4);
            AddValueCell(details, "Answer", 5);
            AddCaptionCell(details, " الإجابـة", 5);

            // The 100-unit HeightRequest matches the 100-unit height of row 6, where the editor is
            // placed.
            var answerEditor = new Editor
            {
                HeightRequest = 100,
                WidthRequest = 250,
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(answerEditor, 5);
            Grid.SetColumn(answerEditor, 2);
            // Editor.Text binds two-way by default, so typing writes back into the Answer property
            // of the bound item.
            answerEditor.SetBinding(Editor.TextProperty, "Answer");
            // AddCell wraps the editor in a stack at row 6, column 1; this placement is the one
            // the grid lays out.
            AddCell(details, answerEditor, 6, 1, LayoutOptions.End);
            AddCaptionCell(details, "ادخال الرد", 6);

            var saveButton = new RadButton
            {
                BackgroundColor = Color.FromHex("#DC7803"),
                HeightRequest = 40,
                Text = "حفظ",
                TextColor = Color.White
            };
            saveButton.SetValue(Button.BorderRadiusProperty, 10);
            // The command is read through the BindingContext of the element named
            // BusyIndicator1222, not through this card's own item, so FindByName must find that
            // element when the card is built.
            saveButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.Goback", source: FindByName("BusyIndicator1222")));
            // FindResource returns an object; the double cast requires the resource to be an
            // OnPlatform<string>, and any other type throws InvalidCastException.
            saveButton.FontFamily = (string)(OnPlatform<string>)FindResource("FontCairo");
            saveButton.FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button));
            AddCell(details, saveButton, 7, 1, LayoutOptions.Start);

            var content = new StackLayout { Children = { details } };
            Grid.SetColumn(content, 0);

            // The two-column card puts the content in the star column and the accent strip in the
            // fixed 4-unit column on its right.
            var card = new Grid { BackgroundColor = Color.White, RowSpacing = 0 };
            card.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            card.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
            card.Children.Add(content);

            var accent = new Grid { BackgroundColor = Color.FromHex("#FAB25D") };
            Grid.SetColumn(accent, 1);
            card.Children.Add(accent);

            // The 1-unit padding lets the grey background show around the white card, so it works
            // as a thin border.
            var border = new Grid
            {
                Padding = new Thickness(1),
                BackgroundColor = Color.FromHex("#E4E4E4"),
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            border.Children.Add(card);

            var root = new Grid
            {
                Padding = new Thickness(0, 0, 0, 0),
                BackgroundColor = Color.FromHex("#F5F5F5"),
                RowSpacing = 0
            };
            root.Children.Add(border);
            // The reply editor is named in the row's own name scope, as a XAML template names it.
            Xamarin.Forms.Internals.INameScope names = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(root, names);
            // With this scope on the root, a name lookup for "Answer" from the root returns the
            // editor built above.
            names.RegisterName("Answer", answerEditor);
            return root;
        }

        /// <summary>
        /// Adds a right-aligned label bound to path at the given row of column 1; the binding
        /// resolves against the grid's inherited BindingContext.
        /// </summary>
        private static void AddValueCell(Grid grid, string path, int row)
        {
            var value = new Label
            {
                FontSize = 13,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };
            value.SetBinding(Label.TextProperty, path);
            AddCell(grid, value, row, 1, LayoutOptions.End);
        }

        /// <summary>
        /// Adds a centred, fixed-text caption at the given row of column 2.
        /// </summary>
        private static void AddCaptionCell(Grid grid, string caption, int row)
        {
            var label = new Label
            {
                FontSize = 13,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = caption,
                TextColor = CaptionColor,
                VerticalTextAlignment = TextAlignment.Center
            };
            AddCell(grid, label, row, 2, LayoutOptions.Center);
        }

        /// <summary>
        /// Wraps the view in a zero-margin stack so that horizontalOptions aligns it inside its
        /// cell, then places the stack at the given row and column.
        /// </summary>
        private static void AddCell(Grid grid, View view, int row, int column, LayoutOptions horizontalOptions)
        {
            var cell = new StackLayout
            {
                Margin = new Thickness(0),
                HorizontalOptions = horizontalOptions,
                Children = { view }
            };
            Grid.SetRow(cell, row);
            Grid.SetColumn(cell, column);
            grid.Children.Add(cell);
        }

        /// <summary>
        /// Builds the list card for one worry: title and body lines, then a five-row detail grid
        /// whose last row holds the reply button.
        /// </summary>
        private object LoadWorryTemplate() {
            var titleLabel = new Label {
                FontSize = 13,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            titleLabel.SetBinding(Label.TextProperty, "Title");
            var titleStack = new StackLayout {
                Padding = new Thickness(0, 0, 10, 0),
                HorizontalOptions = LayoutOptions.End,
                Children = { titleLabel }
            };

            var bodyLabel = new Label {
                FontSize = 13,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };
            bodyLabel.SetBinding(Label.TextProperty, "Body");
            var bodyStack = new StackLayout {
                Padding = new Thickness(0, 0, 10, 0),
                HorizontalOptions = LayoutOptions.End,
                Children = { bodyLabel }
            };

            // FromRgb(220, 120, 3) is #DC7803, the same orange as the save button; this builder
            // writes every colour in RGB form.
            var responseButton = new RadButton {
                Padding = new Thickness(0),
                BackgroundColor = Color.FromRgb(220, 120, 3),
                HeightRequest = 30,
                Text = "إضافة رد",
                TextColor = Color.White
            };
            responseButton.SetValue(Button.BorderRadiusProperty, 10);
            // As with the save button, the command comes from the BindingContext of a named
            // element, here BusyIndicator, and the item's ID is sent as the parameter.
            responseButton.SetBinding(Button.CommandProperty,
                new Binding("BindingContext.GoResponsepage", source: this.FindByName<object>("BusyIndicator")));
            responseButton.SetBinding(Button.CommandParameterProperty, "ID");
            object fontFamily;
            // The font is looked up in this view's resources first and then in the application's;
            // if both miss, fontFamily stays null and the button keeps its default font.
            if (!Resources.TryGetValue("FontCairo", out fontFamily) && Application.Current != null)
                Application.Current.Resources.TryGetValue("FontCairo", out fontFamily);
            // The as-cast gives null for any resource that is not a plain string.
            responseButton.FontFamily = fontFamily as string;
            // This overload picks the named size from the button's own type.
            responseButton.FontSize = Device.GetNamedSize(NamedSize.Micro, responseButton);

            // The empty label only fills column 2 of row 4, opposite the button.
            var emptyLabel = new Label {
                FontSize = 13,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "",
                VerticalTextAlignment = TextAlignment.Center
            };

            // Default definitions are star-sized, so the two columns split the width equally and
            // the five rows share the height.
            var detailsGrid = new Grid {
                RowSpacing = 1,
                ColumnDefinitions = { new ColumnDefinition(), new ColumnDefinition() },
                RowDefinitions = { new RowDefinition(), new RowDefinition(), new RowDefinition(), new RowDefinition(), new RowDefinition() }
            };
            detailsGrid.Children.Add(CreateValueCell(0, "SentTo"));
            detailsGrid.Children.Add(CreateCaptionCell(0, "المـرسل إليـه"));
            detailsGrid.Children.Add(CreateValueCell(1, "CreatedDate"));
            detailsGrid.Children.Add(CreateCaptionCell(1, "تاريـخ الإضافـة"));
            detailsGrid.Children.Add(CreateValueCell(2, "Answered"));
            detailsGrid.Children.Add(CreateCaptionCell(2, "تـم الإجابـة"));
            detailsGrid.Children.Add(CreateValueCell(3, "Answer"));
            detailsGrid.Children.Add(CreateCaptionCell(3, " الإجابـة"));
            detailsGrid.Children.Add(CreateCell(4, 2, LayoutOptions.Center, emptyLabel));
            detailsGrid.Children.Add(CreateCell(4, 1, LayoutOptions.End, responseButton));

            var contentStack = new StackLayout {
                Children = { titleStack, bodyStack, detailsGrid }
            };
            Grid.SetColumn(contentStack, 0);

            // RGB 250, 178, 93 equals #FAB25D, the accent strip colour of the reply card.
            var accentBar = new Grid {
                BackgroundColor = Color.FromRgb(250, 178, 93)
            };
            Grid.SetColumn(accentBar, 1);

            var cardGrid = new Grid {
                BackgroundColor = Color.White,
                RowSpacing = 0,
                ColumnDefinitions = {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(4) }
                },
                Children = { contentStack, accentBar }
            };

            // RGB 228, 228, 228 is #E4E4E4, the same frame grey as CreateWorryDetailsView.
            var borderGrid = new Grid {
                Padding = new Thickness(1),
                BackgroundColor = Color.FromRgb(228, 228, 228),
                ColumnSpacing = 0,
                RowSpacing = 0,
                Children = { cardGrid }
            };

            // RGB 245 is #F5F5F5; unlike the reply card, this root pads 4 units on the left, top
            // and right to space the cards.
            return new Grid {
                Padding = new Thickness(4, 4, 4, 0),
                BackgroundColor = Color.FromRgb(245, 245, 245),
                RowSpacing = 0,
                Children = { borderGrid }
            };
        }

        /// <summary>
        /// Same layout as AddValueCell, but it returns the cell so that the caller adds it.
        /// </summary>
        private static StackLayout CreateValueCell(int row, string path) {
            var label = new Label {
                FontSize = 13,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };
            label.SetBinding(Label.TextProperty, path);
            return CreateCell(row, 1, LayoutOptions.End, label);
        }

        /// <summary>
        /// Returning counterpart of AddCaptionCell, using the same column 2 and colour.
        /// </summary>
        private static StackLayout CreateCaptionCell(int row, string text) {
            var label = new Label {
                FontSize = 13,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = text,
                TextColor = CaptionColor,
                VerticalTextAlignment = TextAlignment.Center
            };
            return CreateCell(row, 2, LayoutOptions.Center, label);
        }

        /// <summary>
        /// Sets the row and column attached properties only; they take effect once the caller adds
        /// the stack to a grid.
        /// </summary>
        private static StackLayout CreateCell(int row, int column, LayoutOptions horizontalOptions, View content) {
            var cell = new StackLayout {
                Margin = new Thickness(0),
                HorizontalOptions = horizontalOptions,
                Children = { content }
            };
            Grid.SetRow(cell, row);
            Grid.SetColumn(cell, column);
            return cell;
        }

        /// <summary>
        /// Checks this view's resources first; when the key is absent there, the application
        /// dictionary's indexer throws KeyNotFoundException for a missing key instead of returning
        /// null.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
