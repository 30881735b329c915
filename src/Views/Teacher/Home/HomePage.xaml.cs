/*
 * Code-behind for a four-tab news page whose lists show RSSFeedItem entries that expand and
 * collapse when tapped. The constructor creates the view model and uses reflection to grab each
 * list's internal VisualContainer and its ScrollOwner scroll view, storing them in fields. A tap
 * flips the item's IsMoreDetailsVisible flag, scrolls to the current offset and forces a
 * re-measure. The list then calls the matching QueryItemSize handler, which picks a tall or short
 * row height from that flag. Tab taps switch the selected tab, and pull-to-refresh gestures run
 * the matching view-model refresh command.
 */
using FFImageLoading.Svg.Forms;
using MELVILIN.Models;
using MELVILIN.Views.Teacher.TeacherMaster;
using Refit;
using Syncfusion.ListView.XForms;
using System;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.Home
{
    public partial class HomePage : ContentView
    {
        /// <summary>
        /// Internal parts of listView3 and its scroll view, read by reflection in the constructor
        /// and used by ListMinistry_ItemTapped; the school, department and staff pairs below serve
        /// their lists the same way.
        /// </summary>
        VisualContainer visualContainer;
        ExtendedScrollView scrollview;
        ExtendedScrollView scrollviewSchool;
        ExtendedScrollView scrollviewDepartment;
        ExtendedScrollView scrollviewStaff;
        VisualContainer visualContainerSchool;
        VisualContainer visualContainerDepartment;
        VisualContainer visualContainerStaff;
        public HomePage(TeacherMasterPageViewModel masterVm)
        {
            // Must run first, because it creates listView3, listViewschool, listViewdepartment,
            // listViewstaff and tab, which every later line and handler touches.
            InitializeComponent();
            // The department list's item template is set in code here, before the view model is
            // attached.
            listViewdepartment.ItemTemplate = CreateAnnouncementTemplate();
            BindingContext = new HomePageViewModel(masterVm);
            // The container and scroll owner are found by property name through reflection. First
            // throws InvalidOperationException if no property has that name, so a missing property
            // makes page construction fail.
            visualContainer = listView3.GetType().GetRuntimeProperties().First(p => p.Name == "VisualContainer").GetValue(listView3) as VisualContainer;
            scrollview = visualContainer.GetType().GetRuntimeProperties().First(x => x.Name == "ScrollOwner").GetValue(visualContainer) as ExtendedScrollView;
            visualContainerSchool = listViewschool.GetType().GetRuntimeProperties().First(p => p.Name == "VisualContainer").GetValue(listViewschool) as VisualContainer;
            scrollviewSchool = visualContainerSchool.GetType().GetRuntimeProperties().First(x => x.Name == "ScrollOwner").GetValue(visualContainerSchool) as ExtendedScrollView;
            visualContainerDepartment = listViewdepartment.GetType().GetRuntimeProperties().First(p => p.Name == "VisualContainer").GetValue(listViewdepartment) as VisualContainer;
            scrollviewDepartment = visualContainerDepartment.GetType().GetRuntimeProperties().First(x => x.Name == "ScrollOwner").GetValue(visualContainerDepartment) as ExtendedScrollView;
            visualContainerStaff = listViewstaff.GetType().GetRuntimeProperties().First(p => p.Name == "VisualContainer").GetValue(listViewstaff) as VisualContainer;
            scrollviewStaff = visualContainerStaff.GetType().GetRuntimeProperties().First(x => x.Name == "ScrollOwner").GetValue(visualContainerStaff) as ExtendedScrollView;
        }

        /// <summary>
        /// The cast relies on BindingContext still being the HomePageViewModel set in the
        /// constructor and throws if it was replaced with another type.
        /// </summary>
        async void pullToRefresh_Refreshing(object sender, EventArgs args)
        {
            ((HomePageViewModel)BindingContext).RefreshCmd.Execute();
        }


        /// <summary>
        /// The four tab header handlers map to indexes 0 through 3 of tab.
        /// </summary>
        private void TabTaped1(object sender, EventArgs e)
        {
            tab.SelectedIndex = 0;
        }

        private void TabTaped2(object sender, EventArgs e)
        {
            tab.SelectedIndex = 1;
        }

        private void TabTaped3(object sender, EventArgs e)
        {
            tab.SelectedIndex = 2;
        }

        private void TabTaped4(object sender, EventArgs e)
        {
            tab.SelectedIndex = 3;
        }

        /// <summary>
        /// Expanded ministry items get 380 and collapsed ones get 210. Setting Handled makes the
        /// list use this size instead of its own, while null item data leaves the default size
        /// untouched.
        /// </summary>
        private void MinistryList_QueryItemSize(object sender, Syncfusion.ListView.XForms.QueryItemSizeEventArgs e)
        {
            if (e.ItemData != null)
            {
                var item = e.ItemData as RSSFeedItem;

                if (item.IsMoreDetailsVisible)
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
        /// Example: tapping a collapsed item sets IsMoreDetailsVisible to true, so the forced
        /// re-measure makes that row 380 high instead of 210.
        /// </summary>
        private void ListMinistry_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (e.ItemData is null)
                return;

            var data = e.ItemData as RSSFeedItem;
            int lineIndex = visualContainer.ScrollRows.ScrollLineIndex;
            // The flag must flip before ForceUpdateItemSize, because the re-measure calls
            // QueryItemSize, which reads this flag to choose the height.
            data.IsMoreDetailsVisible = !data.IsMoreDetailsVisible;
            // Scrolls to the scroll view's current ScrollY so the visible position stays put while
            // row heights change.
            listView3.ScrollTo(scrollview.ScrollY);
            // Makes the list ask MinistryList_QueryItemSize for sizes again, which applies the new
            // flag.
            listView3.ForceUpdateItemSize();
        }

        /// <summary>
        /// Same rule as the ministry list, but an expanded row is 400 high; collapsed rows stay at
        /// 210.
        /// </summary>
        private void SchoolList_QueryItemSize(object sender, Syncfusion.ListView.XForms.QueryItemSizeEventArgs e)
        {
            if (e.ItemData != null)
            {
                var item = e.ItemData as RSSFeedItem;

                if (item.IsMoreDetailsVisible)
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
        /// Same 400 expanded and 210 collapsed heights as the school list.
        /// </summary>
        private void DepartmentList_QueryItemSize(object sender, Syncfusion.ListView.XForms.QueryItemSizeEventArgs e)
        {
            if (e.ItemData != null)
            {
                var item = e.ItemData as RSSFeedItem;

                if (item.IsMoreDetailsVisible)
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
        /// Same 400 expanded and 210 collapsed heights as the school list.
        /// </summary>
        private void StaffList_QueryItemSize(object sender, Syncfusion.ListView.XForms.QueryItemSizeEventArgs e)
        {
            if (e.ItemData != null)
            {
                var item = e.ItemData as RSSFeedItem;

                if (item.IsMoreDetailsVisible)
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
        /// Same steps as ListMinistry_ItemTapped (toggle, hold scroll, re-measure) using the school
        /// list's scroll view, so SchoolList_QueryItemSize supplies the new height.
        /// </summary>
        private void SchoolList_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (e.ItemData is null)
                return;

            var data = e.ItemData as RSSFeedItem;
            int lineIndex = visualContainerSchool.ScrollRows.ScrollLineIndex;
            data.IsMoreDetailsVisible = !data.IsMoreDetailsVisible;
            listViewschool.ScrollTo(scrollviewSchool.ScrollY);
            listViewschool.ForceUpdateItemSize();
        }

        /// <summary>
        /// Same steps for the department list, with DepartmentList_QueryItemSize choosing 400 or
        /// 210.
        /// </summary>
        private void DepartmentList_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (e.ItemData is null)
                return;

            var data = e.ItemData as RSSFeedItem;
            int lineIndex = visualContainerDepartment.ScrollRows.ScrollLineIndex;
            data.IsMoreDetailsVisible = !data.IsMoreDetailsVisible;
            listViewdepartment.ScrollTo(scrollviewDepartment.ScrollY);
            listViewdepartment.ForceUpdateItemSize();
        }

        /// <summary>
        /// Same steps for the staff list, with StaffList_QueryItemSize choosing 400 or 210.
        /// </summary>
        private void StaffList_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (e.ItemData is null)
                return;

            var data = e.ItemData as RSSFeedItem;
            int lineIndex = visualContainerStaff.ScrollRows.ScrollLineIndex;
            data.IsMoreDetailsVisible = !data.IsMoreDetailsVisible;
            listViewstaff.ScrollTo(scrollviewStaff.ScrollY);
            listViewstaff.ForceUpdateItemSize();
        }

        /// <summary>
        /// Each refresh handler runs its own list's command on the view model, with the same
        /// BindingContext cast as pullToRefresh_Refreshing.
        /// </summary>
        async void pullToRefreshSchool_Refreshing(object sender, EventArgs args)
        {
            ((HomePageViewModel)BindingContext).RefreshSchoolNewsCmd.Execute();
        }

        async void pullToRefreshDepartment_Refreshing(object sender, EventArgs args)
        {
            ((HomePageViewModel)BindingContext).RefreshDepartmentNewsCmd.Execute();
        }

        async void pullToRefreshStaff_Refreshing(object sender, EventArgs args)
        {
            ((HomePageViewModel)BindingContext).RefreshStaffNewsCmd.Execute();
        }
    }
}
