/*
 * Code-behind for the login page that fades and scales its logo, ministry label, e-mail and
 * password fields and login button into view, then runs a closing transition. The constructor
 * hides every element and wires the return keys. OnAppearing reveals the elements after a short
 * delay. Clicked moves the header up and replays the form's entrance, and LoginDone fades the form
 * out and enlarges SnapGrid before showing lblEnter. All motion uses Xamarin.Forms Animate at a
 * rate of 16 ms per frame.
 */
using System;

using FFImageLoading.Transformations;

using MELVILIN.Services;

using Plugin.FilePicker.Abstractions;

using Telerik.XamarinForms.Common;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using media = Plugin.Media.Abstractions;

namespace MELVILIN.Views.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// InitializeComponent has to run first, because it creates the named elements that the
        /// following lines reach.
        /// </summary>
        public LoginPage()
        {
            InitializeComponent();

            // The five elements start fully transparent so that nothing flashes on screen before
            // OnAppearing fades them in to opacity 1.
            Logo.Opacity = 0;
            Ministry.Opacity = 0;
            LoginButton.Opacity = 0;
            Email.Opacity = 0;
            Password.Opacity = 0;

            // The return key on the e-mail field moves focus on to the password entry on screen.
            Email.Completed += (s, e) => { (EntryText.IsVisible ? EntryText : EntryPassword).Focus(); };

            // The return key on a password entry runs the login button's command directly, so a
            // Command must be bound to the button before the user can submit this way.
            Password.Completed += (s, e) => { LoginButton.Focus(); LoginButton.Command.Execute(null); };
            EntryText.Completed += (s, e) => { LoginButton.Focus(); LoginButton.Command.Execute(null); };
            EntryPassword.Completed += (s, e) => { LoginButton.Focus(); LoginButton.Command.Execute(null); };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // This animates opacity from 0 to 0, so nothing visibly changes. It works only as a
            // 500 ms delay, and the reveal starts in its finished callback.
            FakeAnimation.Animate("FadeOut1", new Animation(x => FakeAnimation.Opacity = x, 0, 0, Easing.CubicInOut), 16, 500, Easing.CubicInOut, (a, b) =>
            {
                LoginButton.Animate("FadeOut2", new Animation(x => LoginButton.Opacity = x, 0, 1, Easing.CubicInOut), 16, 450);
                Email.Animate("FadeOut4", new Animation(x => Email.Opacity = x, 0, 1, Easing.CubicInOut), 16, 450);
                Password.Animate("FadeOut3", new Animation(x => Password.Opacity = x, 0, 1, Easing.CubicInOut), 16, 450);

                Logo.Animate("FadeOut5", new Animation(x => Logo.Opacity = x, 0, 1, Easing.CubicInOut), 16, 450);
                Ministry.Animate("FadeOut6", new Animation(x => Ministry.Opacity = x, 0, 1, Easing.CubicInOut), 16, 450);

                // Each element grows from scale 0 to 1 over a different length, from 700 ms for
                // Ministry to 1200 ms for Email, so the elements settle in a staggered order.
                Logo.Animate("ScaleUp", new Animation(x => Logo.Scale = x, 0, 1, Easing.CubicInOut), 16, 850);
                Ministry.Animate("ScaleUp1", new Animation(x => Ministry.Scale = x, 0, 1, Easing.CubicInOut), 16, 700);
                LoginButton.Animate("ScaleUp2", new Animation(x => LoginButton.Scale = x, 0, 1, Easing.CubicInOut), 16, 1000);
                Email.Animate("ScaleUp3", new Animation(x => Email.Scale = x, 0, 1, Easing.CubicInOut), 16, 1200);
                Password.Animate("ScaleUp4", new Animation(x => Password.Scale = x, 0, 1, Easing.CubicInOut), 16, 785);
            });
        }

        async void Clicked(object sender, EventArgs args)
        {
            // The move is relative to the current offset. From 0 the header ends at -50, and a
            // second call takes it to -100, so repeated calls keep moving it higher.
            Logo.Animate("TransY", new Animation(x => Logo.TranslationY = x, Logo.TranslationY, Logo.TranslationY - 50, Easing.CubicInOut), 16, 850);
            Ministry.Animate("TransY", new Animation(x => Ministry.TranslationY = x, Ministry.TranslationY, Ministry.TranslationY - 50, Easing.CubicInOut), 16, 850);

            // The fade starts at 0 whatever the current opacity is, so the fields drop out of
            // sight and fade back in over 850 ms.
            Email.Animate("FadeOut2", new Animation(x => Email.Opacity = x, 0, 1, Easing.CubicInOut), 16, 850);
            Password.Animate("FadeOut3", new Animation(x => Password.Opacity = x, 0, 1, Easing.CubicInOut), 16, 850);
            LoginButton.Animate("FadeOut4", new Animation(x => LoginButton.Opacity = x, 0, 1, Easing.CubicInOut), 16, 850);

            Email.Animate("ScaleUp2", new Animation(x => Email.Scale = x, 0, 1, Easing.CubicInOut), 16, 1000);
            Password.Animate("ScaleUp2", new Animation(x => Password.Scale = x, 0, 1, Easing.CubicInOut), 16, 1000);
            LoginButton.Animate("ScaleUp2", new Animation(x => LoginButton.Scale = x, 0, 1, Easing.CubicInOut), 16, 1000);
        }

        /// <summary>
        /// This is the reverse of the entrance: the form, logo and ministry label fade from 1 to 0
        /// over 450 ms while the overlay grid takes over.
        /// </summary>
        private void LoginDone(object sender, EventArgs args)
        {
            Email.Animate("FadeOut2", new Animation(x => Email.Opacity = x, 1, 0, Easing.CubicInOut), 16, 450);
            Password.Animate("FadeOut3", new Animation(x => Password.Opacity = x, 1, 0, Easing.CubicInOut), 16, 450);
            LoginButton.Animate("FadeOut4", new Animation(x => LoginButton.Opacity = x, 1, 0, Easing.CubicInOut), 16, 450);

            Logo.Animate("FadeOut4", new Animation(x => Logo.Opacity = x, 1, 0, Easing.CubicInOut), 16, 450);
            Ministry.Animate("FadeOut4", new Animation(x => Ministry.Opacity = x, 1, 0, Easing.CubicInOut), 16, 450);

            // Both grids are made visible before their animations start, otherwise the fade and
            // scale would run on hidden elements.
            logingrd.IsVisible = true;
            SnapGrid.IsVisible = true;

            SnapGrid.Animate("Fh", new Animation(x => SnapGrid.Opacity = x, 0, 1, Easing.CubicInOut), 16, 450);
            // The scale is multiplied by 200, so a grid at scale 1 grows to 200 over 850 ms.
            // lblEnter appears only in the callback, once this growth has ended.
            SnapGrid.Animate("ScaleUp", new Animation(x => SnapGrid.Scale = x, SnapGrid.Scale, SnapGrid.Scale * 200, Easing.CubicInOut), 16, 850, Easing.CubicInOut, (d, b) =>
             {
                 lblEnter.IsVisible = true;
             });
        }

        private void SnapLoginAnimation_OnFinish(object sender, EventArgs e)
        {
        }
    }
}
