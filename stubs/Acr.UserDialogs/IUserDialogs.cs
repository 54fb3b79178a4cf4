// Stand-in for Acr.UserDialogs (IUserDialogs, UserDialogs.Instance, ToastConfig, IProgressDialog), which no NuGet
// registry here serves: the dialogs this program opens, with the members it calls.
using System;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        void ShowLoading(string title);
        void HideLoading();
        void ShowError(string message, int timeoutMillis = 2000);
        void ShowSuccess(string message, int timeoutMillis = 2000);
        void Alert(string message, string title, string okText);
        Task AlertAsync(string message, string title, string okText = null);
        Task<bool> ConfirmAsync(string message, string title, string okText, string cancelText);
        void Toast(ToastConfig config);
        IProgressDialog Progress(string title);
    }

    public interface IProgressDialog
    {
        int PercentComplete { get; set; }
        void Hide();
    }

    public class ToastConfig
    {
        public ToastConfig(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
        /// <summary>
        /// Duration stays TimeSpan.Zero here until SetDuration is called, whereas the library's
        /// ToastConfig starts from its DefaultDuration.
        /// </summary>
        public TimeSpan Duration { get; private set; }

        public ToastConfig SetDuration(int millis)
        {
            Duration = TimeSpan.FromMilliseconds(millis);
            return this;
        }
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; } = new ConsoleUserDialogs();
    }
}
