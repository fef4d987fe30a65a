// Stand-in for the Windows Phone SDK's Microsoft.Phone (Controls, Shell, Tasks), the phone
// toolkit and the ad control: only what SMSapp and its XAML use.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : Page
    {
        public ApplicationBar ApplicationBar { get; set; }

        protected virtual void OnBackKeyPress(CancelEventArgs e)
        {
        }

        internal void BackKeyPress(CancelEventArgs e) => OnBackKeyPress(e);
    }

    public class PhoneApplicationFrame : FrameworkElement
    {
        // The pages visited, the current one on top; after an unload only their addresses are known.
        private readonly Stack<(Uri Source, PhoneApplicationPage Page)> _journal = new Stack<(Uri Source, PhoneApplicationPage Page)>();

        public PhoneApplicationFrame()
        {
            Application.Current.Frame ??= this;
        }

        public event EventHandler<NavigationEventArgs> Navigated;

        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        internal PhoneApplicationPage Page => _journal.Peek().Page;

        internal IEnumerable<Uri> Sources => _journal.Select(e => e.Source).Reverse();

        internal bool CanGoBack => _journal.Count > 1;

        // Makes the class that the page's XAML names in x:Class.
        public bool Navigate(Uri source)
        {
            PhoneApplicationPage page;
            try
            {
                page = WindowsPhone.Xaml.CreatePage(source);
            }
            catch (Exception ex)
            {
                var e = new NavigationFailedEventArgs(ex);
                NavigationFailed?.Invoke(this, e);
                if (e.Handled)
                {
                    return false;
                }
                throw;
            }
            page.NavigationService = new NavigationService(this);
            _journal.Push((source, page));
            Show(page);
            return true;
        }

        public void GoBack()
        {
            if (!CanGoBack)
            {
                throw new InvalidOperationException("No page to go back to.");
            }
            _journal.Pop();
            ShowTop();
        }

        // The frame of an app made again after an unload: the current page is made anew, the
        // earlier ones when the person goes back to them.
        internal void Restore(IEnumerable<Uri> sources)
        {
            foreach (Uri source in sources)
            {
                _journal.Push((source, null));
            }
            ShowTop();
        }

        // Shows the page on top, made again from its address when an unload left only that.
        private void ShowTop()
        {
            if (Page == null)
            {
                Navigate(_journal.Pop().Source);
                return;
            }
            Show(Page);
        }

        private void Show(PhoneApplicationPage page)
        {
            page.NavigatedTo();
            Navigated?.Invoke(this, new NavigationEventArgs());
            page.RaiseLoaded();
        }
    }

    public class GestureEventArgs : EventArgs
    {
    }

    public class GestureListener
    {
        public event EventHandler<GestureEventArgs> Hold;

        internal void RaiseHold(FrameworkElement element) => Hold?.Invoke(element, new GestureEventArgs());
    }

    public class ContextMenu
    {
        public List<MenuItem> Items { get; } = new List<MenuItem>();
    }

    public class MenuItem
    {
        public string Header { get; set; }

        public event EventHandler<RoutedEventArgs> Click;

        internal void RaiseClick() => Click?.Invoke(this, new RoutedEventArgs());
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode
    {
        Enabled,
        Disabled
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    // The phone raises its events at the moments a phone would.
    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }

        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        // Kept by the phone when it unloads the app and handed to the app it makes again.
        public IDictionary<string, object> State { get; internal set; } = new Dictionary<string, object>();

        public event EventHandler<LaunchingEventArgs> Launching;

        public event EventHandler<ClosingEventArgs> Closing;

        public event EventHandler<ActivatedEventArgs> Activated;

        public event EventHandler<DeactivatedEventArgs> Deactivated;

        internal void RaiseLaunching() => Launching?.Invoke(this, new LaunchingEventArgs());

        internal void RaiseClosing() => Closing?.Invoke(this, new ClosingEventArgs());

        internal void RaiseActivated() => Activated?.Invoke(this, new ActivatedEventArgs());

        internal void RaiseDeactivated() => Deactivated?.Invoke(this, new DeactivatedEventArgs());
    }

    public class ApplicationBarMenuItem
    {
        public string Text { get; set; }

        public event EventHandler Click;

        internal void RaiseClick() => Click?.Invoke(this, EventArgs.Empty);
    }

    public class ApplicationBarIconButton : ApplicationBarMenuItem
    {
    }

    public class ApplicationBar
    {
        public List<ApplicationBarIconButton> Buttons { get; } = new List<ApplicationBarIconButton>();

        public List<ApplicationBarMenuItem> MenuItems { get; } = new List<ApplicationBarMenuItem>();
    }
}

namespace Microsoft.Phone.Tasks
{
    public class PhoneNumberResult : EventArgs
    {
        public string PhoneNumber { get; internal set; }

        public string DisplayName { get; internal set; }
    }

    // The app is left for the phone's contact list; the person picks at the console.
    public class PhoneNumberChooserTask
    {
        // The tasks made in the running app: after an unload the pick goes to those made anew.
        private static readonly List<PhoneNumberChooserTask> _made = new List<PhoneNumberChooserTask>();

        private readonly Application _app = Application.Current;

        public PhoneNumberChooserTask()
        {
            _made.RemoveAll(t => t._app != _app);
            _made.Add(this);
        }

        public event EventHandler<PhoneNumberResult> Completed;

        public void Show()
        {
            var result = new PhoneNumberResult();
            WindowsPhone.Phone.Current.Leave(() =>
            {
                string[] words = WindowsPhone.Phone.Current.Ask("PhoneNumberChooser: pick NUMBER NAME, or back", "pick", "back").Split(' ', 3);
                result.PhoneNumber = words.ElementAtOrDefault(1);
                result.DisplayName = words.ElementAtOrDefault(2);
            }, () =>
            {
                foreach (PhoneNumberChooserTask task in _app == Application.Current ? [this] : _made.Where(t => t._app == Application.Current).ToList())
                {
                    task.Completed?.Invoke(task, result);
                }
            });
        }
    }

    // The app is left for the phone's SMS composer, which shows the message, then comes back.
    public class SmsComposeTask
    {
        public string To { get; set; }

        public string Body { get; set; }

        public void Show() => WindowsPhone.Phone.Current.Leave(() => WindowsPhone.Phone.Current.Write($"SMS to {To}: {Body}"), null);
    }
}

namespace Microsoft.Advertising.Mobile.UI
{
    // Shows nothing and calls nothing.
    public class AdControl : FrameworkElement
    {
    }
}
