/*
 * Shows the default password settings on the shared configuration layout and takes its title from
 * the view model. The view model's periodic task is cancelled on stop and started again on
 * restart.
 */
using Android.App;
using Android.OS;
using Android.Views;

namespace Amt2k.Droid.Views
{
	[Activity(Label = "Padrão")]
	public class PasswordDefaultsView : BaseView<Core.ViewModels.PasswordDefaultsViewModel>
	{

        public PasswordDefaultsView() : base(Resource.Layout.view_configuration_main)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

            Title = ViewModel.Title;

			ShowActionBar(false, true);
			// Panning keeps the password field being edited visible above the soft keyboard.
			this.Window.SetSoftInputMode(SoftInput.AdjustPan);
        }

        protected override void OnStop()
        {
            ViewModel.CancelPeriodicTaskCommand.Execute(null);

            base.OnStop();
        }

        protected override void OnRestart()
        {
            // Runs only after OnStop, never at first launch.
            ViewModel.StartPeriodicTaskCommand.Execute(null);

            base.OnRestart();
        }
    }
}
