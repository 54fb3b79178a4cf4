/*
 * Lists zones on its own layout and takes its title from the view model. The view model's periodic
 * task is cancelled when the activity stops and started again when it restarts.
 */
using Android.App;
using Android.OS;

namespace Amt2k.Droid.Views
{
	[Activity(Label = "Zonas")]
	public class ZonesListView : BaseView<Core.ViewModels.ZonesListViewModel>
	{

        public ZonesListView() : base(Resource.Layout.view_zones_listing)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

            Title = ViewModel.Title;

			ShowActionBar(false, true);
        }

        protected override void OnStop()
        {
            ViewModel.CancelPeriodicTaskCommand.Execute(null);

            base.OnStop();
        }

        protected override void OnRestart()
        {
            // Only reached after OnStop, so it restores the task cancelled there.
            ViewModel.StartPeriodicTaskCommand.Execute(null);

            base.OnRestart();
        }
    }
}
