using System.Linq;
using Headless;
using MELVILIN.Views.StudentV2.Home;
using Xamarin.Forms;
using Xunit;
using Xunit.Abstractions;

namespace MELVILIN.Tests
{
    public class StudentTests
    {
        readonly ITestOutputHelper output;
        public StudentTests(ITestOutputHelper output) { this.output = output; }

        [Fact]
        public void Debug_home()
        {
            AppDriver.LogIn("StudentButton", "student1", "s1-pass");
            var master = AppDriver.Current;
            var vm = (HomePageViewModel)Phone.Run(() => ((Xamarin.Forms.ContentView)((Xamarin.Forms.ContentPage)master).FindByName("MainContentView")).Content.BindingContext);
            output.WriteLine("count " + vm.FeedItemsMinistry.Count + " " + vm.IsThereDataMinistry);
            var lv = Phone.Run(() => ((ContentView)((ContentPage)master).FindByName("MainContentView")).Content.FindByName<Syncfusion.ListView.XForms.SfListView>("listView3"));
            output.WriteLine("children " + Phone.Run(() => lv.Children.Count) + " src " + Phone.Run(() => lv.ItemsSource?.Cast<object>().Count()));
            output.WriteLine(AppDriver.Shown);
        }
    }
}
