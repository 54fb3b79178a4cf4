/*
 * Shows the partition status on its own layout and takes its title from the view model. The view
 * model's periodic task runs only while the activity is in the foreground: it starts on each
 * resume, including the first, and is cancelled on each pause.
 */
using Android.App;
using Android.OS;

namespace Amt2k.Droid.Views
{
	[Activity(Label = "Partições")]
	public class OnlinePartitionsView : BaseView<Core.ViewModels.OnlinePartitionsViewModel>
	{

        public OnlinePartitionsView() : base(Resource.Layout.view_online_partitions)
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
            ViewModel.StartPeriodicTaskCommand.Execute(null);
            base.OnResume();
        }
    }
}
