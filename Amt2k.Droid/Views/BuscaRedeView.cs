/*
 * Screen that searches the local network for panels. On creation it reads the phone's Wi-Fi
 * address, formats it as dotted IPv4 text and passes it to BuscarCentrais.
 */
using Android.App;
using Android.Net.Wifi;
using Android.OS;
using Android.Text.Format;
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

            // the panels are searched on the network of the phone's Wi-Fi address
            var wifiManager = (WifiManager)GetSystemService(WifiService);
            ViewModel.BuscarCentrais(Formatter.FormatIpAddress(wifiManager.ConnectionInfo.IpAddress));
        }

        protected override void OnDestroy()
        {
            // Stops the search before the activity is torn down, so it does not outlive the
            // screen.
            ViewModel.PararBusca();
            base.OnDestroy();
        }
    }
}
