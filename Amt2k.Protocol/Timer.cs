/*
 * Runs a callback repeatedly on the thread pool until Dispose cancels the inherited token source.
 * After dueTime it calls callback(state), waits period, and then repeats.
 */
namespace Amt2k.Protocol
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public sealed class Timer : CancellationTokenSource, IDisposable
    {
        public Timer(TimerCallback callback, object state, TimeSpan dueTime, TimeSpan period)
        {
            // If Dispose comes before dueTime, the cancelled delay does not run to completion, so
            // the loop never starts.
            Task.Delay(dueTime, Token).ContinueWith(async (t, s) =>
            {
                var tuple = (Tuple<TimerCallback, object>) s;

                while (true)
                {
                    // Cancellation is checked only between runs, and the period delay takes no
                    // token, so a cancel is seen only after the current delay ends.
                    if (IsCancellationRequested)
                        break;

                    await Task.Run(() => tuple.Item1(tuple.Item2));
                    await Task.Delay(period);
                }
            },
            Tuple.Create(callback, state), CancellationToken.None,
            TaskContinuationOptions.ExecuteSynchronously | TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default);
        }

        public new void Dispose()
        {
            base.Cancel();
        }
    }
}
