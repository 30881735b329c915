/*
 * Holds bindable state: three colors, user info, student details, a percentage flag and value, and
 * a notification count and color. Every property writes through Prism's SetProperty, which stores
 * the value and raises PropertyChanged only when the new value differs from the current one, so
 * bound views refresh only on real changes.
 */
using Prism.Mvvm;
using Xamarin.Forms;

namespace MELVILIN.Models
{
    public class StudentSetting : BindableBase
    {
        private Color _PrimaryColor;
        public Color PrimaryColor
        {
            get { return _PrimaryColor; }

            set
            {
                // Color compares by its components, so assigning an equal color raises no change
                // event.
                SetProperty(ref _PrimaryColor, value);
            }
        }


        private Color _MenuBgColor;
        public Color MenuBgColor
        {
            get { return _MenuBgColor; }

            set
            {
                SetProperty(ref _MenuBgColor, value);
            }
        }


        private Color _MenuForeGroundColor;
        public Color MenuForeGroundColor
        {
            get { return _MenuForeGroundColor; }

            set
            {
                SetProperty(ref _MenuForeGroundColor, value);
            }
        }


        private UserInfoData _userInfo;
        public UserInfoData userInfo
        {
            get { return _userInfo; }

            set
            {
                SetProperty(ref _userInfo, value);
            }
        }

        private StudentDetails _stdDetails;
        public StudentDetails stdDetails
        {
            get { return _stdDetails; }

            set
            {
                // StudentDetails does not override equality, so only assigning a different
                // instance raises PropertyChanged; changing fields on the same instance does not
                // notify.
                SetProperty(ref _stdDetails, value);
            }
        }


        private bool _IsTherePercentage;
        public bool IsTherePercentage
        {
            get { return _IsTherePercentage; }

            set
            {
                SetProperty(ref _IsTherePercentage, value);
            }
        }



        private double _PercentageValue;
        public double PercentageValue
        {
            get { return _PercentageValue; }

            set
            {
                // This is a double while StudentDetails.Percentage is a string, so a value taken
                // from there has to be converted before it is assigned here.
                SetProperty(ref _PercentageValue, value);
            }
        }


        private string _NotificationCount;
        public string NotificationCount
        {
            get { return _NotificationCount; }

            set
            {
                SetProperty(ref _NotificationCount, value);
            }
        }

        private string _NotificationColor;
        public string NotificationColor
        {
            get { return _NotificationColor; }

            set
            {
                SetProperty(ref _NotificationColor, value);
            }
        }
    }
}
