/*
 * Loads this view's XAML markup at runtime, then looks up the named elements in it and stores each
 * in its field. It also builds a group header template in code. `__InitComponentRuntime` has to
 * run before any of those fields are used, because they stay unset until it does.
 * `CreateGroupHeaderTemplate` is static and does not touch those fields.
 */
#pragma warning disable RECS0108   // Warns about static fields in generic types
namespace MELVILIN.Views.SchoolMgmt.Exams {
    using global::System;
    using global::System.Runtime.CompilerServices;

    public partial class ExamsPage : global::Xamarin.Forms.ContentView {
        
        private void __InitComponentRuntime() {
            // The load must come first, because the names looked up below are registered only when
            // the markup is loaded into this instance.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::MELVILIN.Views.SchoolMgmt.Exams.ExamsPage));
            mainContent = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "mainContent");
            GridSubjects = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "GridSubjects");
            BusyIndicator2 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Telerik.XamarinForms.Primitives.RadBusyIndicator>(this, "BusyIndicator2");
            // Syncfusion pull-to-refresh and list controls sit beside Telerik list and busy
            // controls, so code using these fields must match each control's own API.
            pullToRefreshSubjects = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh>(this, "pullToRefreshSubjects");
            listView6 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.ListView.XForms.SfListView>(this, "listView6");
            detailsContent = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "detailsContent");
            btnSubMenu = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "btnSubMenu");
            BusyIndicator = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Telerik.XamarinForms.Primitives.RadBusyIndicator>(this, "BusyIndicator");
            listView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Telerik.XamarinForms.DataControls.RadListView>(this, "listView");
        }
        
        /// <summary>
        /// The lambda runs each time a header is created, so every group gets its own new Grid,
        /// Label and BoxView and no views are shared.
        /// </summary>
        private static global::Xamarin.Forms.DataTemplate CreateGroupHeaderTemplate() {
            return new global::Xamarin.Forms.DataTemplate(() => {
                var headerGrid = new global::Xamarin.Forms.Grid {
                    // Color takes 0–1 doubles, and three equal channels give a neutral gray; alpha
                    // 1 makes it opaque.
                    BackgroundColor = new global::Xamarin.Forms.Color(0.8941176533699036, 0.8941176533699036, 0.8941176533699036, 1d)
                };
                headerGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(30) });
                // The first row, 30 high, holds the key label; the second row, 1 high, holds the
                // divider.
                headerGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(1) });
                
                var keyLabel = new global::Xamarin.Forms.Label {
                    FontSize = global::Xamarin.Forms.Device.GetNamedSize(global::Xamarin.Forms.NamedSize.Micro, typeof(global::Xamarin.Forms.Label)),
                    HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                    VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center
                };
                global::Xamarin.Forms.Grid.SetRow(keyLabel, 0);
                // "Key" resolves against each header's binding context, so the label shows that
                // group's key.
                keyLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("Key"));
                headerGrid.Children.Add(keyLabel);
                
                var divider = new global::Xamarin.Forms.BoxView {
                    // The 20-unit left and right margins keep the white line short of both edges,
                    // and its 1-unit height matches its row.
                    Margin = new global::Xamarin.Forms.Thickness(20d, 0d, 20d, 0d),
                    BackgroundColor = global::Xamarin.Forms.Color.White,
                    HeightRequest = 1d,
                    HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
                    VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center
                };
                global::Xamarin.Forms.Grid.SetRow(divider, 1);
                headerGrid.Children.Add(divider);
                
                return new global::Xamarin.Forms.ViewCell { View = headerGrid };
            });
        }
    }
}
#pragma warning restore RECS0108
