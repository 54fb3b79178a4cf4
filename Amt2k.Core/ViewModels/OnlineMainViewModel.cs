/*
 * Drives the main screen shown after logging in to an alarm panel online. Init builds the menu of
 * cells, reads the panel's firmware model and rejects unsupported models. It also reports any
 * errors the central service gathered, then starts a periodic Refresh every 15 units of the base
 * class's timer. Each Refresh posts a live-feed read to the main thread and turns the wrapper's
 * battery and alarm values into display text, colours and flags. Logout stops the periodic task
 * before disconnecting, so no refresh runs against a closed link.
 */
using Amt2k.Core;
using Amt2k.Core.Models;
using Amt2k.Core.Services;
using Amt2k.Protocol;
using Amt2k.Protocol.Models;
using Cirrious.CrossCore.UI;
using Cirrious.MvvmCross.Plugins.File;
using Cirrious.MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Cirrious.CrossCore;
using Acr.UserDialogs;
using Cirrious.CrossCore.Core;

namespace Amt2k.Core.ViewModels
{
    public class OnlineMainViewModel : BaseCellViewModel
	{
		readonly IOnlineService _onlineService;
		readonly ICentralService _centralService;

		/// <summary>
		/// The initial value also becomes the screen Title in the constructor.
		/// </summary>
		private string _accountNameText = WordsAndPhrases.MainViewTittle;
		private string _bateryStatusText = "Aguardando status da bateria...";
		private MvxColor _bateryStatusColor;

		ICommand _logoutCommand;
		ICommand _gotoConfigCommand;
		ICommand _gotoPgmsCommand;
		ICommand _goToBatteryView;
		ICommand _goToPartitonView;
		ICommand _goToZonesView;
		ICommand _goToFirmwareView;
		ICommand _goToDateTimeView;
		ICommand _disableAlarmCommand;
		string _alarmStatusText;
		bool _statusAlarm;
		List<Item> firmware;
		bool _partitioningType;

		public OnlineMainViewModel(IOnlineService onlineService, ICentralService centralService)
        {
            Title = _accountNameText;
            _onlineService = onlineService;
            _centralService = centralService;

            AlarmStatusText = "Aguardando...";
		}


		public string AccountNameText
		{
			get
			{
				return _accountNameText;
			}
			set
			{
				_accountNameText = value;
				RaisePropertyChanged(() => AccountNameText);
			}
		}



        /// <summary>
        /// The four battery flags are parsed from the stored text on every read, so they only reach
        /// the view when BatteryStatusColor's setter raises them.
        /// </summary>
        public bool BatteryStatusActive
        {
            get { return BatteryStatusHelper.EnumFromStatusText(this._bateryStatusText) == BatteryStatusEnum.Active; }
        }

        public bool BatteryStatusAbsent
        {
            get { return BatteryStatusHelper.EnumFromStatusText(this._bateryStatusText) == BatteryStatusEnum.Absent; }
        }

        public bool BatteryStatusLow
        {
            get { return BatteryStatusHelper.EnumFromStatusText(this._bateryStatusText) == BatteryStatusEnum.Low; }
        }

        public bool BatteryStatusUnknown
        {
            get { return BatteryStatusHelper.EnumFromStatusText(this._bateryStatusText) == BatteryStatusEnum.Unknown; }
        }



        public string BatteryStatusText
		{
			get
			{
				return _bateryStatusText;
			}
			set
			{
				_bateryStatusText = value;
				RaisePropertyChanged(() => BatteryStatusText);
			}
		}

		public string AlarmStatusText
		{
			get
			{
				return _alarmStatusText;
			}
			set
			{
				_alarmStatusText = value;
				RaisePropertyChanged(() => AlarmStatusText);
			}
		}

		public bool AlarmStatusColor
		{
			get
			{
				return _statusAlarm;
			}
			set
			{
				_statusAlarm = value;
				RaisePropertyChanged(() => AlarmStatusColor);
			}
		}

		public MvxColor BatteryStatusColor
		{
			get
			{
				return _bateryStatusColor;
			}
			// Refresh sets BatteryStatusText before this property, so by the time the four flags
			// are raised they already reflect the new text.
			set
			{
				_bateryStatusColor = value;
				RaisePropertyChanged(() => BatteryStatusColor);
                RaisePropertyChanged(() => BatteryStatusActive);
                RaisePropertyChanged(() => BatteryStatusAbsent);
                RaisePropertyChanged(() => BatteryStatusLow);
                RaisePropertyChanged(() => BatteryStatusUnknown);
            }
		}

		public ICommand GoToDisableAlarm
		{
			get
			{
				// Each read of a command property builds a new MvxCommand; none of the backing
				// fields is reused.
				_disableAlarmCommand = new MvxCommand(() => ExecuteDisableAlarmCommand());
				return _disableAlarmCommand;
			}
		}

		public ICommand GoToBatteryView
		{
			get
			{
				_goToBatteryView = new MvxCommand(() => ShowViewModel<OnlineBatteryViewModel>());
				return _goToBatteryView;
			}
		}

		public ICommand GoToPartitonView
		{
			get
			{
				_goToPartitonView = new MvxCommand(GotoPartitons);
				return _goToPartitonView;
			}
		}

		public ICommand GoToZonesView
		{
			get
			{
				_goToZonesView = new MvxCommand(() => ShowViewModel<OnlineZonesViewModel>());
				return _goToZonesView;
			}
		}

		public ICommand GoToFirmwareView
		{
			get
			{
				_goToFirmwareView = new MvxCommand(() => ShowViewModel<OnlineFirmwareViewModel>());
				return _goToFirmwareView;
			}
		}

		public ICommand GoToDateTimeView
		{
			get
			{
				_goToDateTimeView = new MvxCommand(() => ShowViewModel<OnlineDateTimeViewModel>());
				return _goToDateTimeView;
			}
		}

		public ICommand GotoConfigCommand
		{
			get
			{
				_gotoConfigCommand = new MvxCommand(() => ShowViewModel<ConfigurationViewModel>());
				return _gotoConfigCommand;
			}
		}

		public ICommand GoToPgmCommand
		{
			get
			{
				_gotoPgmsCommand = new MvxCommand(() => ShowViewModel<OnlinePgmViewModel>());
				return _gotoPgmsCommand;
			}
		}

        public ICommand LogoutCommand
        {
            get
            {
                _logoutCommand = new MvxCommand(async () => await ExecuteLogoutCommand());
                return _logoutCommand;
            }
        }

        /// <summary>
        /// The order matters: errors are cleared first so that only failures from this load are
        /// reported. Firmware is checked before partitioning is read, so an unsupported panel is
        /// logged out without further reads.
        /// </summary>
        public async Task Init()
        {
            _centralService.Errors().Clear();

			CellsVMs = await LoadCellVMs();

			// IsBusy is cleared here so the periodic Refresh, which skips while busy, can run once
			// it is started at the end.
			IsBusy = false;

			var res = await _onlineService.ReadFirmware();
			firmware = res.FirmwareList;

			// For this model the battery text is fixed to the Ignore status, and Refresh leaves it
			// that way because it skips the battery update for the same model.
			if (firmware[0].Value == "ANM 24 NET")
			{
				BatteryStatusText = BatteryStatusHelper.StatusTextFromEnum(BatteryStatusEnum.Ignore);
			}

			// Only the first firmware entry's exact text is compared; any other value, including a
			// different spelling, leads to the alert and a logout.
			if (firmware[0].Value != "AMT 4010 Smart" &&
		        firmware[0].Value != "AMT 2018 E/EG" &&
                firmware[0].Value != "AMT 1016 NET" &&
				firmware[0].Value != "AMT 2118 EG" &&
		        firmware[0].Value != "AMT 8000" &&
                firmware[0].Value != "ANM 24 NET" &&
				firmware[0].Value != "AMT 2016 E3G" &&
				firmware[0].Value != "AMT 2018 E3G" )
			{
				await UserDialogs.Instance.AlertAsync("O aplicativo não possui suporte para esse modelo. Suporta somente os modelos: AMT 4010 Smart, AMT 2018 E, AMT 2018 EG, AMT 1016 NET, AMT 2016 E3G, AMT 2018 E3G e AMT 2118 EG", "Atenção!");
				await ExecuteLogoutCommand();
				return;
			}

			var errors = _centralService.Errors();

			// The errors are joined one per line into a single alert, after which the session is
			// closed instead of continuing with partial data.
			if (errors.Count > 0)
			{
				var allErrors = string.Join(Environment.NewLine, errors.ToArray());
                await UserDialogs.Instance.AlertAsync("Aconteceram os seguintes erros durante o carregamento de dados: \n" + allErrors + ". \nPor favor, tente novamente.", "Erro!");
				await ExecuteLogoutCommand();
				return;
			}

			await _onlineService.ReadPartitioning();
			// The boolean result is passed later to the partitions screen by GotoPartitons; until
			// this line runs it stays false.
			_partitioningType = _onlineService.VerifyPartitioning();

			TimePeriodicTask = 15;
            StartPeriodicRefreshCommand.Execute(null);
		}
			
		/// <summary>
		/// Builds the five menu cells, or four when the PGM cell is left out, each bound to one of
		/// the navigation commands.
		/// </summary>
		async Task<System.Collections.ObjectModel.ObservableCollection<CellViewModel>> LoadCellVMs()
		{
			var cells = new List<CellViewModel>();

			cells.Add(new CellViewModel(null, null) { CellDisplayText = "Ativar/Desativar", ItemCommand = GoToPartitonView, CellIsDescription = true });

			// The model is read from the wrapper's stored firmware, not the firmware field, which
			// Init only fills after this method returns.
			if (_onlineService.OnlineWrapper.Firmware.FirmwareList[0].Value != "AMT 8000")
			{
			cells.Add(new CellViewModel(null, null) { CellDisplayText = "PGM's", ItemCommand = GoToPgmCommand, CellIsDescription = true });
			}

			cells.Add(new CellViewModel(null, null) { CellDisplayText = "Zonas", ItemCommand = GoToZonesView, CellIsDescription = true });
			cells.Add(new CellViewModel(null, null) { CellDisplayText = "Firmware", ItemCommand = GoToFirmwareView, CellIsDescription = true });
			cells.Add(new CellViewModel(null, null) { CellDisplayText = "Data/Hora", ItemCommand = GoToDateTimeView, CellIsDescription = true });

			return cells.ToObservableCollection<CellViewModel>();
		}

		/// <summary>
		/// The IsBusy guard stops a new tick from posting a second read while the previous one is
		/// still in flight. IsBusy is only cleared at the end of the dispatched action.
		/// </summary>
		public override async Task Refresh()
		{
			if (!IsBusy)
			{
				try
				{
					IsBusy = true;


					// RequestMainThreadAction only queues the async action, so Refresh returns
					// before the live feed is read. Callers that await it do not wait for the new
					// status.
					Cirrious.CrossCore.Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(async () =>
															{
																// When the link is down this tick only reconnects;
																// the status is read on a later tick once Connected
																// is true.
																if (_centralService.Connected)
																{
																	await _onlineService.ReadLiveFeedAsync();

																	var ans = _onlineService.OnlineWrapper;

																	if (ans != null)
																	{

																		// A null battery value leaves the previous text and
																		// colour on screen.
																		if (ans.Firmware.FirmwareList[0].Value != "ANM 24 NET" && ans.BatteryStatus.Value != null)
																		{
																			BatteryStatusText = ans.BatteryStatus.Value;
																			BatteryStatusColor = GetBateryStatusColor();
																		}

																		if (ans.AlarmStatus != null)
																		{
																			AlarmStatusText = GetAlarmStatus(ans.AlarmStatus.Value);
																		}
																	}
																	Mvx.Trace("... ONLINE background task!");
																}
																else
																{
																	await _centralService.ConnectAsync();
																}
																IsBusy = false;
															});
				}
				catch (Exception e)
				{
					Mvx.Error(e.Message);
					IsBusy = false;
				}
			}
		}

		/// <summary>
		/// AlarmStatusText is reset first so the user sees a waiting state while the disable
		/// request runs. On success the colour flag is cleared at once, before the refreshed status
		/// arrives.
		/// </summary>
		async Task ExecuteDisableAlarmCommand()
		{
			AlarmStatusText = "Aguardando...";

			if (await _onlineService.DisableAlarm())
			{
				AlarmStatusColor = false;
				UserDialogs.Instance.ShowSuccess("Sirene desligada.", 3000);

				// Posts a new read so the alarm text is replaced with the panel's actual status.
				await Refresh(); // atualizando status na tela
			}
			else
			{
				UserDialogs.Instance.ShowError("Falha ao desligar a sirene, tente novamente", 3000);
			}
		}


		/// <summary>
		/// Cancelling the periodic task first matters because Refresh calls ConnectAsync whenever
		/// the link is down. A tick after DisconnectAsync would open the connection again.
		/// </summary>
		async Task ExecuteLogoutCommand()
		{
			IsBusy = true;
            CancelPeriodicTaskCommand.Execute(null);

			await _centralService.DisconnectAsync();

			ShowViewModel<LoginViewModel>();
			Close(this);

			IsBusy = false;
		}

		/// <summary>
		/// The switch maps the text back to an enum and picks the colour. Unknown, Ignore and any
		/// unmatched text all fall to the default colour.
		/// </summary>
		MvxColor GetBateryStatusColor()
		{
			// Gold = FBC02D, Red = E53935, Green = 7CB342
			MvxColor color = null;

			switch (BatteryStatusHelper.EnumFromStatusText(BatteryStatusText))
			{
				case BatteryStatusEnum.Active:
					color = new MvxColor(124, 179, 66, 255);
					break;
				case BatteryStatusEnum.Absent:
					color = new MvxColor(251, 192, 45, 255);
					break;
				case BatteryStatusEnum.Low:
					color = new MvxColor(229, 57, 53, 255);
					break;
				default:
					color = new MvxColor(145, 143, 143, 255);
					break;
			}

			return color;
		}

		/// <summary>
		/// Convert.ToBoolean accepts "True" or "False" in any letter case and maps null to false,
		/// so null shows "Desligada". Any other text throws FormatException. The method also sets
		/// AlarmStatusColor as a side effect.
		/// </summary>
		string GetAlarmStatus(string statusValue)
		{
			if (Convert.ToBoolean(statusValue))
			{
				AlarmStatusColor = true;
				return "A sirene disparou";
			}
			else if (!Convert.ToBoolean(statusValue))
			{
				AlarmStatusColor = false;
				return "Desligada";
			}

			AlarmStatusColor = false;
			return "Aguardando...";
		}

		/// <summary>
		/// The flag is passed as the string from bool.ToString, "True" or "False", under the key
		/// "partitioningType" for the partitions view model to read.
		/// </summary>
		void GotoPartitons()
		{
			Dictionary<string, string> d = new Dictionary<string, string>();
			d.Add("partitioningType", _partitioningType.ToString());

			ShowViewModel<OnlinePartitionsViewModel>(d);
		}
	
	}
}
