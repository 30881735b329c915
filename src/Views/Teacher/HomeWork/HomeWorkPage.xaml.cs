/*
 * Code-behind for a content view that hands list and refresh gestures to commands on the
 * HomeWorkPageViewModel held as its BindingContext, and uploads a picked document for the selected
 * subject. The upload handler picks a file and checks its name against a set of document
 * extensions. It then posts the file as multipart form data with the stored user's account fields
 * and a class key built from the selected item. Afterwards it asks the view model to reload
 * details for that same item. The busy indicator's IsBusy flag is the shared state that stops a
 * second upload from starting while one is running.
 */
using System;
using System.Linq;
using System.Net.Http;
using MELVILIN.InfraStructure;
using MELVILIN.Views.Teacher.Classes;
using Plugin.FilePicker;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Teacher.HomeWork
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeWorkPage : ContentView
    {
        public HomeWorkPage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Only triggers the view model's refresh command; nothing here is awaited.
        /// </summary>
        private async void pullToRefreshSubjects_Refreshing(object sender, EventArgs args)
        {
           ((HomeWorkPageViewModel)BindingContext).RefreshSubjectsCmd.Execute();
        }

        private void ListviewSubjects_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            try
            {
                // Only record rows select a subject, so header, footer or group rows are ignored;
                // a non-ClassItem payload reaches the command as null through the as cast.
                if (e.ItemType == ItemType.Record)
                {
                  ((HomeWorkPageViewModel) BindingContext).SelectSubjectCmd.Execute(e.ItemData as ClassItem);
                }
            }
            catch (Exception ex)
            {
                // ignored
            }
        }
        private async void addDoc_Click(object sender, EventArgs args)
        {
            // While an upload is in progress, further clicks do nothing.
            if(LoadingImageBusyIndicator.IsBusy == false)
            {
                LoadingImageLabel.Text = "";
                try
                {
                    Plugin.FilePicker.Abstractions.FileData filedata = new Plugin.FilePicker.Abstractions.FileData();
                    // A failure inside the picker is swallowed, and filedata keeps whatever value
                    // it held before.
                    try
                    {
                        filedata = await CrossFilePicker.Current.PickFile();
                    }
                    catch (Exception ex)
                    {

                    }

                    // A null pick result, such as a cancelled pick, skips the upload without any
                    // message.
                    if (filedata != null)
                    {
                        if (filedata?.FileName != null)
                        {
                            // The match is on the lowercased name, so "Report.PDF" becomes
                            // "report.pdf" and is accepted.
                            if (filedata.FileName.ToLower().Contains(".pdf") || filedata.FileName.ToLower().Contains(".docx") || filedata.FileName.ToLower().Contains(".doc") || filedata.FileName.ToLower().Contains(".xls") || filedata.FileName.ToLower().Contains(".xlsx") || filedata.FileName.ToLower().Contains(".ppt") || filedata.FileName.ToLower().Contains(".pptx") || filedata.FileName.ToLower().Contains(".key"))
                            {
                                // Set before the request so the re-entry guard above holds for the
                                // whole upload.
                                LoadingImageBusyIndicator.IsBusy = true;

                                byte[] data = filedata.DataArray;
                                var name = filedata.FileName;

                                var masterVM = ((HomeWorkPageViewModel)BindingContext).MasterVM;
                                HttpClient httpClient = new HttpClient();
                                MultipartFormDataContent form = new MultipartFormDataContent();
                                form.Add(new StringContent(masterVM.studentSetting.userInfo.SiteUrl), "SiteUrl");
                                form.Add(new StringContent(masterVM.studentSetting.userInfo.LinkUrl), "LinkUrl");
                                form.Add(new StringContent(masterVM.studentSetting.userInfo.UserLoginName), "UserLoginName");

                                form.Add(new StringContent(masterVM.studentSetting.userInfo.UserPassword), "UserPassword");
                                form.Add(new StringContent(masterVM.studentSetting.userInfo.CivilID), "CivilID");
                                // ClassName joins LevelNum and ClassID with an underscore, so
                                // level 3 and class 7 give "3_7".
                                form.Add(new StringContent(((HomeWorkPageViewModel)BindingContext).SelectedSubItem.LevelNum + "_" + ((HomeWorkPageViewModel)BindingContext).SelectedSubItem.ClassID), "ClassName");
                                // The file bytes are sent under the field name profile_pic with
                                // the picked file's name.
                                form.Add(new ByteArrayContent(data, 0, data.Length), "profile_pic", name);
                                string ss = form.ToString();
                                var response = await httpClient.PostAsync(Utilities.ServerAddress("https://mobapp.school-portal.example/api/SchoolDetail/UploadAssignmentDocument"), form);
                                // A non-success status throws here and lands in the outer catch,
                                // which shows the exception message in an alert.
                                response.EnsureSuccessStatusCode();
                                httpClient.Dispose();
                                LoadingImageBusyIndicator.IsBusy = false;
                                // Reloads the details for the same selected subject only after a
                                // successful post.
                                await ((HomeWorkPageViewModel)BindingContext).LoadDetailsData(((HomeWorkPageViewModel)BindingContext).SelectedSubItem);
                                LoadingImageLabel.Text = "تم" ;

                                LoadingImageBusyIndicator.IsBusy = false;
                            }
                            else
                            {
                                // For a rejected file type, an alert is shown and no request is
                                // sent.
                                await Application.Current.MainPage.DisplayAlert("خطأ", "عفوا نوع ملف غير مقبول", "OK");
                                LoadingImageBusyIndicator.IsBusy = false;
                            }
                        }
                    }


                }
                catch (Exception ex)
                {
                    await Application.Current.MainPage.DisplayAlert("خطأ", ex.Message, "OK");

                    LoadingImageBusyIndicator.IsBusy = false;
                }
                // Clears the busy flag on every path out of the try, including a cancelled pick.
                LoadingImageBusyIndicator.IsBusy = false;
            }

        }
    }
}
