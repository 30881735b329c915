/*
 * A three-tab view whose constructor opens the third tab, gives each list its row templates, and
 * reads listView6's internal scroll view through reflection. The tab taps only change
 * tab.SelectedIndex. A tap on a subject row sends that subject to the view model's
 * SelectSubjectCmd. A tap on a group header nudges listView6 further down, using the scroll view
 * found in the constructor. Each pull-to-refresh handler calls the matching refresh command. Every
 * handler casts BindingContext to TableAndSubjectPageViewModel, so that must be the bound context.
 */
using MELVILIN.Models;
using MELVILIN.Models.DTO;
using MELVILIN.Services;
using System;
using System.Linq;
using System.Reflection;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.DataControls.ListView.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;

namespace MELVILIN.Views.StudentV2.TableAndSubject
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TableAndSubjectPage : ContentView
    {

        VisualContainer visualContainerSubjects;
        ExtendedScrollView scrollviewSubjects;

        public TableAndSubjectPage()
        {
            InitializeComponent();
            // The view opens on index 2, the same tab that TabTaped3 selects.
            tab.SelectedIndex = 2;
            // The row templates the other pieces build, handed to the lists whose items they bind.
            listViewTeachers.ItemTemplate = new DataTemplate(LoadDataTemplate);
            listView6.GroupHeaderTemplate = CreateGroupHeaderTemplate();
            listView6.ItemTemplate = CreatePageTitleTemplate();
            listView6.SelectedItemTemplate = new DataTemplate(CreateTitleCell);
            listViewTable.ItemTemplate = new DataTemplate(new kp().LoadDataTemplate);
            // The factory gets this page through parentValues, so the file rows it builds can
            // reach back to the page.
            listViewFiles.ItemTemplate = new DataTemplate(new RowTemplateFactory { parentValues = new object[] { this } }.LoadDataTemplate);

           listView6.Loaded += ListView_Loaded;
           // Both lookups find the runtime property by its exact name, and First throws if no
           // property matches, which would make the constructor fail. ScrollOwner supplies the
           // ScrollY value that the header-tap handler reads.
           visualContainerSubjects = listView6.GetType().GetRuntimeProperties().First(p => p.Name == "VisualContainer").GetValue(listView6) as VisualContainer;
           scrollviewSubjects = visualContainerSubjects.GetType().GetRuntimeProperties().First(x => x.Name == "ScrollOwner").GetValue(visualContainerSubjects) as ExtendedScrollView;

        }

        private void ListView_Loaded(object sender, ListViewLoadedEventArgs e)
        {
            // Collapsing once loading ends leaves only the group headers showing at first.
            listView6.CollapseAll();

        }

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
     
        void ListviewSubjects_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            try
            {
                // Records are subject rows and are passed on as SubjectItem; header and footer
                // taps only scroll.
                if (e.ItemType == ItemType.Record)
                {
                  ((TableAndSubjectPageViewModel)BindingContext).SelectSubjectCmd.Execute(e.ItemData as SubjectItem);
             
                }
                else if (e.ItemType == ItemType.HeaderFooterView)
                {
                    try
                    {
                          // For example, at ScrollY 120 the list scrolls to 150. At 90 or less
                          // nothing moves.
                          if (scrollviewSubjects.ScrollY > 90)
                          {
                           double offy = scrollviewSubjects.ScrollY + 30;

                               listView6.ScrollTo(offy);
                          }
              
                    }
                    catch (Exception)
                    {
                    }
                }
             
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// If BindingContext is not a TableAndSubjectPageViewModel, the cast throws here, because
        /// these handlers have no try block.
        /// </summary>
        async void pullToRefreshTeachers_Refreshing(object sender, EventArgs args)
        { 
            ((TableAndSubjectPageViewModel)BindingContext).RefreshTeachersCmd.Execute();
        }
        async void pullToRefreshSubjects_Refreshing(object sender, EventArgs args)
        {
            ((TableAndSubjectPageViewModel)BindingContext).RefreshSubjectsCmd.Execute();
        }
        async void pullToRefreshTable_Refreshing(object sender, EventArgs args)
        {
         
            ((TableAndSubjectPageViewModel)BindingContext).RefreshTableCmd.Execute();

        }

        void listview_groupExpanded(object sender, Syncfusion.ListView.XForms.GroupExpandCollapseChangingEventArgs e)
        {

        }
    }
}
