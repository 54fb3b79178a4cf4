/*
 * Portrait activity for the online reset screen, bound to OnlineResetViewModel through BaseView.
 * The language comes from the device locale at construction. OnCreate configures the action bar,
 * then copies the view model's title. No other lifecycle step is overridden.
 */
using Android.App;
using Amt2k.Core.DotnetStandard.Presentation.Online.Resets;
using Amt2k.Droid.Views;
using Java.Util;
using Amt2k.Core.DotnetStandard.ViewModels;

namespace Amt2k.Droid
{
    [Activity(Label = "OnlineResetView", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class OnlineResetView : BaseView<OnlineResetViewModel>
    {

        public OnlineResetView() : base(Resource.Layout.OnlineResetView)
        {
            BaseViewModel.SettingLanguage(Locale.Default.Language);
        }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.ShowActionBar(false, true);
            this.Title = ViewModel.Title;
        }
    }
}
