/*
 * Creates the school management page from its XAML layout and exposes Prism navigation and event
 * services as public fields.
 */
using MELVILIN.Models.SchoolMgmt.Base;
using MELVILIN.Models.SchoolMgmt.Home;
using MELVILIN.Utils;
using MELVILIN.ViewModels.SchoolMgmt.Home;
using Prism.Events;
using Prism.Navigation;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.SchoolMgmt.Home
{
    [DesignTimeVisible(true)]
    public partial class SchoolMgmtPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// The constructor sets neither field, so both stay null until code outside the page
        /// assigns them.
        /// </summary>
        public INavigationService _nav;
        public IEventAggregator _eventAggregator;
        public SchoolMgmtPage()
        {
            InitializeComponent();
        }
    }
}
