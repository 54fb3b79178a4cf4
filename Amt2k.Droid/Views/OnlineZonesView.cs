/*
 * Shows the zone status on its own layout and takes its title from the view model. Pausing cancels
 * the view model's periodic task, and resuming starts the separate periodic refresh.
 */
using Android.App;
using Android.OS;

namespace Amt2k.Droid.Views
{
	[Activity(Label = "Zonas")]
	public class OnlineZonesView : BaseView<Core.ViewModels.OnlineZonesViewModel>
	{

        public OnlineZonesView() : base(Resource.Layout.view_online_zones)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

            Title = ViewModel.Title;

			ShowActionBar(false, true);
        }

        protected override void OnPause()
        {
            ViewModel.CancelPeriodicTaskCommand.Execute(null);

            base.OnPause();
        }

        protected override void OnResume()
        {
            // OnResume runs on first display too, so the refresh starts at once.
            ViewModel.StartPeriodicRefreshCommand.Execute(null);
            base.OnResume();
        }
    }
}
