/*
 * Event data for download progress, carrying a completion value, the total and pending item
 * counts, and a retry count. The constructor sets all four values, and the private setters keep
 * them read-only to handlers.
 */
using System;

namespace Amt2k.Core
{
    public class DownloadProgressEventArgs : EventArgs
    {
        public float PercentComplete { get; private set; }
        public int TotalItemCount { get; private set; }
        public int PendingQueueCount { get; private set; }
        public int RetryCount { get; private set; }

        public DownloadProgressEventArgs(float complete, int total, int pending, int retryCount)
        {
            PercentComplete = complete;
            TotalItemCount = total;
            PendingQueueCount = pending;
            RetryCount = retryCount;
        }
    }
}
