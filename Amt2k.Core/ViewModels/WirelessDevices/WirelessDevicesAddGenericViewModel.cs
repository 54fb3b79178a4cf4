/*
 * Lets the user pick one slot number for one category of wireless device and asks the central to
 * enroll a device into it. Init reads the firmware list and builds the rows. LoadData derives an
 * inclusive slot range and a protocol key from deviceId and the first firmware value, and
 * LoadCellVMs turns each slot into a toggle row under a header row. UpdateData reads the first
 * selected row back, shifts its number for some firmware, and calls AddDevice with retries.
 * Refresh, run periodically, and the save command share the IsBusy flag, so one is skipped while
 * the other is running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Amt2k.Core.Services;
using Amt2k.Core.ViewModels;
using Amt2k.Protocol;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore.Core;

namespace Amt2k.Core
{
	/// <summary>
	/// Rows live in CellsVMs from the base class; position 0 is always the header row, and
	/// UpdateData depends on this when it drops the first entry.
	/// </summary>
	public class WirelessDevicesAddGenericViewModel : BaseCellViewModel
	{
		private string _itemDetailsJson = string.Empty;
		private readonly IWirelessDevicesService _wirelessDevicesService;
		private readonly ICentralService _centralService;
		/// <summary>
		/// Category selector taken from DetailParameters.Index in Init; LoadData and UpdateData
		/// branch on 0 to 11. Any other value leaves the range at 0..0 with the default key, which
		/// gives one slot with Id "0" and no index offset.
		/// </summary>
		private int deviceId;
        /// <summary>
        /// Only element 0's Value is read, in LoadData and UpdateData, so the list must be assigned
        /// and non-empty before either of them runs.
        /// </summary>
        private List<Item> firmware;
        private readonly IOnlineService _onlineService;

        public WirelessDevicesAddGenericViewModel (IWirelessDevicesService wirelessDevicesService, ICentralService centralService, IOnlineService onlineService)
		{
			_wirelessDevicesService = wirelessDevicesService;
            _centralService = centralService;
            _onlineService = onlineService;
            ShowBottomBar = true;
        }

        /// <summary>
        /// async void: the caller can't await it, so CellsVMs stays unset until both awaits finish.
        /// The periodic refresh starts before the firmware list arrives.
        /// </summary>
        public async void Init(DetailParameters detailParameters)
        {
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute();

            Title = detailParameters.Name;
            deviceId = detailParameters.Index;

            // Awaited before LoadCellVMs because LoadData indexes firmware[0].
            firmware = (await _onlineService.ReadFirmware()).FirmwareList;

            CellsVMs = await LoadCellVMs();
		}

        public override async Task Refresh()
        {
            // Guard shared with ExecuteSaveChangesCommand: a refresh tick is dropped while a save
            // or an earlier refresh is still running.
            if (IsBusy)
                return;
            else
            {
                try
                {
                    IsBusy = true;

                    // The refresh work is posted to the main thread and this method returns right
                    // after posting it; IsBusy stays true until the posted lambda reaches its last
                    // line.
                    Cirrious.CrossCore.Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                    {
                        var readMenu = await _centralService.RefreshAsync();

                        if (readMenu)
                            Cirrious.CrossCore.Mvx.Trace("... Menu Refreshed");
                        else
                        {
                            // After a failed refresh a reconnect is tried; the loading dialog
                            // shown here is hidden once ConnectAsync reports true.
                            UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
                            Cirrious.CrossCore.Mvx.Trace("... Connection Lost");

                            var connected = await _centralService.ConnectAsync();
                            if (connected)
                            {
                                UserDialogs.Instance.HideLoading();
                            }
                        }
                        IsBusy = false;
                    });
                }
                catch (Exception e)
                {
                    Mvx.Error(e.Message);
                }
            }
        }

        /// <summary>
        /// Builds a fresh row list on each call, so any earlier toggles are discarded; Init and
        /// ReloadData assign the result to CellsVMs.
        /// </summary>
        async Task<System.Collections.ObjectModel.ObservableCollection<CellViewModel>> LoadCellVMs() {
            var cells = new List<CellViewModel>();

            var data = await LoadData();

            // Header row at position 0. UpdateData removes exactly one leading entry, so this must
            // stay the first and only non-slot row.
            cells.Add(new CellViewModel
            {
                CellDisplayText = "Índice do dispositivo",
                CellIsGap = true
            });

            foreach (var i in data)
            {
                cells.Add(new CellViewModel(i)
                {
                    CellDisplayText = i.Name + i.Id,
                    ItemCommand = new Cirrious.MvvmCross.ViewModels.MvxCommand<CellViewModel>(cell =>
                    {
                        // On a tap, the list captured by this closure is first passed to
                        // CheckRadioButton, and then the tapped row flips between the strings
                        // "true" and "false". UpdateData later searches for the value "true".
                        cells = CheckRadioButton(cells);

                        cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                    })
                });
            }

            return new System.Collections.ObjectModel.ObservableCollection<CellViewModel>(cells);
        }

        /// <summary>
        /// Chooses an inclusive first and last slot number and a protocol key from deviceId and the
        /// first firmware value, then emits one unselected Item per slot. Nothing is awaited, so it
        /// completes synchronously.
        /// </summary>
        async Task<List<Item>> LoadData()
        {
            var data = new List<Item>();

            int initialIndex = 0;
            int finalIndex = 0;
            ItemKeys key = ItemKeys.WirelessAccessoryInclusion;

            if (deviceId == 0)  //Controls
            {
                if (firmware[0].Value == "AMT 8000")
                {
                    initialIndex = 0;
                    finalIndex = 96;
                    key = ItemKeys.WirelessAccessoryInclusion;
                }
                else
                {
                    initialIndex = 0;
                    finalIndex = 60;
                    key = ItemKeys.WirelessAccessoryInclusion;
                }
            }
            else if (deviceId == 1)  //Sensors
            {
                if (firmware[0].Value == "AMT 4010 Smart")
                {
                    initialIndex = 17;
                    finalIndex = 64;
                }
                else if (firmware[0].Value == "ANM 24 NET")
                {
                    initialIndex = 5;
                    finalIndex = 24;
                }
                else if (firmware[0].Value == "AMT 8000")
                {
                    initialIndex = 1;
                    finalIndex = 64;
                }
                else
                {
                    initialIndex = 25;
                    finalIndex = 48;
                }

                key = ItemKeys.WirelessSensorInclusion;
            }
            else if (deviceId == 2)  //PanicKey
            {
                // Default start of 1 for this category; two of the firmware branches below reset
                // it to 0.
                initialIndex = 1;
                if (firmware[0].Value == "AMT 4010 Smart" || firmware[0].Value == "AMT 2118 EG")
                {
                    finalIndex = 60;
                }
                else if (firmware[0].Value == "ANM 24 NET")
                {
                    initialIndex = 0;
                    finalIndex = 29;
                }
                else if (firmware[0].Value == "AMT 8000")
                {
                    initialIndex = 0;
                    finalIndex = 96;
                }
                else
                {
                    finalIndex = 16;
                }

                key = ItemKeys.WirelessPanicKeyInclusion;
            }
            else if (deviceId == 3)  //PanicKeySilent
            {
                initialIndex = 1;
                if (firmware[0].Value == "AMT 4010 Smart" || firmware[0].Value == "AMT 2118 EG")
                {
                    finalIndex = 60;
                }
                else if (firmware[0].Value == "ANM 24 NET")
                {
                    initialIndex = 0;
                    finalIndex = 29;
                }
                else if (firmware[0].Value == "AMT 8000")
                {
                    initialIndex = 0;
                    finalIndex = 96;
                }
                else
                {
                    finalIndex = 16;
                }

                key = ItemKeys.WirelessPanicKeySilentInclusion;
            }
            else if (deviceId == 4)  //Fire
            {
                initialIndex = 1;
                if (firmware[0].Value == "AMT 4010 Smart" || firmware[0].Value == "AMT 2118 EG")
                {
                    // This one-slot range gives a single row with Id "1"; UpdateData then replaces
                    // that number with the fixed value 231.
                    finalIndex = 1;
                }
                else
                {
                    finalIndex = 16;
                }

                key = ItemKeys.WirelessFireKeyInclusion;
            }
            else if (deviceId == 5)  //Emergency
            {
                if (firmware[0].Value == "ANM 24 NET")
                {
                    initialIndex = 0;
                    finalIndex = 29;
                }
                else if (firmware[0].Value == "AMT 8000")
                {
                    initialIndex = 0;
                    finalIndex = 96;
                }
                else
                {
                    initialIndex = 1;
                    finalIndex = 1;
                }

                key = ItemKeys.WirelessEmergencyKeyInclusion;
            }
            else if (deviceId == 6)  //PGM
            {
                // The key depends on the firmware here: two branches use the SASE remote key and
                // the others use the PGM key.
                initialIndex = 1;
                if (firmware[0].Value == "AMT 4010 Smart")
                {
                    finalIndex = 19;
                    key = ItemKeys.WirelessPGMInclusion;
                }
                else if (firmware[0].Value == "ANM 24 NET")
                {
                    initialIndex = 0;
                    finalIndex = 29;
                    key = ItemKeys.WirelessSASERemoteInclusion;
                }
                else if (firmware[0].Value == "AMT 8000")
                {
                    initialIndex = 1;
                    finalIndex = 16;
                    key = ItemKeys.WirelessSASERemoteInclusion;
                }
                else
                {
                    finalIndex = 2;
                    key = ItemKeys.WirelessPGMInclusion;
                }

            }
            else if (deviceId == 7)  //SASE Remote Activation
            {
                if (firmware[0].Value == "AMT 8000")
                {
                    initialIndex = 0;
                    finalIndex = 96;
                    key = ItemKeys.WirelessSASERemoteInclusionPartialActivation;
                }
                else
                {
                    initialIndex = 0;
                    finalIndex = 29;
                    key = ItemKeys.WirelessSASERemoteInclusionPartialActivation;
                }
            }
            else if (deviceId == 8)  //SASE Remote Deactivation
            {
                if (firmware[0].Value == "AMT 8000")
                {
                    initialIndex = 0;
                    finalIndex = 96;
                    key = ItemKeys.WirelessSASERemoteInclusionPartialActivation;
                }
                else
                {
                    initialIndex = 0;
                    finalIndex = 29;
                    key = ItemKeys.WirelessSASERemoteInclusionPartialDeactivation;
                }
            }
            else if (deviceId == 9) //Keyboard
            {
                initialIndex = 1;
                finalIndex = 16;
                key = ItemKeys.WirelessKeyboardInclusion;
            }
            else if (deviceId == 10) //Siren
            {
                initialIndex = 1;
                finalIndex = 16;
                key = ItemKeys.WirelessSirenInclusion;
            }
            else if (deviceId == 11) //Repeater
            {
                initialIndex = 1;
                finalIndex = 4;
                key = ItemKeys.WirelessRepeaterInclusion;
            }

            // Bounds are inclusive: 0..96 produces 97 rows with Ids "0" to "96", and 1..4 produces
            // four rows. Every row starts at "false", so nothing is preselected.
            for (int i = initialIndex; i <= finalIndex; i++)
            {
                var item = new Item
                {
                    Key = key,
                    Value = "false",
                    Id = i.ToString(),
                    TargetType = ItemType.Text
                };
                data.Add(item);
            }
                
            return data;
        }

        async Task ReloadData() {
            CellsVMs = await LoadCellVMs();
        }

        /// <summary>
        /// Rebuilds the rows, which clears every selection, before the base class runs its own
        /// reset.
        /// </summary>
        public override async Task ExecuteResetChangesCommand() {
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }

        /// <summary>
        /// Skipped entirely while IsBusy is set by a refresh or another save. The loading dialog
        /// opened here is closed inside UpdateData.
        /// </summary>
        public async override Task ExecuteSaveChangesCommand()
        {
            if (!IsBusy)
            {
                IsBusy = true;

                UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingTitle);

                await UpdateData();

                IsBusy = false;
            }
        }

        async Task UpdateData()
        {
            try
            {
                var cells = CellsVMs.Select(i => i.CurrentItemModel).ToList();
                // Drops the header row that LoadCellVMs adds first, so only slot rows remain.
                cells.RemoveAt(0);

                // Find returns the first row whose value is "true"; if no row is set, an error is
                // shown and nothing is sent.
                var itensToBeUpdated = cells.Find(x => x.Value == "true");
                if (itensToBeUpdated == null)
                {
                    UserDialogs.Instance.ShowError("Nenhum índice selecionado!");
                    return;
                }

                // The Id was written by i.ToString() in LoadData, so it parses back to the slot
                // number.
                var index = int.Parse(itensToBeUpdated.Id);

                // For firmware other than the two values tested here, the slot number is moved
                // into a numeric block for its category before it is sent. Example: category 2
                // with slot "5" becomes 5 + 170 = 175, and category 0 with slot "7" becomes 107.
                if (firmware[0].Value != "ANM 24 NET" && firmware[0].Value != "AMT 8000")
                {
                    if (deviceId == 0)
                    {
                        index += 100;
                    }
                    else if (deviceId == 2)
                    {
                        index += 170;
                    }
                    else if (deviceId == 3)
                    {
                        if (firmware[0].Value == "AMT 4010 Smart" || firmware[0].Value == "AMT 2118 EG")
                        {
                            index += 170;
                        }
                        else
                        {
                            index += 190;
                        }
                    }
                    else if (deviceId == 4)
                    {
                        if (firmware[0].Value == "AMT 4010 Smart" || firmware[0].Value == "AMT 2118 EG")
                        {
                            // Assigned, not added: on these firmware values the single fire slot
                            // is always sent as 231.
                            index = 231;
                        }
                        else
                        {
                            index += 210;
                        }
                    }
                    else if (deviceId == 5)
                    {
                        if (firmware[0].Value == "AMT 4010 Smart" || firmware[0].Value == "AMT 2118 EG")
                        {
                            index = 170;
                        }
                        else
                        {
                            index = 231;
                        }
                    }
                    else if (deviceId == 6)
                    {
                        index += 231;
                    }
                }

                // First attempt. If it answers with the retry value, the loading message changes
                // and further attempts follow.
                var result = await _wirelessDevicesService.AddDevice(deviceId, index);

                if (result == CommandTypes.WIRELESSADDDEVICERETRY)
                {
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.ShowLoading(WordsAndPhrases.AddWirelessDevice);
                }

                // The deadline is taken after the first call returns, so the repeated attempts get
                // ten more seconds however long that first call took.
                DateTime initialDate = DateTime.Now.AddSeconds(10);

                // Calls AddDevice back to back, with no delay, until an answer other than retry
                // arrives or the deadline passes; a call started before the deadline runs to
                // completion.
                while (result == CommandTypes.WIRELESSADDDEVICERETRY && DateTime.Now < initialDate)
                {
                    result = await _wirelessDevicesService.AddDevice(deviceId, index);
                }

                UserDialogs.Instance.HideLoading();

                // Each recognized answer gets its own message; an answer other than these three
                // and the retry value shows nothing once the dialog closes.
                if (result == CommandTypes.WIRELESSADDDEVICEACK)
                {
                    UserDialogs.Instance.ShowSuccess("Dispositivo cadastrado com sucesso!");
                }
                else if (result == CommandTypes.WIRELESSADDDEVICEINVALID)
                {
                    UserDialogs.Instance.ShowError("Dispositivo RF inválido!");
                }
                else if (result == CommandTypes.WIRELESSADDDEVICEALREADYRECORDED)
                {
                    UserDialogs.Instance.ShowError("Dispositivo já gravado!");
                }
                // Still getting the retry value after the loop means the deadline expired without
                // another answer.
                if (result == CommandTypes.WIRELESSADDDEVICERETRY)
                {
                    UserDialogs.Instance.ShowError("Não foi possível ler o dispositivo");
                }
            }
            catch (Exception e)
            {
                // Any exception, such as a failed parse of the Id or an error from AddDevice,
                // closes the dialog and reports a generic failure; the caller then clears IsBusy.
                Mvx.Trace(e.Message);
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.ShowError("Não foi possível cadastrar o dispositivo");
            }
        }
    }
}
