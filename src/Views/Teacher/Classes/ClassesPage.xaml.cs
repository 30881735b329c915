/*
 * Code-behind for a teacher's class view that lists subjects and uploads a document for the
 * selected subject. Each handler casts BindingContext to ClassesPageViewModel, so that view model
 * must be bound. Refresh and tap events forward to its commands. The upload handler picks a file,
 * checks its type, posts it with the teacher's account fields and the subject's identifiers, then
 * has the view model reload that subject's details.
 */
using MELVILIN.InfraStructure;
using MELVILIN.Views.Teacher.TeacherMaster;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using System.Net.Http;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;

namespace MELVILIN.Views.Teacher.Classes
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ClassesPage : ContentView
	{
		public ClassesPage ()
		{
			InitializeComponent ();
			// listView6 exists only after InitializeComponent loads the XAML, so the templates are
			// assigned here; selected rows get their own template built from CreatePageItemCell.
			listView6.GroupHeaderTemplate = CreateGroupHeaderTemplate();
			listView6.ItemTemplate = CreatePageItemTemplate();
			listView6.SelectedItemTemplate = new DataTemplate(CreatePageItemCell);
		}

        /// <summary>
        /// Only starts the view model's refresh command; nothing here awaits it.
        /// </summary>
        private async void pullToRefreshSubjects_Refreshing(object sender, EventArgs args)
        {
            ((ClassesPageViewModel)BindingContext).RefreshSubjectsCmd.Execute();
        }

        private void ListviewSubjects_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            try
            {
                // Taps on non-record rows such as group headers are ignored. Item data that is not
                // a ClassItem reaches the command as null, and any exception from the command is
                // swallowed.
                if (e.ItemType == Syncfusion.ListView.XForms.ItemType.Record)
                {
                    ((ClassesPageViewModel)BindingContext).SelectSubjectCmd.Execute(e.ItemData as ClassItem);
                }

            }
            catch (Exception) { }
        }

        private async void addDoc_Click(object sender, EventArgs args)
        {
            string serviceURL = "";
            // The upload endpoint is chosen from the page title; if neither marker is in the
            // title, the URL stays empty, the post throws, and the catch below ends the upload
            // with an error alert.
            if (lblTitle.Text.Contains("ملفات"))
            {
                serviceURL = Utilities.ServerAddress(" https://mobapp.school-portal.example/api/SchoolDetail/UploadClassDocument");
            }
            else if (lblTitle.Text.Contains("الخطط"))
            {
                serviceURL = Utilities.ServerAddress("https://mobapp.school-portal.example/api/SchoolDetail/UploadClassStudyPlan");
            }

            LoadingImageLabel.Text = "";
            try
            {
                FileData fileData = new FileData();
                fileData = await CrossFilePicker.Current.PickFile();
                // PickFile returns null when the user cancels; these early returns happen before
                // the busy indicator is switched on.
                if (fileData == null)
                    return; // user canceled file picking

                string fileName = fileData?.FileName;
                if (fileName == null)
                    return;

                // This is a case-insensitive substring match on the whole name, e.g. "Plan.PDF"
                // lowers to "plan.pdf" and passes on ".pdf".
                if (fileName.ToLower().Contains(".pdf") || fileName.ToLower().Contains(".docx") || fileName.ToLower().Contains(".doc") || fileName.ToLower().Contains(".xls") || fileName.ToLower().Contains(".xlsx") || fileName.ToLower().Contains(".ppt") || fileName.ToLower().Contains(".pptx") || fileName.ToLower().Contains(".key"))
                {
                    LoadingImageBusyIndicator.IsBusy = true;
                    var fileContent = fileData.DataArray;
                    var filename = fileData.FileName;
                    TeacherMasterPageViewModel masterVM = ((ClassesPageViewModel)this.BindingContext).MasterVM;
                    var httpClient = new HttpClient();

                    // Make the request
                    var form = new MultipartFormDataContent();
                    form.Add(new StringContent(masterVM.studentSetting.userInfo.SiteUrl), "SiteUrl");
                    form.Add(new StringContent(masterVM.studentSetting.userInfo.LinkUrl), "LinkUrl");
                    form.Add(new StringContent(masterVM.studentSetting.userInfo.UserLoginName), "UserLoginName");
                    form.Add(new StringContent(masterVM.studentSetting.userInfo.UserPassword), "UserPassword");
                    form.Add(new StringContent(masterVM.studentSetting.userInfo.CivilID), "CivilID");
                    // ClassName joins level and class ID with an underscore, e.g. LevelNum 3 and
                    // ClassID 2 give "3_2". If SelectedSubItem is null this throws, and the catch
                    // below shows the message.
                    form.Add(new StringContent(((ClassesPageViewModel)this.BindingContext).SelectedSubItem.LevelNum + "_" + ((ClassesPageViewModel)this.BindingContext).SelectedSubItem.ClassID), "ClassName");
                    form.Add(new StringContent(((ClassesPageViewModel)this.BindingContext).SelectedSubItem.SubjectID), "SubjectID");
                    // The file bytes go under the field "profile_pic" with the picked file's own
                    // name.
                    form.Add(new ByteArrayContent(fileContent, 0, fileContent.Length), "profile_pic", filename);

                    var response = await httpClient.PostAsync(serviceURL, form);
                    // A non-success status throws here, so the reload below runs only after the
                    // server accepts the upload.
                    response.EnsureSuccessStatusCode();
                    httpClient.Dispose();
                    LoadingImageBusyIndicator.IsBusy = false;
                    // Reloading the selected subject's details makes the new document appear in
                    // the view.
                    await((ClassesPageViewModel)this.BindingContext).LoadDetailsData(((ClassesPageViewModel)this.BindingContext).SelectedSubItem);
                    LoadingImageBusyIndicator.IsBusy = false;
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("خطأ", "عفوا نوع ملف غير مقبول", "OK");
                    LoadingImageBusyIndicator.IsBusy = false;
                }
            }
            catch (Exception s)
            {
                LoadingImageBusyIndicator.IsBusy = false;
                await Application.Current.MainPage.DisplayAlert("خطأ", s.Message, "OK");
            }
            // This line runs after the success, rejection and error paths alike, leaving the
            // indicator off.
            LoadingImageBusyIndicator.IsBusy = false;
        }
    }
}
