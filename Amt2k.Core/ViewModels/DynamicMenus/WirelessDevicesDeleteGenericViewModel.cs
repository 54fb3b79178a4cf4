/*
 * Shows the selectable index slots for one wireless device category and deletes the one the user
 * picks. Init reads the firmware list, and LoadData turns the category (deviceId) and
 * firmware[0].Value into an inclusive index range and an item key. LoadCellVMs wraps each index in
 * a toggle cell under a header cell. On save, UpdateData takes the first selected index and, for
 * most firmware, shifts it into a per-category device number. It then calls DeleteDevice,
 * repeating the call while the result is Repeat. Refresh runs periodically and reconnects when a
 * refresh fails.
 */
using Amt2k.Core.Services;
using Amt2k.Core.ViewModels;
using Amt2k.Protocol;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;

namespace Amt2k.Core
{
  public class WirelessDevicesDeleteGenericViewModel : BaseCellViewModel
  {
    private readonly IWirelessDevicesService _wirelessDevicesService;
    private readonly ICentralService _centralService;
    /// <summary>
    /// Category chosen in the parent menu through DetailParameters.Index; the values 0 to 11 are
    /// handled by the branches of LoadData and UpdateData.
    /// </summary>
    int deviceId;
    private string _itemDetailsJson = string.Empty;
    /// <summary>
    /// Only the first entry's Value is ever tested. It must be loaded before LoadData or UpdateData
    /// run, because both index firmware[0].
    /// </summary>
    List<Item> firmware;
    readonly IOnlineService _onlineService;

    public WirelessDevicesDeleteGenericViewModel(IWirelessDevicesService wirelessDevicesService, ICentralService centralService, IOnlineService onlineService)
    {
      _wirelessDevicesService = wirelessDevicesService;
      _centralService = centralService;
      _onlineService = onlineService;
      ShowBottomBar = true;
    }
    /// <summary>
    /// The order matters: firmware has to be awaited before LoadCellVMs, since LoadData reads
    /// firmware[0]. The periodic task is configured first, with TimePeriodicTask set to 10.
    /// </summary>
    public async void Init(DetailParameters detailParameters)
    {
      this.TimePeriodicTask = 10;
      StartPeriodicTaskCommand.Execute(null);
      StartPeriodicRefreshCommand.Execute(null);
      Title = detailParameters.Name;
      deviceId = detailParameters.Index;
      firmware = (await _onlineService.ReadFirmware()).FirmwareList;
      CellsVMs = await LoadCellVMs();
    }
    /// <summary>
    /// The IsBusy guard skips a refresh while a save or an earlier refresh is running. IsBusy is
    /// cleared only at the end of the posted main-thread action, not when this method returns.
    /// </summary>
    public override async Task Refresh()
    {
      if (!IsBusy)
      {
        try
        {
          IsBusy = true;

          var _dispatcher = Mvx.Resolve<IMvxMainThreadDispatcher>();

          _dispatcher.RequestMainThreadAction(async () =>
          {
            if (await _centralService.RefreshAsync())
            {
              Mvx.Trace("... Menu Refreshed");
            }
            else
            {
              // The loading dialog is hidden only when ConnectAsync returns true.
              UserDialogs.Instance.ShowLoading("Reconectando!\nAguarde...");
              Mvx.Trace("... Connection Lost");

              if (await _centralService.ConnectAsync())
              {
                UserDialogs.Instance.HideLoading();
              }
            }

            IsBusy = false;
          });
        }
        catch (Exception ex)
        {
          Mvx.Error(ex.Message);
        }
      }
    }
    /// <summary>
    /// The returned collection always starts with a header gap cell, which UpdateData removes by
    /// position before looking for a selection.
    /// </summary>
    async Task<System.Collections.ObjectModel.ObservableCollection<CellViewModel>> LoadCellVMs()
    {
      List<CellViewModel> cells = new List<CellViewModel>();
      List<Item> wirelessModels = await LoadData();

      cells.Add(new CellViewModel
      {
        CellDisplayText = "Índice do dispositivo",
        CellIsGap = true
      });

      foreach (Item wirelessModel in wirelessModels)
      {
        cells.Add(new CellViewModel(wirelessModel)
        {
          CellDisplayText = wirelessModel.Name + wirelessModel.Id,
          ItemCommand = new MvxCommand<CellViewModel>(cell =>
                {
                  // CheckRadioButton is applied to the whole list before the tapped cell's
                  // ItemValue flips between the strings "true" and "false".
                  cells = CheckRadioButton(cells);
                  cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                })
        });
      }

      return cells.ToObservableCollection();
    }
    /// <summary>
    /// Picks an inclusive [start, end] range and an item key from deviceId, adjusted for
    /// firmware[0].Value. Example: for controls (0) with firmware other than the first string
    /// tested, the range is 0 to 60, giving 61 items. A deviceId outside 0 to 11 keeps start and
    /// end at 0, which yields one item with Id "0" and the controller key.
    /// </summary>
    async Task<List<Item>> LoadData()
    {
      var temp = new List<Item>();
      int start = 0;
      int end = 0;
      ItemKeys itemKey = ItemKeys.DeleteWirelessController;

      if (deviceId == 0) // CONTROLS
      {
        if (firmware[0].Value == "AMT 8000")
        {
          start = 0;
          end = 96;
          itemKey = ItemKeys.DeleteWirelessController;
        }
        else
        {
          start = 0;
          end = 60;
          itemKey = ItemKeys.DeleteWirelessController;
        }
      }
      else if (deviceId == 1) // SENSORS
      {
        if (firmware[0].Value == "AMT 4010 Smart")
        {
          start = 17;
          end = 64;
        }
        else if (firmware[0].Value == "ANM 24 NET")
        {
          start = 5;
          end = 24;
        }
        else if (firmware[0].Value == "AMT 8000")
        {
          start = 1;
          end = 64;
        }
        else
        {
          start = 25;
          end = 48;
        }

        itemKey = ItemKeys.DeleteWirelessSensor;
      }
      else if (deviceId == 2) // NOTIFYING PANIC
      {
        start = 1;
        if (firmware[0].Value == "AMT 4010 Smart" || firmware[0].Value == "AMT 2118 EG")
        {
          end = 60;
        }
        else if (firmware[0].Value == "ANM 24 NET")
        {
          start = 0;
          end = 29;
        }
        else if (firmware[0].Value == "AMT 8000")
        {
          start = 0;
          end = 96;
        }
        else
        {
          end = 16;
        }
        itemKey = ItemKeys.DeleteWirelessNotifyPanic;
      }
      else if (deviceId == 3) // SILENT PANIC
      {
        start = 1;
        if (firmware[0].Value == "AMT 4010 Smart" || firmware[0].Value == "AMT 2118 EG")
        {
          end = 60;
        }
        else if (firmware[0].Value == "ANM 24 NET")
        {
          start = 0;
          end = 29;
        }
        else if (firmware[0].Value == "AMT 8000")
        {
          start = 0;
          end = 96;
        }
        else
        {
          end = 16;
        }
        itemKey = ItemKeys.DeleteWirelessNotifySilentPanic;
      }
      else if (deviceId == 4) // FIRE
      {
        start = 1;
        if (firmware[0].Value == "AMT 4010 Smart" || firmware[0].Value == "AMT 2118 EG")
        {
          // Range 1 to 1 gives a single entry. UpdateData later replaces whatever index is picked
          // with a fixed value for these firmware strings.
          end = 1;
        }
        else
        {
          end = 16;
        }
        itemKey = ItemKeys.DeleteWirelessNotifyFire;
      }
      else if (deviceId == 5) // MEDICAL EMERGENCY
      {
        if (firmware[0].Value == "ANM 24 NET")
        {
          start = 0;
          end = 29;
        }
        else if (firmware[0].Value == "AMT 8000")
        {
          start = 0;
          end = 96;
        }
        else
        {
          // The fallback branch also offers a single index, 1.
          start = 1;
          end = 1;
        }

        itemKey = ItemKeys.DeleteWirelessNotifyEmergency;
      }
      else if (deviceId == 6) // PGM
      {
        start = 1;
        if (firmware[0].Value == "AMT 4010 Smart")
        {
          end = 19;
          itemKey = ItemKeys.DeleteWirelessPGM;
        }
        else if(firmware[0].Value == "ANM 24 NET")
        {
          start = 0;
          end = 29;
          itemKey = ItemKeys.DeleteWirelessPGMAnm24Net;
        }
        else if (firmware[0].Value == "AMT 8000")
        {
          start = 1;
          end = 16;
          itemKey = ItemKeys.DeleteWirelessPGMAnm24Net;
        }
        else
        {
          end = 2;
          itemKey = ItemKeys.DeleteWirelessPGM;
        }
      }
      else if (deviceId == 7) // TOTAL ACTIVATION
      {
        if (firmware[0].Value == "AMT 8000")
        {
          start = 0;
          end = 96;
          itemKey = ItemKeys.DeleteWirelessTotalActivation;
        }
        else
        {
          start = 0;
          end = 29;
          itemKey = ItemKeys.DeleteWirelessTotalActivation;
        }
      }
      else if (deviceId == 8) // PARTIAL ACTIVATION
      {
        if (firmware[0].Value == "AMT 8000")
        {
          start = 0;
          end = 96;
          itemKey = ItemKeys.DeleteWirelessTotalActivation;
        }
        else
        {
          start = 0;
          end = 29;
          itemKey = ItemKeys.DeleteWirelessPartialActivation;
        }
      }
      else if (deviceId == 9) // KEYBOARD
      {
        start = 1;
        end = 16;
        itemKey = ItemKeys.DeleteWireless8000Keyboard;
      }
      else if (deviceId == 10) // WIRELESS SIREN
      {
        start = 1;
        end = 16;
        itemKey = ItemKeys.DeleteWireless8000AlarmsMouth;
      }
      else if (deviceId == 11) // REPEATER
      {
        start = 1;
        end = 4;
        itemKey = ItemKeys.DeleteWirelessRepeter;
      }

      // Both bounds are included. Each item starts unselected ("false"), and its Id is the slot
      // number as a string, which UpdateData parses back.
      for (int i = start; i <= end; i++)
      {
        Item temporaryItem = new Item { Key = itemKey, Value = "false", Id = i.ToString(), TargetType = ItemType.Label };
        temp.Add(temporaryItem);
      }

      return temp;
    }
    async Task ReloadData()
    {
      CellsVMs = await LoadCellVMs();
    }

    public override async Task ExecuteResetChangesCommand()
    {
      await ReloadData();
      await base.ExecuteResetChangesCommand();
    }
    public override async Task ExecuteSaveChangesCommand()
    {
      if (!IsBusy)
      {
        IsBusy = true;
        UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingTitle);
        await UpdateData();
        IsBusy = false;
      }
    }
    /// <summary>
    /// Turns the first selected cell into a device index and asks the service to delete it,
    /// reporting the outcome in a dialog.
    /// </summary>
    async Task UpdateData()
    {
      try
      {
        List<Item> result = CellsVMs.Select(i => i.CurrentItemModel).ToList();
        // Drops the header gap cell added first by LoadCellVMs, so only index items remain.
        result.RemoveAt(0);
        // Find returns the first item whose Value is "true", so if several cells were left
        // selected, the one nearest the top wins.
        Item currentItem = result.Find(x => x.Value == "true");

        if (currentItem == null)
        {
          UserDialogs.Instance.ShowError("Nenhum índice selecionado!", 2000);
          return;
        }

        int deviceIndex = int.Parse(currentItem.Id);

        // For every firmware other than the two strings compared here, the slot number is shifted
        // into a category-specific range. Example: silent panic (3) on the default firmware with
        // Id "4" becomes 4 + 190 = 194. Controls with Id "5" become 105. Categories 1 and 7 to 11
        // are never shifted.
        if (firmware[0].Value != "ANM 24 NET" && firmware[0].Value != "AMT 8000")
        {
          if(deviceId == 0) // CONTROLS
          {
            deviceIndex = deviceIndex + 100;
          }
          else if(deviceId == 2) // NOTIFYING PANIC
          {
            deviceIndex = deviceIndex + 170;
          }
          else if (deviceId == 3) // SILENT PANIC
          {
            if (firmware[0].Value == "AMT 4010 Smart" || firmware[0].Value == "AMT 2118 EG")
            {
              deviceIndex = deviceIndex + 170;
            }
            else
            {
              deviceIndex = deviceIndex + 190;
            }
          }
          else if (deviceId == 4) // FIRE
          {
            if (firmware[0].Value == "AMT 4010 Smart" || firmware[0].Value == "AMT 2118 EG")
            {
              // The chosen slot is ignored here and a fixed number is sent.
              deviceIndex = 231;
            }
            else
            {
              deviceIndex = deviceIndex + 210;
            }
          }
          else if (deviceId == 5) // MEDICAL EMERGENCY
          {
            if (firmware[0].Value == "AMT 4010 Smart" || firmware[0].Value == "AMT 2118 EG")
            {
              // Medical emergency always sends a fixed number, 170 or 231, whichever slot was
              // picked.
              deviceIndex = 170;
            }
            else
            {
              deviceIndex = 231;
            }
          }
          else if (deviceId == 6) // PGM
          {
            deviceIndex = deviceIndex + 231;
          }
        }

        Amt2k.Protocol.CommandTypes _result = await _wirelessDevicesService.DeleteDevice(deviceId, deviceIndex);
        if (_result == CommandTypes.Repeat)
        {
          UserDialogs.Instance.HideLoading();
          UserDialogs.Instance.ShowLoading(WordsAndPhrases.AddWirelessDevice);
          // While the result is Repeat, the call is made again straight away, under a different
          // loading message. The loop ends only when another result comes back or an exception is
          // thrown.
          while (_result == CommandTypes.Repeat)
          {
            _result = await _wirelessDevicesService.DeleteDevice(deviceId, deviceIndex);
          }
        }

        UserDialogs.Instance.HideLoading();

        // Success and NotFoundDevice get their own messages. Every other CommandTypes value shares
        // the generic failure message.
        if (_result == CommandTypes.Success)
        {
          UserDialogs.Instance.ShowSuccess("Dispositivo removido com sucesso!", 2000);
        }
        else if (_result == CommandTypes.NotFoundDevice)
        {
          UserDialogs.Instance.ShowError("Dispositivo não está cadastrado!", 2000);
        }
        else
        {
          UserDialogs.Instance.ShowError("Não foi possível remover o dispositivo, tente novamente mais tarde!", 2000);
        }
      }
      catch (Exception ex)
      {
        // Any exception from parsing, the service or the dialogs lands here, so the loading dialog
        // is hidden and the generic failure is shown instead.
        Mvx.Trace(ex.Message);
        UserDialogs.Instance.HideLoading();
        UserDialogs.Instance.ShowError("Não foi possível remover o dispositivo, tente novamente mais tarde!", 2000);
      }
    }
  }
}
