/*
 * Activity for WirelessDevicesDeleteViewModel on the shared configuration layout; the title comes
 * from the view model, and the periodic task is paused between OnStop and OnRestart.
 */
using Android.App;
using Android.OS;
using Amt2k.Core;

namespace Amt2k.Droid.Views
{
    [Activity(Label = "Remover dispositivo sem fio")]
    public class WirelessDevicesDeleteView : BaseView<WirelessDevicesDeleteViewModel>
    {
        public WirelessDevicesDeleteView() : base(Resource.Layout.view_configuration_main) { }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The static activity label is overwritten here by the view model's Title.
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
            ViewModel.StartPeriodicTaskCommand.Execute(null);
            base.OnRestart();
        }
    }
}
