/*
 * Portrait activity that shows PgmConfigViewModel on the shared WirelessDevices layout, with the
 * language set from the device locale at construction. OnCreate takes the view model's title,
 * hides the action bar and gives the pgm_list list view its row template. The pause, resume and
 * restart overrides only call the base class.
 */
using Amt2k.Core.DotnetStandard;
using Amt2k.Core.DotnetStandard.Presentation.Pgms;
using Amt2k.Core.DotnetStandard.ViewModels;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Java.Util;
using MvvmCross;
using MvvmCross.ViewModels;

namespace Amt2k.Droid.Views.PGM
{
    [Activity(Label = nameof(PgmConfigView), ScreenOrientation = ScreenOrientation.Portrait)]
    public class PgmConfigView : BaseView<PgmConfigViewModel>
    {
        public PgmConfigView() : base(Resource.Layout.WirelessDevices)
        {
            BaseViewModel.SettingLanguage(Locale.Default.Language);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Title = ViewModel.Title;

            ShowActionBar(false);

            // The generic FindViewById returns the layout's MvxListView directly. Each row bound
            // into pgm_list is then drawn from item_view_pgm_config.
            FindViewById<MvvmCross.Platforms.Android.Binding.Views.MvxListView>(Resource.Id.pgm_list).ItemTemplateId =
                Resource.Layout.item_view_pgm_config;
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        protected override void OnRestart()
        {
            base.OnRestart();
        }
    }
}
