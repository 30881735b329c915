// TEMPORARY, while the role issues join each role's master page: App registers all five masters,
// so until a role's own master compiles, its name is held here. Each role issue deletes its block;
// the file goes when the last one does.
using Xamarin.Forms;

namespace MELVILIN.Views.StudentV2.Master
{
    public class MasterPage : ContentPage { public MasterPage() { Title = "MasterPage"; } }
    public class MasterPageViewModel { }
}

namespace MELVILIN.Views.Parent.ParentMaster
{
    public class ParentMasterPage : ContentPage { public ParentMasterPage() { Title = "ParentMasterPage"; } }
    public class ParentMasterPageViewModel { }
}

// TEMPORARY, for the Teacher master's "EmailPage" branch only: the StudentV2 e-mail page and its
// view model join the build with the Student role; delete this block when they do.
namespace MELVILIN.Views.StudentV2.Email
{
    public class EmailPage : ContentView { }
    public class EmailPageViewModel { public EmailPageViewModel(object masterVM) { } }
}

namespace MELVILIN.Views.SchoolMgmt.TeacherMaster
{
    public class TeacherMasterPage : ContentPage { public TeacherMasterPage() { Title = "SchoolMgmtMasterPage"; } }
    public class TeacherMasterPageViewModel { }
}

namespace MELVILIN.Views.NonTeachingStaff.TeacherMaster
{
    public class TeacherMasterPage : ContentPage { public TeacherMasterPage() { Title = "SchoolNonteachingMasterPage"; } }
    public class TeacherMasterPageViewModel { }
}
