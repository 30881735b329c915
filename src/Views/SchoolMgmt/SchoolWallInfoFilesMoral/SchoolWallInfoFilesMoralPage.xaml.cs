/*
 * Runs a tabbed school view whose four tap handlers select tab indices 0 through 3, and whose
 * pull-to-refresh handlers call refresh commands on the view model held in BindingContext. Two
 * upload handlers let the user pick a document and check its extension. They post it as multipart
 * form data with the signed-in user's site and login fields, taken from the master view model.
 * They then run a reload command so the matching list shows the new file. Each upload's busy
 * indicator shows progress and also stops a second upload from starting while one is running.
 */
using MELVILIN.Models;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using Plugin.Media.Abstractions;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Telerik.XamarinForms.Primitives;
using MELVILIN.Extensions;
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using MELVILIN.Views.SchoolMgmt.TeacherMaster;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;

namespace MELVILIN.Views.SchoolMgmt.SchoolWallInfoFilesMoral
{
    public partial class SchoolWallInfoFilesMoralPage : ContentView
    {
        public SchoolWallInfoFilesMoralPage()
        {
            // This must run before listView1, listView2 or tab are touched, because the named XAML
            // elements are assigned here.
            InitializeComponent();
            // The moral-values and school-file rows are the page's own row templates.
            listView1.ItemTemplate = new DataTemplate(new ListItemTemplateBuilder { parentValues = new object[] { this } }.LoadDataTemplate);
            listView2.ItemTemplate = new DataTemplate(new ListItemTemplateFactory { parentValues = new object[] { this } }.LoadDataTemplate);

            // The page opens on the fourth tab, the same index TabTaped4 selects.
            tab.SelectedIndex = 3;
        }
        public void ScrollToPageMenuItem(int index)
        {
           
        }

        /// <summary>
        /// Each TabTaped handler maps its button to a zero-based index, so TabTaped1 selects 0 and
        /// TabTaped4 selects 3.
        /// </summary>
        private void TabTaped1(object sender, EventArgs e)
        {
            tab.SelectedIndex = 0;
        }
        private void TabTaped2(object sender, EventArgs e)
        {
            tab.SelectedIndex = 1;
        }
        private void TabTaped3(object sender, EventArgs e)
        {
            tab.SelectedIndex = 2;
        }
        private void TabTaped4(object sender, EventArgs e)
        {
            tab.SelectedIndex = 3;
        }
        private async void pullToRefreshMoral_Refreshing(object sender, System.EventArgs args)
        {
            // BindingContext must already hold this view model type: any other object makes the
            // cast throw, and a null context leaves the variable null so the next line throws.
            SchoolWallInfoFilesMoralPageViewModel SchoolWallInfoFilesMoralVm = (SchoolWallInfoFilesMoralPageViewModel)this.BindingContext;
            SchoolWallInfoFilesMoralVm.RefreshMoralCmd.Execute();
        }
        private async void pullToRefreshFiles_Refreshing(object sender, System.EventArgs args)
        {
            SchoolWallInfoFilesMoralPageViewModel SchoolWallInfoFilesMoralVm = (SchoolWallInfoFilesMoralPageViewModel)this.BindingContext;
            SchoolWallInfoFilesMoralVm.RefreshFilesCmd.Execute();
        }
        private async void pullToRefreshWall_Refreshing(object sender, System.EventArgs args)
        {
            SchoolWallInfoFilesMoralPageViewModel SchoolWallInfoFilesMoralVm = (SchoolWallInfoFilesMoralPageViewModel)this.BindingContext;
            SchoolWallInfoFilesMoralVm.RefreshWallCmd.Execute();
        }
        private async void pullToRefreshInfo_Refreshing(object sender, System.EventArgs args)
        {
            SchoolWallInfoFilesMoralPageViewModel SchoolWallInfoFilesMoralVm = (SchoolWallInfoFilesMoralPageViewModel)this.BindingContext;
            SchoolWallInfoFilesMoralVm.RefreshInfoCmd.Execute();
        }
        private async void UploadSchoolDocument_Clicked(object sender, EventArgs e)
        {
            // The indicator doubles as a lock, so a tap while an upload is in flight does nothing.
            if (!FilesBusyIndicator.IsBusy)
            {
                // Clears the completion text left by the previous upload.
                LoadingImageLabel122.Text = "";
                try
                {
                    FileData fileData = new FileData();
                    // A failure inside the picker is swallowed, which keeps the placeholder
                    // FileData created above, and the checks below decide what happens next.
                    try
                    {
                         fileData = await CrossFilePicker.Current.PickFile();
                    }
                    catch (Exception x)
                    {

                    }
                  
                    // A null result skips the upload and falls through to the final reset of the
                    // busy flag.
                    if (fileData != null)
                    {
                        if (fileData?.FileName != null)
                        {
                            // Extensions are matched with Contains on the lowercased name, so
                            // "Plan.DOCX" passes, and the match can fall anywhere in the name, not
                            // only at its end.
                            if (fileData.FileName.ToLower().Contains(".pdf") == true ||
                                fileData.FileName.ToLower().Contains(".docx") == true ||
                                fileData.FileName.ToLower().Contains(".doc") == true ||
                                fileData.FileName.ToLower().Contains(".xls") == true ||
                                fileData.FileName.ToLower().Contains(".xlsx") == true ||
                                fileData.FileName.ToLower().Contains(".ppt") == true ||
                                fileData.FileName.ToLower().Contains(".pptx") == true ||
                                fileData.FileName.ToLower().Contains(".key") == true)
                            {
                                // The indicator is set only after the name is accepted, so a
                                // rejected pick never shows progress.
                                FilesBusyIndicator.IsBusy = true;
                                var data = fileData.DataArray;
                                var name = fileData.FileName;

                                // The user fields sent with the file come from the master view
                                // model held by this page's view model.
                                TeacherMasterPageViewModel masterVM = ((SchoolWallInfoFilesMoralPageViewModel)this.BindingContext).MasterVM;
                                HttpClient httpClient = new HttpClient();
                                MultipartFormDataContent form = new MultipartFormDataContent();
                                form.Add(new StringContent(masterVM.studentSetting.userInfo.SiteUrl), "SiteUrl");
                                form.Add(new StringContent(masterVM.studentSetting.userInfo.LinkUrl), "LinkUrl");
                                form.Add(new StringContent(masterVM.studentSetting.userInfo.UserLoginName), "UserLoginName");
                                form.Add(new StringContent(masterVM.studentSetting.userInfo.UserPassword), "UserPassword");
                                form.Add(new StringContent(masterVM.studentSetting.userInfo.CivilID), "CivilID");
                                // The whole DataArray goes in one part named profile_pic, which
                                // carries the picked file's name.
                                form.Add(new ByteArrayContent(data, 0, data.Length), "profile_pic", name);

                                var response = await httpClient.PostAsync(MELVILIN.InfraStructure.Utilities.ServerAddress("https://api.schoolportal.example/api/SchoolDetail/UploadSchoolDocument"), form);
                                // A non-success status throws HttpRequestException, which the
                                // outer catch shows in an alert before clearing the flag. The
                                // reload and the completion text below are then skipped.
                                response.EnsureSuccessStatusCode();
                                httpClient.Dispose();
                                FilesBusyIndicator.IsBusy = false;

                                SchoolWallInfoFilesMoralPageViewModel SchoolWallInfoFilesMoralVm = (SchoolWallInfoFilesMoralPageViewModel)this.BindingContext;
                                // Reloads the documents list so the new upload appears.
                                SchoolWallInfoFilesMoralVm.LoadAllducomentCmd.Execute();

                                // The completion text appears only after both the post and the
                                // reload call have returned.
                                LoadingImageLabel122.Text = "تم";
                                FilesBusyIndicator.IsBusy = false;


                            }
                            else
                            {
                                // A rejected name gets an alert, and no request is sent.
                                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ", "عفوا نوع ملف غير مقبول", "OK");
                                FilesBusyIndicator.IsBusy = false;
                            }
                        } 
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the body, including a failed post, is shown to the user
                    // with its message.
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ", ex.Message, "OK");
                    FilesBusyIndicator.IsBusy = false;
                }
                // This reset also runs after a null pick, so the lock is released when nothing was
                // uploaded.
                FilesBusyIndicator.IsBusy = false;
            }
        }
        /// <summary>
        /// Follows the same flow as the document upload, but posts to the moral-values endpoint,
        /// uses its own indicator and label, and reloads through LoadAllDataMoral.
        /// </summary>
        private async void UploadSchoolMoralValues_Clicked(object sender, EventArgs e)
        {
            // This upload checks its own indicator, not FilesBusyIndicator, so a document upload
            // already running does not block it.
            if (!LoadingImageBusyIndicator121.IsBusy)
            {
                LoadingImageLabel121.Text = "";
                 
                try
                {
                     
                    FileData fileData = new FileData();
                    try
                    {
                        // A picker failure is swallowed here too, and the null checks below decide
                        // whether anything is sent.
                        fileData = await CrossFilePicker.Current.PickFile();
                    }
                    catch (Exception x)
                    {

                    }
                    
                    if (fileData != null)
                    {
                        if (fileData?.FileName != null)
                        {
                            // The same Contains-based extension list as the document upload, so
                            // "Values.PPTX" is accepted.
                            if (fileData.FileName.ToLower().Contains(".pdf") == true ||
                                fileData.FileName.ToLower().Contains(".docx") == true || 
                                fileData.FileName.ToLower().Contains(".doc") == true ||
                                fileData.FileName.ToLower().Contains(".xls") == true ||
                                fileData.FileName.ToLower().Contains(".xlsx") == true ||
                                fileData.FileName.ToLower().Contains(".ppt") == true ||
                                fileData.FileName.ToLower().Contains(".pptx") == true ||
                                fileData.FileName.ToLower().Contains(".key") == true)
                            {
                                LoadingImageBusyIndicator121.IsBusy = true;
                                var data = fileData.DataArray;
                                var name = fileData.FileName;
                                
                                TeacherMasterPageViewModel masterVM = ((SchoolWallInfoFilesMoralPageViewModel)this.BindingContext).MasterVM;
                                HttpClient httpClient = new HttpClient();
                                MultipartFormDataContent form = new MultipartFormDataContent();
                                form.Add(new StringContent(masterVM.studentSetting.userInfo.SiteUrl), "SiteUrl");
                                form.Add(new StringContent(masterVM.studentSetting.userInfo.LinkUrl), "LinkUrl");
                                form.Add(new StringContent(masterVM.studentSetting.userInfo.UserLoginName), "UserLoginName");
                                form.Add(new StringContent(masterVM.studentSetting.userInfo.UserPassword), "UserPassword");
                                form.Add(new StringContent(masterVM.studentSetting.userInfo.CivilID), "CivilID");
                                // As with documents, the file travels in a part named profile_pic,
                                // alongside the user's site and login fields.
                                form.Add(new ByteArrayContent(data, 0, data.Length), "profile_pic", name);
                                
                                    var response = await httpClient.PostAsync(MELVILIN.InfraStructure.Utilities.ServerAddress("https://api.schoolportal.example/api/SchoolDetail/UploadSchoolMoralValues"), form);
                                    // A non-success status throws into the outer catch, so the
                                    // list reload and the completion text are skipped.
                                    response.EnsureSuccessStatusCode();
                                LoadingImageBusyIndicator121.IsBusy = false;

                                SchoolWallInfoFilesMoralPageViewModel SchoolWallInfoFilesMoralVm = (SchoolWallInfoFilesMoralPageViewModel)this.BindingContext;
                                // Reloads the moral-values list so the uploaded file shows.
                                SchoolWallInfoFilesMoralVm.LoadAllDataMoral.Execute();

                                LoadingImageLabel121.Text = "تم";
                                LoadingImageBusyIndicator121.IsBusy = false;


                            }
                            else
                            {
                                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ", "عفوا نوع ملف غير مقبول", "OK");
                                LoadingImageBusyIndicator121.IsBusy = false;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ", ex.Message, "OK");
                    LoadingImageBusyIndicator121.IsBusy = false;
                }
                // This final reset releases the lock after a null pick as well as after success or
                // a handled error.
                LoadingImageBusyIndicator121.IsBusy = false;
            }
        }
    }
}
