/*
 * Code-behind for a class page that lists subjects, lets the user pick one, and uploads a document
 * for it. Taps and pull-to-refresh pass straight to commands on the bound ClassesPageViewModel.
 * The upload handler reads the user's credentials and the selected subject from that view model,
 * posts the file as a multipart form, and then asks the view model to reload that subject's
 * details. Every handler casts BindingContext to ClassesPageViewModel, so the page must be bound
 * to that type before any event fires.
 */
using MELVILIN.Views.SchoolMgmt.TeacherMaster;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Navigation;
using MELVILIN.Services;
using System.Net.Http;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;

namespace MELVILIN.Views.SchoolMgmt.Classes
{	
	public partial class ClassesPage : ContentView
	{
		public ClassesPage()
		{
			InitializeComponent();
			// The subject rows, the selected subject's row and the file rows are the page's own builders.
			listView6.ItemTemplate = new DataTemplate(CreateItemCell);
			listView6.SelectedItemTemplate = new DataTemplate(LoadPageItemTemplate);
			listView.ItemTemplate = new DataTemplate(CreateDocumentCell);
		}

		/// <summary>
		/// Pull-to-refresh only runs the view model's RefreshSubjectsCmd; the list's refreshing
		/// indicator is not reset here.
		/// </summary>
		private async void pullToRefreshSubjects_Refreshing(object sender, EventArgs args)
		{
			((ClassesPageViewModel)BindingContext).RefreshSubjectsCmd.Execute();
		}
		private void ListviewSubjects_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
		{
			try
			{
				// Only record rows select a subject, so taps on group headers (the list is grouped
				// by ClassName) do nothing, and any error from the command is swallowed.
				if (e.ItemType == Syncfusion.ListView.XForms.ItemType.Record)
				{
					((ClassesPageViewModel)BindingContext).SelectSubjectCmd.Execute(e.ItemData as ClassItem);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Lets the user pick a file, checks its extension, and posts it with the user's
		/// credentials and the selected subject's class key.
		/// </summary>
		private async void addDoc_Click(object sender, EventArgs args)
		{
            string serviceURL = "";
			// The title text decides the endpoint; if it contains neither Arabic word, serviceURL
			// stays empty and the later PostAsync throws, which the catch reports to the user.
			if (lblTitle.Text.Contains("ملفات"))
            {
                serviceURL = MELVILIN.InfraStructure.Utilities.ServerAddress("https://mobapp.schoolportal.example/api/SchoolDetail/UploadClassDocument");
			}
            else if (lblTitle.Text.Contains("الخطط"))
            {
                serviceURL = MELVILIN.InfraStructure.Utilities.ServerAddress("https://mobapp.schoolportal.example/api/SchoolDetail/UploadClassStudyPlan");
			}
            LoadingImageLabel.Text = "";
            try
            {
                FileData fileData = new FileData();
                // A cancelled pick gives null, which skips the upload and shows no message.
                fileData = await CrossFilePicker.Current.PickFile();
                if (fileData != null)
                {
                    if (fileData?.FileName != null)
                    {
                        // A name passes if any listed extension appears anywhere in it after
                        // lower-casing, so "Plan.PDF" is accepted.
                        if (fileData.FileName.ToLower().Contains(".pdf") || fileData.FileName.ToLower().Contains(".docx") ||
                            fileData.FileName.ToLower().Contains(".doc") || fileData.FileName.ToLower().Contains(".xls") ||
                            fileData.FileName.ToLower().Contains(".xlsx") || fileData.FileName.ToLower().Contains(".ppt") ||
                            fileData.FileName.ToLower().Contains(".pptx") || fileData.FileName.ToLower().Contains(".key"))
                        {
                            LoadingImageBusyIndicator.IsBusy = true;
                            byte[] data = fileData.DataArray;
                            string name = fileData.FileName;
                            
                            var masterVM = ((ClassesPageViewModel)BindingContext).MasterVM;
                            var httpClient = new HttpClient();
                            var form = new MultipartFormDataContent();
                            form.Add(new StringContent(masterVM.studentSetting.userInfo.SiteUrl), "SiteUrl");
                            form.Add(new StringContent(masterVM.studentSetting.userInfo.LinkUrl), "LinkUrl");
                            form.Add(new StringContent(masterVM.studentSetting.userInfo.UserLoginName), "UserLoginName");
                            form.Add(new StringContent(masterVM.studentSetting.userInfo.UserPassword), "UserPassword");
                            form.Add(new StringContent(masterVM.studentSetting.userInfo.CivilID), "CivilID");
                            // The class key joins level and class id with an underscore, so
                            // LevelNum 10 and ClassID 3 send "10_3"; SelectedSubItem must already
                            // be set or this throws into the catch.
                            form.Add(new StringContent(((ClassesPageViewModel)BindingContext).SelectedSubItem.LevelNum + "_"+ ((ClassesPageViewModel)BindingContext).SelectedSubItem.ClassID), "ClassName");
                            // The file bytes go under the form field "profile_pic" with the picked
                            // file name attached.
                            form.Add(new ByteArrayContent(data, 0, data.Length), "profile_pic", name);
                            var response = await httpClient.PostAsync(serviceURL, form);
                            // A non-success status throws here, so the details reload below is
                            // skipped and the catch shows the exception message.
                            response.EnsureSuccessStatusCode();
                            httpClient.Dispose();
                            LoadingImageBusyIndicator.IsBusy = false;
                            // Reloads details for the same selected subject once the server has
                            // accepted the upload.
                            await ((ClassesPageViewModel)BindingContext).LoadDetailsData(((ClassesPageViewModel)BindingContext).SelectedSubItem);
                            LoadingImageBusyIndicator.IsBusy = false;
                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert("خطأ", "عفوا نوع ملف غير مقبول", "OK");
                            LoadingImageBusyIndicator.IsBusy = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoadingImageBusyIndicator.IsBusy = false;
                await Application.Current.MainPage.DisplayAlert("خطأ", ex.Message, "OK");
            }
            // Clears the busy indicator again, whichever branch ran.
            LoadingImageBusyIndicator.IsBusy = false;		
        }

        /// <summary>
        /// Changing the class picker drops the ClassName grouping, awaits the view model's reload
        /// for the selected class, then groups by ClassName again.
        /// </summary>
        private async void Picker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            listView6.DataSource.GroupDescriptors.Clear();
            await ((ClassesPageViewModel)BindingContext).LoadDataForSelectedClass();
            listView6.DataSource.GroupDescriptors.Add(new Syncfusion.DataSource.GroupDescriptor()
            {
                PropertyName = "ClassName",
            });
        }
    }
    
}
