/*
 * Declares a download by path with an optional cancellation source, and two ways to cancel it.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Amt2k.Core.Services
{
	public interface IDownloadService
	{
		Task Download(string path, CancellationTokenSource token = null);
		void CancelCurrent();
		void Cancel(CancellationTokenSource token);
	}
}
