/*
 * Builds in code the view trees for two list templates of PersonalInfoPage: a contact row showing
 * a bound Name and Mobile, and a header stacking caption and value rows for the selected child.
 * Each LoadDataTemplate call creates and returns a new tree, so every item or header gets its own
 * views. None of the bindings sets a Source, so each resolves against whatever BindingContext the
 * returned view inherits. The return type of object matches the Func<object> that a Xamarin.Forms
 * DataTemplate constructor accepts.
 */
using Xamarin.Forms;

namespace MELVILIN.Views.Parent.PersonalInfo
{
    public partial class PersonalInfoPage : ContentView
    {
        /// <summary>
        /// One parent's contact row. The name sits on the right and the mobile number on the left,
        /// with a colon between them and a narrow colored strip at the far right edge.
        /// </summary>
        private sealed class PersonalInfoRowTemplate
        {
            internal object[] parentValues;

            internal PersonalInfoPage root;

            internal object LoadDataTemplate()
            {
                // Outer 40-unit-high row with a light grey background. The 8-unit side padding
                // lets that grey show as a gutter around the bordered cell.
                Grid layoutRoot = new Grid
                {
                    Padding = new Thickness(8, 0, 8, 0),
                    BackgroundColor = Color.FromRgba(245, 245, 245, 255),
                    HeightRequest = 40,
                    RowSpacing = 0
                };
                // Its 1-unit padding and darker grey background leave a 1-unit frame visible
                // around the white subLayout placed inside it.
                Grid border1 = new Grid
                {
                    Padding = new Thickness(1, 1, 1, 1),
                    BackgroundColor = Color.FromRgba(228, 228, 228, 255),
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };
                // Four columns, left to right: mobile (star), colon (8), name (star) and status
                // strip (4). The two star columns split the leftover width equally.
                Grid subLayout = new Grid
                {
                    BackgroundColor = Color.White,
                    RowSpacing = 0,
                    RowDefinitions = { new RowDefinition() },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(8) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(4) },
                    }
                };

                Label nameLabel = new Label
                {
                    FontSize = 13,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The path is relative to the row's BindingContext, so the item must expose a Name
                // property for text to appear.
                nameLabel.SetBinding(Label.TextProperty, new Binding() { Path = "Name", });
                StackLayout wrapLayout = new StackLayout
                {
                    Margin = new Thickness(5, 5, 5, 5),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    Children = { nameLabel }
                };
                // Column 2 is the right-hand star column, so the name appears on the right.
                Grid.SetColumn(wrapLayout, 2);

                StackLayout lblSec = new StackLayout
                {
                    Margin = new Thickness(5, 0, 0, 5),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Children =
                    {
                        new Label
                        {
                            FontSize = 20,
                            HorizontalTextAlignment = TextAlignment.Center,
                            Text = ":",
                            TextColor = Color.FromRgba(0, 0, 0, 255),
                            VerticalTextAlignment = TextAlignment.Center
                        }
                    }
                };
                // Column 1 is the fixed 8-unit gap between the name and the mobile number.
                Grid.SetColumn(lblSec, 1);

                Label mobileLabel = new Label
                {
                    FontSize = 13,
                    HorizontalTextAlignment = TextAlignment.End,
                    TextColor = Color.FromRgba(0, 0, 0, 255),
                    VerticalTextAlignment = TextAlignment.Center
                };
                mobileLabel.SetBinding(Label.TextProperty, new Binding() { Path = "Mobile", });
                StackLayout wrapLayout_1 = new StackLayout
                {
                    Margin = new Thickness(5, 0, 0, 5),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    Children = { mobileLabel }
                };
                // Column 0 is the left-hand star column. Its end alignment pushes the number
                // toward the colon.
                Grid.SetColumn(wrapLayout_1, 0);

                // It has no size request, so it fills the 4-unit column 3 for the full row height.
                BoxView lblStatus = new BoxView
                {
                    BackgroundColor = Color.FromRgba(250, 178, 93, 255),
                };
                Grid.SetColumn(lblStatus, 3);

                // The column of each child was set before it was added here, so the order of
                // adding does not affect where it appears.
                subLayout.Children.Add(wrapLayout);
                subLayout.Children.Add(lblSec);
                subLayout.Children.Add(wrapLayout_1);
                subLayout.Children.Add(lblStatus);
                border1.Children.Add(subLayout);
                layoutRoot.Children.Add(border1);

                return layoutRoot;
            }
        }

        /// <summary>
        /// The list's header: the selected child's own details, one caption and value a row, above
        /// the parents' contact rows.
        /// </summary>
        private sealed class yw
        {
            internal object[] parentValues;

            internal PersonalInfoPage root;

            internal object LoadDataTemplate()
            {
                // Zero spacing stacks the 40-unit rows flush, one directly under another.
                StackLayout details = new StackLayout { Spacing = 0 };
                details.Children.Add(CreateInfoRow("الاسم", "studentPersonalInfo.Name"));
                details.Children.Add(CreateInfoRow("الرقم المدني", "studentPersonalInfo.CivilId"));
                details.Children.Add(CreateInfoRow("الصف", "studentPersonalInfo.Class"));
                details.Children.Add(CreateInfoRow("تاريخ الميلاد", "studentPersonalInfo.Dob"));
                details.Children.Add(CreateInfoRow("الجنسية", "studentPersonalInfo.Nationality"));
                return details;
            }

            /// <summary>
            /// Builds one 40-unit white row. The caption takes a fixed 110-unit column on the
            /// right, and the bound value fills the remaining star width to its left, ending
            /// against the caption.
            /// </summary>
            private static View CreateInfoRow(string caption, string valuePath)
            {
                Label valueLabel = new Label
                {
                    FontSize = 13,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The dotted path is resolved step by step: for example, "studentPersonalInfo.Dob"
                // reads studentPersonalInfo from the header's BindingContext, then its Dob
                // property.
                valueLabel.SetBinding(Label.TextProperty, valuePath);
                Grid.SetColumn(valueLabel, 0);
                Label captionLabel = new Label
                {
                    FontSize = 13,
                    HorizontalTextAlignment = TextAlignment.End,
                    Text = caption,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Column 1 is the fixed 110-unit column, so every caption lines up at the same
                // place on the right.
                Grid.SetColumn(captionLabel, 1);
                return new Grid
                {
                    Padding = new Thickness(8, 0, 8, 0),
                    BackgroundColor = Color.White,
                    HeightRequest = 40,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(110) },
                    },
                    Children = { valueLabel, captionLabel }
                };
            }
        }
    }
}
