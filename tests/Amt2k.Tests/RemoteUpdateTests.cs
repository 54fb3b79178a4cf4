using System.Linq;
using System.Threading.Tasks;
using Amt2k.Core.Services;
using Amt2k.Protocol;
using Xunit;

namespace Amt2k.Tests
{
	[Collection("PanelExchange")]
	public class RemoteUpdateTests
	{
		// AMT 8000: the panel downloads the newer firmware and installs it. ANM 24 NET: the image fetched from the cloud
		// goes to the bootloader in fragments of 240 bytes (as UpdateFirmwareViewModel cuts it). Then the panel reports the new version.
		[Theory]
		[InlineData("AMT 8000", "2.1.0")]
		[InlineData("ANM 24 NET", "1.5")]
		public Task UpdatesTheFirmwareToTheEnd(string model, string version) => OnlineTests.Run(model, async (panel, central) =>
		{
			var update = DataService.Instance.RemoteUpdateInformation;
			if (model == "AMT 8000")
			{
				Assert.Equal(new byte[] { 2, 1, 0 }, await update.VerifyUpdateFirmware());
				Assert.True(await update.StartDownloadFirmwareAmt8000());
				int status = 0, polls = 0;
				while (status < 20 && polls++ < 30)
					status = await update.StatusDownloadFirmwareAmt8000();
				Assert.Equal((20, 4), (status, polls));
				Assert.True(await update.StartUpdateFirmwareAmt8000());
			}
			else
			{
				var offer = await update.Request();
				Assert.Equal((version, "3"), (offer.LastVersion.Value, offer.TotalFragments.Value));
				var file = await update.GetFragmentAnm24Net();
				Assert.True(await update.StartBootloaderAnm24Net());
				await central.DisconnectUpdateAnm24Net(true);
				await central.ConnectUpdateAnm24Net();
				offer.Fragments = file.Chunk(240).ToList();
				await update.Update(offer);
				await central.DisconnectUpdateAnm24Net(false);
			}
			Assert.Equal(version, (await DataService.Instance.OnlineInformation.Request()).Firmware.FirmwareList[1].Value);
			if (model == "AMT 8000")
				Assert.Equal(new byte[3], await update.VerifyUpdateFirmware());
		});
	}
}
