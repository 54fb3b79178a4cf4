using System;
using System.Linq;
using System.Threading.Tasks;
using Amt2k.Core.Services;
using Amt2k.Core.ViewModels;
using Amt2k.Droid;
using Amt2k.Protocol.Models;
using Android.App;
using Android.Webkit;
using PanelSimulator;
using Xunit;

namespace Amt2k.Tests
{
    // Menu → Events: the panel's log (EventsViewModel), one event (EventsGenericEvent), and an event's photos
    // (EventsImageSelect → EventsImageDownload, whose view shows the JPEG downloaded in fragments).
    [Collection("PanelExchange")]
    public class EventsTests
    {
        static Phone Open(Phone phone)
        {
            phone.Tap("Eventos");
            MessagesTests.Settle<EventsViewModel>(phone);
            return phone;
        }

        // Arming through the app and camera zones firing at the panel (17: two blocks of records) fill the log; the
        // AMT 2018 family shows its whole ring of 256, newest first, and its 34 fires reach past the first block read
        // (189 bytes), which the 24th event spans.
        [Theory]
        [InlineData("AMT 8000", "Ativação remota", "Disparo de zona do sensor", 18)]
        [InlineData("AMT 2018 E/EG", "Ativação via teclado ou telefone", "Disparo de Zona", 256)]
        public async Task TheLogListsWhatHappenedAndAnEventOpens(string model, string armed, string fired, int count)
        {
            using var phone = new Phone(model).Login();
            // Arms every partition so the log holds an activation event.
            Assert.True(await DataService.Instance.OnlineInformation.EnablePartition(PartitionType.All));
            // AMT 8000 fires zones 1–17 once. The 2018 fires 34 times, cycling (zone - 1) % 17 +
            // 1, so zone 18 becomes 1 again.
            for (int zone = 1; zone <= (model == "AMT 8000" ? 17 : 34); zone++)
                PanelConsole.Run(phone.Panel.State, "camera " + ((zone - 1) % 17 + 1));
            var events = Open(phone).Cells.Cast<EventCellViewModel>().Select(c => c.CellDisplayText).ToArray();
            Assert.Equal(count, events.Length);
            Assert.Contains(events, e => e.Contains(armed));
            // AMT 8000's text carries the zone number, so " 03" picks zone 3's fire.
            phone.Tap(Array.FindIndex(events, e => e.Contains(fired + (model == "AMT 8000" ? " 03" : ""))));
            var shown = MessagesTests.Settle<EventsGenericEventViewModel>(phone);
            // The zone cell has to be one of the fired zones, 1 to 17.
            Assert.Equal((fired, true), (shown.Title, int.Parse(phone.Cell(2).ItemValue) is >= 1 and <= 17));
            if (model == "AMT 8000")
                return;
            var date = phone.Cell(4).ItemValue;
            phone.Back();
            MessagesTests.Settle<EventsViewModel>(phone);
            // Row 23 is the 24th event, the one that spans the first block read; its zone and date
            // have to read whole.
            phone.Tap(23);
            MessagesTests.Settle<EventsGenericEventViewModel>(phone);
            Assert.Equal(("06", date), (phone.Cell(2).ItemValue, phone.Cell(4).ItemValue));
        }

        // AMT 8000: an event with two photos; the photo asked for is downloaded and its bytes reach the screen, unless
        // the panel no longer holds it then (its answer is the reason shown).
        [Theory]
        [InlineData(0, 2, null)]
        [InlineData(2, 2, null)]
        [InlineData(0, 1, "Índice de foto inválido")]
        [InlineData(0, 0, "Evento sem foro associada")]
        public void APhotoIsDownloadedToTheScreen(int mode, int photosLeft, string reason)
        {
            // mode is the login's connection mode.
            using var phone = new Phone("AMT 8000").Login(mode);
            // Zone 3 fires with two photos, which makes the newest event, row 0.
            PanelConsole.Run(phone.Panel.State, "camera 3 2");
            Open(phone).Tap(0);
            MessagesTests.Settle<EventsGenericEventViewModel>(phone);
            phone.Tap("Baixar Imagens");
            MessagesTests.Settle<EventsImageSelectViewModel>(phone);
            // The count is lowered after the selection screen opens. With 1 left, "Foto 2" is an
            // invalid index; with 0, the event has no photo.
            phone.Panel.State.Events[0].Photos = photosLeft;
            phone.Tap("Foto 2");
            MessagesTests.Settle<EventsImageDownloadViewModel>(phone, v => true);
            var image = phone.Manager.Top.FindViewById<WebView>(Resource.Id.webViewImage).Data;
            if (reason == null)
                Assert.Contains("base64, " + Convert.ToBase64String(PanelState.Photo) + " ", image);
            else
                Assert.Equal((null, true), (image, phone.Output.Contains("[error] Ocorreu um erro ao tentar baixar a imagem. \nMotivo: " + reason)));
        }
    }
}
