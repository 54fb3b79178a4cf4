/*
 * Portrait activity for the online cell-phone information screen, bound to
 * OnlineInformationCellViewModel through BaseView with its layout. The constructor sets the
 * language from the device locale, so it is in place before OnCreate runs. OnCreate copies the
 * view model's title, configures the action bar and enables focus inside list rows. The pause,
 * resume and restart overrides add nothing beyond the base class.
 */
using Android.App;
using Android.Support.V7.App;
using Amt2k.Core.DotnetStandard.Presentation.Online.InformationCell;
using Amt2k.Core.DotnetStandard.Services;
using Amt2k.Core.Models.DotnetStandard;
using Java.Util;
using MvvmCross.Platforms.Android;
using System.Collections.Generic;
using Amt2k.Droid.Views;
using AmtEvents.Droid;
using Amt2k.Core.DotnetStandard.ViewModels;
using Amt2k.Core.DotnetStandard;
using MvvmCross.ViewModels;

namespace Amt2k.Droid
{
    [Activity(Label = "Celular", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class OnlineInformationCellView : BaseView<OnlineInformationCellViewModel>
    {
        readonly ICentralService _centralService;
        List<Item> firmware;
        static string _salvarLabel;
        static string _descartarAlteracoes;
        public OnlineInformationCellView() : base(Resource.Layout.OnlineInformationCellView)
        {
            BaseViewModel.SettingLanguage(Locale.Default.Language);
        }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.Title = ViewModel.Title;
            this.ShowActionBar(false, true);

            // With ItemsCanFocus set, editable or clickable widgets in the information rows can
            // take focus themselves instead of the row taking it.
            FindViewById<MvvmCross.Platforms.Android.Binding.Views.MvxListView>(Resource.Id.onlineInformationCellList).ItemsCanFocus = true;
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
