/*
 * Builds the top-level menu of wireless device categories that can be removed. Each cell opens
 * WirelessDevicesDeleteGenericViewModel with a DetailParameters whose Index selects that
 * category's branch in the generic view model and whose Name becomes its title. Which cells appear
 * depends on firmware[0].Value, so firmware must be read in Init before the cells are built.
 * Refresh keeps the connection alive on the same periodic schedule as the detail screen.
 */
using Amt2k.Core.Services;
using Amt2k.Core.ViewModels;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;

namespace Amt2k.Core
{
  public class WirelessDevicesDeleteViewModel : BaseCellViewModel
  {
    private readonly ICentralService _centralService;
    private string _itemDetailsJson = string.Empty;
    List<Item> firmware;
    readonly IOnlineService _onlineService;

    public WirelessDevicesDeleteViewModel(ICentralService centralService, IOnlineService onlineService)
    {
      _onlineService = onlineService;
      _centralService = centralService;
      // The bottom bar stays hidden because this screen only navigates and never saves.
      ShowBottomBar = false;
    }
    /// <summary>
    /// Firmware has to be awaited before LoadCellVMs, which indexes firmware[0].
    /// </summary>
    public async void Init()
    {
      this.TimePeriodicTask = 10;
      StartPeriodicTaskCommand.Execute(null);
      StartPeriodicRefreshCommand.Execute(null);
      Title = "Remover dispositivo sem fio";
      firmware = (await _onlineService.ReadFirmware()).FirmwareList;
      CellsVMs = await LoadCellVMs();
    }
    /// <summary>
    /// Same flow as the detail screen: IsBusy stays set until the posted main-thread action
    /// finishes, and the loading dialog is hidden only when ConnectAsync returns true.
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
    /// Example counts: firmware matching neither of the strings tested gives seven cells (control,
    /// PGM, sensor, two panic kinds, fire and medical emergency). The string tested first gives
    /// seven cells, replacing control and fire with the two activation cells. The string tested
    /// second gives six cells (control, keypad, siren, repeater, PGM and sensor).
    /// </summary>
    async Task<System.Collections.ObjectModel.ObservableCollection<CellViewModel>> LoadCellVMs()
    {
      var cells = new List<CellViewModel>();

      // Every firmware except the one tested here gets the control cell. Only the one compared
      // just below also gets keypad, siren and repeater, which use Index 9, 10 and 11.
      if (firmware[0].Value != "ANM 24 NET")
      {
        cells.Add(new CellViewModel
        {
          CellDisplayText = "Controle",
          CellIsDescription = true,
          ItemCommand = new MvxCommand(() =>
                {
                  ShowViewModel<WirelessDevicesDeleteGenericViewModel>(new DetailParameters { Index = 0, Name = "Remover controle" });
                })
        });

        if (firmware[0].Value == "AMT 8000")
        {
          cells.Add(new CellViewModel
          {
            CellDisplayText = "Teclado",
            CellIsDescription = true,
            ItemCommand = new MvxCommand(() =>
            {
              ShowViewModel<WirelessDevicesDeleteGenericViewModel>(new DetailParameters { Index = 9, Name = "Remover Teclado" });
            })
          });

          cells.Add(new CellViewModel
          {
            CellDisplayText = "Sirene",
            CellIsDescription = true,
            ItemCommand = new MvxCommand(() =>
            {
              ShowViewModel<WirelessDevicesDeleteGenericViewModel>(new DetailParameters { Index = 10, Name = "Remover Sirene" });
            })
          });

          cells.Add(new CellViewModel
          {
            CellDisplayText = "Repetidor",
            CellIsDescription = true,
            ItemCommand = new MvxCommand(() =>
            {
              ShowViewModel<WirelessDevicesDeleteGenericViewModel>(new DetailParameters { Index = 11, Name = "Remover Repetidor" });
            })
          });
        }
      }
      else
      {
        // In this else branch Value always equals the string tested above, so this inner test
        // always passes and both activation cells, Index 7 and 8, are added.
        if (firmware[0].Value != "AMT 8000")
        {
          cells.Add(new CellViewModel
          {
            CellDisplayText = "Ativação total",
            CellIsDescription = true,
            ItemCommand = new MvxCommand(() =>
                  {
                    ShowViewModel<WirelessDevicesDeleteGenericViewModel>(new DetailParameters { Index = 7, Name = "Remover ativação total" });
                  })
          });

          cells.Add(new CellViewModel
          {
            CellDisplayText = "Ativação parcial",
            CellIsDescription = true,
            ItemCommand = new MvxCommand(() =>
            {
              ShowViewModel<WirelessDevicesDeleteGenericViewModel>(new DetailParameters { Index = 8, Name = "Remover ativação parcial" });
            })
          });
        }
      }

      // PGM and sensor cells are added for every firmware.
      cells.Add(new CellViewModel
      {
        CellDisplayText = "PGM",
        CellIsDescription = true,
        ItemCommand = new MvxCommand(() =>
              {
                ShowViewModel<WirelessDevicesDeleteGenericViewModel>(new DetailParameters { Index = 6, Name = "Remover PGM" });
              })
      });


      cells.Add(new CellViewModel
      {
        CellDisplayText = "Sensor",
        CellIsDescription = true,
        ItemCommand = new MvxCommand(() =>
              {
                ShowViewModel<WirelessDevicesDeleteGenericViewModel>(new DetailParameters { Index = 1, Name = "Remover sensor" });
              })
      });

      // The panic, silent panic and medical emergency cells are skipped only for the firmware that
      // received keypad, siren and repeater.
      if (firmware[0].Value != "AMT 8000")
      {
        cells.Add(new CellViewModel
        {
          CellDisplayText = "Pânico",
          CellIsDescription = true,
          ItemCommand = new MvxCommand(() =>
                {
                  ShowViewModel<WirelessDevicesDeleteGenericViewModel>(new DetailParameters { Index = 2, Name = "Remover pânico" });
                })
        });

        cells.Add(new CellViewModel
        {
          CellDisplayText = "Pânico silencioso",
          CellIsDescription = true,
          ItemCommand = new MvxCommand(() =>
                {
                  ShowViewModel<WirelessDevicesDeleteGenericViewModel>(new DetailParameters { Index = 3, Name = "Remover pânico silencioso" });
                })
        });

        // The fire cell, Index 4, is left out for the firmware that gets the activation cells.
        if (firmware[0].Value != "ANM 24 NET")
        {
          cells.Add(new CellViewModel
          {
            CellDisplayText = "Incêndio",
            CellIsDescription = true,
            ItemCommand = new MvxCommand(() =>
                  {
                    ShowViewModel<WirelessDevicesDeleteGenericViewModel>(new DetailParameters { Index = 4, Name = "Remover incêndio" });
                  })
          });
        }

        cells.Add(new CellViewModel
        {
          CellDisplayText = "Emergência médica",
          CellIsDescription = true,
          ItemCommand = new MvxCommand(() =>
                {
                  ShowViewModel<WirelessDevicesDeleteGenericViewModel>(new DetailParameters { Index = 5, Name = "Remover emergência médica" });
                })
        });
      }

      return cells.ToObservableCollection();
    }

    async Task ReloadData()
    {
      CellsVMs = await LoadCellVMs();
    }

    /// <summary>
    /// Rebuilds the cells from the already loaded firmware before the base reset runs.
    /// </summary>
    public override async Task ExecuteResetChangesCommand()
    {
      await ReloadData();
      await base.ExecuteResetChangesCommand();
    }
  }
}
