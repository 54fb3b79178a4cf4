/*
 * Shows the menu on its own layout and takes its title from the view model. Logout runs the base
 * logout before the view model's logout command. Each resume resets periodic work so that only the
 * refresh keeps running.
 */
using Android.App;
using Android.OS;
using Cirrious.MvvmCross.Binding.Droid.Views;

namespace Amt2k.Droid.Views
{
    [Activity(Label = "Menu")]
    public class MenuView : BaseView<Core.ViewModels.MenuViewModel>
    {

        public MenuView() : base(Resource.Layout.view_menu_main)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Title = ViewModel.Title;

            ShowActionBar(false, true);
        }

        protected override void DoLogout()
        {
            base.DoLogout();

            ViewModel.LogoutCommand.Execute(null);
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        protected override void OnResume()
        {
            // OnResume also runs on first display, so the refresh starts immediately. Cancelling
            // both first means the periodic task is off afterward and the refresh does not start
            // from an already running state.
            ViewModel.CancelPeriodicRefreshCommand.Execute(null);
            ViewModel.CancelPeriodicTaskCommand.Execute(null);

            ViewModel.StartPeriodicRefreshCommand.Execute(null);
            base.OnResume();
        }
    }
}
