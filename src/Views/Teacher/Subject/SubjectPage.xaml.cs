/*
 * Handles the subject page's list and upload interactions and forwards list actions to commands on
 * the bound SubjectPageViewModel. It also uploads a picked document for the selected subject as a
 * multipart form and then reloads that subject's details. Every handler casts BindingContext to
 * SubjectPageViewModel, so a different context throws on use. The busy indicator is shared across
 * the upload steps and is switched off on each path that starts it.
 */
using System;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MELVILIN.InfraStructure;
using MELVILIN.Views.Teacher.Classes;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Plugin.Media;
using System.Net.Http;
using Telerik.XamarinForms.Primitives;
using Telerik.XamarinForms.DataControls;

namespace MELVILIN.Views.Teacher.Subject
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubjectPage : ContentView
    {
        public SubjectPage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Runs the view model's refresh command directly and awaits nothing.
        /// </summary>
        async void pullToRefreshSubjects_Refreshing(System.Object sender, System.EventArgs args)
        {
            ((SubjectPageViewModel)BindingContext).RefreshSubjectsCmd.Execute();
        }

        void ListviewSubjects_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            try
            {
                // Only data records go to the select command, so taps on non-record rows are
                // ignored. A record that is not a ClassItem is passed as null.
                if (e.ItemType == ItemType.Record)
                {
                    ((SubjectPageViewModel)BindingContext).SelectSubjectCmd.Execute(e.ItemData as ClassItem);
                }
            }
            catch (Exception ex) { }
        }

        async void addDoc_Click(System.Object sender, System.EventArgs args)
        {
            String serviceURL = "";
            // Utilities.ServerAddress receives the endpoint and returns the URL that is posted to.
            serviceURL = Utilities.ServerAddress("https://mobapp.school.example/api/SchoolDetail/UploadSubjectDocument");
            LoadingImageLabel.Text = "";
            try
            {


                FileData fileData = new FileData();
                fileData = await CrossFilePicker.Current.PickFile();
                // A null result or a null name ends the handler before the busy indicator is ever
                // set.
                if (fileData == null)
                {
                    return;
                }
                if (fileData?.FileName == null)
                {
                    return;
                }
                // The name is lower-cased first, so "Report.PDF" is accepted.
                if (fileData.FileName.ToLower().Contains(".pdf") || fileData.FileName.ToLower().Contains(".docx") ||
                        fileData.FileName.ToLower().Contains(".doc") || fileData.FileName.ToLower().Contains(".xls") ||
                        fileData.FileName.ToLower().Contains(".xlsx") || fileData.FileName.ToLower().Contains(".ppt") ||
                        fileData.FileName.ToLower().Contains(".pptx") || fileData.FileName.ToLower().Contains(".key"))
                {
                    // The indicator is raised only after a file passes the type check.
                    LoadingImageBusyIndicator.IsBusy = true;
                    byte[] data = fileData.DataArray;
                    String name = fileData.FileName;

                    var masterVM = ((SubjectPageViewModel)BindingContext).MasterVM;
                    var httpClient = new HttpClient();
                    var form = new MultipartFormDataContent();
                    // Each credential and identity value from the master view model's user info is
                    // sent as its own named string part. A null SelectedSubItem on the subject
                    // line throws and is reported by the catch.
                    form.Add(new StringContent(masterVM.studentSetting.userInfo.SiteUrl), "SiteUrl");
                    form.Add(new StringContent(masterVM.studentSetting.userInfo.LinkUrl), "LinkUrl");
                    form.Add(new StringContent(masterVM.studentSetting.userInfo.UserLoginName), "UserLoginName");
                    form.Add(new StringContent(masterVM.studentSetting.userInfo.UserPassword), "UserPassword");
                    form.Add(new StringContent(masterVM.studentSetting.userInfo.CivilID), "CivilID");
                    form.Add(new StringContent(((SubjectPageViewModel)BindingContext).SelectedSubItem.SubjectNmEn), "SubjectName");

                    // The raw bytes are sent under the part name "profile_pic", together with the
                    // picked file's own name.
                    form.Add(new ByteArrayContent(data, 0, data.Length), "profile_pic", name);
                    HttpResponseMessage response = await httpClient.PostAsync(serviceURL, form);
                    // A non-success status throws here, skipping the reload and falling to the
                    // catch, which clears the busy indicator and reports the failure.
                    response.EnsureSuccessStatusCode();
                    httpClient.Dispose();
                    LoadingImageBusyIndicator.IsBusy = false;
                    // Reloads the details of the same selected subject so the new document can
                    // appear.
                    await ((SubjectPageViewModel)BindingContext).LoadDetailsData(((SubjectPageViewModel)BindingContext).SelectedSubItem);
                    LoadingImageBusyIndicator.IsBusy = false;

                }
                else
                {
                    // For rejected types, an alert is shown and nothing is posted.
                    await Application.Current.MainPage.DisplayAlert("خطأ", "عفوا نوع ملف غير مقبول", "OK");
                    LoadingImageBusyIndicator.IsBusy = false;
                }

            }
            catch (Exception s)
            {
                LoadingImageBusyIndicator.IsBusy = false;
                await Application.Current.MainPage.DisplayAlert("خطأ", s.Message, "OK");
            }
            LoadingImageBusyIndicator.IsBusy = false;
        }
    }
}
