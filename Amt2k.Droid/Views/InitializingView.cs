/*
 * Activity for InitializingViewModel that sets no title from the view model and, unlike the other
 * screens here, handles the back button instead of a periodic task.
 */
using Android.App;
using Android.OS;
using Amt2k.Core.ViewModels;

namespace Amt2k.Droid.Views
{
    [Activity(Label = "Inicializando")]
    public class InitializingView : BaseView<InitializingViewModel>
    {
        public InitializingView() : base(Resource.Layout.view_configuration_main) { }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ShowActionBar(false, true);
        }

        /// <summary>
        /// base.OnBackPressed is never called, so back does not close the activity; it only calls
        /// StopState on the view model.
        /// </summary>
        public override void OnBackPressed()
        {
            ViewModel.StopState();
        }
    }
}
