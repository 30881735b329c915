/*
 * Shows two expandable news lists, ministry and school, under a tab control whose selected index
 * the two tap handlers set. The constructor builds the view model from the master view model and,
 * by reflection, keeps each list's VisualContainer and its ScrollOwner scroll view. Tapping an
 * item flips its IsMoreDetailsVisible flag, keeps the current scroll offset and forces a size
 * requery. The matching QueryItemSize handler then returns the expanded or the collapsed height.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using FFImageLoading.Forms;
using MELVILIN.Models;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Syncfusion.ListView.XForms;
using MELVILIN.Services;
using MELVILIN.Views.StudentV2.Master;
using Telerik.XamarinForms.Primitives;
namespace MELVILIN.Views.StudentV2.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentView
    {

        /// <summary>
        /// Scroll views found through reflection; the tap handlers read their ScrollY to keep the
        /// list in place after a resize.
        /// </summary>
        Syncfusion.ListView.XForms.ExtendedScrollView scrollview;
        Syncfusion.ListView.XForms.ExtendedScrollView scrollviewSchool;
        VisualContainer visualContainer;
        VisualContainer visualContainerSchool;
        
        
        public HomePage(MasterPageViewModel masterVm)
        {
            // Must run first, because listView3 and listViewschool are only assigned once the XAML
            // has loaded.
            InitializeComponent();
            BindingContext = new HomePageViewModel(masterVm);
            // GetRuntimeProperties also returns non-public properties, and First throws
            // InvalidOperationException if no property has this name.
            visualContainer = listView3.GetType().GetRuntimeProperties().First(p => p.Name == "VisualContainer").GetValue(listView3) as VisualContainer;
            // Reads ScrollOwner from the container found on the line above, so that lookup has to
            // succeed first.
            scrollview = visualContainer.GetType().GetRuntimeProperties().First(x => x.Name == "ScrollOwner").GetValue(visualContainer) as Syncfusion.ListView.XForms.ExtendedScrollView;

           
            // The same two-step lookup as for listView3, applied to the school list.
            visualContainerSchool = listViewschool.GetType().GetRuntimeProperties().First(p => p.Name == "VisualContainer").GetValue(listViewschool) as VisualContainer;
            scrollviewSchool = visualContainerSchool.GetType().GetRuntimeProperties().First(x => x.Name == "ScrollOwner").GetValue(visualContainerSchool) as Syncfusion.ListView.XForms.ExtendedScrollView;

        }

        private void TabTaped1(object sender, EventArgs e)
        {
            tab.SelectedIndex = 0;
        }

     

        private void TabTaped2(object sender, EventArgs e)
        {
            tab.SelectedIndex = 1;
        }

        /// <summary>
        /// Handled is true, so the list uses this height instead of its default; a ministry item
        /// with the flag set gets 380, otherwise 210.
        /// </summary>
        void MinistryList_QueryItemSize(object sender, Syncfusion.ListView.XForms.QueryItemSizeEventArgs e)
        {
            // Sets the item size dynamically
            if (e.ItemData != null)
            {
                var backingData = e.ItemData as RSSFeedItem;
                if (backingData.IsMoreDetailsVisible==true)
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
        /// A null ItemData returns early; otherwise the flag flips, ScrollTo reapplies the current
        /// offset, and ForceUpdateItemSize(-1) makes the list query every item's size again.
        /// </summary>
        void ListMinistry_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            
            if (e.ItemData == null)
                 return;
            var backingData = e.ItemData as RSSFeedItem;
            var scrollLineIndex = visualContainer.ScrollRows.ScrollLineIndex;

            backingData.IsMoreDetailsVisible = !backingData.IsMoreDetailsVisible;
            listView3.ScrollTo(scrollview.ScrollY);
            // To update the ItemSize with respect to the visibility port.
            listView3.ForceUpdateItemSize(-1);
        }

        /// <summary>
        /// The school list's expanded height is 400 rather than 380; the collapsed height is also
        /// 210.
        /// </summary>
        void SchoolList_QueryItemSize(object sender, Syncfusion.ListView.XForms.QueryItemSizeEventArgs e)
        {
            // Sets the item size dynamically
            if (e.ItemData != null)
            {
                var backingData = e.ItemData as RSSFeedItem;
                if (backingData.IsMoreDetailsVisible ==true)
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

        void SchoolList_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            
            if (e.ItemData == null)
                return;
            var backingData = e.ItemData as RSSFeedItem;
            var scrollLineIndex = visualContainerSchool.ScrollRows.ScrollLineIndex;

            backingData.IsMoreDetailsVisible = !backingData.IsMoreDetailsVisible;
            listViewschool.ScrollTo(scrollviewSchool.ScrollY);
           
            // To update the ItemSize with respect to the visibility port.
            listViewschool.ForceUpdateItemSize(-1);
        }

     

        /// <summary>
        /// The cast relies on BindingContext still being the HomePageViewModel set in the
        /// constructor.
        /// </summary>
        private async void pullToRefreshSchool_Refreshing(object sender, EventArgs args)
        {

            ((HomePageViewModel)this.BindingContext).RefreshSchoolNewsCmd.Execute();
        }


    }
}
