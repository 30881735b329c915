using Xamarin.Forms;

namespace MELVILIN.Views.SchoolMgmt.ELearning
{
    /// <summary>
    /// View class.
    /// Implementation for <see cref="ELearningPage.xaml "/>
    /// </summary>
    public partial class ELearningPage : ContentView
    {
        #region Members

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor. Used to implement the features defined in <see cref="ELearningPage.xaml"/>  
        /// </summary>
        public ELearningPage()
        {
            // Builds the XAML tree, including the FormsWebView named WebContent whose Navigating
            // property drives the busy overlay's visibility.
            InitializeComponent();
        }
        #endregion
    }
}
