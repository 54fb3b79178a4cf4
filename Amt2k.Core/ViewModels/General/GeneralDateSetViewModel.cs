/*
 * Edits the panel's system date and time. Init reads the firmware list and the date/time items
 * from IGeneralService, fills TimeValue and DateValue from those items, and builds a single toggle
 * cell. The toggle swaps both values between the phone clock and the values just read. Setting
 * DateValue also derives DayWeekValue in Brazilian Portuguese. Saving first validates the strings,
 * with a time format that depends on whether the first firmware entry is AMT 8000. It then writes
 * the values into the shared item list, sends them through the service and reloads.
 */
using Amt2k.Core.Helpers;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading.Tasks;
using Acr.UserDialogs;

namespace Amt2k.Core.ViewModels
{
    public class GeneralDateSetViewModel : BaseCellViewModel
    {
        private readonly IGeneralService _generalService;
        private readonly ICentralService _centralService;
        private readonly IOnlineService _onlineService;
        /// <summary>
        /// Filled in Init. Validate and SetTimeAndDateByPhoneConfig index firmware[0], so Init's
        /// firmware read must have finished before either is used.
        /// </summary>
        private List<Item> firmware;
        private List<CellViewModel> cells;
        private string _dateValue;
        private string _timeValue;
        private string _dayWeekValue;

        private string _hourText = "Horário";
        private string _dateText = "Data";
        private string _dayWeekText = "Dia da semana";

        /// <summary>
        /// This is the same list instance as the wrapper's DateTimeConfiguration at load time. The
        /// save path edits it in place and then assigns it back to the wrapper.
        /// </summary>
        private List<Item> _items;
        /// <summary>
        /// Used only to look up day names, so DayWeekValue shows Portuguese names whatever the
        /// device culture is.
        /// </summary>
        System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("pt-BR");

        public GeneralDateSetViewModel(IGeneralService generalService, ICentralService centralService, IOnlineService onlineService)
        {
            _generalService = generalService;
            _centralService = centralService;
            _onlineService = onlineService;

            Title = "Configurações de data/hora";
            ShowBottomBar = true;
        }

        #region Properties

        public string HourText
        {
            get
            {
                return _hourText;
            }
            set
            {
                _hourText = value;
                RaisePropertyChanged(() => HourText);
            }
        }

        public string DateText
        {
            get
            {
                return _dateText;
            }
            set
            {
                _dateText = value;
                RaisePropertyChanged(() => DateText);
            }
        }

        public string DayWeekText
        {
            get
            {
                return _dayWeekText;
            }
            set
            {
                _dayWeekText = value;
                RaisePropertyChanged(() => DayWeekText);
            }
        }
        
        public string DateValue
        {
            get
            {
                return _dateValue;
            }
            set
            {
                _dateValue = value;

                //Calculating the day of the week based in the specific day
                try
                {
                    // The value is expected as dd/MM/yyyy: "17/03/2016" gives day 17, month 3 and
                    // year 2016, which is a Thursday, named "quinta-feira" in pt-BR. Too few
                    // parts, non-numeric parts, an impossible date such as 31/02/2016, or a null
                    // value all throw and end in the fallback text.
                    var dateSplit = _dateValue.Split('/');
                    var YY = Convert.ToInt32(dateSplit[2]);
                    var MM = Convert.ToInt32(dateSplit[1]);
                    var DD = Convert.ToInt32(dateSplit[0]);

                    var dateTime = new DateTime(YY, MM, DD);
                    DayWeekValue = culture.DateTimeFormat.GetDayName(dateTime.DayOfWeek);
                }
                catch (Exception)
                {
                    DayWeekValue = "Data inconsistente";
                }

                // By this point DayWeekValue has already raised its own change notification.
                RaisePropertyChanged(() => DateValue);
            }
        }

        public string TimeValue
        {
            get
            {
                return _timeValue;
            }
            set
            {
                _timeValue = value;
                RaisePropertyChanged(() => TimeValue);
            }
        }

        public string DayWeekValue
        {
            get
            {
                return _dayWeekValue;
            }
            set
            {
                _dayWeekValue = value;
                RaisePropertyChanged(() => DayWeekValue);
            }
        }

        #endregion

        public async void Init()
        {
            TimePeriodicTask = 10;
            StartPeriodicTaskCommand.Execute(null);
            StartPeriodicRefreshCommand.Execute(null);

            var firmwareDesc = await _onlineService.ReadFirmware();
            firmware = firmwareDesc.FirmwareList;

            CellsVMs = await LoadCellVMs();
        }

        #region Refresh

        public override async Task Refresh()
        {
            if (IsBusy == false)
            {
                try
                {
                    IsBusy = true;
                    // Same poll-then-reconnect flow as the other views. The reconnect loader stays
                    // up if ConnectAsync fails.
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

        public bool Validate()
        {
            var legal = false;
            var text = new StringBuilder();

            // For AMT 8000 firmware, the time is checked with IsValidHourAmt8000 and the error
            // shows an example with seconds. Every other model uses IsValidHour and an
            // hours-and-minutes example.
            if (firmware[0].Value != "AMT 8000")
            {
                if (ValidationHelpers.IsValidHour(TimeValue) == false)
                {
                    text.AppendLine("A hora informada é inválida, deve seguir o seguinte exemplo: 10:25!");
                }
            }
            else
            {
                if (ValidationHelpers.IsValidHourAmt8000(TimeValue) == false)
                {
                    text.AppendLine("A hora informada é inválida, deve seguir o seguinte exemplo: 10:25:32!");
                }
            }

            if (ValidationHelpers.IsValidDate(DateValue) == false)
            {
                text.AppendLine("A data informada é inválida, deve seguir o seguinte exemplo: 17/03/2016!");
            }

            // All collected messages appear together in one error dialog for 5 seconds. The method
            // returns true only when no message was added.
            if (text.Length > 0)
            {
                UserDialogs.Instance.ShowError(text.ToString(), 5000);
            }
            else
            {
                legal = true;
            }

            return legal;
        }

        public void SetTimeAndDateByPhoneConfig()
        {
            // TimeSpan format strings need the colons escaped, and hh is the hour of the day. At
            // 14:05:09 this gives "14:05", or "14:05:09" for AMT 8000, matching the examples
            // Validate shows.
            if (firmware[0].Value != "AMT 8000")
            {
                TimeValue = DateTime.Now.TimeOfDay.ToString(@"hh\:mm");
            }
            else
            {
                TimeValue = DateTime.Now.TimeOfDay.ToString(@"hh\:mm\:ss");
            }
            // Set after TimeValue; its setter also recomputes DayWeekValue.
            DateValue = DateTime.Now.ToString("dd/MM/yyyy");
        }

        public void SetTimeAndDateByCentralConfig(List<Item> items)
        {
            // Restores both values from the given list. If a key is missing, Find returns null and
            // the .Value access throws.
            TimeValue = items.Find(x => x.Key == ItemKeys.HoraDoSistema).Value;
            DateValue = items.Find(x => x.Key == ItemKeys.DataDoSistema).Value;
        }

        #region LoadCellVMs

        private async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            var items = await LoadData();
            cells = new List<CellViewModel>();

            // The toggle always starts as "false", matching the central's values that are loaded
            // just below.
            var setTimeAndDateByPhone = new Item
            {
                Key = ItemKeys.GeneralSetPhoneConfigDateTime,
                Value = "false",
                TargetType = ItemType.OnOff
            };

            TimeValue = items.Find(x => x.Key == ItemKeys.HoraDoSistema).Value;
            DateValue = items.Find(x => x.Key == ItemKeys.DataDoSistema).Value;

            cells.Add(new CellViewModel(setTimeAndDateByPhone, null)
            {
                CellDisplayText = "Ajustar pelo horário do smartphone",
                ItemCommand = new MvxCommand<CellViewModel>((cell) =>
                {
                    // The value is flipped before it is read, so the first tap switches the toggle
                    // on and copies the phone clock. Switching it off restores the values from the
                    // items captured at this load, not from a new read.
                    cell.ItemValue = cell.ItemValue == "true" ? "false" : "true";
                    if (Convert.ToBoolean(cell.ItemValue))
                    {
                        SetTimeAndDateByPhoneConfig();
                    }
                    else
                    {
                        SetTimeAndDateByCentralConfig(items);
                    }
                })
            });

            return cells.ToObservableCollection();
        }

        private async Task<List<Item>> LoadData()
        {
            // ReadAsync refreshes GeneralWrapper. _items keeps a reference to the same list so
            // that the save path can edit it.
            await _generalService.ReadAsync();
            var generalWrapper = _generalService.GeneralWrapper;
            _items = generalWrapper.DateTimeConfiguration;
            return generalWrapper.DateTimeConfiguration;
        }

        #endregion

        #region ReloadData

        private async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        #endregion

        #region Reset and Update

        public override async Task ExecuteResetChangesCommand()
        {
            await ReloadData();
            await base.ExecuteResetChangesCommand();
        }

        public override async Task ExecuteSaveChangesCommand()
        {
            // Validate runs before the busy check, so invalid input shows its errors even while a
            // refresh holds IsBusy.
            if (Validate() && IsBusy == false)
            {
                IsBusy = true;

                //Updating date and time with properties vuelues
                _items.Find(x => x.Key == ItemKeys.HoraDoSistema).Value = _timeValue;
                // The backing fields are written directly; these hold the same strings that
                // Validate has just checked.
                _items.Find(x => x.Key == ItemKeys.DataDoSistema).Value = _dateValue;

                await UpdateData();

                IsBusy = false;
            }
        }

        private async Task UpdateData()
        {
            try
            {
                UserDialogs.Instance.ShowLoading(WordsAndPhrases.SavingMessage);
                _generalService.GeneralWrapper.DateTimeConfiguration = _items;
                // A false result from UpdateDate is reported as success and a true result as
                // failure. SaveAsync runs in either case, before the message is shown.
                var _anErrorOccurred = await _generalService.UpdateDate();
                await _generalService.SaveAsync();
                UserDialogs.Instance.HideLoading();

                if (_anErrorOccurred == false)
                {
                    UserDialogs.Instance.ShowSuccess("Atualizado com Sucesso!", 2000);
                }
                else
                {
                    UserDialogs.Instance.ShowError("Não foi possível atualizar.", 2000);
                }
                UserDialogs.Instance.HideLoading();
                // The reload rebuilds the toggle in its off state and refills both values from
                // what the service reads back.
                await ReloadData();
            }
            catch (Exception ex)
            {
                Mvx.Trace(ex.Message);
            }
        }

        #endregion
    }
}
