/*
 * Activity for a ControlsGenericViewModel on the detail layout, with its title taken from the view
 * model. The view model's periodic task is cancelled in OnStop and started again in OnRestart,
 * which Android calls only when a stopped activity returns.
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
    [Activity(Label = "Controle")]
    public class ControlsGenericView : BaseView<ControlsGenericViewModel>
    {

        public ControlsGenericView() : base(Resource.Layout.view_configuration_detail) { }

        protected override void OnCreate(Bundle savedInstanceState)
        {

            base.OnCreate(savedInstanceState);

            // Set after base.OnCreate, once the view model is available.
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
