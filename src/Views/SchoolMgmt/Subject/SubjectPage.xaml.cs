/*
 * Forwards this subject view's UI events to its SubjectPageViewModel, read by casting
 * BindingContext, so that view model must be bound before any handler runs. Pull-to-refresh and
 * record taps run view model commands. A picked file is posted as a multipart form with login
 * fields from MasterVM and the selected subject's name, and then the details for that subject are
 * reloaded. A picker change reloads the data for the selected class and then groups the list by
 * ClassName.
 */
using FFImageLoading.Forms;
using MELVILIN.Views.SchoolMgmt.Classes;
using MELVILIN.Views.SchoolMgmt.TeacherMaster;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Prism.Commands;
using System;
using System.Linq;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.SchoolMgmt.Subject
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubjectPage : ContentView
    {
        public SubjectPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Refreshing is delegated entirely to RefreshSubjectsCmd; nothing here is awaited.
        /// </summary>
        private async void pullToRefreshSubjects_Refreshing(object sender, EventArgs args)
        {
            ((SubjectPageViewModel)BindingContext).RefreshSubjectsCmd.Execute();
        }

        private void ListviewSubjects_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            try
            {
                // Only record rows are forwarded, so header or group rows are ignored; ItemData is
                // converted with "as", so data that is not a ClassItem reaches the command as
                // null.
                if (e.ItemType == Syncfusion.ListView.XForms.ItemType.Record)
                {
                    ((SubjectPageViewModel)BindingContext).SelectSubjectCmd.Execute(e.ItemData as ClassItem);
                }
            }
            catch (Exception ex)
            {
            }
        }

        async void addDoc_Click(object sender, EventArgs args)
        {
            string serviceURL = "";
            // The post target is whatever ServerAddress returns for this endpoint, not the literal
            // itself.
            serviceURL = MELVILIN.InfraStructure.Utilities.ServerAddress("https://mobapp.school-portal.example/api/SchoolDetail/UploadSubjectDocument");
            LoadingImageLabel.Text = "";
            try
            {
                FileData fileData = new FileData();
                // The picker result replaces the placeholder FileData; a null result or null
                // FileName skips the upload without any message.
                fileData = await CrossFilePicker.Current.PickFile();
                if (fileData != null && (fileData?.FileName != null))
                {
                    // The test is a case-insensitive substring match, so "Notes.PDF" becomes
                    // "notes.pdf" and passes, and the listed extension may appear anywhere in the
                    // name.
                    if (fileData.FileName.ToLower().Contains(".pdf") || fileData.FileName.ToLower().Contains(".docx") || fileData.FileName.ToLower().Contains(".doc") || fileData.FileName.ToLower().Contains(".xls") || fileData.FileName.ToLower().Contains(".xlsx") || fileData.FileName.ToLower().Contains(".ppt") || fileData.FileName.ToLower().Contains(".pptx") || fileData.FileName.ToLower().Contains(".key"))
                    {
                        // The busy indicator is shown only after a file has passed the type
                        // filter.
                        LoadingImageBusyIndicator.IsBusy = true;
                        var data = fileData.DataArray;
                        var name = fileData.FileName;

                        var masterVM = ((SubjectPageViewModel)BindingContext).MasterVM;
                        var httpClient = new System.Net.Http.HttpClient();

                        var form = new System.Net.Http.MultipartFormDataContent();


                        // Each field comes from MasterVM.studentSetting.userInfo; a null value
                        // makes StringContent throw, which the catch below reports.
                        form.Add(new System.Net.Http.StringContent(masterVM.studentSetting.userInfo.SiteUrl), "SiteUrl");
                        form.Add(new System.Net.Http.StringContent(masterVM.studentSetting.userInfo.LinkUrl), "LinkUrl");
                        form.Add(new System.Net.Http.StringContent(masterVM.studentSetting.userInfo.UserLoginName), "UserLoginName");
                        form.Add(new System.Net.Http.StringContent(masterVM.studentSetting.userInfo.UserPassword), "UserPassword");
                        form.Add(new System.Net.Http.StringContent(masterVM.studentSetting.userInfo.CivilID), "CivilID");
                        // SelectedSubItem must already be set, because it supplies both this field
                        // and the reload target.
                        form.Add(new System.Net.Http.StringContent(((SubjectPageViewModel)BindingContext).SelectedSubItem.SubjectNmEn), "SubjectName");
                        // The file bytes are sent under the part name "profile_pic" with the
                        // picked file name.
                        form.Add(new System.Net.Http.ByteArrayContent(data, 0, data.Length), "profile_pic", name);

                        var response = await httpClient.PostAsync(serviceURL, form);

                        // A non-success status throws here, so the reload below is skipped and the
                        // catch shows the error.
                        response.EnsureSuccessStatusCode();
                        httpClient.Dispose();
                        LoadingImageBusyIndicator.IsBusy = false;
                        // The details are reloaded for the same subject that the document was
                        // uploaded under.
                        await ((SubjectPageViewModel)BindingContext).LoadDetailsData(((SubjectPageViewModel)BindingContext).SelectedSubItem);
                        LoadingImageBusyIndicator.IsBusy = false;
                    }
                    else
                    {
                        // Rejected file types produce an alert, and no request is sent.
                        await Application.Current.MainPage.DisplayAlert("خطأ", "عفوا نوع ملف غير مقبول", "OK");
                        LoadingImageBusyIndicator.IsBusy = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure in picking, building, posting or reloading hides the indicator and
                // shows the exception message.
                LoadingImageBusyIndicator.IsBusy = false;
                var s = ex;
                await Application.Current.MainPage.DisplayAlert("خطأ", ex.Message, "OK");
            }
            // The indicator is also reset when the picker returns no file, since that path sets
            // nothing else.
            LoadingImageBusyIndicator.IsBusy = false;
        }

        async void Picker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // The grouping is cleared before the reload and added back afterwards, so it is
            // applied to the freshly loaded items.
            listView6.DataSource.GroupDescriptors.Clear();

            await ((SubjectPageViewModel)BindingContext).LoadDataForSelectedClass();
            

            // The items are grouped by their ClassName property.
            listView6.DataSource.GroupDescriptors.Add(
                    new Syncfusion.DataSource.GroupDescriptor()
                    {
                        PropertyName = "ClassName"
                    }
                );
        }
    }
}
