/*
 * A teacher-facing view that builds its view model from the master page's view model and lets the
 * user pick a document and upload it. The click handler uses the busy indicator as a guard against
 * re-entry and filters the file by extension. It then posts the file, with the user's site and
 * login fields, as multipart form data. Finally it asks the view model to reload, so the new
 * document appears.
 */
using MELVILIN.InfraStructure;
using MELVILIN.Views.Teacher.TeacherMaster;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace MELVILIN.Views.Teacher.TasksAndFiles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TasksAndFilesPage : ContentView
    {
        /// <summary>
        /// The master view model is wrapped in a new page view model. addDoc_Click later casts
        /// BindingContext back to that type to reach MasterVM and LoadAllData, so that cast fails
        /// if BindingContext is replaced with another type.
        /// </summary>
        public TasksAndFilesPage(TeacherMasterPageViewModel masterVm)
        {
            InitializeComponent();
            BindingContext = new TasksAndFilesPageViewModel(masterVm);
        }

        #region Add My Doc
        async void addDoc_Click(object sender, EventArgs args)
        {
            // While an upload runs the indicator is busy, so a second tap does nothing until it is
            // cleared.
            if (!LoadingImageBusyIndicator.IsBusy)
            {
                LoadingImageLabel.Text = "";
                try
                {
                    FileData result = new FileData();
                    // Picker exceptions are swallowed here. A null result or a null file name then
                    // ends the handler without any message.
                    try { result = result = await CrossFilePicker.Current.PickFile(); } catch (Exception ex) { }
                    if (result == null || result?.FileName == null)
                        return;
                    // Matching uses Contains on the lowercased name, so the extension may appear
                    // anywhere in it. Also, ".doc", ".xls" and ".ppt" already match their
                    // four-letter forms.
                    if (result.FileName.ToLower().Contains(".pdf") ||
                                result.FileName.ToLower().Contains(".docx") ||
                                result.FileName.ToLower().Contains(".doc") ||
                                result.FileName.ToLower().Contains(".xls") ||
                                result.FileName.ToLower().Contains(".xlsx") ||
                                result.FileName.ToLower().Contains(".ppt") ||
                                result.FileName.ToLower().Contains(".pptx") ||
                                result.FileName.ToLower().Contains(".key"))
                    {

                        LoadingImageBusyIndicator.IsBusy = true;
                        byte[] resultData = result.DataArray;
                        string resultName = result.FileName;

                        var masterVM = ((TasksAndFilesPageViewModel)BindingContext).MasterVM;

                        using (HttpClient httpClient = new HttpClient())
                        using (var form = new MultipartFormDataContent())
                        {
                            form.Add(new StringContent(masterVM.studentSetting.userInfo.SiteUrl), "SiteUrl");
                            form.Add(new StringContent(masterVM.studentSetting.userInfo.LinkUrl), "LinkUrl");
                            form.Add(new StringContent(masterVM.studentSetting.userInfo.UserLoginName), "UserLoginName");
                            form.Add(new StringContent(masterVM.studentSetting.userInfo.UserPassword), "UserPassword");
                            form.Add(new StringContent(masterVM.studentSetting.userInfo.CivilID), "CivilID");

                            // The file bytes go under the "profile_pic" form field, with the
                            // picked file name attached.
                            form.Add(new ByteArrayContent(resultData, 0, resultData.Length), "profile_pic", resultName);
                            HttpResponseMessage response = await httpClient.PostAsync(Utilities.ServerAddress("https://mobapp.school.example/api/SchoolDetail/UploadMyDocument"), form);
                            // A non-success status throws here and lands in the outer catch, which
                            // shows the exception message and clears the indicator.
                            response.EnsureSuccessStatusCode();
                            httpClient.Dispose();
                        }
                        LoadingImageBusyIndicator.IsBusy = false;
                        // Reloading runs only after a successful post, so the list includes the
                        // new document before the completion text is shown.
                        await ((TasksAndFilesPageViewModel)BindingContext).LoadAllData();
                        LoadingImageLabel.Text = "تم";
                        LoadingImageBusyIndicator.IsBusy = false;
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("خطأ", "عفوا نوع ملف غير مقبول", "OK");
                        LoadingImageBusyIndicator.IsBusy = false;
                    }
                }
                catch (Exception ex)
                {
                    await Application.Current.MainPage.DisplayAlert("خطأ", ex.Message, "OK");
                    LoadingImageBusyIndicator.IsBusy = false;
                }
                // This reset covers every path through try and catch. The early return leaves
                // before reaching it, but that path never set the indicator busy.
                LoadingImageBusyIndicator.IsBusy = false;
            }
        }
        #endregion
    }
}
