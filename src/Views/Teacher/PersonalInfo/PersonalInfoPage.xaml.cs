/*
 * Code-behind for a teacher's personal-info view. Pull-to-refresh hands off to the view model's
 * refresh command. Changing the image picks a photo and uploads it as multipart form data with the
 * user's stored login details. It then writes the returned image value onto the shared master view
 * model, notifies bindings and saves the whole setting object to application properties. A busy
 * indicator and a status label report progress, and any exception shows an error text instead.
 */
using System;
using System.Net.Http;
using MELVILIN.InfraStructure;
using MELVILIN.Views.Teacher.TeacherMaster;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Media;
using Syncfusion.SfPullToRefresh.XForms;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;

// View model: PersonalInfoPageViewModel
namespace MELVILIN.Views.Teacher.PersonalInfo
{
    public partial class PersonalInfoPage : ContentView
    {
		/// <summary>
		/// BindingContext is cast directly, so it must be a PersonalInfoPageViewModel or the cast
		/// throws.
		/// </summary>
		private async void pullToRefresh_Refreshing(object sender, EventArgs args)
        {
            ((PersonalInfoPageViewModel)this.BindingContext).RefreshCmd.Execute();
        }

        private async void ChangeImage_Click(object sender, EventArgs args)
        {

            // Clears the status text left by any earlier attempt.
            LoadingImageLabel.Text = "";
            try
            {
                await CrossMedia.Current.Initialize();
                if (CrossMedia.Current.IsPickPhotoSupported)
                {
                    var photo = await CrossMedia.Current.PickPhotoAsync();
                    // A null photo means the picker was cancelled, so nothing is uploaded.
                    if (photo == null)
                    {
                        LoadingImageBusyIndicator.IsBusy = false;
                        return;
                    }

                    LoadingImageBusyIndicator.IsBusy = true;
                    // Credentials and settings are read from, and later written back to, the
                    // master view model shared through this page's view model.
                    var masterVM = ((PersonalInfoPageViewModel)this.BindingContext).MasterVM;

                    var httpClient = new HttpClient();
                    var form = new MultipartFormDataContent();

                    form.Add(new StringContent(masterVM.studentSetting.userInfo.SiteUrl), "SiteUrl");
                    form.Add(new StringContent(masterVM.studentSetting.userInfo.LinkUrl), "LinkUrl");
                    form.Add(new StringContent(masterVM.studentSetting.userInfo.UserLoginName), "UserLoginName");
                    form.Add(new StringContent(masterVM.studentSetting.userInfo.UserPassword), "UserPassword");
                    form.Add(new StringContent(masterVM.studentSetting.userInfo.CivilID), "CivilID");
                    
                    var fileArray = Utilities.GetBytesFromMediaFile(photo);
                    // The file name is the local time, e.g. 240305093015.jpg for 5 March 2024 at
                    // 09:30:15.
                    form.Add(new ByteArrayContent(fileArray, 0, fileArray.Length), "profile_pic",
                      (DateTime.Now).ToString("yyMMddhhmmss") + ".jpg");

                    HttpResponseMessage response = await httpClient.PostAsync(Utilities.ServerAddress("https://api.schoolportal.example/api/SchoolDetail/UpdateProfilePicture"), form);
                    // A non-success status throws here and jumps to the catch, which shows the
                    // error text.
                    response.EnsureSuccessStatusCode();
                    httpClient.Dispose();
                    var sd = response.Content.ReadAsStringAsync().Result;
                    JObject jResults = JObject.Parse(sd);
                    // The JSON must carry a "Response" field; if it is absent, Convert.ToString
                    // turns the null into an empty string.
                    masterVM.studentSetting.stdDetails.ProfileImage = Convert.ToString(jResults["Response"]);
                    // Raises change for the whole studentSetting so views bound through it re-read
                    // the new image.
                    masterVM.RaisePropertyChangeFor("studentSetting");
                    var data2 = JsonConvert.SerializeObject(masterVM.studentSetting);
                    // Overwrites or adds the key, then SavePropertiesAsync writes it to storage so
                    // it survives a restart.
                    if (Application.Current.Properties.ContainsKey("studentSetting"))
                        Application.Current.Properties["studentSetting"] = data2;
                    else
                        Application.Current.Properties.Add("studentSetting", data2);
                    await Application.Current.SavePropertiesAsync();

                    LoadingImageLabel.Text = "تم";
                }
                LoadingImageBusyIndicator.IsBusy = false;
            }
            catch (Exception ex)
            {
                LoadingImageLabel.Text = "حدث خطأ اثناء تحميل الصورة";
                var s = ex;
            }
            // Runs after both the success and the catch paths, so the indicator always stops.
            LoadingImageBusyIndicator.IsBusy = false;

        }
    }
}
