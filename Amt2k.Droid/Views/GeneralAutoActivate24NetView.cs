/*
 * Activity for a GeneralAutoActivate24NetViewModel that uses the auto-activate layout and takes
 * its title from the view model. It hides one relative layout within that layout, and cancels or
 * restarts the view model's periodic task as the activity stops and restarts.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Amt2k.Core.ViewModels;
using Cirrious.MvvmCross.Binding.BindingContext;
using Android.Content;

namespace Amt2k.Droid.Views
{
    [Activity(Label = "Auto-ativação")]
    public class GeneralAutoActivate24NetView
            
            : BaseView<GeneralAutoActivate24NetViewModel>
    {
        public GeneralAutoActivate24NetView() : base(Resource.Layout.view_general_auto_activate) { }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Title = ViewModel.Title;
            ShowActionBar(false, true);
            
            // Gone hides the section and also removes the space it would take up in the layout.
            FindViewById<RelativeLayout>(Resource.Id.relativeLayout1).Visibility = ViewStates.Gone;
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
