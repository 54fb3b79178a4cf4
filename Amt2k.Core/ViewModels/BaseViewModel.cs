using Cirrious.MvvmCross.ViewModels;
using System.Windows.Input;
using System;
using System.Threading.Tasks;
using Cirrious.CrossCore.Platform;
using System.Threading;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Amt2k.Core.Models;

namespace Amt2k.Core.ViewModels
{
	public class BaseViewModel : MvxViewModel
	{
		string _title;
		/// <summary>
		/// This field is static, so busy state is shared by every view model; one busy screen
		/// suppresses refreshes and cell taps in all others.
		/// </summary>
		static bool _isBusy;
		private double _timePeriodicTask = 10;
		ICommand _goToAboutCommand;
		ICommand _goToConfigCommand;

		// Background Tasks
		IMvxCommand _startPeriodicTaskCommand;
		ICommand _startStatusPeriodicTaskCommand;
		IMvxCommand _cancelPeriodicTaskCommand;

		//NAV
		ICommand _gotoOnlineCommand;
		IMvxCommand _startPeriodicRefreshCommand;
		IMvxCommand _cancelPeriodicRefreshCommand;

		/// <summary>
		/// There is one timer for the whole app, and starting periodic tasks from any view model
		/// replaces the previous one.
		/// </summary>
		protected static Timer _periodicTaskTimer;
		protected static TimeSpan _periodSaveInterval;
		/// <summary>
		/// Every view model shares the same CentralModel through this static field.
		/// </summary>
		private static CentralModel _centralModel =  new CentralModel();

		public static CentralModel CentralModel
		{
			get
			{
				return _centralModel;
			}
			set
			{
				_centralModel = value;
			}
		}

		public double TimePeriodicTask
		{
			get { return _timePeriodicTask; }
			set { _timePeriodicTask = value;}
		}

		public string Title {
			get { return _title; }
			set 
			{ 
				_title = value;
				RaisePropertyChanged (() => Title);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is busy.
		/// </summary>
		/// <value><c>true</c> if this instance is busy; otherwise, <c>false</c>.</value>
		public bool IsBusy {
			get { return _isBusy; }
			set
			{
				_isBusy = value;
				RaisePropertyChanged(()=> IsBusy); 
			}
		}


			
		/// <summary>
		/// Gets a command to fake a back action
		/// </summary>
		public ICommand BackCommand
		{
			get
			{
				// Builds a new command on each read; it closes this view model.
				return new MvxCommand(async () => await ExecuteBackCommand());
			}
		}

		/// <summary>
		/// Creates a command to start the periodic timer task
		/// </summary>
		public IMvxCommand StartPeriodicTaskCommand {
			get 
			{
				_startPeriodicTaskCommand = new MvxCommand (async () => await ExecuteStartPeriodicTaskCommand ());
				return _startPeriodicTaskCommand;
			}
		}

		/// <summary>
		/// Creates a command to start the status periodic timer task
		/// </summary>
		public ICommand StartStatusPeriodicTaskCommand {
			get 
			{
				_startStatusPeriodicTaskCommand = new MvxCommand (async () => await ExecuteStartStatusPeriodicTaskCommand ());
				return _startStatusPeriodicTaskCommand;
			}
		}
		
		public IMvxCommand StartPeriodicRefreshCommand
		{
			get 
			{
				_startPeriodicRefreshCommand = new MvxCommand (async () => await ExecuteStartPeriodicRefreshCommand ());
				return _startPeriodicRefreshCommand;
			}
		}

		public IMvxCommand CancelPeriodicTaskCommand {
			get 
			{
				_cancelPeriodicTaskCommand = new MvxCommand (async () => await ExecuteCancelPeriodicTaskCommand ());
				return _cancelPeriodicTaskCommand;
			}
		}

		public IMvxCommand CancelPeriodicRefreshCommand {
			get 
			{
				_cancelPeriodicRefreshCommand = new MvxCommand (async () => await ExecuteCancelPeriodicRefreshCommand ());
				return _cancelPeriodicRefreshCommand;
			}
		}

		public ICommand GoToAboutCommand {
			get
			{
				_goToAboutCommand = new MvxCommand(() => ShowViewModel<AboutViewModel>());
				return _goToAboutCommand;
			}
		}

		public ICommand GoToConfigCommand{
			get {
				_goToConfigCommand = new MvxCommand (()=> ShowViewModel<ConfigurationViewModel>() );
				return _goToConfigCommand;
			}
		}
		
		public ICommand GotoOnlineCommand
		{
			get {
				_gotoOnlineCommand = new MvxCommand (() => ShowViewModel<OnlineMainViewModel>());
				return _gotoOnlineCommand;
			}
		}

		/// <summary>
		/// Creates a new re-peat background task.
		/// </summary>
		private void CreatePeriodicTasks()
		{
			// Any existing timer is cancelled first so that only one runs. CancellPeriodicTasks
			// contains no await, so Wait returns at once rather than blocking.
			CancellPeriodicTasks ().Wait ();
			Mvx.Trace("NEW TASK RELEASED!");
			// TimePeriodicTask is read here once, in seconds; a value of 10 gives a tick every 10
			// s. Later changes apply only to the next timer created.
			var periodTimeSpan = TimeSpan.FromSeconds(_timePeriodicTask);

			_periodicTaskTimer = new Timer((ignored) =>
				{
					// Runs on a timer thread and is not awaited; with a due time of zero, the
					// first tick fires immediately.
					DoPeriodicTasks ();
				}, null, TimeSpan.Zero, periodTimeSpan);
		}
		/// <summary>
		/// Executes the background action associated to the periodic timer task.
		/// </summary>
		public async virtual Task DoPeriodicTasks()
		{
			// The tick is skipped while any view model is busy, since IsBusy is static.
			if(!IsBusy) 
			{
				Mvx.Trace("REFRESH!!!!!!!!!!!!!!!!!!");
				await Refresh ();
			}
		}

		/// <summary>
		/// Refreshs ViewModel's contents when a background timer is executed.
		/// </summary>
		public virtual async Task Refresh()
		{
		}

		/// <summary>
		/// Cancells the periodic tasks.
		/// </summary>
		/// <returns>The periodic tasks.</returns>
		public async Task CancellPeriodicTasks()
		{
			if (_periodicTaskTimer != null)
			{
				_periodicTaskTimer.Cancel();
			}
			Mvx.Trace("... CANCELED background task!");
			_periodicTaskTimer = null;
			// This also clears the shared busy flag, releasing any view model left busy.
			IsBusy = false;
		}

		/// <summary>
		/// Executes the back command.
		/// </summary>
		/// <returns>The back command.</returns>
		private async Task ExecuteBackCommand ()
		{
			Close (this);
		}

		/// <summary>
		/// Executes the cancel periodic task command.
		/// </summary>
		/// <returns>The cancel periodic task command.</returns>
		private async Task ExecuteCancelPeriodicTaskCommand ()
		{
			await CancellPeriodicTasks ();
		}


		/// <summary>
		/// Executes the start periodic task command.
		/// </summary>
		/// <returns>The start periodic task command.</returns>
		private async Task ExecuteStartPeriodicTaskCommand ()
		{
		}

		/// <summary>
		/// Executes the start status periodic task command.
		/// </summary>
		/// <returns>The start status periodic task command.</returns>
		private async Task ExecuteStartStatusPeriodicTaskCommand ()
		{
			CreatePeriodicTasks  ();
			// The timer's first tick also calls Refresh, so this call may overlap it.
			await Refresh (); 
		}

		private async Task ExecuteStartPeriodicRefreshCommand ()
		{
			CreatePeriodicTasks  ();
		}
		
		private async Task ExecuteCancelPeriodicRefreshCommand ()
		{
			await CancellPeriodicTasks ();
		}
		


	}
}
