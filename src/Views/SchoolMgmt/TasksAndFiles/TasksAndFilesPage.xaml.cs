/*
 * Lets a teacher pick a document and upload it, inside a content view with two tabs. The page's
 * view model wraps the teacher master view model. The upload handler reads the user's site, login
 * and ID details back from that master view model through the binding context. It posts those
 * details with the file bytes as a multipart form, then asks the page view model to reload its
 * data. A busy indicator shows progress and also keeps a second upload from starting while one
 * runs.
 */
using MELVILIN.Views.SchoolMgmt.TeacherMaster;
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.SchoolMgmt.TasksAndFiles
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class TasksAndFilesPage : ContentView
    {
        public TasksAndFilesPage(TeacherMasterPageViewModel masterVm)
        {
            InitializeComponent();
            // The upload handler casts BindingContext back to TasksAndFilesPageViewModel, so the
            // context must stay this type.
            this.BindingContext = new TasksAndFilesPageViewModel(masterVm);
        }

        /// <summary>
        /// Each tab handler just selects its tab: index 0 here, index 1 below.
        /// </summary>
        private async void TabTaped1(object sender, EventArgs e)
        {
            tab.SelectedIndex = 0;
        }
        private async void TabTaped2(object sender, EventArgs e)
        {
            tab.SelectedIndex = 1;
        }

        private async void addDoc_Click(object sender, EventArgs args)
        {
            // The handler does nothing while an upload is already in progress.
            if (!this.LoadingImageBusyIndicator.IsBusy)
            {
                this.LoadingImageLabel.Text = "".ToString();
                try
                {
                    Plugin.FilePicker.Abstractions.FileData fileData = new Plugin.FilePicker.Abstractions.FileData();

                    try
                    {
                        // A picker exception is swallowed, leaving the empty FileData created
                        // above; a null result is caught by the check below.
                        fileData = await Plugin.FilePicker.CrossFilePicker.Current.PickFile();
                    }
                    catch (Exception ex)
                    { }

                    if (fileData != null && (fileData?.FileName != null))
                    {
                        // The check is a substring test on the lowercased name, so "notes.pdf.txt"
                        // is accepted because it contains ".pdf".
                        if (fileData.FileName.ToLower().Contains(".pdf") || fileData.FileName.ToLower().Contains(".docx") || fileData.FileName.ToLower().Contains(".doc") || fileData.FileName.ToLower().Contains(".xls") || fileData.FileName.ToLower().Contains(".xlsx") || fileData.FileName.ToLower().Contains(".ppt") || fileData.FileName.ToLower().Contains(".pptx") || fileData.FileName.ToLower().Contains(".key"))
                        {
                            this.LoadingImageBusyIndicator.IsBusy = true;
                            byte[] data = fileData.DataArray;
                            string name = fileData.FileName;

                            TeacherMasterPageViewModel masterVM = ((TasksAndFilesPageViewModel)((BindableObject)this).BindingContext).MasterVM;
                            HttpClient httpClient = new HttpClient();
                            MultipartFormDataContent form = new MultipartFormDataContent();

                            form.Add(new StringContent(masterVM.studentSetting.userInfo.SiteUrl), "SiteUrl");
                            form.Add(new StringContent(masterVM.studentSetting.userInfo.LinkUrl), "LinkUrl");
                            form.Add(new StringContent(masterVM.studentSetting.userInfo.UserLoginName), "UserLoginName");
                            form.Add(new StringContent(masterVM.studentSetting.userInfo.UserPassword), "UserPassword");
                            form.Add(new StringContent(masterVM.studentSetting.userInfo.CivilID), "CivilID");

                            // The file bytes go under the form field "profile_pic", with the
                            // picked name as the file name.
                            form.Add(new ByteArrayContent(data, 0, data.Length), "profile_pic", name);
                            HttpResponseMessage response = await httpClient.PostAsync(MELVILIN.InfraStructure.Utilities.ServerAddress("https://api.school-portal.example/api/SchoolDetail/UploadMyDocument"), form);
                            // A non-success status throws here, so the outer catch shows the
                            // message and clears the busy indicator.
                            response.EnsureSuccessStatusCode();
                            httpClient.Dispose();
                            this.LoadingImageBusyIndicator.IsBusy = false;
                            // The reload runs before the label text is set, so the list shows the
                            // new file by the time the label changes.
                            await ((TasksAndFilesPageViewModel)((BindableObject)this).BindingContext).LoadAllData();
                            this.LoadingImageLabel.Text = "تم".ToString();
                            this.LoadingImageBusyIndicator.IsBusy = false;

                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert("خطأ", "عفوا نوع ملف غير مقبول", "OK");
                            this.LoadingImageBusyIndicator.IsBusy = false;
                        }
                    }

                }
                catch (System.Exception s)
                {
                    await Application.Current.MainPage.DisplayAlert("خطأ", s.Message, "OK");
                    this.LoadingImageBusyIndicator.IsBusy = false;
                }
                // Clears the busy indicator on every path, including when no file was picked.
                this.LoadingImageBusyIndicator.IsBusy = false;
            }
        }
    }
}
