using Android.App;
using Android.OS;
using Amt2k.Core;

namespace Amt2k.Droid.Views
{
    [Activity(Label = "Busca na Rede")]
    public class BuscaRedeView : BaseView<BuscaRedeViewModel>
    {
        public BuscaRedeView() : base(Resource.Layout.view_configuration_main) { }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Title = ViewModel.Title;
            ShowActionBar(false, true);
        }
    }
}
