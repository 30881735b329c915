/*
 * Code-behind that hands this view's UI events to the BehaviourPageViewModel held in its
 * BindingContext. Pull-to-refresh runs the subjects refresh command, and tapping a row runs the
 * select command. Changing the picker reloads data for the chosen class, with listView6's grouping
 * removed during the load.
 */
using System;
using Syncfusion.ListView.XForms;
using Syncfusion.DataSource;
using MELVILIN.Views.SchoolMgmt.Classes;
using MELVILIN.Views.SchoolMgmt.Subject;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Telerik.XamarinForms.DataControls.ListView;

namespace MELVILIN.Views.SchoolMgmt.Behaviour
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BehaviourPage : ContentView
    {
        async void pullToRefreshSubjects_Refreshing(object sender, EventArgs args)
        {
            ((BehaviourPageViewModel)this.BindingContext).RefreshSubjectsCmd.Execute();
        }

        void ListviewSubjects_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            try
            {
                // Only record rows reach the command; the `as` cast passes null when ItemData is
                // not a ClassItem.
                if (e.ItemType == ItemType.Record)
                {
                    ((BehaviourPageViewModel)this.BindingContext).SelectSubjectCmd.Execute(e.ItemData as ClassItem);
                }
            }
            catch (Exception)
            {
            }
        }

        async void Picker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            listView6.DataSource.GroupDescriptors.Clear();
            await ((BehaviourPageViewModel)this.BindingContext).LoadDataForSelectedClass();
            // The ClassName grouping is added back only after the awaited load finishes, so it
            // applies to the newly loaded items.
            listView6.DataSource.GroupDescriptors.Add(new GroupDescriptor()
            {
                PropertyName = "ClassName"
            });
        }
    }
}  
