using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Input;
using Amt2k.Core.Services;
using Amt2k.Core.ViewModels;
using Amt2k.Droid;
using Android.App;
using Cirrious.MvvmCross.Droid.Views;
using PanelSimulator;
using Xunit;

namespace Amt2k.Tests
{
    // The app as a user runs it (what examples/Amt2k.Phone does): its launcher activity through the Android stand-in,
    // a panel stand-in on a free port, and the user's actions on the view model of the screen on top.
    public sealed class Phone : IDisposable
    {
        public readonly PanelServer Panel;
        public readonly ActivityManager Manager;
        readonly StringWriter _output = new StringWriter();
        readonly TextWriter _writer;
        readonly TextWriter _console = Console.Out;

        public Phone(string model, string dataFolder = null)
        {
            Panel = new PanelServer(new PanelState(model));
            Panel.Start(0);
            Amt2k.Protocol.CentralInformation.CloudPort = Panel.Port;
            // The dialogs print to Console; the app writes from its own threads, so the capture
            // goes through a synchronized writer, and Output locks that same wrapper.
            Console.SetOut(_writer = TextWriter.Synchronized(_output));
            // DataService.Instance is shared, so what the previous test's panel left in it is
            // cleared.
            DataService.Instance.CleanAll();
            // A fresh temporary folder unless one is given, so stored settings do not carry over
            // between tests.
            Manager = new ActivityManager(typeof(SplashScreen).Assembly, dataFolder ?? Directory.CreateTempSubdirectory("amt2k").FullName);
            Manager.Launch();
            WaitFor<LoginViewModel>();
        }

        // What the dialogs printed ("[error] ...", "[success] ...").
        public string Output { get { lock (_writer) return _output.ToString(); } }

        public object ViewModel => (Manager.Top as MvxActivity)?.ViewModel;

        /// <summary>
        /// Screens without CellsVMs, or with it still null, give an empty array rather than
        /// throwing.
        /// </summary>
        public object[] Cells => ((IEnumerable)Property(ViewModel.GetType(), "CellsVMs")?.GetValue(ViewModel))?.Cast<object>().ToArray() ?? new object[0];

        public CellViewModel Cell(int index) => (CellViewModel)Cells[index];

        /// <summary>
        /// Matches the display text, or the current item's name when there is none; First throws
        /// when no cell matches.
        /// </summary>
        public CellViewModel Cell(string text) => Cells.OfType<CellViewModel>().First(c => (c.CellDisplayText ?? c.CurrentItemModel?.Name) == text);

        // Logs in as LoginViewModel offers it (0 local, 1 remote by account, 2 cloud by MAC) and waits for the Menu.
        public Phone Login(int mode = 0, string password = "123456")
        {
            Set("ConnectionMode", mode);
            Set("IpAddress", "127.0.0.1");
            Set("PortAddress", Panel.Port.ToString());
            Set("Password", password);
            // The account is only set for mode 1, and the MAC only for mode 2.
            if (mode == 1) Set("Account", Panel.State.Account);
            if (mode == 2) Set("MacAddress", Panel.State.Mac);
            Do("ClickloginCommand");
            WaitFor<MenuViewModel>();
            return this;
        }

        public void Set(string property, object value) => Ui(() => Property(ViewModel.GetType(), property).SetValue(ViewModel, value));

        public void SetCell(int index, string value) => Ui(() => Cell(index).ItemValue = value);

        public void Do(string command, object parameter = null)
        {
            // Taken before the UI thread runs, so the command goes to the screen shown when Do was
            // called.
            var vm = ViewModel;
            Ui(() => ((ICommand)Property(vm.GetType(), command).GetValue(vm)).Execute(parameter));
        }

        /// <summary>
        /// The cell is passed as its own command parameter.
        /// </summary>
        public void Tap(object cell) => Ui(() => ((ICommand)Property(cell.GetType(), "ItemCommand").GetValue(cell)).Execute(cell));

        public void Tap(int index) => Tap(Cells[index]);

        public void Tap(string text) => Tap(Cell(text));

        public void Back() => Manager.Back();

        // Waits until the screen on top shows a view model of that type that is done loading its cells.
        public T WaitFor<T>(Func<T, bool> ready = null) where T : class
        {
            // Up to 600 passes of 100 ms (60 s). By default the screen is ready once it has cells,
            // or when its type has no CellsVMs at all; on timeout the assert below reports the
            // wrong screen.
            for (int i = 0; i < 600 && !(ViewModel is T vm && (ready ?? (v => Cells.Length > 0 || Property(v.GetType(), "CellsVMs") == null))(vm)); i++)
                Thread.Sleep(100);
            Thread.Sleep(500); // a user's pace: the screen's own first exchanges (e.g. its refresh) are over
            return Assert.IsAssignableFrom<T>(ViewModel);
        }

        void Ui(Action action) => Manager.RunOnUiThread(action);

        /// <summary>
        /// Looks up the declared property one class at a time from the most derived one, so a
        /// property hidden with `new` does not raise AmbiguousMatchException.
        /// </summary>
        static PropertyInfo Property(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
                if (type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) is PropertyInfo property)
                    return property;
            return null;
        }

        public void Dispose()
        {
            // the app is closed: its screens' periodic refreshes end and stop, not to talk to the next test's panel
            foreach (var screen in Manager.Activities.OfType<MvxActivity>().Select(a => a.ViewModel).OfType<BaseViewModel>())
            {
                // Gives a running exchange up to 10 s to finish before its refresh is cancelled.
                for (int i = 0; i < 100 && screen.IsBusy; i++)
                    Thread.Sleep(100);
                screen.CancelPeriodicTaskCommand.Execute(null);
            }
            Thread.Sleep(500);  // a refresh that was starting ends on this panel
            Console.SetOut(_console);
            Panel.Stop();
        }
    }
}
