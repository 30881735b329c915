/*
 * Shows four lists of RSSFeedItem entries in tabs, bound to a HomePageViewModel built from the
 * teacher master view model. The constructor uses reflection to reach each Syncfusion list view's
 * VisualContainer and its ScrollOwner scroll view. Tapping an item flips its IsMoreDetailsVisible
 * flag, scrolls the list to its current ScrollY and forces item sizes to be recomputed. That
 * recomputation reruns the QueryItemSize handlers, which return an expanded or collapsed height
 * from the flag. Pull-to-refresh handlers run refresh commands on the view model, and tab taps set
 * the tab's selected index.
 */
using MELVILIN.Models;
using MELVILIN.Views.SchoolMgmt.TeacherMaster;
using Syncfusion.ListView.XForms;
using System;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace MELVILIN.Views.SchoolMgmt.Home
{
    public partial class HomePage : ContentView
    {
        /// <summary>
        /// Container and scroll owner of listView3, set once in the constructor;
        /// ListMinistry_ItemTapped reads the scroll owner's ScrollY to hold the list's offset while
        /// row heights change.
        /// </summary>
        VisualContainer visualContainer;
        ExtendedScrollView scrollview;

        /// <summary>
        /// Same container and scroll owner pair, for listViewschool.
        /// </summary>
        VisualContainer visualContainerSchool;
        ExtendedScrollView scrollviewSchool;

        VisualContainer visualContainerDepartment;
        ExtendedScrollView scrollviewDepartment;

        /// <summary>
        /// Same container and scroll owner pair, for listViewstaff.
        /// </summary>
        VisualContainer visualContainerStaff;
        ExtendedScrollView scrollviewStaff;

        public HomePage(TeacherMasterPageViewModel masterVm)
        {
            // Must run before the reflection lookups below, because they dereference listView3,
            // listViewschool and listViewstaff.
            InitializeComponent();
            BindingContext = new HomePageViewModel(masterVm);
            // GetRuntimeProperties includes non-public properties, so this reaches the list's
            // internal VisualContainer by name. First throws InvalidOperationException if no
            // property has that name.
            visualContainer = this.listView3.GetType().GetRuntimeProperties().First(p => p.Name == "VisualContainer").GetValue(this.listView3) as VisualContainer;
            // The container's ScrollOwner is the scroll view whose ScrollY gives the list's
            // current vertical offset.
            scrollview = visualContainer.GetType().GetRuntimeProperties().First(x => x.Name == "ScrollOwner").GetValue(this.visualContainer) as ExtendedScrollView;

            visualContainerSchool = this.listViewschool.GetType().GetRuntimeProperties().First(p => p.Name == "VisualContainer").GetValue(this.listViewschool) as VisualContainer;
            scrollviewSchool = visualContainerSchool.GetType().GetRuntimeProperties().First(x => x.Name == "ScrollOwner").GetValue(this.visualContainerSchool) as ExtendedScrollView;

            visualContainerStaff = this.listViewstaff.GetType().GetRuntimeProperties().First(p => p.Name == "VisualContainer").GetValue(this.listViewstaff) as VisualContainer;
            scrollviewStaff = visualContainerStaff.GetType().GetRuntimeProperties().First(x => x.Name == "ScrollOwner").GetValue(this.visualContainerStaff) as ExtendedScrollView;
        }

        /// <summary>
        /// Executes RefreshCmd on the view model; the cast needs BindingContext to still be the
        /// HomePageViewModel set in the constructor.
        /// </summary>
        private async void pullToRefresh_Refreshing(object sender, EventArgs args)
        {
            ((HomePageViewModel)BindingContext).RefreshCmd.Execute();
        }

        /// <summary>
        /// The four tab handlers each select a fixed zero-based tab, 0 for the first through 3 for
        /// the fourth.
        /// </summary>
        void TabTaped1(object sender, EventArgs e)
        {
            tab.SelectedIndex = 0;
        }

        void TabTaped2(object sender, EventArgs e)
        {
            tab.SelectedIndex = 1;
        }

        void TabTaped3(object sender, EventArgs e)
        {
            tab.SelectedIndex = 2;
        }
        void TabTaped4(object sender, EventArgs e)
        {
            tab.SelectedIndex = 3;
        }

        /// <summary>
        /// Returns 380 for an expanded item and 210 for a collapsed one, setting Handled so the
        /// list uses this size. A null ItemData leaves the size unchanged, and items must be
        /// RSSFeedItem.
        /// </summary>
        void MinistryList_QueryItemSize(object sender, QueryItemSizeEventArgs e)
        {
            if (e.ItemData != null)
            {
                var data = e.ItemData as RSSFeedItem;
                if (data.IsMoreDetailsVisible)
                {
                    e.ItemSize = 380;
                    e.Handled = true;
                }
                else
                {
                    e.ItemSize = 210;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Toggles the tapped item between collapsed and expanded, then makes the list apply the
        /// new height without jumping.
        /// </summary>
        void ListMinistry_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (e.ItemData != null)
            {
                var data = e.ItemData as RSSFeedItem;

                int index = this.visualContainer.ScrollRows.ScrollLineIndex;
                // The flipped flag decides which height MinistryList_QueryItemSize returns on the
                // next size query.
                data.IsMoreDetailsVisible = !data.IsMoreDetailsVisible;
                // Scrolls to the current ScrollY so the visible position stays put while heights
                // change.
                this.listView3.ScrollTo(this.scrollview.ScrollY);
                // Makes the list query item sizes again, so the QueryItemSize handler runs with
                // the new flag.
                this.listView3.ForceUpdateItemSize(-1);
            }
        }

        /// <summary>
        /// Same rule as the ministry list, but an expanded item is 400 instead of 380. For example,
        /// expanding one item grows its row from 210 to 400, a change of 190.
        /// </summary>
        void SchoolList_QueryItemSize(object sender, QueryItemSizeEventArgs e)
        {
            if (e.ItemData != null)
            {
                var data = e.ItemData as RSSFeedItem;
                if (data.IsMoreDetailsVisible)
                {
                    e.ItemSize = 400;
                    e.Handled = true;
                }
                else
                {
                    e.ItemSize = 210;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Uses the same heights as the school list, 400 expanded and 210 collapsed.
        /// </summary>
        void DepartmentList_QueryItemSize(object sender, QueryItemSizeEventArgs e)
        {
            if (e.ItemData != null)
            {
                var data = e.ItemData as RSSFeedItem;
                if (data.IsMoreDetailsVisible)
                {
                    e.ItemSize = 400;
                    e.Handled = true;
                }
                else
                {
                    e.ItemSize = 210;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Uses the same heights as the school list, 400 expanded and 210 collapsed.
        /// </summary>
        void StaffList_QueryItemSize(object sender, QueryItemSizeEventArgs e)
        {
            if (e.ItemData != null)
            {
                var data = e.ItemData as RSSFeedItem;
                if (data.IsMoreDetailsVisible)
                {
                    e.ItemSize = 400;
                    e.Handled = true;
                }
                else
                {
                    e.ItemSize = 210;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Same toggle, scroll and resize sequence as ListMinistry_ItemTapped, applied to
        /// listViewschool and its scroll owner.
        /// </summary>
        void SchoolList_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (e.ItemData != null)
            {
                var data = e.ItemData as RSSFeedItem;

                int index = this.visualContainerSchool.ScrollRows.ScrollLineIndex;
                data.IsMoreDetailsVisible = !data.IsMoreDetailsVisible;
                this.listViewschool.ScrollTo(this.scrollviewSchool.ScrollY);
                this.listViewschool.ForceUpdateItemSize(-1);        
            }
        }

        /// <summary>
        /// Same toggle, scroll and resize sequence, applied to listViewstaff and its scroll owner.
        /// </summary>
        void StaffList_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (e.ItemData != null)
            {
                var data = e.ItemData as RSSFeedItem;

                int index = this.visualContainerStaff.ScrollRows.ScrollLineIndex;
                data.IsMoreDetailsVisible = !data.IsMoreDetailsVisible;
                this.listViewstaff.ScrollTo(this.scrollviewStaff.ScrollY);
                this.listViewstaff.ForceUpdateItemSize(-1);
            }
        }

        // school news
        private async void pullToRefreshSchool_Refreshing(object sender, EventArgs args)
        {
            ((HomePageViewModel)BindingContext).RefreshSchoolNewsCmd.Execute();
        }

        // department news
        private async void pullToRefreshDepartment_Refreshing(object sender, EventArgs args)
        {
            ((HomePageViewModel)BindingContext).RefreshDepartmentNewsCmd.Execute();
        }

        // staff news
        private async void pullToRefreshStaff_Refreshing(object sender, EventArgs args)
        {
            ((HomePageViewModel)BindingContext).RefreshStaffNewsCmd.Execute();
        }
    }
}
