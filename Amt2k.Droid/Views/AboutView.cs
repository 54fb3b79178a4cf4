/*
 * About screen on the shared view_configuration_main layout; it takes its title from the view
 * model and shows the action bar with the About and logout menu but no up arrow.
 */
using Android.App;
using Android.OS;
using Amt2k.Core.ViewModels;

namespace Amt2k.Droid.Views
{
    [Activity(Label = "Sobre")]
    public class AboutView : BaseView<AboutViewModel>
    {
        public AboutView() : base(Resource.Layout.view_configuration_main) { }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Title = ViewModel.Title;
            ShowActionBar(false, true);
        }
    }
}
