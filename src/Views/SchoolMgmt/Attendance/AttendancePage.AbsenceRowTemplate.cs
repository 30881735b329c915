/*
 * Builds the row template for a Telerik list view that lists file entries, each shown as a
 * bordered card with a leading glyph, a bound title and a bound icon. The template factory creates
 * fresh views for every cell. Tapping a card sends the row's FileLocation to the OpenFileCmd
 * command taken from detailsContent's binding context, so the view model handles opening rather
 * than the row item. Glyph labels take their font from the "FontAwesome" dynamic resource.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Prism.Services;

using Newtonsoft.Json;
using Telerik.XamarinForms.DataControls.ListView;
using Syncfusion.ListView.XForms;

namespace MELVILIN.Views.SchoolMgmt.Attendance 
{
    public partial class AttendancePage : ContentView
    {
        #region DATA TEMPLATES
        /// <summary>
        /// Returns a template rather than a built view so the list can create cells on demand. It
        /// reads detailsContent only when the binding resolves.
        /// </summary>
        DataTemplate LoadDataTemplate()
        {
            // The lambda runs once per created cell, so each row gets its own labels, columns and
            // tap recognizer. A view can sit in only one parent, so these must not be hoisted
            // outside the factory.
            return new DataTemplate(() =>
            {
                // These four column definitions go in the inner card grid, in the order A, B, C,
                // D. The star column B takes whatever width remains after A, the 35-unit icon
                // column C and the 4-unit strip D.
                ColumnDefinition A = new ColumnDefinition { Width = new GridLength() };
                ColumnDefinition B = new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) };
                ColumnDefinition C = new ColumnDefinition { Width = new GridLength(35) };
                ColumnDefinition D = new ColumnDefinition { Width = new GridLength(4) };

                // A single tap is enough to open the row's file.
                TapGestureRecognizer tapOpenFile = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                // The command is resolved through detailsContent's BindingContext, not the row's
                // own context. The row items need not expose the command themselves.
                tapOpenFile.SetBinding(TapGestureRecognizer.CommandProperty, new Binding()
                {
                    Path = "BindingContext.OpenFileCmd",
                    Source = detailsContent
                });
                // Without an explicit Source, the parameter binds to the row item's FileLocation.
                // A tap therefore passes the path of the tapped entry to the page-level command.
                tapOpenFile.SetBinding(TapGestureRecognizer.CommandParameterProperty, "FileLocation");

                // Convert.ChangeType turns the string "18" into the double 18.0.
                Label expandLabel = new Label
                {
                    FontSize = (double)Convert.ChangeType ("18",  typeof(double)),
                    HorizontalTextAlignment = TextAlignment.Center, 
                    Text = "\uf0b2",
                    TextColor = new Color (0,0,0,1),
                    VerticalTextAlignment= TextAlignment.Center
                };
                // A dynamic resource follows the "FontAwesome" key. The glyph font is looked up
                // from the resource dictionaries and updates if that entry is replaced.
                expandLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");

                Label titleLabel = new Label
                {
                    FontSize = (double)Convert.ChangeType ("13",  typeof(double)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center 
                };
                // The title text comes from the row item's Title property.
                titleLabel.SetBinding(Label.TextProperty, "Title");

                Label iconLabel = new Label
                {
                    FontSize = (double)Convert.ChangeType ("20",  typeof(double)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = new Color (0,0,0,1),
                    VerticalTextAlignment= TextAlignment.Center
                };
                iconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
                // The icon text is bound per row, so each item supplies its own IconText rendered
                // in the same glyph font.
                iconLabel.SetBinding(Label.TextProperty, "IconText");

                // The outer grid gives the cell a 50-unit height and 4-unit padding on every side
                // but the bottom. The bottom is left unpadded so the cards stack with a gap only
                // above each one.
                return new ListViewTemplateCell
                {
                    View = new Grid
                    {
                        Padding = new Thickness(4, 4, 4, 0),
                        BackgroundColor = Color.FromRgb(245, 245, 245),
                        HeightRequest = 50,
                        RowSpacing = 0,
                        Children = 
                        {
                            new Grid
                            {
                                // The 1-unit padding lets this darker grey background show around
                                // the white inner grid as a one-unit border.
                                Padding = new Thickness(1, 1, 1, 1),
                                BackgroundColor = Color.FromRgb(228, 228, 228),
                                ColumnSpacing = 0,
                                RowSpacing = 0,
                                Children = 
                                {
                                    new Grid 
                                    {
                                        // The tap recognizer sits on this white grid, so taps
                                        // across all four columns trigger the command.
                                        BackgroundColor = Color.White,
                                        RowSpacing = 0,
                                        ColumnDefinitions = 
                                        {
                                            A,
                                            B,
                                            C,
                                            D
                                        },
                                        GestureRecognizers = 
                                        {
                                            tapOpenFile
                                        },
                                        Children = 
                                        {
                                            {
                                                new StackLayout
                                                {
                                                    // The glyph stack goes at column 0, row 0.
                                                    Margin = new Thickness(5,0, 5, 0),
                                                    HorizontalOptions  = LayoutOptions.Center,
                                                    VerticalOptions =  LayoutOptions.Center,
                                                    Children=
                                                    {
                                                        expandLabel
                                                    }
                                                },
                                                0, 0
                                            },
                                            {
                                                new StackLayout 
                                                {
                                                    // The title stack goes at column 1, the star column,
                                                    // so long titles get the remaining width.
                                                    Margin = new Thickness(5, 5), 
                                                    HorizontalOptions  = LayoutOptions.Center,
                                                    VerticalOptions =  LayoutOptions.Center,
                                                    Children = 
                                                    {
                                                        titleLabel
                                                    }
                                                },
                                                1, 0
                                            },
                                            {
                                                new StackLayout 
                                                {
                                                    // The icon stack goes in the fixed 35-unit column 2.
                                                    Margin = new Thickness(5, 0, 5, 0), 
                                                    HorizontalOptions  = LayoutOptions.Center,
                                                    VerticalOptions =  LayoutOptions.Center,
                                                    Children = 
                                                    {
                                                        iconLabel
                                                    }
                                                },
                                                2, 0
                                            },
                                            {
                                                new Grid
                                                {
                                                    // This empty grid fills the 4-unit column 3, drawing
                                                    // a thin coloured strip along the card's right edge.
                                                    BackgroundColor = new Color (0.98039215803146362, 0.69803923368453979, 0.36470589041709898, 1)
                                                },
                                                3, 0
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                };
            });
        }
        #endregion
    }
}
