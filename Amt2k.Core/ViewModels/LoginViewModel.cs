/*
 * Runs the login screen: it holds the connection form, validates it for the chosen mode, connects
 * through the central service and opens the initializing screen on success. Most form properties
 * read and write straight through to CentralModel, which is then handed whole to the central
 * service. The constructor loads remembered login data from a local JSON file, and each login
 * attempt that passes validation saves or deletes that file according to RememberFlag. The
 * password is not written to the file. Connection mode 0 connects locally, 1 remotely with an
 * account, and 2 by MAC through the cloud.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Text.RegularExpressions;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Platform;
using Acr.UserDialogs;
using Amt2k.Core.Services;
using Amt2k.Protocol.Models;
using Cirrious.MvvmCross.ViewModels;

namespace Amt2k.Core.ViewModels
{
	public class LoginViewModel : BaseViewModel
	{
		private string _loginText = WordsAndPhrases.LoginViewTitle;
		public string LoginText 
		{ 
			get { return _loginText; }
			set { _loginText = value; RaisePropertyChanged(() => LoginText); }
		}
		private string _aboutText = WordsAndPhrases.AboutViewTitle;
		public string AboutText
		{ 
			get { return _aboutText; }
			set { _aboutText = value; RaisePropertyChanged(() => AboutText); }
		}

		private readonly string _filePath = "remember_data.json";
		private DataService _dataService = DataService.Instance;
		private bool _rememberFlag;
		/// <summary>
		/// Static, so the bootloader choice carries over to later LoginViewModel instances. The
		/// setter also pushes it to the central service.
		/// </summary>
		public static bool _bootloaderFlag;
		public bool RememberFlag 
		{ 
			get { return _rememberFlag; }
			set { 
				_rememberFlag = value; RaisePropertyChanged(() => RememberFlag);
				// Clearing the flag deletes the remembered file immediately. This also happens in
				// the constructor's fallback path.
				if(!_rememberFlag){
					_loginData = null;
					_localStoreService.Delete(_filePath);
				}
			}
		}

		public bool BootloaderFlag
		{ 
			get { return _bootloaderFlag; }
			set { 
				_bootloaderFlag = value; RaisePropertyChanged(() => BootloaderFlag);
				_centralService.setModoBootloader(_bootloaderFlag);
			}
		}

		private bool _isRemoteAccess;
		public bool IsRemoteAccess
		{
			get { return _isRemoteAccess; }
			set { _isRemoteAccess = value; RaisePropertyChanged(() => IsRemoteAccess); }
		}

		public bool IsRemoteAccessEnable
		{
			get { return IsRemoteAccess; }
		}

		public bool IsRemoteAccessDisable
		{
			get { return !IsRemoteAccess; }
		}

		public void Init(string ip, string mac) {
			// Values are applied only when both are given, and the MAC is stored upper-case.
			if (ip != null && mac != null) {
				IpAddress = ip;
				MacAddress = mac.ToUpper();
			}
		}
		public string IpAddress
		{
			get { return CentralModel.IpAddress; }
			set { CentralModel.IpAddress = value; RaisePropertyChanged(() => IpAddress); }
		}

		public string PortAddress
		{
			get { return CentralModel.PortAddress; }
			set { CentralModel.PortAddress = value; RaisePropertyChanged(() => PortAddress); }
		}

		public string Password
		{
			get { return CentralModel.Password; }
			set { CentralModel.Password = value; RaisePropertyChanged(() => Password); }
		}

		public string Account
		{
			get { return CentralModel.Account; }
			set { CentralModel.Account = value; RaisePropertyChanged(() => Account); }
		}

		public string MacAddress
		{
			get { return CentralModel.MacAddress; }
			set { CentralModel.MacAddress = value; RaisePropertyChanged(() => MacAddress); }
		}

		public int ConnectionMode
		{
			get { return CentralModel.ConnectionMode; }
			set { CentralModel.ConnectionMode = value; RaisePropertyChanged(() => ConnectionMode); }
		}
			
		private ICommand _clickLoginCommand;
		public ICommand ClickloginCommand
		{
			get { 
				// Built once and reused. The search and about commands below are rebuilt on every
				// get.
				_clickLoginCommand = _clickLoginCommand ?? new MvxCommand (async () => await LoginCommand ());
				return _clickLoginCommand; 
			}
		}

		private ICommand _clickBuscaRedeCommand;
		public ICommand ClickBuscaRedeCommand
		{
			get { 
				_clickBuscaRedeCommand = new MvxCommand (() => ShowViewModel<BuscaRedeViewModel>());
				return _clickBuscaRedeCommand; 
			}
		}

		private ICommand _gotoAboutCommand;
		public ICommand GotoAboutCommand
		{
			get { 
				_gotoAboutCommand = new MvxCommand (() => ShowViewModel<AboutViewModel> ());
				return _gotoAboutCommand; 
			}
		}

		private ICommand _enableRemoteAccessCommand;
		public ICommand EnableRemoteAccessCommand
		{
			get { 
				_enableRemoteAccessCommand = _enableRemoteAccessCommand ?? new MvxCommand (() => this.ExecuteEnableRemoteAccessCommand ());
				return _enableRemoteAccessCommand;
			}
		}

		private ICentralService _centralService;
		private LoginData _loginData;
		private IMvxJsonConverter _jsonConverter;
		private ILocalStoreService _localStoreService;


		public LoginViewModel(ICentralService centralService, ILocalStoreService localStoreService)
		{
			Title = WordsAndPhrases.AppLongName;
			_centralService = centralService;

			_jsonConverter = Mvx.Resolve<IMvxJsonConverter> ();
			_localStoreService = localStoreService;

			// If reading or parsing fails, including a null result that makes the _loginData reads
			// throw, the form falls back to empty fields with remembering off. ConnectionMode is
			// left as CentralModel holds it, and the password is cleared on both paths.
			try {
				string json = _localStoreService.Read (_filePath);
				_loginData = _jsonConverter.DeserializeObject <LoginData> (json);

				RememberFlag = true;
				IpAddress = _loginData.IpAddress;
				PortAddress = _loginData.PortAddress;
				Password = "";
				MacAddress = _loginData.MacAddress;
				ConnectionMode = _loginData.ConnectionMode;
				Account = _loginData.Account;

			} catch(Exception e) {
				RememberFlag = false;
				IpAddress = "";
				PortAddress = "";
				Password = "";
				MacAddress = "";
				Account = "";

				Mvx.Trace(e.Message);
			}
		}

		public void setConnectionMode(int value) {
			ConnectionMode = value;
		}

		void ExecuteEnableRemoteAccessCommand()
		{
			// Turning remote access off clears the account, so a stale number is not validated or
			// saved.
			IsRemoteAccess = !IsRemoteAccess;

			if (!IsRemoteAccess) {
				Account = string.Empty;
			}

			RaisePropertyChanged ("ExecuteEnableRemoteAccessCommand");
		}

		async Task LoginCommand()
		{
			bool isConnected = false;

			StringBuilder isValidMessages = new StringBuilder();
			if (ConnectionMode != 2) {
				if (Regex.Match (IpAddress, @"^\d+(\.\d+)+$").Success)
				{
					IpAddress = Regex.Replace(IpAddress, "0*([0-9]+)", "${1}");
				}

				if (string.IsNullOrWhiteSpace (CentralModel.IpAddress))
					isValidMessages.AppendLine (WordsAndPhrases.InvalidIpNumber);

				// Inside this branch the port is checked for every mode except local (0).
				if (!CentralModel.IsValidPort && ConnectionMode != 0)
					isValidMessages.AppendLine (WordsAndPhrases.InvalidPort);

				if (ConnectionMode == 1) {
					IsRemoteAccess = true;
					if (!CentralModel.IsNullOrEmptyAccount)
						isValidMessages.AppendLine (WordsAndPhrases.RequiredAccountNumber);
					else if (!(CentralModel.IsValidAccount))
						isValidMessages.AppendLine ("A conta deve conter digitos de 0 a 9 e letras de B a F.");
				}
			} else {
				// verifica se e AMT8000
				var mac = "AMT8000-" + MacAddress.Replace("AMT8000-","");
				// The MAC is normalised to carry one AMT8000- prefix: both 0011aabbccdd and
				// AMT8000-0011aabbccdd become AMT8000-0011aabbccdd. If the remainder is not twelve
				// hex digits, the prefix is removed again before the error is reported.
				MacAddress = mac;
				if (!Regex.Match(MacAddress.Replace("AMT8000-",""), @"^([0-9A-Fa-f]){12}$", RegexOptions.IgnoreCase).Success) {
					MacAddress = MacAddress.Replace("AMT8000-","");
					isValidMessages.AppendLine ("O MAC informado é inválido!");
				}
			}

			CentralModel.modeBootloader = _centralService.getModoBootloader ();

			//Supressao de senha para ModoBootloader
			if (!CentralModel.IsValidPassword) {
				if (CentralModel.modeBootloader != true) {
					isValidMessages.AppendLine (WordsAndPhrases.InvalidPassword);

				}
			} else {
				// A valid password has every 0 replaced by A before it is sent, so 1020 becomes
				// 1A2A.
				Password = Password.Replace("0","A");
			}
			// In bootloader mode the password is dropped entirely, and its validation error was
			// skipped above.
			if (CentralModel.modeBootloader == true) {
				Password = null;
				CentralModel.Password = null;
			}

			// All messages are shown together for five seconds, and nothing is connected or saved.
			if (isValidMessages.Length > 0) {
				UserDialogs.Instance.ShowError (isValidMessages.ToString (),  5000);
				return;
			}

			UserDialogs.Instance.ShowLoading (WordsAndPhrases.Authenticating);

			// The model edited above is handed to the central service before any connect call
			// runs.
			_centralService.CentralModel = CentralModel;

			if (ConnectionMode == 0)
				isConnected = await _centralService.ConnectAsyncLocal ();
			else if(ConnectionMode == 1)
				isConnected = await _centralService.ConnectAsyncRemote ();
			else {

				// type == 2
				if (MacAddress.StartsWith ("AMT8000-"))
					isConnected = await _centralService.ConnectAsyncCloudAmt8000();

				// se falhar conexão tenta de novo
				if (!isConnected) {
					// After a failed AMT8000 cloud attempt the prefix is stripped and the generic
					// cloud connect is tried. One specific MAC and password pair goes to the fake
					// connection instead.
					MacAddress = MacAddress.Replace ("AMT8000-", "");
					if (MacAddress.Equals("123456123456") && Password.Equals("A7536") ) {
						// Fake login
						isConnected = _centralService.ConnectFake ();
					} else {
						isConnected = await _centralService.ConnectAsyncCloud ();
					}
				}
			}

			// The file is written whether or not the connection succeeded. When the cloud fallback
			// ran, the MAC is saved without its prefix.
			if (RememberFlag) {
				_loginData = new LoginData();
				_loginData.IpAddress = IpAddress;
				_loginData.PortAddress = PortAddress;
				_loginData.Account = Account;
				_loginData.MacAddress = MacAddress;
				_loginData.ConnectionMode = ConnectionMode;

				string loginDataJson = _jsonConverter.SerializeObject(_loginData);
				_localStoreService.Save(loginDataJson, _filePath);
			} else {
				_loginData = null;
				_localStoreService.Delete (_filePath);
			}

			UserDialogs.Instance.HideLoading ();

			// The loading dialog is already hidden for both outcomes, and a failure leaves this
			// screen open for another try.
			if (isConnected) {
				ShowViewModel<InitializingViewModel> ();
				Close (this);
			} else{
				await UserDialogs.Instance.AlertAsync (WordsAndPhrases.ErrorAuthentication, WordsAndPhrases.Error, null);
			}
		}
	}
}
