/*
 * Lets the user pick a photo from the device and upload it, along with the account fields stored
 * in settings, as multipart form data. The image value the server returns is written into the
 * master view model's settings, which are then serialized into the application's persisted
 * properties. A pull-to-refresh handler forwards to the view model's refresh command. Both
 * handlers expect BindingContext to be a PersonalInfoPageViewModel.
 */
using System;
using System.Net.Http;

using MELVILIN.InfraStructure;

using TabView = Syncfusion.SfTabView.XForms;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Telerik.XamarinForms.Primitives;
using MELVILIN.Views.NonTeachingStaff.TeacherMaster;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MELVILIN.Views.NonTeachingStaff.PersonalInfo
{
    public partial class PersonalInfoPage : ContentView
    {
        public PersonalInfoPage()
        {
            InitializeComponent();
        }

 

        /// <summary>
        /// The cast throws InvalidCastException if BindingContext is any other type.
        /// </summary>
        private async void pullToRefresh_Refreshing(object sender, EventArgs args)
        {
            ((PersonalInfoPageViewModel)BindingContext).RefreshCmd.Execute();

        }


        private async void ChangeImage_Click(object sender, EventArgs args)
        {
            // Clears status text left from an earlier attempt before starting.
            LoadingImageLabel.Text = "";
            try
            {
                await CrossMedia.Current.Initialize();
                if (CrossMedia.Current.IsPickPhotoSupported)
                {
                    var photo = await CrossMedia.Current.PickPhotoAsync();
                    // A null photo means the picker was cancelled, so nothing is uploaded and the
                    // label stays empty.
                    if (photo == null)
                    {
  
                        LoadingImageBusyIndicator.IsBusy = false;
                        return;
                    }
                    LoadingImageBusyIndicator.IsBusy = true;
                    TeacherMasterPageViewModel masterVM = ((PersonalInfoPageViewModel)BindingContext).MasterVM;
                    var httpClient = new HttpClient();
                    MultipartFormDataContent form = new MultipartFormDataContent();
                    // Each userInfo field is sent as a named form part; a null value makes
                    // StringContent throw before the request, which lands in the catch.
                    form.Add(new StringContent(masterVM.studentSetting.userInfo.SiteUrl), "SiteUrl");
                    form.Add(new StringContent(masterVM.studentSetting.userInfo.LinkUrl), "LinkUrl");
                    form.Add(new StringContent(masterVM.studentSetting.userInfo.UserLoginName), "UserLoginName");
                    form.Add(new StringContent(masterVM.studentSetting.userInfo.UserPassword), "UserPassword");
                    form.Add(new StringContent(masterVM.studentSetting.userInfo.CivilID), "CivilID");

                    var fileArray = Utilities.GetBytesFromMediaFile(photo);
                    // The file name runs from two-digit year to seconds, with hh as the 12-hour
                    // clock.
                    form.Add(new ByteArrayContent(fileArray, 0, fileArray.Length), "profile_pic", DateTime.Now.ToString("yyMMddhhmmss") + ".jpg");

                    HttpResponseMessage response = await httpClient.PostAsync(Utilities.ServerAddress("https://mobapp.ministry.example/api/SchoolDetail/UpdateProfilePicture"), form);


                    // A non-success status throws here, which skips every settings update below
                    // and goes to the catch.
                    response.EnsureSuccessStatusCode();
                    httpClient.Dispose();
                    string sd = response.Content.ReadAsStringAsync().Result;
                    JObject jResults = JObject.Parse(sd);

                    // The JSON body's "Response" token becomes ProfileImage; if it is absent,
                    // Convert.ToString of null yields an empty string.
                    masterVM.studentSetting.stdDetails.ProfileImage = Convert.ToString(jResults["Response"]);

                    // Tells bindings that studentSetting changed so the displayed image refreshes.
                    masterVM.RaisePropertyChangeFor("studentSetting");

                    var stdSetting = JsonConvert.SerializeObject(masterVM.studentSetting);
                    // Replaces or adds the serialized settings; SavePropertiesAsync then persists
                    // them across restarts.
                    if (Application.Current.Properties.ContainsKey("studentSetting"))
                        Application.Current.Properties["studentSetting"] = stdSetting;
                    else
                        Application.Current.Properties.Add("studentSetting", stdSetting);

                    await Application.Current.SavePropertiesAsync();
                    LoadingImageLabel.Text = "تم";
                }
                LoadingImageBusyIndicator.IsBusy = false;
            }
            catch (Exception ex)
            {
                LoadingImageLabel.Text = ("حدث خطأ اثناء تحميل الصورة");
                Exception s = ex;
            }
            // Turns the indicator off on every path, including after the catch.
            LoadingImageBusyIndicator.IsBusy = false;
        }

    }
}
