/*
 * Code-behind for a two-tab page on which staff can switch tabs and upload a document. Its view
 * model wraps the master page view model, which also supplies the account details sent with each
 * upload. The upload handler picks a file and checks its name for a set of PDF and office
 * extensions. It then posts the file as multipart form data, reloads the view model's data and
 * shows a completion label. The busy indicator shows progress and also acts as a guard, so a tap
 * during an upload does nothing.
 */
using MELVILIN.InfraStructure;
using MELVILIN.Models;
using MELVILIN.Views.NonTeachingStaff.TeacherMaster;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Syncfusion.XForms.TabView;
using System;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.NonTeachingStaff.TasksAndFiles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TasksAndFilesPage : ContentView
    {
        /// <summary>
        /// The master view model passed in is kept by the page view model, and the upload handler
        /// later reads user info from it.
        /// </summary>
        public TasksAndFilesPage(TeacherMasterPageViewModel masterVm)
        {
            InitializeComponent();
            BindingContext = new TasksAndFilesPageViewModel(masterVm);


        }

        /// <summary>
        /// Tab taps map directly to tab indices: this handler selects index 0 and the next one
        /// selects index 1.
        /// </summary>
        private void TabTaped1(object sender, EventArgs e)
        {
            tab.SelectedIndex = 0;
        }

        private void TabTaped2(object sender, EventArgs e)
        {
            tab.SelectedIndex = 1;
        }



        private async void addDoc_Click(object sender, EventArgs args)
        {

            // A tap while an upload is running is ignored, since the indicator is only busy
            // between the start of the post and the reload.
            if (!LoadingImageBusyIndicator.IsBusy)
            {
                LoadingImageLabel.Text = "";
                try
                {

                    FileData fileData = new FileData();
                    try
                    {
                        fileData = await CrossFilePicker.Current.PickFile();
                    }
                    catch (Exception ex)
                    {

                    }
                    // A null pick result skips the upload with no message.
                    if (fileData != null )
                    {
                        if (fileData?.FileName != null )
                        { if (fileData.FileName.ToLower().Contains(".pdf") || fileData.FileName.ToLower().Contains(".docx") || fileData.FileName.ToLower().Contains(".doc") || fileData.FileName.ToLower().Contains(".xls") || fileData.FileName.ToLower().Contains(".xlsx") || fileData.FileName.ToLower().Contains(".ppt") || fileData.FileName.ToLower().Contains(".pptx") || fileData.FileName.ToLower().Contains(".key"))
                            {
                            // Busy is set before the post so that a second tap during the network
                            // call is rejected by the guard above.
                            LoadingImageBusyIndicator.IsBusy = true;
                                byte[] data = fileData.DataArray;
                                string name = fileData.FileName;

                                var masterVM = (((TasksAndFilesPageViewModel)BindingContext).MasterVM);

                                    HttpClient httpClient = new HttpClient();
                                    var form = new MultipartFormDataContent();
                                    // The user's site, link, login, password and civil ID go as
                                    // text fields alongside the file.
                                    form.Add(new StringContent(masterVM.studentSetting.userInfo.SiteUrl), "SiteUrl");
                                    form.Add(new StringContent(masterVM.studentSetting.userInfo.LinkUrl), "LinkUrl");
                                    form.Add(new StringContent(masterVM.studentSetting.userInfo.UserLoginName), "UserLoginName");
                                    form.Add(new StringContent(masterVM.studentSetting.userInfo.UserPassword), "UserPassword");
                                    form.Add(new StringContent(masterVM.studentSetting.userInfo.CivilID), "CivilID");
                                    // The file bytes go under the "profile_pic" field, with the
                                    // picked file name as the part's file name.
                                    form.Add(new ByteArrayContent(data, 0, data.Length), "profile_pic", name);

                                    var response = await httpClient.PostAsync(Utilities.ServerAddress("https://api.school.example/api/SchoolDetail/UploadMyDocument"), form);
                                    // A non-success status throws here, and the outer catch shows
                                    // its message in an alert.
                                    response.EnsureSuccessStatusCode();
                                    httpClient.Dispose();


                            LoadingImageBusyIndicator.IsBusy = false;
                            // The data is reloaded after the upload so the page reflects the newly
                            // stored document.
                            await ((TasksAndFilesPageViewModel)BindingContext).LoadAllData();
                            LoadingImageLabel.Text = "تم";
                            
                           
                            LoadingImageBusyIndicator.IsBusy = false;
                            }
                            else
                            {
                                // The extension check failed, so the user is told the file type is
                                // not accepted.
                                await Application.Current.MainPage.DisplayAlert("خطأ", "عفوا نوع ملف غير مقبول", "OK");

                            LoadingImageBusyIndicator.IsBusy = false;

                        }
                    }
                        
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in the upload or the reload ends here, and its message is shown
                    // to the user.
                    await Application.Current.MainPage.DisplayAlert("خطأ", ex.Message, "OK");
                
                LoadingImageBusyIndicator.IsBusy = false;

            }
                // The indicator is cleared again on every path through the guarded block.
                LoadingImageBusyIndicator.IsBusy = false;

            }




        }
    }
}
