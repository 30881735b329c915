namespace MELVILIN.Views.Parent.TasksHomeWork {
    using Xamarin.Forms;

    public partial class TasksHomeWorkPage : ContentView {

        /// <summary>
        /// This is the card for one homework item: five caption/value rows split by thin lines,
        /// inside a 1-unit grey outline.
        /// </summary>
        private sealed class HomeworkRowTemplate {

            internal TasksHomeWorkPage root;

            internal object LoadDataTemplate() {
                StackLayout details = new StackLayout {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Spacing = 0d,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                // The first argument is the fixed caption and the second is the binding path on
                // the item. A separator goes between each pair, so five rows get four separators
                // and none follows the last.
                details.Children.Add(CreateDetailRow("الواجب", "AssignmentTitle"));
                details.Children.Add(CreateSeparator());
                details.Children.Add(CreateDetailRow("تاريخ", "SubmittedDate"));
                details.Children.Add(CreateSeparator());
                details.Children.Add(CreateDetailRow("الحالة", "AssignmentStatusAr"));
                details.Children.Add(CreateSeparator());
                details.Children.Add(CreateDetailRow("النتيجة", "Score"));
                details.Children.Add(CreateSeparator());
                details.Children.Add(CreateDetailRow("التعليق", "TeacherComments"));

                // No height is set, unlike the timetable cards, so the card grows with its text.
                // listView1 uses AutoFitMode.Height to size each item to fit.
                Grid card = new Grid {
                    BackgroundColor = Color.White,
                    RowSpacing = 0d
                };
                card.Children.Add(details);

                // 228 per channel is #E4E4E4, the same outline colour as the other cards.
                Grid border = new Grid {
                    Padding = new Thickness(1),
                    BackgroundColor = Color.FromRgb(228, 228, 228),
                    ColumnSpacing = 0d,
                    RowSpacing = 0d
                };
                border.Children.Add(card);

                // There is no bottom padding, so the next item's top padding of 4 makes the gap
                // between cards.
                Grid root = new Grid {
                    Padding = new Thickness(4, 4, 4, 0),
                    BackgroundColor = Color.FromRgb(245, 245, 245),
                    RowSpacing = 0d
                };
                root.Children.Add(border);
                return root;
            }

            /// <summary>
            /// Columns are the value (star), an 8-wide colon and a 90-wide caption. The caption
            /// sits in the rightmost column, so an Arabic line reads caption, colon, value from
            /// right to left. The fixed 90 lines up the colons across all rows.
            /// </summary>
            private static Grid CreateDetailRow(string caption, string valuePath) {
                Grid row = new Grid();
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8) });
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90) });

                StackLayout captionStack = new StackLayout {
                    Margin = new Thickness(3),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(captionStack, 2);
                captionStack.Children.Add(new Label {
                    FontSize = 13d,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Text = caption,
                    VerticalTextAlignment = TextAlignment.Center
                });
                row.Children.Add(captionStack);

                StackLayout colonStack = new StackLayout {
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(colonStack, 1);
                colonStack.Children.Add(new Label {
                    FontSize = 20d,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = ":",
                    TextColor = Color.Black,
                    VerticalTextAlignment = TextAlignment.Center
                });
                row.Children.Add(colonStack);

                StackLayout valueStack = new StackLayout {
                    Margin = new Thickness(3),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center
                };
                // End alignment pushes the value against the colon column.
                Grid.SetColumn(valueStack, 0);
                Label valueLabel = new Label {
                    FontSize = 13d,
                    HorizontalTextAlignment = TextAlignment.End,
                    TextColor = Color.Black,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The path is resolved against the item. A missing or null property leaves the
                // value empty.
                valueLabel.SetBinding(Label.TextProperty, new Binding(valuePath));
                valueStack.Children.Add(valueLabel);
                row.Children.Add(valueStack);

                return row;
            }

            /// <summary>
            /// The line uses the page background colour, 245 per channel, inset 20 on each side, so
            /// it reads as a faint break on the white card.
            /// </summary>
            private static BoxView CreateSeparator() {
                return new BoxView {
                    Margin = new Thickness(20, 0, 20, 0),
                    BackgroundColor = Color.FromRgb(245, 245, 245),
                    HeightRequest = 1d,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
            }
        }

        /// <summary>
        /// The subjects bar's row: the subject's Arabic name.
        /// </summary>
        private sealed class SubjectItemTemplate {

            internal TasksHomeWorkPage root;

            internal object LoadDataTemplate() {
                Label subject = new Label {
                    FontSize = 10d,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.Black,
                    VerticalTextAlignment = TextAlignment.Center
                };
                subject.SetBinding(Label.TextProperty, "SubjectAr");
                return new Grid {
                    Padding = new Thickness(2),
                    BackgroundColor = Color.Transparent,
                    Children = { subject }
                };
            }
        }

        /// <summary>
        /// The selected subject in the subjects bar: the same row on a light background.
        /// </summary>
        private sealed class SelectedSubjectItemTemplate {

            internal TasksHomeWorkPage root;

            internal object LoadDataTemplate() {
                // The cast holds because SubjectItemTemplate always returns a Grid. Reusing it
                // keeps both states identical except for the background.
                Grid row = (Grid)new SubjectItemTemplate { root = root }.LoadDataTemplate();
                row.BackgroundColor = Color.FromRgb(245, 245, 245);
                return row;
            }
        }
    }
}
