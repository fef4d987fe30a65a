// The stand-in phone: starts the app, reads the person's commands from a console and prints
// the screen after each one. The commands are in ../../README.md.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace WindowsPhone
{
    /// <summary>
    /// Plays the phone around one app: Run raises Launching, opens /MainPage.xaml, prints the
    /// screen, then reads one command per line until input ends or back on the first page closes
    /// the app. Do acts on tap, hold, type, back, away or unload against the current page, its
    /// first ListBox, an open context menu or the app bar, then runs what Leave queued, so leaving
    /// happens only after the command's handlers return. Exceptions go to the app's
    /// UnhandledException and are rethrown unless handled. After unload, each Leave rebuilds the
    /// app and its frame from page addresses and a copy of State.
    /// </summary>
    public class Phone
    {
        private Application _app;
        private readonly TextReader _input;
        private readonly TextWriter _output;

        // What the phone does once the command's handlers have returned.
        private readonly Queue<Action> _later = new Queue<Action>();

        // The context menu that the last hold opened.
        private ContextMenu _menu;

        // Set by the unload command: from then on the phone unloads the app each time it is left.
        private bool _unload;

        private Phone(Application app, TextReader input, TextWriter output)
        {
            _app = app;
            _input = input;
            _output = output;
        }

        internal static Phone Current { get; private set; }

        private PhoneApplicationFrame Frame => _app.Frame;

        private static PhoneApplicationService Service => PhoneApplicationService.Current;

        public static void Run(Application app, TextReader input, TextWriter output)
        {
            var phone = Current = new Phone(app, input, output);
            Service.RaiseLaunching();
            phone.Frame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            phone.Print();
            string line;
            while ((line = phone.Read()) != null)
            {
                if (!phone.Do(line))
                {
                    return;
                }
                phone.Print();
            }
            // At the end of the input the person leaves the app.
            Service.RaiseDeactivated();
        }

        internal void Write(string text) => _output.WriteLine(text);

        // Asks until the answer's first word is one of the answers; with no more input, the last one.
        internal string Ask(string question, params string[] answers)
        {
            Write(question);
            string line;
            while ((line = Read()) != null)
            {
                if (answers.Contains(line.Split(' ')[0]))
                {
                    return line;
                }
                Write(question);
            }
            return answers.Last();
        }

        // The app is left for a chooser, a launcher or a while, and comes back.
        internal void Leave(Action whileAway, Action onBack)
        {
            _later.Enqueue(() =>
            {
                Service.RaiseDeactivated();
                whileAway?.Invoke();
                if (_unload)
                {
                    // Only the pages' addresses and the service's State outlive the app.
                    List<Uri> sources = Frame.Sources.ToList();
                    IDictionary<string, object> state = Service.State;
                    // The new app is made in the same process, so static fields keep their values,
                    // unlike a real phone, which ends the process when it unloads an app.
                    _app = (Application)Activator.CreateInstance(_app.GetType());
                    Service.State = new Dictionary<string, object>(state);
                    Service.RaiseActivated();
                    Frame.Restore(sources);
                }
                else
                {
                    Service.RaiseActivated();
                    Frame.Page.NavigatedTo();
                }
                onBack?.Invoke();
            });
        }

        private string Read()
        {
            string line = _input.ReadLine();
            if (line != null)
            {
                Write("> " + line);
            }
            return line?.Trim();
        }

        // Returns false when the app has closed.
        private bool Do(string line)
        {
            ContextMenu menu = _menu;
            _menu = null;
            string command = line.Split(' ')[0];
            string rest = line.Substring(command.Length).Trim();
            PhoneApplicationPage page = Frame.Page;
            ListBox list = page.Tree().OfType<ListBox>().FirstOrDefault();
            object item = int.TryParse(rest, out int n) && n > 0 ? list?.ItemsSource?.Cast<object>().ElementAtOrDefault(n - 1) : null;
            try
            {
                if (command == "tap" && item != null)
                {
                    list.SelectedItem = item;
                }
                else if (command == "tap" && menu?.Items.FirstOrDefault(i => i.Header == rest) is MenuItem menuItem)
                {
                    menuItem.RaiseClick();
                }
                else if (command == "tap" && page.ApplicationBar?.Buttons.Concat(page.ApplicationBar.MenuItems).FirstOrDefault(b => b.Text == rest) is ApplicationBarMenuItem button)
                {
                    button.RaiseClick();
                }
                else if (command == "hold" && item != null)
                {
                    FrameworkElement element = list.ItemTemplate.LoadContent(item);
                    foreach (GestureListener listener in element.Attached.OfType<GestureListener>())
                    {
                        listener.RaiseHold(element);
                    }
                    _menu = element.Attached.OfType<ContextMenu>().FirstOrDefault();
                }
                else if (command == "type" && page.FindName(rest.Split(' ')[0]) is TextBox box)
                {
                    box.Type(rest.Substring(box.Name.Length).Trim());
                }
                else if (command == "back")
                {
                    var e = new CancelEventArgs();
                    page.BackKeyPress(e);
                    if (!e.Cancel)
                    {
                        if (!Frame.CanGoBack)
                        {
                            Service.RaiseClosing();
                            return false;
                        }
                        Frame.GoBack();
                    }
                }
                else if (command == "away")
                {
                    Leave(null, null);
                }
                else if (command == "unload")
                {
                    _unload = true;
                }
                else
                {
                    Write("Nothing to do for: " + line);
                }
                while (_later.Count > 0)
                {
                    _later.Dequeue()();
                }
            }
            catch (Exception ex)
            {
                var e = new ApplicationUnhandledExceptionEventArgs(ex);
                _app.RaiseUnhandledException(e);
                if (!e.Handled)
                {
                    throw;
                }
            }
            return true;
        }

        // Every text block and text box in page order, the list's items, the app bar and an open menu.
        private void Print()
        {
            Write("----");
            PhoneApplicationPage page = Frame.Page;
            foreach (FrameworkElement element in page.Tree())
            {
                if (element is TextBlock block)
                {
                    Write(block.Text);
                }
                else if (element is TextBox box)
                {
                    Write(box.Name + ": " + box.Text);
                }
                else if (element is ListBox list && list.ItemsSource != null)
                {
                    int n = 0;
                    foreach (object item in list.ItemsSource)
                    {
                        IEnumerable<string> texts = list.ItemTemplate.LoadContent(item).Tree().OfType<TextBlock>().Select(t => t.Text);
                        Write(++n + ". " + string.Join(" | ", texts));
                    }
                }
            }
            if (page.ApplicationBar != null)
            {
                IEnumerable<string> buttons = page.ApplicationBar.Buttons.Select(b => "[" + b.Text + "]");
                Write(string.Join(" ", buttons.Concat(page.ApplicationBar.MenuItems.Select(m => "(" + m.Text + ")"))));
            }
            if (_menu != null)
            {
                Write("ContextMenu: " + string.Join(" | ", _menu.Items.Select(i => i.Header)));
            }
        }
    }
}
