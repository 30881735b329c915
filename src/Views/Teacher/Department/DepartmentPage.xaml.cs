/*
 * Code-behind that sets up the templates of the page's Syncfusion list views, sets a
 * DepartmentPageViewModel as the binding context and passes list gestures on to it. The handlers
 * cast BindingContext to that view model, so they rely on the constructor having set it. The
 * ministry and school feed lists each toggle an item's expanded flag on tap, and report that
 * item's row height from the same flag.
 */
using MELVILIN.Models;
using MELVILIN.Views.Teacher.TeacherMaster;
using Syncfusion.ListView.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace MELVILIN.Views.Teacher.Department
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DepartmentPage : ContentView
    {
        private VisualContainer visualContainer;
        private ExtendedScrollView scrollview;
        private ExtendedScrollView scrollviewSchool;
        private VisualContainer visualContainerSchool;
        public DepartmentPage(TeacherMasterPageViewModel masterVm)
        {
            InitializeComponent();
            // Templates can only be assigned after InitializeComponent, because it creates
            // listView6 and listView3 from the XAML.
            listView6.GroupHeaderTemplate = CreateGroupHeaderTemplate();
            listView6.ItemTemplate = CreatePageItemTemplate();
            listView6.SelectedItemTemplate = new DataTemplate(CreatePageItemCell);
            listView3.ItemTemplate = new DataTemplate(LoadDataTemplate);
            BindingContext = new DepartmentPageViewModel(masterVm);
        }
        /// <summary>
        /// Refreshing delegates all subject reloading to the view model's command.
        /// </summary>
        private async void pullToRefreshSubjects_Refreshing(object sender, System.EventArgs args)
        {
            ((DepartmentPageViewModel)BindingContext).RefreshSubjectsCmd.Execute();
            
        }
        private void ListviewSubjects_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Only data rows select a subject, so taps on group headers and other non-record
                // rows are ignored.
                if (e.ItemType == ItemType.Record)
                {
                    ((DepartmentPageViewModel)BindingContext).SelectSubjectCmd.Execute(e.ItemData as DepartmentItem);
                }
            }
            catch (Exception)
            {

            }

        }
        /// <summary>
        /// Setting Handled makes the list use this fixed height instead of measuring the row: an
        /// expanded ministry item gets 380, and a collapsed one gets 210.
        /// </summary>
        private void MinistryList_QueryItemSize(object sender, QueryItemSizeEventArgs e)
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
        private void ListMinistry_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.ItemData == null) return;
            var data = e.ItemData as RSSFeedItem;
            var oldScrollLine = visualContainer.ScrollRows.ScrollLineIndex;
            // Flipping the flag changes what MinistryList_QueryItemSize returns for this item, so
            // it switches between 210 and 380.
            data.IsMoreDetailsVisible = !data.IsMoreDetailsVisible;
        }
        /// <summary>
        /// Same sizing rule as the ministry list, but an expanded school item is taller, at 400
        /// instead of 380.
        /// </summary>
        private void SchoolList_QueryItemSize(object sender, QueryItemSizeEventArgs e)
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
        private void SchoolList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.ItemData == null) return;
            var data = e.ItemData as RSSFeedItem;
            var oldScrollLine = visualContainerSchool.ScrollRows.ScrollLineIndex;
            // Toggles the flag read by SchoolList_QueryItemSize, so this item switches between 210
            // and 400.
            data.IsMoreDetailsVisible = !data.IsMoreDetailsVisible;
        }

        private async void pullToRefreshSchool_Refreshing(object sender, EventArgs args)
        {
            
        }
    }
}
