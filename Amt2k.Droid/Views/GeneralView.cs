/*
 * Shows the general screen on the shared configuration layout and takes its title from the view
 * model. Its pause and restart overrides only forward to the base and add no behavior.
 */
using Android.App;
using Android.OS;

namespace Amt2k.Droid.Views
{
	[Activity(Label = "Geral")]
	public class GeneralView : BaseView<Core.ViewModels.GeneralViewModel>
	{

        public GeneralView() : base(Resource.Layout.view_configuration_main)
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
            base.OnPause();
        }

        protected override void OnRestart()
        {
            base.OnRestart();
        }
    }
}
