/*
 * Code-behind for a tabbed view. It opens on the third tab, and each of three tap handlers selects
 * one fixed tab index. List taps and pull-to-refresh gestures are forwarded to commands on the
 * view model. Every forwarding handler casts BindingContext to TableAndSubjectPageViewModel, so
 * the context must be of that type.
 */
using System;
using Telerik.XamarinForms.InputPrimitives;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using MELVILIN.Models.DTO;

namespace MELVILIN.Views.Parent.TableAndSubject
{
	public partial class TableAndSubjectPage : ContentView
	{
		public TableAndSubjectPage()
		{
			InitializeComponent();
            // Index 2 is the third tab, the same one TabTaped3 selects.
            tab.SelectedIndex = 2;

            // Collapsing waits for the Loaded event so it acts on the list's loaded groups.
            listView6.Loaded += ListView_Loaded;
        }

        private void ListView_Loaded(object sender, ListViewLoadedEventArgs e)
        {
            listView6.CollapseAll();
        }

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

        void ListviewSubjects_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            // Any exception from the cast or the command is caught and discarded.
            try
            {
                // Only record items reach the command. For data that is not a SubjectItem, the
                // as-cast passes null.
                if (e.ItemType == ItemType.Record)
                {
                    ((TableAndSubjectPageViewModel)BindingContext).SelectSubjectCmd.Execute(e.ItemData as SubjectItem);
                }
            }
           catch(Exception)
            {

            }
        }

        async void pullToRefreshTeachers_Refreshing(System.Object sender, System.EventArgs args)
        {
            ((TableAndSubjectPageViewModel)BindingContext).RefreshTeachersCmd.Execute();
        }

        async void pullToRefreshSubjects_Refreshing(System.Object sender, System.EventArgs args)
        {
            ((TableAndSubjectPageViewModel)BindingContext).RefreshSubjectsCmd.Execute();
        }

        async void pullToRefreshTable_Refreshing(System.Object sender, System.EventArgs args)
        {
            ((TableAndSubjectPageViewModel)BindingContext).RefreshTableCmd.Execute();
        }
        void listview_groupExpanded(System.Object sender, Syncfusion.ListView.XForms.GroupExpandCollapseChangingEventArgs e)
        {
            
        }
    }

}
