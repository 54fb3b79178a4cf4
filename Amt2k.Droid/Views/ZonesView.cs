/*
 * Shows the zones menu on the shared configuration layout and takes its title from the view model.
 * The view model's periodic task is cancelled on stop and started again on restart.
 */
using Android.App;
using Android.OS;

namespace Amt2k.Droid.Views
{
	[Activity(Label = "Zonas")]
	public class ZonesView : BaseView<Core.ViewModels.ZonesViewModel>
	{

        public ZonesView() : base(Resource.Layout.view_configuration_main)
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
            // Android calls OnRestart only after OnStop, not on first launch.
            ViewModel.StartPeriodicTaskCommand.Execute(null);

            base.OnRestart();
        }
    }
}
