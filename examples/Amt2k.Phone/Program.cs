// The phone's part and the user's finger: launches the app's launcher activity through the Android stand-in, then
// applies one action a line from standard input to the view model of the activity on top, as its screen and binding
// would, and prints that screen. A confirm dialog takes the next input line as its answer.
//   screen | set PROPERTY VALUE | set CELL VALUE | do COMMAND [CELL] | tap CELL | back | wait SECONDS | quit
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Input;
using Amt2k.Core.ViewModels;
using Amt2k.Droid;
using Android.App;
using Cirrious.MvvmCross.Droid.Views;

namespace Amt2k.Phone
{
    public static class Program
    {
        /// <summary>
        /// Installed as Console.Out in Main, so every write, the app's too, passes through its
        /// counter, which Settle watches.
        /// </summary>
        static readonly Output Screen = new Output(Console.Out);
        static readonly Answers Dialogs = new Answers();

        public static void Main(string[] args)
        {
            // The real standard input is kept in input before Console.In is replaced, so the main
            // loop reads actions while anything else that reads Console.In, a dialog among them,
            // blocks on Dialogs.
            Console.SetOut(Screen);
            var input = Console.In;
            Console.SetIn(Dialogs);
            // The optional first argument names the folder handed to the ActivityManager; without
            // it, "amt2k-phone" under the temp folder is used.
            var phone = new ActivityManager(typeof(SplashScreen).Assembly, args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "amt2k-phone"));
            phone.Launch();
            // Lets the launch finish before the first screen is printed.
            Settle(phone);
            Print(phone);
            string line;
            while ((line = input.ReadLine()) != null)
            {
                // While a dialog is blocked in ReadLine, the next line is its answer and not an
                // action.
                if (Dialogs.Waiting)
                {
                    Console.WriteLine("> " + line);
                    Dialogs.Add(line);
                }
                else if (!Apply(phone, line.Trim()))
                    break;
                Settle(phone);
                // While a dialog waits, the screen is not printed again, so the dialog's own text
                // stays last.
                if (!Dialogs.Waiting)
                    Print(phone);
            }
            // Exits the process outright, so threads the app started don't keep it alive.
            Environment.Exit(0);
        }

        static bool Apply(ActivityManager phone, string line)
        {
            // At most three parts, so a set value may hold spaces: "set Name Front door" gives
            // "set", "Name" and "Front door".
            var words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            // A blank line or "screen" does nothing here; the caller still settles and prints the
            // screen.
            if (words.Length == 0 || words[0] == "screen")
                return true;
            Console.WriteLine("> " + line);
            // Null when the top activity is no MvxActivity or the app has closed; the actions
            // below that use it then throw NullReferenceException, which is caught.
            var viewModel = (phone.Top as MvxActivity)?.ViewModel;
            try
            {
                switch (words[0])
                {
                    case "quit":
                        return false;
                    case "back":
                        phone.Back();
                        break;
                    case "wait":
                        Thread.Sleep(TimeSpan.FromSeconds(double.Parse(words[1])));
                        break;
                    case "tap":
                        var cell = Cell(viewModel, words[1]);
                        var itemCommand = (ICommand)Property(cell.GetType(), "ItemCommand").GetValue(cell);
                        // The cell's ItemCommand runs on the UI thread with the cell itself as
                        // parameter.
                        phone.RunOnUiThread(() => itemCommand.Execute(cell));
                        break;
                    case "do":
                        var command = (ICommand)Property(viewModel.GetType(), words[1]).GetValue(viewModel);
                        // An optional third word is a cell index, and that cell becomes the
                        // command's parameter.
                        var parameter = words.Length > 2 ? Cell(viewModel, words[2]) : null;
                        phone.RunOnUiThread(() => command.Execute(parameter));
                        break;
                    case "set":
                        var value = words.Length > 2 ? words[2] : "";
                        // A numeric second word names a cell by index; anything else names a
                        // view-model property.
                        if (int.TryParse(words[1], out _))
                        {
                            var target = (CellViewModel)Cell(viewModel, words[1]);
                            phone.RunOnUiThread(() => target.ItemValue = value);
                        }
                        else
                        {
                            var property = Property(viewModel.GetType(), words[1]);
                            // The text goes through the property type's TypeConverter with the
                            // invariant culture, so "set Count 12" gives the int 12.
                            var converted = TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(value);
                            phone.RunOnUiThread(() => property.SetValue(viewModel, converted));
                        }
                        break;
                    default:
                        Console.WriteLine("unknown action: " + words[0]);
                        break;
                }
            }
            catch (Exception e) when (e is NullReferenceException || e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is NotSupportedException)
            {
                Console.WriteLine("cannot apply: " + line);
            }
            return true;
        }

        /// <summary>
        /// Indexes CellsVMs in enumeration order, so "0" is the first cell.
        /// </summary>
        static object Cell(object viewModel, string index)
        {
            return ((IEnumerable)Property(viewModel.GetType(), "CellsVMs").GetValue(viewModel)).Cast<object>().ElementAt(int.Parse(index));
        }

        // The property of that name that the type itself shows (a view model may hide its base's CellsVMs).
        static PropertyInfo Property(Type type, string name)
        {
            // Walks from the type up through its bases with DeclaredOnly, so the most derived
            // declaration wins and a hidden property causes no AmbiguousMatchException; null when
            // no type declares the name.
            for (; type != null; type = type.BaseType)
                if (type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) is PropertyInfo property)
                    return property;
            return null;
        }

        // The properties a screen or a cell shows: strings, numbers, flags and enums.
        static string Shown(object owner, PropertyInfo property)
        {
            try
            {
                // Indexers are not read. A getter that throws surfaces as
                // TargetInvocationException and the property is left out, as are values of other
                // types such as lists and commands.
                var value = property.GetIndexParameters().Length == 0 ? property.GetValue(owner) : null;
                return value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum ? property.Name + " = " + value : null;
            }
            catch (TargetInvocationException) { return null; }
        }

        // Waits until the screen and the console have been still for a second and a half (at most a minute).
        static void Settle(ActivityManager phone)
        {
            var still = DateTime.Now;
            var seen = (phone.Top, Screen.Written);
            // Polls every 100 ms, and any change of top activity or of the written count restarts
            // the 1.5-second wait. It stops at once when a dialog waits, since nothing moves until
            // it is answered.
            for (var start = DateTime.Now; DateTime.Now - still < TimeSpan.FromSeconds(1.5) && DateTime.Now - start < TimeSpan.FromMinutes(1) && !Dialogs.Waiting;)
            {
                Thread.Sleep(100);
                var now = (phone.Top, Screen.Written);
                if (now != seen)
                {
                    seen = now;
                    still = DateTime.Now;
                }
            }
        }

        static void Print(ActivityManager phone)
        {
            var top = phone.Top;
            if (top == null)
            {
                Console.WriteLine("== (the app has closed)");
                return;
            }
            var text = new StringBuilder();
            text.AppendLine("== " + top.GetType().Name + ": " + top.Title);
            var viewModel = (top as MvxActivity)?.ViewModel;
            if (viewModel != null)
            {
                // Only properties declared in the view models' assembly, by distinct name (a
                // hidden property is listed once per declaration), sorted, each resolved through
                // Property to its most derived declaration.
                foreach (var property in viewModel.GetType().GetProperties().Where(p => p.DeclaringType.Assembly == typeof(BaseViewModel).Assembly)
                    .Select(p => p.Name).Distinct().OrderBy(n => n).Select(n => Property(viewModel.GetType(), n)))
                {
                    if (property.Name == "CellsVMs" && property.GetValue(viewModel) is IEnumerable cells)
                    {
                        int i = 0;
                        foreach (var cell in cells)
                            text.AppendLine(string.Format("  [{0}] {1}", i++, cell is CellViewModel c ? (c.CellDisplayText ?? c.CurrentItemModel?.Name) + (c.CellIsDisplayItem ? " = " + c.ItemValue : "")
                                : string.Join(", ", cell.GetType().GetProperties().Select(p => Shown(cell, p)).Where(p => p != null && !p.StartsWith("CellHas") && !p.StartsWith("CellIs")))));
                    }
                    else if (Shown(viewModel, property) is string shown)
                        text.AppendLine("  " + shown);
                }
            }
            // Written as one string, so one lock covers the whole screen and other threads can't
            // write into the middle of it.
            Console.Write(text);
        }

        // Console output that counts what was written, so that a still screen can be told from a busy one.
        class Output : TextWriter
        {
            private readonly TextWriter _inner;
            public Output(TextWriter inner) { _inner = inner; }
            public long Written;
            public override Encoding Encoding => _inner.Encoding;
            /// <summary>
            /// The lock keeps a write and its count together when the UI thread and the main thread
            /// write at once. Members not overridden reach Write(char) through TextWriter's base
            /// and are counted as well.
            /// </summary>
            public override void Write(char value) { lock (_inner) { _inner.Write(value); Written++; } }
            public override void Write(string value) { lock (_inner) { _inner.Write(value); Written += value?.Length ?? 0; } }
            public override void WriteLine(string value) { Write(value + Environment.NewLine); }
        }

        // What a dialog reads from the console: the answer lines the main loop hands on while a dialog waits.
        class Answers : TextReader
        {
            /// <summary>
            /// ReadLine blocks on Take until the main loop adds the next line.
            /// </summary>
            private readonly BlockingCollection<string> _lines = new BlockingCollection<string>();
            /// <summary>
            /// volatile because ReadLine sets it on the dialog's thread while the main loop reads
            /// it.
            /// </summary>
            private volatile bool _waiting;
            public bool Waiting => _waiting;
            /// <summary>
            /// Clears Waiting before handing the line on, so the main loop stops routing lines here
            /// right away.
            /// </summary>
            public void Add(string line) { _waiting = false; _lines.Add(line); }
            public override string ReadLine()
            {
                // Set before blocking, which is what tells the main loop and Settle that a dialog
                // is waiting.
                _waiting = true;
                try { return _lines.Take(); }
                finally { _waiting = false; }
            }
        }
    }
}
