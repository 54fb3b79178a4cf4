/*
 * Declares a sync that is started and stopped, reports progress and completion through events, and
 * carries debug, cancelled, bootloader and password-valid flags.
 */
using System;

namespace Amt2k.Core.Services
{
   
    public interface ICentralSyncService
    {
		
		void StartSync();

        event EventHandler Finished;
        event EventHandler<DownloadProgressEventArgs> ProgressUpdate;

        void ResetSubscriptions();
		void StopSync();

		bool Debug { get; set; }

        bool IsCancelled { get; set; }

        bool IsBootloader { get; set; }

        bool IsPasswordValid { get; set; }

	}
}
