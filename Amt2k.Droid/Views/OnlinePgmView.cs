/*
 * Shows the PGM screen on its own layout. Pausing cancels the view model's periodic task, and
 * resuming starts its periodic refresh.
 */
using Android.App;
using Android.OS;

namespace Amt2k.Droid.Views
{
	[Activity(Label = "PGM")]
	public class OnlinePgmView : BaseView<Core.ViewModels.OnlinePgmViewModel>
	{
        public OnlinePgmView() : base(Resource.Layout.view_online_pgm)
        {
        }

        protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

            // The title is a fixed string here rather than the view model's Title.
            Title = "PGM";

			ShowActionBar(false, true);
        }

        protected override void OnPause()
        {
            ViewModel.CancelPeriodicTaskCommand.Execute(null);

            base.OnPause();
        }

        protected override void OnResume()
        {
            // Runs on first display and after every pause.
            ViewModel.StartPeriodicRefreshCommand.Execute(null);

            base.OnResume();
        }
    }
}
