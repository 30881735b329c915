/*
 * Code-behind for a XAML-defined ContentView compiled at build time; its constructor does nothing
 * but load that markup.
 */
using System.Reactive.Linq;
using MELVILIN.ViewModels.Teacher.Pages.Behaviour;
using MELVILIN.Views.Teacher.HomeWork;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Syncfusion.ListView.XForms;
using MELVILIN.Views.Teacher.Behaviour;
using MELVILIN.Assets;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using System.Net.Http;
using System.Net.Http.Headers;
using MELVILIN.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Teacher.Behaviour
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BehaviourPage : ContentView
    {
        public BehaviourPage()
        {
            // Named XAML elements stay null until this runs, so any setup added here must follow
            // it.
            InitializeComponent();
        }
    }

}
