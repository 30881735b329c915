/*
 * Builds the student main menu in code as a scrolling layout whose background, visibility and text
 * colors bind to properties under studentSetting on the binding context. A circular gauge shows
 * the percentage when IsTherePercentage is true, and otherwise the inverter converter shows a
 * placeholder label instead. Report buttons and the tappable icon grid send a page name to
 * NavigateCmd. Color swatches send their hex string to ChangePrimaryColorCmd or ChangeMenuBgCmd.
 * Static helpers build each repeated piece and set its grid position before InitializeComponent
 * adds it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Syncfusion.SfGauge.XForms;
using Telerik.XamarinForms.Input;
using MELVILIN.Converters;

namespace MELVILIN.Views.Common
{
  public partial class StdMainMenu : StackLayout
  {
    /// <summary>
    /// Registers the border style and the inverter as resources before building views, and also
    /// uses the inverter instance directly in the placeholder binding. Menu grid rows 1 and 3 and
    /// column 1 are one unit wide so they hold only separators.
    /// </summary>
    private void InitializeComponent()
    {
      var entryBorderStyle = new BorderStyle();
      entryBorderStyle.SetValue(BorderStyle.BorderColorProperty, Color.FromHex("#4488F6"));
      entryBorderStyle.SetValue(BorderStyle.BorderThicknessProperty, new Thickness(1));
      entryBorderStyle.SetValue(BorderStyle.CornerRadiusProperty, 1d);
      var inverter = new NegateBooleanConverter();
      Resources = new ResourceDictionary();
      Resources.Add("EntryBorderStyle", entryBorderStyle);
      Resources.Add("inverter", inverter);

      var scrollView = new ScrollView();
      scrollView.SetBinding(VisualElement.BackgroundColorProperty, "studentSetting.MenuBgColor");
      var rootGrid = new Grid { RowSpacing = 0 };
      var content = new StackLayout { Margin = new Thickness(0, 0, 0, 15) };

      var gauge = new SfCircularGauge
      {
        Margin = new Thickness(0, 15, 0, 0),
        HeightRequest = 180,
        HorizontalOptions = LayoutOptions.FillAndExpand,
        VerticalOptions = LayoutOptions.FillAndExpand,
        WidthRequest = 300
      };
      gauge.SetBinding(VisualElement.IsVisibleProperty, "studentSetting.IsTherePercentage");

      var percentageHeader = new Header { ForegroundColor = Color.Black, Position = new Point(0.5, 0.45) };
      ((IDynamicResourceHandler)percentageHeader).SetDynamicResource(Header.FontFamilyProperty, "FontCairo");
      percentageHeader.SetBinding(Header.TextProperty, "studentSetting.stdDetails.Percentage");
      gauge.Headers.Add(percentageHeader);

      var captionHeader = new Header { ForegroundColor = Color.Black, Position = new Point(0.5, 0.55), Text = "النسبة" };
      ((IDynamicResourceHandler)captionHeader).SetDynamicResource(Header.FontFamilyProperty, "FontCairo");
      gauge.Headers.Add(captionHeader);

      var scale = new Scale
      {
        RimColor = Color.LightGray,
        ShowLabels = false,
        ShowRim = false,
        ShowTicks = true,
        StartAngle = 90,
        SweepAngle = 360,
        MajorTickSettings = new TickSettings { Length = 5, Thickness = 1, Offset = 0.87, Color = Color.LightGray },
        MinorTickSettings = new TickSettings { Length = 0, Thickness = 0 }
      };
      scale.Ranges.Add(new Range { EndValue = 100, StartValue = 0, Thickness = 10, Offset = 1, Color = Color.FromHex("#E5E5E5") });

      var percentageRange = new Range { StartValue = 0, Thickness = 10, Offset = 1, Color = Color.Lime };
      percentageRange.SetBinding(Range.EndValueProperty, "studentSetting.stdDetails.Percentage");
      percentageRange.GradientStops.Add(new GaugeGradientStop { Color = Color.FromHex("#73D016"), Value = 0 });
      percentageRange.GradientStops.Add(new GaugeGradientStop { Color = Color.FromHex("#DEF77A"), Value = 50 });
      scale.Ranges.Add(percentageRange);
      gauge.Scales.Add(scale);
      content.Children.Add(gauge);

      var noPercentageGrid = new Grid { Margin = new Thickness(0, 15, 0, 0), HeightRequest = 180 };
      noPercentageGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("studentSetting.IsTherePercentage", converter: inverter));
      noPercentageGrid.Children.Add(new Label
      {
        HorizontalOptions = LayoutOptions.Center,
        Text = "لا يوجد بيانات للنسبة",
        VerticalOptions = LayoutOptions.Center
      });
      content.Children.Add(noPercentageGrid);

      var reportsGrid = new Grid { Margin = new Thickness(10, 10, 10, 0) };
      reportsGrid.ColumnDefinitions.Add(new ColumnDefinition());
      reportsGrid.ColumnDefinitions.Add(new ColumnDefinition());
      reportsGrid.ColumnDefinitions.Add(new ColumnDefinition());
      reportsGrid.Children.Add(CreateReportButton(0, "CertificatePage", "الشهادة"));
      reportsGrid.Children.Add(CreateReportButton(1, "AttendanceReportPage", "الغياب"));
      reportsGrid.Children.Add(CreateReportButton(2, "BehaviourReportPage", "التقييم"));
      content.Children.Add(reportsGrid);

      var menuGrid = new Grid { Margin = new Thickness(10, 40, 10, 10) };
      menuGrid.RowDefinitions.Add(new RowDefinition());
      menuGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
      menuGrid.RowDefinitions.Add(new RowDefinition());
      menuGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
      menuGrid.RowDefinitions.Add(new RowDefinition());
      menuGrid.ColumnDefinitions.Add(new ColumnDefinition());
      menuGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
      menuGrid.ColumnDefinitions.Add(new ColumnDefinition());

      menuGrid.Children.Add(CreateMenuItem(0, 0, "ELearningPage", "\uF108", "المحتوى الالكتروني"));

      var verticalSeparator = new BoxView
      {
        BackgroundColor = Color.Gray,
        HorizontalOptions = LayoutOptions.End,
        VerticalOptions = LayoutOptions.FillAndExpand,
        WidthRequest = 1
      };
      Grid.SetRow(verticalSeparator, 0);
      Grid.SetRowSpan(verticalSeparator, 5);
      Grid.SetColumn(verticalSeparator, 1);
      menuGrid.Children.Add(verticalSeparator);

      menuGrid.Children.Add(CreateMenuItem(0, 2, "MainPage", "\uF1EA", "إعلانات"));
      menuGrid.Children.Add(CreateHorizontalSeparator(1));
      menuGrid.Children.Add(CreateMenuItem(2, 0, "ExamPage", "\uF073", "الاختبارات"));
      menuGrid.Children.Add(CreateMenuItem(2, 2, "TasksHomeWorkPage", "\uF0AE", "واجباتي المدرسية"));
      menuGrid.Children.Add(CreateHorizontalSeparator(3));
      menuGrid.Children.Add(CreateMenuItem(4, 0, "SchoolWallInfoFilesMoralPage", "\uF015", "صفحة المدرسة"));
      menuGrid.Children.Add(CreateMenuItem(4, 2, "TableAndSubjectPage", "\uF0CE", "الجدول والمواد"));
      content.Children.Add(menuGrid);

      content.Children.Add(CreateSectionLabel(new Thickness(10, 25, 10, 0), "تصميم الصفحات"));

      var primaryColors = CreateColorRow();
      primaryColors.Children.Add(CreateColorButton("ChangePrimaryColorCmd", "#d30474"));
      primaryColors.Children.Add(CreateColorButton("ChangePrimaryColorCmd", "#5f1f91"));
      primaryColors.Children.Add(CreateColorButton("ChangePrimaryColorCmd", "#55bbd2"));
      primaryColors.Children.Add(CreateColorButton("ChangePrimaryColorCmd", "#0c79f3"));
      content.Children.Add(primaryColors);

      content.Children.Add(CreateSectionLabel(new Thickness(10, 10, 10, 0), "تصميم القائمة"));

      var menuColors = CreateColorRow();
      menuColors.Children.Add(CreateColorButton("ChangeMenuBgCmd", "#ffffff"));
      menuColors.Children.Add(CreateColorButton("ChangeMenuBgCmd", "#55bbd2"));
      content.Children.Add(menuColors);

      rootGrid.Children.Add(content);
      scrollView.Content = rootGrid;
      Children.Add(scrollView);
    }

    /// <summary>
    /// Each report button passes its page name as CommandParameter to the context's NavigateCmd and
    /// sits in the given column of the three-column reports grid. The font cast requires the
    /// FontCairo application resource to be an OnPlatform&lt;string&gt;.
    /// </summary>
    private static RadButton CreateReportButton(int column, string page, string text)
    {
      var button = new RadButton
      {
        Padding = new Thickness(0),
        BackgroundColor = Color.FromHex("#DC7803"),
        CommandParameter = page,
        FontFamily = (string)(OnPlatform<string>)Application.Current.Resources["FontCairo"],
        FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button)),
        HeightRequest = 30,
        Text = text,
        TextColor = Color.White
      };
      button.SetValue(Button.BorderRadiusProperty, 10);
      button.SetBinding(Button.CommandProperty, "NavigateCmd");
      Grid.SetColumn(button, column);
      return button;
    }

    private static StackLayout CreateMenuItem(int row, int column, string page, string icon, string text)
    {
      var item = new StackLayout { Spacing = 0 };
      Grid.SetRow(item, row);
      Grid.SetColumn(item, column);

      // A single tap anywhere on the item, on either the icon or the text, calls NavigateCmd with
      // the page name.
      var tap = new TapGestureRecognizer { CommandParameter = page, NumberOfTapsRequired = 1 };
      tap.SetBinding(TapGestureRecognizer.CommandProperty, "NavigateCmd");
      item.GestureRecognizers.Add(tap);

      var iconLabel = new Label
      {
        FontSize = 50,
        HorizontalOptions = LayoutOptions.Center,
        HorizontalTextAlignment = TextAlignment.Center,
        Text = icon,
        VerticalOptions = LayoutOptions.Center
      };
      iconLabel.SetDynamicResource(Label.FontFamilyProperty, "FontAwesome");
      iconLabel.SetBinding(Label.TextColorProperty, "studentSetting.MenuForeGroundColor");
      item.Children.Add(iconLabel);

      var textLabel = new Label
      {
        FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
        HorizontalTextAlignment = TextAlignment.Center,
        Text = text
      };
      textLabel.SetBinding(Label.TextColorProperty, "studentSetting.MenuForeGroundColor");
      item.Children.Add(textLabel);

      return item;
    }

    private static BoxView CreateHorizontalSeparator(int row)
    {
      var separator = new BoxView
      {
        BackgroundColor = Color.Gray,
        HeightRequest = 1,
        HorizontalOptions = LayoutOptions.FillAndExpand,
        VerticalOptions = LayoutOptions.End
      };
      Grid.SetRow(separator, row);
      Grid.SetColumn(separator, 0);
      // Spanning columns 0 to 2 draws the line across both menu columns and the separator column
      // between them.
      Grid.SetColumnSpan(separator, 3);
      return separator;
    }

    private static Label CreateSectionLabel(Thickness margin, string text)
    {
      var label = new Label
      {
        Margin = margin,
        FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
        HorizontalTextAlignment = TextAlignment.End,
        Text = text
      };
      label.SetBinding(Label.TextColorProperty, "studentSetting.MenuForeGroundColor");
      return label;
    }

    private static StackLayout CreateColorRow()
    {
      return new StackLayout
      {
        Margin = new Thickness(0, 0, 10, 0),
        HorizontalOptions = LayoutOptions.End,
        Orientation = StackOrientation.Horizontal,
        Spacing = 10
      };
    }

    private static RadButton CreateColorButton(string commandPath, string color)
    {
      var button = new RadButton
      {
        BackgroundColor = Color.FromHex(color),
        BorderColor = Color.FromHex("#E5E5E5"),
        BorderThickness = new Thickness(1),
        BorderWidth = 1,
        CommandParameter = color,
        FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button)),
        HeightRequest = 50,
        TextColor = Color.White,
        WidthRequest = 50
      };
      // A radius of 25 on a 50-unit square makes the swatch round, and commandPath decides which
      // color command receives the hex string.
      button.SetValue(Button.BorderRadiusProperty, 25);
      button.SetBinding(Button.CommandProperty, commandPath);
      return button;
    }
  }
}
