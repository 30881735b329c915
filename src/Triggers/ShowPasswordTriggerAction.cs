using Xamarin.Forms;

namespace MELVILIN.Triggers
{
    /// <summary>
    /// Show/hide password: swaps which of the two password entries is visible (EntryText hides
    /// the characters, EntryPassword shows them) and the button's icon with it. The entries and
    /// the icon are found by name in the page's name scope.
    /// </summary>
    public class ShowPasswordTriggerAction : TriggerAction<Button>
    {
        public string EntryPasswordName { get; set; }
        public string EntryTextName { get; set; }
        public string IconImageName { get; set; }

        protected override void Invoke(Button sender)
        {
            var entryPassword = sender.FindByName<Entry>(EntryPasswordName);
            var entryText = sender.FindByName<Entry>(EntryTextName);
            var icon = sender.FindByName<Image>(IconImageName);
            bool show = entryText.IsVisible;

            entryText.IsVisible = !show;
            entryPassword.IsVisible = show;
            if (icon != null)
                icon.Source = ImageSource.FromFile(show ? "hidepasswordicon.png" : "showpasswordicon.png");
        }
    }
}
