/*
 * Builds the top-level password menu: fixed entries for default passwords and users, plus a PGM
 * entry when the password service holds any PGM passwords. Each entry is a description cell with
 * no item, and its command navigates to the matching screen. Init builds the menu once. Refresh
 * calls RefreshAsync on the central service and reconnects when that fails, guarded by IsBusy.
 */
using Amt2k.Core.Helpers;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Amt2k.Core.ViewModels
{
    public class PasswordViewModel : BaseCellViewModel
    {
        readonly IPasswordService _passwordService;
        readonly ICentralService _centralService;

        public PasswordViewModel(IPasswordService passwordService, ICentralService centralService)
        {
            Title = "Senhas";

            _passwordService = passwordService;
            _centralService = centralService;
        }

        public async void Init()
        {
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute();
            StartPeriodicRefreshCommand.Execute();
            // The menu is built once here, and Refresh as written does not rebuild CellsVMs, so
            // the PGM entry reflects the PGM passwords present at load time.
            CellsVMs = await LoadCellVMs();
        }

        public async override Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    // IsBusy stays set until the posted main-thread lambda finishes.
                    IsBusy = true;
                    var dispatcher = Mvx.Resolve<IMvxMainThreadDispatcher>();

                    dispatcher.RequestMainThreadAction(async () =>
                   {
                       // this method will be executed on the main UI thread
                       if (await _centralService.RefreshAsync())
                       {
                            Mvx.Trace("... Menu Refreshed");
                       }
                       else
                       {
                           // The overlay is hidden only when the reconnect succeeds.
                           Acr.UserDialogs.UserDialogs.Instance.ShowLoading(WordsAndPhrases.ReconnectingMessage);
                            Mvx.Trace("... Connection Lost");
                           if (await _centralService.ConnectAsync())
                           {
                               Acr.UserDialogs.UserDialogs.Instance.HideLoading();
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

        async Task<System.Collections.ObjectModel.ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var cells = new List<CellViewModel>();
            // Must finish before the PGM check below, which reads the wrapper that ReadAsync
            // fills.
            await LoadData();


            // Menu cells carry a null item; only the display text, the description flag and the
            // navigation command are used.
            cells.Add(new CellViewModel(null)
            {
                CellDisplayText = "Senhas padrão",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => { ShowViewModel<PasswordDefaultsViewModel>(); }),

            });

            cells.Add(new CellViewModel(null)
            {
                CellDisplayText = "Usuários",
                CellIsDescription = true,
                ItemCommand = new MvxCommand(() => { ShowViewModel<PasswordUsersViewModel>(); }),
            });

            // Added only when at least one PGM password was read; with a Count of 0, the menu has
            // two entries.
            if (_passwordService.PasswordWrapper.PgmsPasswords.Count != 0)
            {
                cells.Add(new CellViewModel(null)
                {
                    CellDisplayText = "PGM's",
                    CellIsDescription = true,
                    ItemCommand = new MvxCommand(() => { ShowViewModel<PasswordPgmViewModel>(); }),
                });
            }

            return cells.ToObservableCollection();
        }

        async Task LoadData()
        {
            // The result is not returned; callers read it through
            // _passwordService.PasswordWrapper.
            await _passwordService.ReadAsync();
        }
    }
}
