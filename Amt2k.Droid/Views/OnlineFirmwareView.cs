/*
 * Shows the firmware information on the shared configuration layout and takes its title from the
 * view model. The periodic task is cancelled on pause, and work is started again from two
 * lifecycle callbacks.
 */
using Android.App;
using Android.OS;

namespace Amt2k.Droid.Views
{
	[Activity(Label = "Firmware")]
	public class OnlineFirmwareView : BaseView<Core.ViewModels.OnlineFirmwareViewModel>
	{

        public OnlineFirmwareView() : base(Resource.Layout.view_configuration_main)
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

        protected override void OnRestart()
        {
            // Returning from the stopped state calls OnRestart, OnStart and then OnResume, so both
            // this task and the refresh start. After a pause alone, only the refresh starts.
            ViewModel.StartPeriodicTaskCommand.Execute(null);

            base.OnRestart();
        }

        protected override void OnResume()
        {
            ViewModel.StartPeriodicRefreshCommand.Execute(null);

            base.OnResume();
        }
    }
}
