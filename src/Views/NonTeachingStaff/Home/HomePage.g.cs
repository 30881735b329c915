#pragma warning disable 1591

namespace MELVILIN.Views.NonTeachingStaff.Home {
	using Xamarin.Forms.Xaml;
	
	
	[global::Xamarin.Forms.Xaml.XamlFilePathAttribute("C:\\Users\\Admin\\Desktop\\MELVILIN\\backup\\backup 2-28-2019\\KEPv2\\MELVILIN\\MELVILIN\\Views\\NonTeachingSta" +
	        "ff\\Home\\HomePage.xaml")]
        public partial class HomePage : global::Xamarin.Forms.ContentView {
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
            private global::Xamarin.Forms.Grid MainGrd;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
            private global::Syncfusion.XForms.TabView.SfTabView tab;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
            private global::Telerik.XamarinForms.Primitives.RadBusyIndicator BusyIndicator1;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
            private global::Syncfusion.ListView.XForms.SfListView listView3;

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
            private global::Telerik.XamarinForms.Primitives.RadBusyIndicator BusyIndicator2;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
            private global::Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh pullToRefreshSchool;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
            private global::Syncfusion.ListView.XForms.SfListView listViewschool;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
            private global::Telerik.XamarinForms.Primitives.RadBusyIndicator BusyIndicator3;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
            private global::Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh pullToRefreshStaff;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
            private global::Syncfusion.ListView.XForms.SfListView listViewstaff;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
            private global::Telerik.XamarinForms.Primitives.RadBusyIndicator BusyIndicator5;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
            private global::Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh pullToRefreshDepartment;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
            private global::Syncfusion.ListView.XForms.SfListView listViewdepartment;

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
            private void InitializeComponent() {
                global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(HomePage));
                MainGrd = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "MainGrd");
                tab = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.TabView.SfTabView>(this, "tab");
                BusyIndicator1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Telerik.XamarinForms.Primitives.RadBusyIndicator>(this, "BusyIndicator1");
                listView3 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.ListView.XForms.SfListView>(this, "listView3");
                BusyIndicator2 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Telerik.XamarinForms.Primitives.RadBusyIndicator>(this, "BusyIndicator2");
                pullToRefreshSchool = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh>(this, "pullToRefreshSchool");
                listViewschool = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.ListView.XForms.SfListView>(this, "listViewschool");
                BusyIndicator3 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Telerik.XamarinForms.Primitives.RadBusyIndicator>(this, "BusyIndicator3");
                pullToRefreshStaff = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh>(this, "pullToRefreshStaff");
                listViewstaff = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.ListView.XForms.SfListView>(this, "listViewstaff");
                BusyIndicator5 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Telerik.XamarinForms.Primitives.RadBusyIndicator>(this, "BusyIndicator5");
                pullToRefreshDepartment = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh>(this, "pullToRefreshDepartment");
                listViewdepartment = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.ListView.XForms.SfListView>(this, "listViewdepartment");
            }
    }
}
