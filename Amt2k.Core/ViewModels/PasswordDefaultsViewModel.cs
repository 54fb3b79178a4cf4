/*
 * Edits the panel's default passwords as editable cells, checks their format, and writes them back
 * through the password service. LoadData decides how many cells there are: only the master
 * password when UsersPasswords holds 29 entries, otherwise master, coercion, installer and remote
 * configuration, in that order. Validate and UpdateData both rely on that fixed order and use the
 * cell count to tell the two layouts apart. Refresh keeps the connection alive through the central
 * service, as the other settings screens do.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Amt2k.Core.Helpers;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;

namespace Amt2k.Core.ViewModels
{
    public class PasswordDefaultsViewModel : BaseCellViewModel
    {
        #region Services
        private readonly IPasswordService _passwordService;
        private readonly ICentralService _centralService;
        #endregion

        /// <summary>
        /// Set by LoadCellVMs. Validate reads it by index, so index 0 is the master password and
        /// indexes 1 to 3 exist only in the four-cell layout.
        /// </summary>
        private List<CellViewModel> cells;

        #region Constructors
        public PasswordDefaultsViewModel(IPasswordService passwordService, ICentralService centralService)
        {
            _passwordService = passwordService;
            _centralService = centralService;
            Title = "Padrão";
            ShowBottomBar = true;
        }
        #endregion

        #region Public Methods
        public async void Init()
        {
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute(null);

            // Reads the passwords and builds the cells. Until this finishes, cells is null.
            await ReloadData();
        }

        public override async Task Refresh()
        {
            // The IsBusy flag shared with save keeps a refresh from starting while a save or
            // another refresh is running.
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;
                    // Only the posting of this action is inside the try. Failures inside the
                    // lambda are not caught by it.
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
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

                        // IsBusy is released only after the refresh or reconnect attempt
                        // completes.
                        IsBusy = false;
                    });
                }
                catch (Exception ex)
                {
                    Mvx.Error(ex.Message);
                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Collects one message per invalid field and shows them together in one error dialog. It
        /// returns true only when no message was added.
        /// </summary>
        bool Validate()
        {
            var sb = new StringBuilder();
            var value = false;

            // Because && binds tighter than ||, this adds an error when the value is not a number,
            // or when it is non-empty and not four digits.
            if (!ValidationHelpers.IsNumber(cells[0].ItemValue) ||
                !ValidationHelpers.IsValidFourDigits(cells[0].ItemValue) &&
                cells[0].ItemValue != "")
            {
                sb.AppendLine("Campo Master deve ser numérico e conter 4 dígitos!");
            }

            // Only the four-cell layout has coercion, installer and remote configuration cells to
            // check.
            if (cells.Count() > 1)
            {
                // For coercion the number test is also guarded by a non-empty check, so an empty
                // coercion value adds no error here.
                if (cells[1].ItemValue != "" && !ValidationHelpers.IsNumber(cells[1].ItemValue) ||
                !ValidationHelpers.IsValidFourDigits(cells[1].ItemValue) &&
                cells[1].ItemValue != "")
                {
                    sb.AppendLine("Campo Coação deve ser numérico e conter 4 dígitos!");
                }

                // Installer uses the same rule as master: it must be a number, and a non-empty
                // value must also have four digits.
                if (!ValidationHelpers.IsNumber(cells[2].ItemValue) ||
                !ValidationHelpers.IsValidFourDigits(cells[2].ItemValue) &&
                cells[2].ItemValue != "")
                {
                    sb.AppendLine("Campo Instalador ser numérico deve conter 4 dígitos!");
                }

                // Remote configuration is checked for six digits rather than four.
                if (!ValidationHelpers.IsNumber(cells[3].ItemValue) ||
                !ValidationHelpers.IsValidSixDigits(cells[3].ItemValue) &&
                cells[3].ItemValue != "")
                {
                    sb.AppendLine("Campo Configuração remota deve ser numérico conter 6 dígitos!");
                }
            }

            if (sb.Length > 0)
            {
                UserDialogs.Instance.ShowError(sb.ToString(), 5000);
            }
            else
            {
                value = true;
            }

            return value;
        }

        async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            // The shared cells list is replaced on every load, so Validate always sees the cells
            // currently on screen.
            cells = new List<CellViewModel>();
            var resultData = await LoadData();

            foreach (var item in resultData)
            {

                // Each password Item becomes one cell, labelled with the item's Name.
                cells.Add(new CellViewModel(item)
                {
                    CellDisplayText = item.Name
                });
            }


            return ObservableCollection.ToObservableCollection(cells);
        }

        async Task<List<Item>> LoadData()
        {
            await _passwordService.ReadAsync();

            // With 29 user passwords only the master password is offered. Otherwise the list has
            // four items, and the order here fixes the indexes used by Validate and UpdateData.
            return _passwordService.PasswordWrapper.UsersPasswords.Count() == 29 ? 
                   new List<Item> {_passwordService.PasswordWrapper.MasterPassword} : 
                   new List<Item>
            {
                _passwordService.PasswordWrapper.MasterPassword,
                _passwordService.PasswordWrapper.Coercion,
                _passwordService.PasswordWrapper.Installer,
                _passwordService.PasswordWrapper.RemoteConfiguration
            };
        }

        async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        public override async Task ExecuteResetChangesCommand()
        {
            // The reset first reloads fresh values from the panel, then runs the base reset.
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }

        public override async Task ExecuteSaveChangesCommand()
        {
            // Validate runs before the busy check, so it can show its error dialog even while
            // another operation is in progress.
            if (Validate() && !IsBusy)
            {
                IsBusy = true;
                UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);
                await UpdateData();
                UserDialogs.Instance.HideLoading();
                IsBusy = false;
            }
        }

        async Task UpdateData()
        {
            try
            {
                // Items are copied back by position, matching the order built in LoadData.
                var cellItems = CellsVMs.Select(i => i.CurrentItemModel).ToList();

                _passwordService.PasswordWrapper.MasterPassword = cellItems[0];
                // The other three are written only when the four-cell layout was loaded.
                if (cellItems.Count() > 1)
                {
                    _passwordService.PasswordWrapper.Coercion = cellItems[1];
                    _passwordService.PasswordWrapper.Installer = cellItems[2];
                    _passwordService.PasswordWrapper.RemoteConfiguration = cellItems[3];
                }

                await _passwordService.UpdateAsync();
                // The cells are rebuilt from a fresh read after saving.
                await ReloadData();
            }
            catch (Exception ex)
            {
                Mvx.Trace(ex.Message);
                UserDialogs.Instance.ShowError(ex.Message, 5000);
            }
        }
        #endregion
    }
}
