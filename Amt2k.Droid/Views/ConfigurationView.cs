/*
 * Shows the configuration screen on the shared configuration layout and takes its title from the
 * view model. Controls inside its list rows can take focus. On restart it resets the view model's
 * periodic work so that only the refresh runs again.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Cirrious.MvvmCross.Binding.Droid.Views;

namespace Amt2k.Droid.Views
{
    [Activity(Label = "Configurações")]
    public class ConfigurationView : BaseView<Core.ViewModels.ConfigurationViewModel>
    {
        public ConfigurationView() : base(Resource.Layout.view_configuration_main)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Title = ViewModel.Title;

            ShowActionBar(false, true);
            var lv = FindViewById<MvxListView>(Resource.Id.config_list);
            // Lets focusable widgets inside each list row receive focus, rather than the row
            // taking it.
            lv.ItemsCanFocus = true;
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        protected override void OnRestart()
        {
            // Both are cancelled first, so after a restart the refresh starts from a stopped state
            // and the periodic task stays off.
            ViewModel.CancelPeriodicRefreshCommand.Execute(null);
            ViewModel.CancelPeriodicTaskCommand.Execute(null);

            ViewModel.StartPeriodicRefreshCommand.Execute(null);
            base.OnRestart();
        }
    }
}
