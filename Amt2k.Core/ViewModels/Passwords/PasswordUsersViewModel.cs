/*
 * Lists the users whose passwords the password service holds and opens a detail screen for the
 * user tapped. It declares its own CellsVMs of UserCellViewModel, which hides the base property,
 * and fills it from PasswordWrapper.UsersPasswords. Each cell gets a command that navigates to
 * PasswordGenericUserViewModel with the user's name and position in the list. CellCommand runs a
 * cell's command while IsBusy is set. There is no validation or save on this screen.
 */
using Acr.UserDialogs;
using Amt2k.Core.Helpers;
using Amt2k.Core.Services;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Amt2k.Core.ViewModels
{
    public class PasswordUsersViewModel : BaseCellViewModel
    {
        readonly IPasswordService _passwordService;
        readonly ICentralService _centralService;

        public PasswordUsersViewModel(IPasswordService passwordService, ICentralService centralService)
        {

            _passwordService = passwordService;
            _centralService = centralService;

            Title = "Usuários";
        }

        /// <summary>
        /// Starts as an empty collection, so the list is not null before the first load.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<UserCellViewModel> _cellsVMs = new System.Collections.ObjectModel.ObservableCollection<UserCellViewModel>();
        public System.Collections.ObjectModel.ObservableCollection<UserCellViewModel> CellsVMs
        {
            get { return _cellsVMs; }
            set
            {
                _cellsVMs = value;
                // Raising the notification on assignment lets a bound view pick up each reload,
                // since ReloadData replaces the whole collection rather than editing it.
                RaisePropertyChanged(() => CellsVMs);
            }
        }

        ICommand _cellCommand;
        public ICommand CellCommand
        {
            get
            {
                // Created on first access and reused afterwards.
                _cellCommand = _cellCommand
                    ?? new MvxCommand<UserCellViewModel>(ExecuteCellCommand);
                return _cellCommand;
            }
        }

        public void ExecuteCellCommand(UserCellViewModel cell)
        {
            // Skips while busy or when the cell has no command; the command runs synchronously
            // with the cell as its parameter, so IsBusy is set only for that call.
            if (!IsBusy && cell.ItemCommand != null)
            {
                IsBusy = true;
                cell.ItemCommand.Execute(cell);
                IsBusy = false;
            }
        }

        public async void Init()
        {
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute();
            StartPeriodicRefreshCommand.Execute();
            await ReloadData();
        }

        public async override Task Refresh()
        {
            if (!IsBusy)
            {
                try
                {
                    // Cleared inside the posted lambda, once the refresh or reconnect is done.
                    IsBusy = true;
                    var dispatcher = Cirrious.CrossCore.Mvx.Resolve<Cirrious.CrossCore.Core.IMvxMainThreadDispatcher>();

                    dispatcher.RequestMainThreadAction(async () =>
                    {
                        // this method will be executed on the main UI thread
                        if (await _centralService.RefreshAsync())
                        {
                            Cirrious.CrossCore.Mvx.Trace("... Menu Refreshed");
                        }
                        else
                        {
                            Acr.UserDialogs.UserDialogs.Instance.ShowLoading(WordsAndPhrases.ReconnectingMessage);
                            Cirrious.CrossCore.Mvx.Trace("... Connection Lost");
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
                    Cirrious.CrossCore.Mvx.Error(ex.Message);
                }
            }
        }

        async Task<System.Collections.ObjectModel.ObservableCollection<UserCellViewModel>> LoadCellVMs()
        {
            var cells = new List<UserCellViewModel>();
            var users = await LoadData();
            foreach (var user in users)
            {
                // Index is computed with users.IndexOf when the command runs, against the list
                // captured by this load; for example, the third user gives Index 2. If two entries
                // are equal under User's Equals, both get the first one's index.
                cells.Add(new UserCellViewModel(user)
                {
                    ItemCommand = new MvxCommand(() => { ShowViewModel<PasswordGenericUserViewModel>(new DetailParameters { Name = user.Name, Index = users.IndexOf(user) }); }),
                });
            }
            return cells.ToObservableCollection();
        }

        async Task<List<Protocol.Models.User>> LoadData()
        {
            await _passwordService.ReadAsync();
            // ReadAsync must finish before UsersPasswords is read from the wrapper.
            return _passwordService.PasswordWrapper.UsersPasswords;
        }

        async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }
    }
}
