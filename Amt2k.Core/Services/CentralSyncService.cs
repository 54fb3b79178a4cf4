/*
 * Downloads a fixed list of section files through IDownloadService one at a time, raising
 * ProgressUpdate after each and Finished when the loop ends. StartSync builds the pending list
 * from the bootloader and password flags and copies it into _queue as the total used for progress.
 * It then runs ProcessQueue on a background task. PauseSync stops the loop after the current
 * download, and StopSync also cancels both token sources and empties the pending list.
 * IsBootloader and IsPasswordValid must be set before StartSync to take effect.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Amt2k.Core.Models;
using Amt2k.Protocol.Models;
using System.Threading;

using System.Diagnostics;

namespace Amt2k.Core.Services
{
	public class CentralSyncService : ICentralSyncService
	{
		private const int MAX_RETRIES = 3;
		/// <summary>
		/// cts cancels the start of the background task, while _cancelationToken is handed to each
		/// download; StartSync replaces both on every run.
		/// </summary>
		CancellationTokenSource cts = new CancellationTokenSource();
	    private CancellationTokenSource _cancelationToken;
		private List<String> _pendingQueue;
		private List<String> _queue;
		private List<String> _failures;
		private Boolean _modeBootloader;
		private Boolean _passwordValid;
		private int _retryCount;
		private bool isRunning;
		private Task _processTask;

		private IDownloadService _downloadService;

		public Boolean Debug { get; set; }   

		private Boolean isCancelled;
		public Boolean IsCancelled
		{
			get
			{
				return isCancelled;
			}

			set
			{
				isCancelled = value;
			}
		}


		public Boolean IsBootloader
		{
			get
			{
				return _modeBootloader;
			}

			set
			{
				_modeBootloader = value;
			}
		}
	
		public Boolean IsPasswordValid
		{
			get 
			{
				return _passwordValid;
			}

			set
			{
				_passwordValid = value;
			}
		}

		/// <summary>
		/// Starting with empty handlers lets the events be raised without a null check.
		/// </summary>
		public event EventHandler Finished = (c, e) => {};
		public event EventHandler<DownloadProgressEventArgs> ProgressUpdate = (c, e) => {};

		public CentralSyncService (IDownloadService downloadService)
		{
			_downloadService = downloadService;
			_pendingQueue = new List<String> ();
			_queue = new List<String> ();
			_failures = new List<String> ();
			isCancelled = false;
		}

		public void ResetSubscriptions ()
		{
			this.Finished = (c, e) => {};
			this.ProgressUpdate = (c, e) => {};
			this.Finished = (c, e) => {};
		}

		/// <summary>
		/// async void, so callers cannot await it; completion is signalled only through Finished.
		/// </summary>
		public async void StartSync ()
		{
			isRunning = true;
			_cancelationToken = new CancellationTokenSource ();
			cts = new CancellationTokenSource();
			if (!_modeBootloader) 
			{

				this._pendingQueue = new List<string> ();

				this._pendingQueue.Add ("online_data.json");
				this._pendingQueue.Add ("general_data.json");
				this._pendingQueue.Add ("communication_data.json");
				this._pendingQueue.Add ("ethernet_data.json");
				this._pendingQueue.Add ("ip_monitoring_data.json");
				this._pendingQueue.Add ("gprs_data.json");
				this._pendingQueue.Add ("events_codes_data.json");
				this._pendingQueue.Add ("zones_data.json");
				this._pendingQueue.Add ("pgm_data.json");
				this._pendingQueue.Add ("pwd_data.json");
				this._pendingQueue.Add ("prog_activ_data.json");
				this._pendingQueue.Add ("sensors_data.json");
				this._pendingQueue.Add ("remote_update.json");
				this._pendingQueue.Add ("controls_data.json");
				this._pendingQueue.Add ("keypads_data.json");
				this._pendingQueue.Add ("sirens_data.json");
				this._pendingQueue.Add ("events_push_data.json");

			}
			else
			{
				if (_passwordValid) 
				{
					this._pendingQueue = new List<string>();
					this._pendingQueue.Add("online_data_bootloader.json");
					this._pendingQueue.Add("remote_update.json");
				}
				else
				{
					this._pendingQueue = new List<string>();
					this._pendingQueue.Add("remote_update.json");
				}
			}
			// Fixed copy of the full list, used as the denominator when progress is reported.
			this._queue = new List<String>(this._pendingQueue);

			await Task.Factory.StartNew(() => {
				ProcessQueue(cts.Token);	
			}, cts.Token);
		}

		/// <summary>
		/// Always takes the head item and removes it only after its download finishes. An exception
		/// from Download propagates, so that item stays pending and Finished is not raised.
		/// </summary>
		private async void ProcessQueue (CancellationToken ct)
		{
			if (ct.IsCancellationRequested)
			{
				return;
			}
			// When PauseSync or StopSync clears isRunning, the loop ends after the current
			// download and Finished is still raised.
			while (_pendingQueue.Count > 0 && isRunning)
			{	
	
					// Procesando
					String operation = _pendingQueue [0];
					try 
					{
						
						await _downloadService.Download (operation, _cancelationToken);    
					} 
				    catch (Exception)
					{
					    throw;
					}
					_pendingQueue.Remove (operation);
					ReportProgress ();
					CheckQueueCompletion ();
			}

			this.Finished (this, null);
		}

		private void ReportProgress ()
		{
			// Fraction done: with 17 queued and 12 pending, (17 - 12) / 17 ≈ 0.29.
			var progress = ((float)_queue.Count - (float)_pendingQueue.Count) / (float)_queue.Count;
			ProgressUpdate (this, new DownloadProgressEventArgs (progress, _queue.Count, _pendingQueue.Count, _retryCount));
		}

		private void CheckQueueCompletion ()
		{
			if (_pendingQueue.Count == 0) 
			{
				this.isRunning = false;
			}
		}

		/// <summary>
		/// Must follow StartSync, because _cancelationToken is created only there. IsCancelled
		/// stays true afterwards until a caller resets it.
		/// </summary>
		public void StopSync ()
		{
			IsCancelled = true;
			PauseSync ();
			cts.Cancel ();
			_cancelationToken.Cancel ();
			_pendingQueue.Clear();
			_failures.Clear ();
		}

		public void PauseSync ()
		{
			this.isRunning = false;
		}
	}
}
