/*
 * Activity that shows an UpdateFirmwareViewModel in the detail layout with a title from the view
 * model. It cancels the periodic task in OnPause and starts it again in OnRestart. It also runs
 * the separate periodic refresh command on every OnResume, which also follows first creation.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Amt2k.Core;
using Amt2k.Core.ViewModels;
using Cirrious.MvvmCross.Binding.BindingContext;
using Android.Content;

namespace Amt2k.Droid.Views
{
    [Activity(Label = "Verificar atualização")]
    public class UpdateFirmwareView : BaseView<UpdateFirmwareViewModel>
    {

        public UpdateFirmwareView() : base(Resource.Layout.view_configuration_detail) { }

        protected override void OnCreate(Bundle savedInstanceState)
        {

            base.OnCreate(savedInstanceState);

            Title = ViewModel.Title;
            ShowActionBar(false, true);
        }

        protected override void OnPause()
        {
            // The cancel happens on pause here, whereas the other screens cancel on stop.
            ViewModel.CancelPeriodicTaskCommand.Execute(null);
            base.OnPause();
        }


        protected override void OnRestart()
        {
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
