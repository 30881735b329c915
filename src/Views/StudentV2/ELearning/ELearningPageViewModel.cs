/*
 * Chooses a web address for the e-learning page from the current student's level and exposes it as
 * a bindable Uri property. The constructor hands the master view model to the base class and then
 * runs InitiatePage, which reads the level from MasterVM.studentSetting.stdDetails and picks one
 * address per recognised level, or a general address otherwise. A separate command opens a fixed
 * address in the device's external browser.
 */
using Akavache;
using System;
using MELVILIN.InfraStructure;
using MELVILIN.Models;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Views.StudentV2.Master;

namespace MELVILIN.Views.StudentV2.ELearning
{
    /// <summary>
    /// View model for the student e-learning page.
    /// </summary>
    public class ELearningPageViewModel :StudentViewModelBase
    {
        /// <summary>
        /// InitiatePage contains no await, so it runs to completion inside the constructor and Uri
        /// is set before the constructor returns.
        /// </summary>
        public ELearningPageViewModel(MasterPageViewModel masterVM ) : base (masterVM)
        {
            InitiatePage();
            
        }

        /// <summary>
        /// Each branch converts the level with Utilities.ToStr and lower-cases it before comparing,
        /// so "11L" and "11l" pick the same address. Any exception thrown while reading the student
        /// settings is caught and ignored, which leaves Uri at null.
        /// </summary>
        async void InitiatePage()
        {
            Title = "ELearningPageViewModel";
            try
            {
              


                // Levels "1" to "10" each map to their own address.
                if (Utilities.ToStr(MasterVM.studentSetting.stdDetails.Level).ToLower() == "1")
                {
                    Uri = "http://www.seraj.org.kw/portal/default.aspx?tp=3";
                }
                else if (Utilities.ToStr(MasterVM.studentSetting.stdDetails.Level).ToLower() == "2")
                {
                    Uri = "http://www.seraj.org.kw/portal/default.aspx?tp=4";
                }
                else if (Utilities.ToStr(MasterVM.studentSetting.stdDetails.Level).ToLower() == "3")
                {
                    Uri = "http://www.seraj.org.kw/portal/default.aspx?tp=5";
                }
                else if (Utilities.ToStr(MasterVM.studentSetting.stdDetails.Level).ToLower() == "4")
                {
                    Uri = "http://www.seraj.org.kw/portal/default.aspx?tp=6";
                }
                else if (Utilities.ToStr(MasterVM.studentSetting.stdDetails.Level).ToLower() == "5")
                {
                    Uri = "http://www.seraj.org.kw/portal/default.aspx?tp=7";
                }
                else if (Utilities.ToStr(MasterVM.studentSetting.stdDetails.Level).ToLower() == "6")
                {
                    Uri = "http://www.seraj.org.kw/portal/default.aspx?tp=8";
                }
                else if (Utilities.ToStr(MasterVM.studentSetting.stdDetails.Level).ToLower() == "7")
                {
                    Uri = "http://www.seraj.org.kw/portal/default.aspx?tp=9";

                }
                else if (Utilities.ToStr(MasterVM.studentSetting.stdDetails.Level).ToLower() == "8")
                {
                    Uri = "http://www.seraj.org.kw/portal/default.aspx?tp=10";
                }
                else if (Utilities.ToStr(MasterVM.studentSetting.stdDetails.Level).ToLower() == "9")
                {
                    Uri = "http://www.seraj.org.kw/portal/default.aspx?tp=11";
                }
                else if (Utilities.ToStr(MasterVM.studentSetting.stdDetails.Level).ToLower() == "10")
                {
                    Uri = "http://www.seraj.org.kw/portal/default.aspx?tp=12";

                }
                else if (Utilities.ToStr(MasterVM.studentSetting.stdDetails.Level).ToLower() == "11l")
                {
                    Uri = "http://www.seraj.org.kw/portal/default.aspx?tp=13";
                }
                else if (Utilities.ToStr(MasterVM.studentSetting.stdDetails.Level).ToLower() == "11s" )
                {
                    Uri = "http://www.seraj.org.kw/portal/default.aspx?tp=14";

                }
                else if (Utilities.ToStr(MasterVM.studentSetting.stdDetails.Level).ToLower() == "12l")
                {
                    Uri = "http://www.seraj.org.kw/portal/default.aspx?tp=15";
                }
                else if (Utilities.ToStr(MasterVM.studentSetting.stdDetails.Level).ToLower() == "12s")
                {
                    Uri = "http://www.seraj.org.kw/portal/default.aspx?tp=16";
                }
                else
                {
                    // Any other level, including an empty one, falls back to the general address.
                    Uri = "http://seraj.org.kw/Seraj/default.aspx";
                }
            }
            catch (Exception)
            {
               
            }


        }

        private string _uri;
        /// <summary>
        /// SetProperty raises a change notification only when the value differs, so bound views
        /// pick up the address chosen in InitiatePage.
        /// </summary>
        public string Uri
        {
            get { return _uri; }
            set { SetProperty(ref _uri, value); }
        }

        private DelegateCommand _OpenLinkCmd;
        /// <summary>
        /// Created on first access and reused after that.
        /// </summary>
        public DelegateCommand OpenLinkCmd => _OpenLinkCmd ?? (_OpenLinkCmd = new DelegateCommand(ExecuteOpenLinkCmd));
        private void ExecuteOpenLinkCmd()
        {
            // Always opens the same address as the fallback branch, not the value held in Uri.
            Device.OpenUri(new System.Uri("http://seraj.org.kw/Seraj/default.aspx"));
        }


    }
}
