/*
 * Displays PgmGenericPgmViewModel in the shared configuration layout, titled by the view model,
 * and cancels the view model's periodic task when the activity stops.
 */
using Android.App;
using Android.OS;
using Amt2k.Core.ViewModels;

namespace Amt2k.Droid.Views
{
    [Activity(Label = "PGM")]
    public class PgmGenericPgmView : BaseView<PgmGenericPgmViewModel>
    {
        public PgmGenericPgmView() : base(Resource.Layout.view_configuration_main) { }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Title = ViewModel.Title;
            ShowActionBar(false, true);
        }

        protected override void OnStop()
        {
            ViewModel.CancelPeriodicTaskCommand.Execute(null);
            base.OnStop();
        }

        /// <summary>
        /// Runs only when a stopped activity comes back, so the task cancelled in OnStop starts
        /// again here.
        /// </summary>
        protected override void OnRestart()
        {
            ViewModel.StartPeriodicTaskCommand.Execute(null);
            base.OnRestart();
        }
    }
}
