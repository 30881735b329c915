using System;
using MELVILIN.Utilities;
using MELVILIN.ViewModels.TeacherVM;
using Syncfusion.SfPullToRefresh.XForms;
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.Classes
{
	public partial class ClassesPage : ContentView
	{
		// 0 for everything , 1 only for add, 2 only for apologies, 3 only for add Work
		int sendFile = 0;
		VwSchClassvsubjvteacherByMonth model;

		public ClassesPage()
		{
			InitializeComponent();

			// request for all subjects
			requestsubjects();

			model = new VwSchClassvsubjvteacherByMonth();

			// pass file if exist
			Xamarin.Forms.MessagingCenter.Subscribe<Controls.FileAddingView, MELVILIN.Models.File>(this, "FileSent", (sender, args) =>
			{
				// sendFile picks which request a FileSent message starts; any value other than 1,
				// 2 or 3 ignores the file.
				switch (sendFile)
				{
					case 1:
						// call function for add , this model for apology
						SendRequest(args);
						break;
					case 2:
						// call function for add , this model for add
						SendApologRequest(args);
						break;
					case 3:
						// call function for add work , this model for add
						ClassItem.File = args;
						SendWorkRequest();
						break;
					default:
						break;
				}

			});
		}

		// request for all subjects
		async void requestsubjects()
		{
			// The cast relies on Prism wiring a ClassesPageViewModel as BindingContext.
			await ((ClassesPageViewModel)this.BindingContext).IntalizeSubjectsRequest();
		}

		#region details grid click events

		// details add work file
		async void addDoc_Click(object sender, EventArgs e)
		{
			// This is set before the connection check, so a file later sent from the picker goes
			// to the add-work request in case 3.
			sendFile = 3;
			// push modal with correct model and viewModel
			if (!Constants.TryConnection())
			{
				// With no connection, only the error modal opens and no file model or picker is
				// created.
				await Navigation.PushModalAsync(new Utilities.error(), false);
				return;
			}

			// create model
			MELVILIN.Models.File file = new MELVILIN.Models.File();


			// navigate to Add New File MOdal
			Navigation.PushModalAsync(new Messages.PickFile(file), false);

		}

		#endregion

		// click on group header
		async void ListviewSubjects_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
		{
			// navigate to details page and pass model
			if (e.ItemData is VwSchClassvsubjvteacherByMonth)
			{
				// Only items of this type replace the kept model and open their details.
				model = (VwSchClassvsubjvteacherByMonth)e.ItemData;
				((ClassesPageViewModel)this.BindingContext).DetailsClickedCommand.Execute(model);
			}
		}

		// swap functionality
		void Handle_SwipeStarted(object sender, Syncfusion.ListView.XForms.SwipeStartedEventArgs e)
		{
			// The sender is cast to DataTemplate, so this handler must only be wired to swiping
			// templates.
			MessagingCenter.Send((DataTemplate)sender, "DataTemplateSwiping");
		}

		// technical functions
		public Syncfusion.ListView.XForms.SfListView Get_ListViewSubjects()
		{
			return listView6;
		}

		void pullToRefreshSubjects_Refreshing(object sender, EventArgs e)
		{
			// The refresh indicator is cleared as soon as the pull starts.
			pullToRefreshSubjects.IsRefreshing = false;
		}
	}
}
