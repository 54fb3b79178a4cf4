/*
 * Runs a callback over and over, using a cancellation token source as the timer. After the due
 * time it runs the callback on the thread pool, waits the period, and repeats until cancellation
 * is requested.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Amt2k.Core
{
    public sealed class Timer : CancellationTokenSource, IDisposable
    {
        public Timer(TimerCallback callback, object state, TimeSpan dueTime, TimeSpan period)
        {
            var tuple = Tuple.Create(callback, state);

            // If Dispose cancels before the due time ends, the delay is cancelled and
            // OnlyOnRanToCompletion skips the loop entirely.
            var _ = Task.Delay(dueTime, Token).ContinueWith(async (t, s) =>
            {
                var tuple2 = (Tuple<TimerCallback, object>)s;

                while (!IsCancellationRequested)
                {
                    await Task.Run(() => tuple2.Item1(tuple2.Item2));
                    // The period wait takes no token, so after cancellation one pending delay
                    // still finishes before the loop exits; timing starts after the callback ends.
                    await Task.Delay(period);
                }
            },
                                                            tuple,
                                                            CancellationToken.None,
                                                            TaskContinuationOptions.OnlyOnRanToCompletion |
                                                            TaskContinuationOptions.ExecuteSynchronously,
                                                            TaskScheduler.Default);
        }

        /// <summary>
        /// Because the class lists IDisposable again, interface and using-block disposal land here.
        /// </summary>
        public new void Dispose()
        {
            Cancel();
        }
    }
}
