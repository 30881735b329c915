using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using FFImageLoading;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms.Internals;
using System.Net.Http;

namespace MELVILIN.Views.StudentV2.TableAndSubject
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TableAndSubjectPage : ContentView
    {
    }
}
