// TEMPORARY, while the role issues join each role's master page: App registers all five masters,
// so until a role's own master compiles, its name is held here. Each role issue deletes its block;
// the file goes when the last one does.
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.TeacherMaster
{
    public class TeacherMasterPage : ContentPage { public TeacherMasterPage() { Title = "TeacherMasterPage"; } }
    public class TeacherMasterPageViewModel { }
}
