// Stand-in for Acr.UserDialogs' platform dialogs: each dialog is a line on the console; a confirm reads its answer
// (a line: "s", "sim" or its OK text means yes) from standard input.
using System;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public class ConsoleUserDialogs : IUserDialogs
    {
        private string _loading;

        private static void Print(string kind, string text)
        {
            Console.WriteLine("[{0}] {1}", kind, text);
        }

        public void ShowLoading(string title)
        {
            _loading = title;
            Print("loading", title);
        }

        public void HideLoading()
        {
            if (_loading != null)
                Print("loading done", _loading);
            _loading = null;
        }

        /// <summary>
        /// The timeoutMillis argument is ignored here: the message is printed once and never
        /// dismissed, whereas Acr.UserDialogs shows it for that time and then hides it.
        /// </summary>
        public void ShowError(string message, int timeoutMillis = 2000)
        {
            Print("error", message);
        }

        public void ShowSuccess(string message, int timeoutMillis = 2000)
        {
            Print("success", message);
        }

        public void Alert(string message, string title, string okText)
        {
            Print("alert", title + ": " + message);
        }

        /// <summary>
        /// The task completes at once here, not when OK is tapped as in Acr.UserDialogs.
        /// </summary>
        public Task AlertAsync(string message, string title, string okText = null)
        {
            Alert(message, title, okText);
            return Task.CompletedTask;
        }

        public Task<bool> ConfirmAsync(string message, string title, string okText, string cancelText)
        {
            Print("confirm", title + ": " + message + " (s = " + okText + ", n = " + cancelText + ")");
            return Task.Run(() =>
            {
                var answer = (Console.In.ReadLine() ?? "").Trim();
                return answer.Equals("s", StringComparison.OrdinalIgnoreCase) || answer.Equals("sim", StringComparison.OrdinalIgnoreCase)
                    || answer.Equals(okText, StringComparison.OrdinalIgnoreCase);
            });
        }

        public void Toast(ToastConfig config)
        {
            Print("toast", config.Message);
        }

        public IProgressDialog Progress(string title)
        {
            Print("progress", title);
            return new ConsoleProgressDialog(title);
        }

        private class ConsoleProgressDialog : IProgressDialog
        {
            private readonly string _title;
            private int _percentComplete;

            public ConsoleProgressDialog(string title)
            {
                _title = title;
            }

            public int PercentComplete
            {
                get { return _percentComplete; }
                set { _percentComplete = value; Print("progress", _title + ": " + value + "%"); }
            }

            public void Hide()
            {
                Print("progress done", _title);
            }
        }
    }
}
