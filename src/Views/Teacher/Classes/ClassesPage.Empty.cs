using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.Classes
{
    public partial class ClassesPage:ContentView
    {
    }
}
