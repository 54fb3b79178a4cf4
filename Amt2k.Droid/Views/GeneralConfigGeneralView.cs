/*
 * Shows the general settings on the shared configuration layout and takes its title from the view
 * model. Its pause and restart overrides only call the base, so this screen starts and stops no
 * periodic work of its own.
 */
using Android.App;
using Android.OS;

namespace Amt2k.Droid.Views
{
	[Activity(Label = "Configurações gerais")]
	public class GeneralConfigGeneralView : BaseView<Core.ViewModels.GeneralConfigGeneralViewModel>
	{

        public GeneralConfigGeneralView() : base(Resource.Layout.view_configuration_main)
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
