/*
 * Code-behind for a tabbed view of four RSS feed lists, built on the XAML-loaded fields. The
 * constructor loads the XAML, sets a HomePageViewModel built from the master view model as the
 * binding context, and then uses reflection to reach each list's internal VisualContainer and the
 * ExtendedScrollView that scrolls it. Tapping a row flips that RSSFeedItem's IsMoreDetailsVisible
 * flag, scrolls the list to its current ScrollY, and forces the row sizes to be measured again.
 * Re-measuring makes the list call its QueryItemSize handler, which picks a tall or short row
 * height from the flag. Pull-to-refresh handlers run view-model commands, and the tab handlers set
 * fixed tab indices.
 */
using System;
using System.Linq;
using System.Reflection;
using MELVILIN.Models;
using MELVILIN.ViewModels;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MELVILIN.Views.NonTeachingStaff.TeacherMaster;

namespace MELVILIN.Views.NonTeachingStaff.Home
{
    public partial class HomePage : ContentView
    {
        /// <summary>
        /// Container and scroll view of listView3, read once in the constructor and used by
        /// ListMinistry_ItemTapped to keep the scroll offset.
        /// </summary>
        VisualContainer visualContainer;
        ExtendedScrollView scrollview;

        /// <summary>
        /// One scroll view per news list, kept so each tap handler can read that list's current
        /// ScrollY.
        /// </summary>
        ExtendedScrollView scrollviewSchool;
        ExtendedScrollView scrollviewDepartment;
        ExtendedScrollView scrollviewStaff;

        VisualContainer visualContainerSchool;
        VisualContainer visualContainerDepartment;
        VisualContainer visualContainerStaff;

        /// <summary>
        /// InitializeComponent must run first, because it fills the list fields that the reflection
        /// lookups below read.
        /// </summary>
        public HomePage(TeacherMasterPageViewModel masterVm)
        {
            InitializeComponent();
            BindingContext = new HomePageViewModel(masterVm);

            // Reads the list's runtime property named "VisualContainer"; First throws
            // InvalidOperationException when no property has that name, and the as-cast yields
            // null for any other type, so the next line would then throw.
            visualContainer = listView3.GetType().GetRuntimeProperties().First(p => p.Name == "VisualContainer").GetValue(listView3, null) as VisualContainer;
            // The container's ScrollOwner is the ExtendedScrollView whose ScrollY the tap handler
            // passes back to ScrollTo.
            scrollview = visualContainer.GetType().GetRuntimeProperties().First(x => x.Name == "ScrollOwner").GetValue(visualContainer, null) as ExtendedScrollView;

            visualContainerSchool = listViewschool.GetType().GetRuntimeProperties().First(p => p.Name == "VisualContainer").GetValue(listViewschool, null) as VisualContainer;
            scrollviewSchool = visualContainerSchool.GetType().GetRuntimeProperties().First(x => x.Name == "ScrollOwner").GetValue(visualContainerSchool, null) as ExtendedScrollView;

            visualContainerDepartment = listViewdepartment.GetType().GetRuntimeProperties().First(p => p.Name == "VisualContainer").GetValue(listViewdepartment, null) as VisualContainer;
            scrollviewDepartment = visualContainerDepartment.GetType().GetRuntimeProperties().First(x => x.Name == "ScrollOwner").GetValue(visualContainerDepartment, null) as ExtendedScrollView;

            visualContainerStaff = listViewstaff.GetType().GetRuntimeProperties().First(p => p.Name == "VisualContainer").GetValue(listViewstaff, null) as VisualContainer;
            scrollviewStaff = visualContainerStaff.GetType().GetRuntimeProperties().First(x => x.Name == "ScrollOwner").GetValue(visualContainerStaff, null) as ExtendedScrollView;

        }

        /// <summary>
        /// The handler does not await, so it returns as soon as Execute returns.
        /// </summary>
        async void pullToRefresh_Refreshing(object sender, EventArgs args)
        {
            (BindingContext as HomePageViewModel).RefreshCmd.Execute();
        }

        /// <summary>
        /// Each tab handler selects a fixed SfTabView index, 0 through 3, in tab order.
        /// </summary>
        void TabTaped1(object sender, EventArgs e)
        {
            this.tab.SelectedIndex = 0;
        }

        void TabTaped2(object sender, EventArgs e)
        {
            this.tab.SelectedIndex = 1;
        }

        void TabTaped3(object sender, EventArgs e)
        {
            this.tab.SelectedIndex = 2;
        }
        void TabTaped4(object sender, EventArgs e)
        {
            this.tab.SelectedIndex = 3;
        }

        #region --ministry--
        /// <summary>
        /// Row height follows the item's expanded flag: 380 when expanded, 210 when collapsed.
        /// Setting Handled to true makes the list use this size, and a null ItemData leaves the
        /// default size.
        /// </summary>
        private void MinistryList_QueryItemSize(object sender, QueryItemSizeEventArgs e)
        {
            if (e.ItemData != null)
            {
                var itemdata = e.ItemData as RSSFeedItem;
                if (itemdata.IsMoreDetailsVisible)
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
        /// Flipping the flag alone does not resize the row; ForceUpdateItemSize(-1) makes the list
        /// query sizes again, so a collapsed row at 210 comes back at 380. ScrollTo with the
        /// current ScrollY keeps the list at the offset it had before the tap.
        /// </summary>
        private void ListMinistry_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (e.ItemData == null) return;
            var item = e.ItemData as RSSFeedItem;
            var index = visualContainer.ScrollRows.ScrollLineIndex;
            item.IsMoreDetailsVisible = !item.IsMoreDetailsVisible;
            listView3.ScrollTo(scrollview.ScrollY);
            listView3.ForceUpdateItemSize(-1);
        }
        #endregion Ministry
        /// <summary>
        /// The school, department and staff lists use 400 for expanded rows and 210 for collapsed
        /// rows.
        /// </summary>
        private void SchoolList_QueryItemSize(object sender, QueryItemSizeEventArgs e)
        {
            if (e.ItemData != null)
            {
                var itemdata = e.ItemData as RSSFeedItem;
                if (itemdata.IsMoreDetailsVisible)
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

        private void DepartmentList_QueryItemSize(object sender, QueryItemSizeEventArgs e)
        {
            if (e.ItemData != null)
            {
                var itemdata = e.ItemData as RSSFeedItem;
                if (itemdata.IsMoreDetailsVisible)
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
        private void StaffList_QueryItemSize(object sender, QueryItemSizeEventArgs e)
        {
            if (e.ItemData != null)
            {
                var itemdata = e.ItemData as RSSFeedItem;
                if (itemdata.IsMoreDetailsVisible)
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
        /// Same steps as the ministry handler, but with the school list's own container and scroll
        /// view; the scroll view must belong to the same list, or ScrollTo would use another list's
        /// offset.
        /// </summary>
        private void SchoolList_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (e.ItemData == null) return;
            var item = e.ItemData as RSSFeedItem;
            var index = visualContainerSchool.ScrollRows.ScrollLineIndex;
            item.IsMoreDetailsVisible = !item.IsMoreDetailsVisible;
            listViewschool.ScrollTo(scrollviewSchool.ScrollY);
            listViewschool.ForceUpdateItemSize(-1);
        }


        private void DepartmentList_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (e.ItemData == null) return;
            var item = e.ItemData as RSSFeedItem;
            var index = visualContainerDepartment.ScrollRows.ScrollLineIndex;
            item.IsMoreDetailsVisible = !item.IsMoreDetailsVisible;
            listViewdepartment.ScrollTo(scrollviewDepartment.ScrollY);
            listViewdepartment.ForceUpdateItemSize(-1);
        }

        private void StaffList_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (e.ItemData == null) return;
            var item = e.ItemData as RSSFeedItem;
            var index = visualContainerStaff.ScrollRows.ScrollLineIndex;
            item.IsMoreDetailsVisible = !item.IsMoreDetailsVisible;
            listViewstaff.ScrollTo(scrollviewStaff.ScrollY);
            listViewstaff.ForceUpdateItemSize(-1);
        }


        /// <summary>
        /// Each tab's pull-to-refresh runs its own view-model command, so only that tab's feed is
        /// reloaded.
        /// </summary>
        async void pullToRefreshSchool_Refreshing(object sender, EventArgs args)
        {
            (BindingContext as HomePageViewModel).RefreshSchoolNewsCmd.Execute();
        }

        async void pullToRefreshDepartment_Refreshing(object sender, EventArgs args)
        {
            (BindingContext as HomePageViewModel).RefreshDepartmentNewsCmd.Execute();
        }

        async void pullToRefreshStaff_Refreshing(object sender, EventArgs args)
        {
            (BindingContext as HomePageViewModel).RefreshStaffNewsCmd.Execute();
        }


    }

}
