/*
 * Declares the parameterless constructor of the SubjectPage content view, one part of a partial
 * class, and that constructor does nothing beyond building the view's markup-defined element tree.
 */
using System.Reactive.Linq;
using Xamarin.Forms;
using MELVILIN.ViewModels.Subject;
using MELVILIN.ViewModels.ELearning;

using Syncfusion.ListView.XForms;
using MELVILIN.Views.StudentV2.Classroom;

using MELVILIN.Models.DB;
using MELVILIN.Services.Subject;
using MELVILIN.Services.Scores;
using MELVILIN.Models.API.Student;
using MELVILIN.Models.Request.Student;
using MELVILIN.Helpers;

using MELVILIN.Helpers.SaveServices;
using MELVILIN.Services.Lesson;
using FFImageLoading.Svg.Forms;

using MELVILIN.Views.StudentV2.Subject;
using MELVILIN.Repositories.Activity;
using MELVILIN.Models.API.Activity;
using MELVILIN.Models.API.Lesson;
using Akavache;
using MELVILIN.ViewModels.Lesson;
using MELVILIN.Services.Student;
using FFImageLoading.Forms;


using MELVILIN.Views.TeacherV2.Activity;

namespace MELVILIN.Views.Teacher.Subject
{
    public partial class SubjectPage : ContentView
    {
		public SubjectPage()
		{
            // InitializeComponent loads the XAML paired with this partial class and assigns its
            // named elements to fields, so any code that touches those elements must run after
            // this call.
            InitializeComponent();
        }
    }
}
