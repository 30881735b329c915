// TEMPORARY, while the Student role joins its master: the non-teaching staff master opens the
// StudentV2 e-mail page, whose view model base calls MasterPageViewModel.NavigateCmd, which the
// Student placeholder in PendingMasters.cs lacks. The real MasterPageViewModel's own NavigateCmd
// wins over this extension, so the file goes (unused) when the Student master compiles.
using Prism.Commands;

namespace MELVILIN.Views.StudentV2.Master
{
    public static class PendingStudentEmail
    {
        extension(MasterPageViewModel masterVM)
        {
            public DelegateCommand<string> NavigateCmd => null;
        }
    }
}
