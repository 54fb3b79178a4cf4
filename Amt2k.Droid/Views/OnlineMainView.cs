/*
 * Shows the main online screen and takes its title from the view model. If no cell is labelled
 * PGM's, it hides the row with id rl_unset_all and its divider. Logout goes through the base and
 * then the view model, and each resume starts the status periodic task.
 */
using Android.App;
using System.Linq;
using Android.OS;
using Amt2k.Core.ViewModels;
using Amt2k.Core;
using Android.Widget;
using Android.Views;

namespace Amt2k.Droid.Views
{
	[Activity(Label = "On line")]
	public class OnlineMainView : BaseView<Core.ViewModels.OnlineMainViewModel>
	{
        public OnlineMainView() : base(Resource.Layout.view_online_main)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

            Title = ViewModel.Title;

			ShowActionBar(false, true);

            // The comparison is exact and case-sensitive, and the loop stops at the first match.
            // An empty cell list leaves hasPgm false, so the row is hidden.
            var list = ViewModel.CellsVMs.ToList();
            bool hasPgm = false;

            foreach (CellViewModel cell in list)
            {
                if (cell.CellDisplayText == "PGM's")
                {
                    hasPgm = true;
                    break;
                }
            }

            if (!hasPgm)
            {
                // Both views are used without a null check, so the layout must contain these ids.
                RelativeLayout rlUnsetAll = FindViewById<RelativeLayout>(Resource.Id.rl_unset_all);
                View vDivider = FindViewById<View>(Resource.Id.v_divider_unset);

                rlUnsetAll.Visibility = ViewStates.Gone;
                vDivider.Visibility = ViewStates.Gone;
            }
        }

        protected override void DoLogout()
        {
            base.DoLogout();

            ViewModel.LogoutCommand.Execute(null);
        }

        protected override void GoToAboutView()
        {
            // The base is not called, so opening About is left entirely to the view model's
            // command.
            ViewModel.GoToAboutCommand.Execute(null);
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        protected override void OnResume()
        {
            ViewModel.StartStatusPeriodicTaskCommand.Execute(null);
            base.OnResume();
        }
    }
}
