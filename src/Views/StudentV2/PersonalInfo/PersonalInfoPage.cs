/*
 * Code-behind for a profile view that lets the user pick a photo from the device and upload it as
 * the new profile picture. Pull-to-refresh is handed to the bound view model's refresh command.
 * The upload posts the stored login fields and the image bytes as multipart form data, then reads
 * the new image value from the Response field of the JSON reply. It writes that value into the
 * student settings held by the master view model and saves those settings as JSON in the
 * application properties. The binding context must be a PersonalInfoPageViewModel with a filled-in
 * MasterVM before either handler runs.
 */
using System;
using System.Net.Http;
using MELVILIN.Views.StudentV2.Master;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace MELVILIN.Views.StudentV2.PersonalInfo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonalInfoPage : ContentView
    {
        public PersonalInfoPage()
        {
            InitializeComponent();
            // Starts with an empty status label so no message shows until an upload is tried.
            LoadingImageLabel.Text = "";
        }


        async void pullToRefresh_Refreshing(object sender, EventArgs args)
        {
            ((PersonalInfoPageViewModel)BindingContext).RefreshCmd.Execute();
        }

        async void ChangeImage_Click(object sender, EventArgs args)
        {
            LoadingImageLabel.Text = "";
            try
            {
                // Initialize has to finish before IsPickPhotoSupported is read.
                await CrossMedia.Current.Initialize();
                if (CrossMedia.Current.IsPickPhotoSupported)
                {
                    var photo = await CrossMedia.Current.PickPhotoAsync();
                    // A null photo means the picker was cancelled, so the handler stops without a
                    // status message.
                    if (photo == null)
                    {
                        LoadingImageBusyIndicator.IsBusy = false;
                        return;
                    }
                    LoadingImageBusyIndicator.IsBusy = true;
                    var masterVM = ((PersonalInfoPageViewModel)BindingContext).MasterVM;
                    var httpClient = new HttpClient();
                    var form = new MultipartFormDataContent();
                    form.Add(new StringContent(masterVM.studentSetting.userInfo.SiteUrl), "SiteUrl");
                    form.Add(new StringContent(masterVM.studentSetting.userInfo.LinkUrl), "LinkUrl");
                    form.Add(new StringContent(masterVM.studentSetting.userInfo.UserLoginName), "UserLoginName");
                    form.Add(new StringContent(masterVM.studentSetting.userInfo.UserPassword), "UserPassword");
                    form.Add(new StringContent(masterVM.studentSetting.userInfo.CivilID), "CivilID");
                    var fileArray = InfraStructure.Utilities.GetBytesFromMediaFile(photo);
                    // The hh in the name pattern is a 12-hour clock, so 02:05:09 and 14:05:09 on
                    // the same day give the same file name.
                    form.Add(new ByteArrayContent(fileArray, 0, fileArray.Length), "profile_pic", DateTime.Now.ToString("yyMMddhhmmss") + ".jpg");
                    var response = await httpClient.PostAsync(InfraStructure.Utilities.ServerAddress("https://mobapp.example/api/SchoolDetail/UpdateProfilePicture"), form);
                    // A non-success status throws here, so the catch block shows the error text.
                    response.EnsureSuccessStatusCode();
                    httpClient.Dispose();
                    var sd = response.Content.ReadAsStringAsync().Result;
                    var jResults = JObject.Parse(sd);
                    masterVM.studentSetting.stdDetails.ProfileImage = Convert.ToString(jResults["Response"]);
                    masterVM.RaisePropertyChangeFor(nameof(masterVM.studentSetting));
                    var data = JsonConvert.SerializeObject(masterVM.studentSetting);
                    // Add would throw on a key that already exists, so an existing entry is
                    // overwritten instead.
                    if (Application.Current.Properties.ContainsKey("studentSetting"))
                        Application.Current.Properties["studentSetting"] = data;
                    else
                        Application.Current.Properties.Add("studentSetting", data);
                    await Application.Current.SavePropertiesAsync();
                    masterVM.RaisePropertyChangeFor(nameof(masterVM.studentSetting));
                    LoadingImageLabel.Text = "تم";
                }
                LoadingImageBusyIndicator.IsBusy = false;
            }
            catch (Exception ex)
            {
                LoadingImageLabel.Text = "حدث خطأ اثناء تحميل الصورة";
                var s = ex;
            }
            // This also runs after the catch block, so the busy indicator clears after a failure
            // too.
            LoadingImageBusyIndicator.IsBusy = false;
        }
    }
}
