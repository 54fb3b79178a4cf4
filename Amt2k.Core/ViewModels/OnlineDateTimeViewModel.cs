/*
 * Shows the panel's date and time items on a periodic refresh and adds a day-of-week entry
 * computed from the stored date. Init cancels any running refresh, sets the period, loads the
 * cells and restarts the refresh. Refresh follows the same main-thread pattern as the other online
 * screens: on a successful central refresh it reads the live feed and rebuilds the cells;
 * otherwise it shows a reconnecting dialog and calls ConnectAsync. LoadData edits the item list
 * held by the online service's wrapper and returns that same list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Amt2k.Protocol.Models;
using Amt2k.Core.Services;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Acr.UserDialogs;

namespace Amt2k.Core.ViewModels
{
    public class OnlineDateTimeViewModel : BaseCellViewModel
    {
        readonly IOnlineService _onlineService;
        readonly ICentralService _centralService;

        private ObservableCollection<CellViewModel> _cellsVMs = new ObservableCollection<CellViewModel>();

        private string _dayWeekValue;
        public String DayWeek
        {
            get { return _dayWeekValue; }
            set
            {
                _dayWeekValue = value;
            }
        }

        /// <summary>
        /// The pt-BR culture makes GetDayName return the weekday name in Portuguese.
        /// </summary>
        private System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("pt-BR");

        public OnlineDateTimeViewModel(IOnlineService onlineService, Amt2k.Core.Services.ICentralService centralService)
		{
            Title = "Data/hora";
            _onlineService = onlineService;
            _centralService = centralService;            
        }

        public ObservableCollection<CellViewModel> CellsVMs
		{
			get { return _cellsVMs; }
			set { _cellsVMs = value; RaisePropertyChanged(() => CellsVMs); }
		}

        public async void Init()
        {
            // Cancelling first keeps a refresh left over from an earlier Init from running
            // alongside the new one.
            CancelPeriodicRefreshCommand.Execute(null);

            IsBusy = false;

            TimePeriodicTask = 10;

            CellsVMs = await LoadCellVMs();

            StartPeriodicRefreshCommand.Execute(null);
        }

        public async override Task Refresh()
        {
            try
            {
                IsBusy = true;
                // The whole reconnect-or-reload sequence runs on the main thread, so the cell
                // collection is replaced from there.
                Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
                {
                    if (await _centralService.RefreshAsync())
                    {
                        await _onlineService.ReadLiveFeedAsync();
                        await ReloadData();
                        Mvx.Trace("... DATE background Task");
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

        async Task<ObservableCollection<CellViewModel>> LoadCellVMs()
        {
            List<CellViewModel> cells = new List<CellViewModel>();
            foreach (Item i in await LoadData())
            {
                // Only the item name becomes display text here; unlike the battery screen, no
                // ItemValue is copied onto the cell.
                cells.Add(new CellViewModel(i, null) { CellDisplayText = i.Name });
            }
            return ObservableCollection.ToObservableCollection(cells);
        }

        public async Task ReloadData()
        {
            CellsVMs = await LoadCellVMs();
        }

        async Task<List<Item>> LoadData()
        {
            Time timeList = _onlineService.OnlineWrapper.Time;

            // The day-of-week item is added only when the combined date item has a value.
            if (timeList.Items.Find(x => x.Key == ItemKeys.TIMEANDDATE).Value != null)
            {
                // The value is read as day/month/year: part 0 is the day, part 1 the month and
                // part 2 the year.
                string[] value = timeList.Items.Find(x => x.Key == ItemKeys.TIMEANDDATE).Value.Split('/');
                int ano = Convert.ToInt32(value[2]);
                int mes = Convert.ToInt32(value[1]);
                int dia = Convert.ToInt32(value[0]);
                try
                {
                    // A combination the DateTime constructor rejects, such as month 13 or day 31
                    // in a 30-day month, throws and is caught below.
                    DateTime data = new DateTime(ano, mes, dia);
                    DayWeek = culture.DateTimeFormat.GetDayName(data.DayOfWeek);                        
                }
                catch (Exception )
                {
                    DayWeek = "Data inconsistente";                       
                }

                // Removing any earlier day-of-week item before adding keeps exactly one per
                // reload, because this list persists in the wrapper across refreshes.
                timeList.Items.RemoveAll(x => x.Key == ItemKeys.TIMEANDDATE_DAYWEEK);
                timeList.Items.Add(new Item(ItemKeys.TIMEANDDATE_DAYWEEK, DayWeek, ItemType.General));
            }

            return timeList.Items;
        }
    }
}
