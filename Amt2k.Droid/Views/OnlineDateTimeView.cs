/*
 * Shows the panel date and time on the shared configuration layout and takes its title from the
 * view model. Pausing cancels the view model's periodic task, and resuming starts the separate
 * periodic refresh.
 */
using Android.App;
using Android.OS;

namespace Amt2k.Droid.Views
{
	[Activity(Label = "Data/hora")]
	public class OnlineDateTimeView : BaseView<Core.ViewModels.OnlineDateTimeViewModel>
	{

        public OnlineDateTimeView() : base(Resource.Layout.view_configuration_main)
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
            // Runs on first display as well as after each pause, so the refresh is started both
            // times.
            ViewModel.StartPeriodicRefreshCommand.Execute(null);
            base.OnResume();
        }
    }
}
