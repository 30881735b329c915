/*
 * Sets up the page by creating its view model, giving it this page as context, refreshing its data
 * and binding it to mainContent, then choosing the header image name from an application resource.
 */
namespace MELVILIN.Views.StudentV2.SchoolWallInfoFilesMoral
{
    using MELVILIN.Common.MELVILINResources;
    using MELVILIN.ViewModels.StudentV2.SchoolWallInfoFilesMoral;
    using Xamarin.Forms;

    public partial class SchoolWallInfoFilesMoralPage
    {
        public SchoolWallInfoFilesMoralPage()
        {
            this.InitializeComponent();
            SchoolWallInfoFilesMoralViewModel schoolWallInfoFilesMoralViewModel = new SchoolWallInfoFilesMoralViewModel();
            schoolWallInfoFilesMoralViewModel.context = this;
            schoolWallInfoFilesMoralViewModel.RefreshData();
            mainContent.BindingContext = schoolWallInfoFilesMoralViewModel;
            CachedImage cachedImage = new CachedImage();
            // A null resource value selects the default image name; any other value is cast to
            // string, so a non-string value would throw.
            if (Application.Current.Resources["CustomizedDesignStudentNga01"] == null)
            {
                img_title.Source = cachedImage.GetCachedImage("Voffice_Header_Student_NGA_01");
            }
            else
            {
                img_title.Source = cachedImage.GetCachedImage((string)Application.Current.Resources["CustomizedDesignStudentNga01"]);
            }
        }
    }
}
