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

namespace MELVILIN.Views.Teacher.TeacherMaster
{
    public class TeacherMasterPage : ContentPage { public TeacherMasterPage() { Title = "TeacherMasterPage"; } }
    public class TeacherMasterPageViewModel { }
}

namespace MELVILIN.Views.SchoolMgmt.TeacherMaster
{
    public class TeacherMasterPage : ContentPage { public TeacherMasterPage() { Title = "SchoolMgmtMasterPage"; } }
    public class TeacherMasterPageViewModel { }
}
