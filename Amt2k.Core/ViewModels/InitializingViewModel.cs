/*
 * Drives the loading screen that syncs data from the central after login, then moves on to the
 * main menu or back to login. The constructor resets the sync service's flags and starts the sync
 * at once. It subscribes to Finished and ProgressUpdate, which feed the bindable label and
 * percentage. When the sync finishes, the handler waits one second and opens the menu only if the
 * sync was not cancelled, then unsubscribes the handlers either way. StopState stops a running
 * sync and, if nothing has finished or navigated yet, returns to login once.
 */
using System;
using System.Threading.Tasks;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.CrossCore;
using Amt2k.Core.Services;

using System.Diagnostics;

using Acr.UserDialogs;

namespace Amt2k.Core.ViewModels
{
	public class InitializingViewModel : MvxViewModel
	{
		private ICentralSyncService _centralSyncService;
		private ICentralService _centralService;

		private string _progressLabel = WordsAndPhrases.Initializing;
		public string ProgressLabel { 
			get { 
				return _progressLabel; 
			}
			set {  _progressLabel = value; RaisePropertyChanged(() => ProgressLabel); }
		}

		private float _progressPercentage = 0f;
		public float ProgressPercentage { 
			get { return _progressPercentage; }
			set {  _progressPercentage = value; Mvx.Trace("percentage {0}", value); RaisePropertyChanged(() => ProgressPercentage); }
		}

		private DataService _dataService = DataService.Instance;

		public InitializingViewModel(ICentralSyncService centralSyncService, ICentralService centralService)
		{
			_centralSyncService = centralSyncService;
			_centralService = centralService;

			Mvx.Trace("#### InitializingViewModel: {0} ####", DateTime.Now);
			_centralSyncService.Debug = false;

			_centralSyncService.IsCancelled = false ;
			_isSuccessfullyFinished = false;
			_isLoginCalled = false;

			StartSync();
		}

		#region init

		public async Task Init()
		{
		}

		private bool _isSuccessfullyFinished = false;
		private async void GoToApp(object sender, EventArgs e) {
			await Task.Delay(1000);
			if (!_centralSyncService.IsCancelled) {
				// The bootloader flag handed to the sync in StartSync is copied back onto the
				// shared central model, so the menu sees the same mode.
				_centralService.CentralModel.modeBootloader = _centralSyncService.IsBootloader;
				ShowViewModel<MenuViewModel> ();
				_isSuccessfullyFinished = true;
				Close (this);
			}

			_centralSyncService.ResetSubscriptions ();
			_centralSyncService.Finished -= GoToApp;
			_centralSyncService.ProgressUpdate -= OnProgressUpdate;
		}

		private void OnProgressUpdate(object sender, DownloadProgressEventArgs e)
		{
			// With RetryCount 2 the label shows the retry text with 2 filled in. With 0 it shows
			// the plain loading text.
			string label = e.RetryCount > 0 ? string.Format ("Repetindo {0}: Carregando", e.RetryCount) : "Carregando...";
			ProgressLabel = label;
			ProgressPercentage = e.PercentComplete;
		}

		private void StartSync()
		{
			_centralSyncService.Finished += GoToApp;
			_centralSyncService.ProgressUpdate += OnProgressUpdate;

			_centralSyncService.IsBootloader = _centralService.getModoBootloader ();
			// Both flags must be set before StartSync so the sync runs with the current bootloader
			// mode and password state.
			_centralSyncService.IsPasswordValid = _centralService.CentralModel.IsValidPassword;

			_centralSyncService.StartSync();
		}

		#endregion

		#region lifecycle methods

		private bool _isLoginCalled = false;

		public async Task StopState()
		{
			if (!_centralSyncService.IsCancelled)
				_centralSyncService.StopSync ();

			// The two flags keep this from sending the user to login after a successful finish, or
			// a second time when StopState is called again.
			if (_centralSyncService.IsCancelled && !_isSuccessfullyFinished && !_isLoginCalled) {
				_isLoginCalled = true;
				ShowViewModel<LoginViewModel> ();
				Close (this);
			}
		}

		#endregion
	}
}
