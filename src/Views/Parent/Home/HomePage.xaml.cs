/*
 * Drives a page with a ministry news list and a school news list whose rows expand and collapse
 * when tapped. The constructor binds a HomePageViewModel built from the master view model, then
 * uses reflection to fetch each list's VisualContainer and its ScrollOwner scroll view. Tapping a
 * row flips its IsMoreDetailsVisible flag and forces a size update. That update makes the
 * QueryItemSize handlers run again and return the taller or shorter height. Pull-to-refresh on the
 * school list runs the view model's refresh command.
 */
using System;
using System.Linq;
using System.Reflection;
using MELVILIN.Models;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace MELVILIN.Views.Parent.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentView
    {
        VisualContainer visualContainer;
        ExtendedScrollView scrollview;

        ExtendedScrollView scrollviewSchool;
        VisualContainer visualContainerSchool;

        public HomePage(ParentMaster.ParentMasterPageViewModel masterVm)
        {
            InitializeComponent();
            BindingContext = new HomePageViewModel(masterVm);

            // The property is looked up by name at runtime; LINQ First throws
            // InvalidOperationException if no property has that name, so the constructor would
            // fail.
            visualContainer = this.listView3.GetType().GetRuntimeProperties().First(p => p.Name == "VisualContainer").GetValue(listView3) as VisualContainer;
            scrollview = visualContainer.GetType().GetRuntimeProperties().First(x => x.Name == "ScrollOwner").GetValue(visualContainer) as ExtendedScrollView;

            visualContainerSchool = this.listViewschool.GetType().GetRuntimeProperties().First(p => p.Name == "VisualContainer").GetValue(listViewschool) as VisualContainer;
            scrollviewSchool = visualContainerSchool.GetType().GetRuntimeProperties().First(x => x.Name == "ScrollOwner").GetValue(visualContainerSchool) as ExtendedScrollView;

        }
        void TabTaped1(object sender, EventArgs e)
        {
            // Tab index 0 is the first tab and index 1 the second.
            tab.SelectedIndex = 0;
        }
        void TabTaped2(object sender, EventArgs e)
        {
            tab.SelectedIndex = 1;
        }
        void MinistryList_QueryItemSize(object sender, QueryItemSizeEventArgs e)
        {
            if (e.ItemData == null)
                return;
            var itemData = e.ItemData as RSSFeedItem;
            // Setting Handled makes the list use this height. For example, an expanded ministry
            // item is 380 tall and a collapsed one is 210.
            if (itemData.IsMoreDetailsVisible)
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

        void SchoolList_QueryItemSize(object sender, QueryItemSizeEventArgs e)
        {
            if (e.ItemData == null)
                return;
            var itemData = e.ItemData as RSSFeedItem;
            // Same logic as the ministry list, except an expanded school item is 400 tall instead
            // of 380.
            if (itemData.IsMoreDetailsVisible)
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
        void ListMinistry_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.ItemData == null)
                return;
            var itemData = e.ItemData as RSSFeedItem;

            var prevScrollIndex = visualContainer.ScrollRows.ScrollLineIndex;
            itemData.IsMoreDetailsVisible = !itemData.IsMoreDetailsVisible;
            // Scrolling to the scroll view's current ScrollY holds the visible position while row
            // heights change.
            this.listView3.ScrollTo(scrollview.ScrollY);
            // Makes the list query item sizes again, so the toggled flag takes effect through
            // MinistryList_QueryItemSize.
            this.listView3.ForceUpdateItemSize();

        }

        void SchoolList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.ItemData == null)
                return;
            var itemData = e.ItemData as RSSFeedItem;

            var prevScrollIndex = visualContainerSchool.ScrollRows.ScrollLineIndex;
            itemData.IsMoreDetailsVisible = !itemData.IsMoreDetailsVisible;
            this.listViewschool.ScrollTo(scrollviewSchool.ScrollY);
            this.listViewschool.ForceUpdateItemSize();

        }
        /// <summary>
        /// Relies on the BindingContext set in the constructor being a HomePageViewModel.
        /// </summary>
        async void pullToRefreshSchool_Refreshing(object sender, EventArgs args)
        {
            (this.BindingContext as HomePageViewModel).RefreshSchoolNewsCmd.Execute();
        }

    }

}
