/*
 * Shows version information on the shared configuration layout with the view model's title, and
 * starts or stops no periodic work.
 */
using Android.App;
using Android.OS;
using Android.Widget;

namespace Amt2k.Droid.Views
{
    [Activity(Label = "Versão")]
    public class VersionInfoView : BaseView<Amt2k.Core.ViewModels.VersionInfoViewModel>
    {
        public VersionInfoView() : base(Resource.Layout.view_configuration_main)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            
            Title = ViewModel.Title;
        
            ShowActionBar(false, true);
        }
    }

}
