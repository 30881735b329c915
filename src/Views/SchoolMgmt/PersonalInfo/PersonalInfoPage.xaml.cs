/*
 * Code-behind for the personal info view: it forwards pull-to-refresh to the bound view model and
 * lets the user replace their profile picture. The picture handler picks a photo and posts it with
 * the stored user info as a multipart form. It then writes the returned image value into the
 * shared settings object, notifies bindings and saves that object in the application properties.
 * Both handlers cast BindingContext to PersonalInfoPageViewModel, so that must be the bound type.
 */
using System;
using MELVILIN.Views.SchoolMgmt.TeacherMaster;

using Prism.Events;
using Plugin.Media;
using Syncfusion.SfListView.XForms;
using Syncfusion.SfPullToRefresh.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Primitives;
using MELVILIN.InfraStructure;
using Xamarin.Forms.Internals;

namespace MELVILIN.Views.SchoolMgmt.PersonalInfo
{
    public partial class PersonalInfoPage : ContentView
    {
        public PersonalInfoPage ()
        {
			InitializeComponent ();

        }

        /// <summary>
        /// Only runs the view model's RefreshCmd; the view model does the reloading itself.
        /// </summary>
        async void pullToRefresh_Refreshing(object sender, EventArgs args)
        {
            ((PersonalInfoPageViewModel)this.BindingContext).RefreshCmd.Execute();
        }
        async void ChangeImage_Click(object sender, System.EventArgs args)
        {
            // Clears the previous result so an old success or error message is not shown during a
            // new attempt.
            LoadingImageLabel.Text = "";
            try
            {
                // Initialize is awaited before IsPickPhotoSupported is read. Without it, that
                // check might not be reliable.
                await CrossMedia.Current.Initialize();
                if (CrossMedia.Current.IsPickPhotoSupported)
                {
                    var photo = await CrossMedia.Current.PickPhotoAsync();
                 

                    // A null photo means the picker returned nothing, such as a cancel. The
                    // handler stops without uploading.
                    if (photo == null)
                    {
                        LoadingImageBusyIndicator.IsBusy = false;
                        return;
                    }
                    LoadingImageBusyIndicator.IsBusy = true;
                    var masterVM = ((PersonalInfoPageViewModel)this.BindingContext).MasterVM;

                    using (var httpClient = new System.Net.Http.HttpClient())
                    {
                        using (var form = new System.Net.Http.MultipartFormDataContent())
                        {
                            // These account fields come from the stored user info and are sent as
                            // plain form fields beside the image.
                            form.Add(new System.Net.Http.StringContent(masterVM.studentSetting.userInfo.SiteUrl), "SiteUrl");
                            form.Add(new System.Net.Http.StringContent(masterVM.studentSetting.userInfo.LinkUrl), "LinkUrl");
                            form.Add(new System.Net.Http.StringContent(masterVM.studentSetting.userInfo.UserLoginName), "UserLoginName");
                            form.Add(new System.Net.Http.StringContent(masterVM.studentSetting.userInfo.UserPassword), "UserPassword");
                            form.Add(new System.Net.Http.StringContent(masterVM.studentSetting.userInfo.CivilID), "CivilID");
                            var fileArray = Utilities.GetBytesFromMediaFile(photo);
                            // The upload name comes from local time with a 12-hour "hh". At
                            // 02:05:09 and at 14:05:09 on the same day, both give names ending
                            // "020509.jpg".
                            form.Add(new System.Net.Http.ByteArrayContent(fileArray, 0, fileArray.Length), "profile_pic", DateTime.Now.ToString("yyMMddhhmmss") + ".jpg");
                            using (var response = await httpClient.PostAsync(Utilities.ServerAddress("https://school-portal.example/api/SchoolDetail/UpdateProfilePicture"), form))
                            {
                                // A non-success status throws here. The catch block then shows the
                                // error message instead of the success text.
                                response.EnsureSuccessStatusCode();
                                httpClient.Dispose();
                                string sd = response.Content.ReadAsStringAsync().Result;
                               
                              
                                // The reply must be a JSON object. Its "Response" property becomes
                                // the new ProfileImage value.
                                Newtonsoft.Json.Linq.JObject jResults = Newtonsoft.Json.Linq.JObject.Parse(sd);
                                masterVM.studentSetting.stdDetails.ProfileImage = Convert.ToString(jResults["Response"]);
                                masterVM.RaisePropertyChangeFor("studentSetting");
                                // The whole updated settings object is stored under
                                // "studentSetting". SavePropertiesAsync then writes it to storage
                                // so it survives a restart.
                                string data = JsonConvert.SerializeObject(masterVM.studentSetting);
                                if (Xamarin.Forms.Application.Current.Properties.ContainsKey("studentSetting"))
                                    Xamarin.Forms.Application.Current.Properties["studentSetting"] = data;
                                else
                                    Xamarin.Forms.Application.Current.Properties.Add("studentSetting", data);
                              
                                await Xamarin.Forms.Application.Current.SavePropertiesAsync();
                                LoadingImageLabel.Text = "تم";
                            }
                        }
                    }
                   
                }
                LoadingImageBusyIndicator.IsBusy = false;
               
            }
            catch (Exception)
            {
               
                LoadingImageLabel.Text = "حدث خطأ اثناء تحميل الصورة";
            }
            // Runs after both success and the catch block, so the busy indicator is cleared either
            // way.
            LoadingImageBusyIndicator.IsBusy = false;
          
        }
    }
}
