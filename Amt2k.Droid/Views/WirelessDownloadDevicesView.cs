/*
 * Shows the wireless device download screen on its own layout and takes its title from the view
 * model. The view model's periodic task is cancelled on stop and started again on restart.
 */
using Android.App;
using Android.OS;

namespace Amt2k.Droid.Views
{
	[Activity(Label = "Baixar dispositivos sem fio")]
	public class WirelessDownloadDevicesView : BaseView<Core.ViewModels.WirelessDownloadDevicesViewModel>
	{

        public WirelessDownloadDevicesView() : base(Resource.Layout.view_wireless_download_devices)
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
            // OnRestart comes only after OnStop, so this restarts the task that stopping
            // cancelled; it is not called on first launch.
            ViewModel.StartPeriodicTaskCommand.Execute(null);

            base.OnRestart();
        }
    }
}
