// Stand-in for the Windows Phone SDK's System.Windows (Silverlight): only what SMSapp uses.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Interop;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using WindowsPhone;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public FrameworkElement RootVisual { get; set; }

        public SilverlightHost Host { get; } = new SilverlightHost();

        public IList ApplicationLifetimeObjects { get; } = new List<object>();

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        // The phone's frame: the first one the app makes.
        internal PhoneApplicationFrame Frame { get; set; }

        // Reads the embedded XAML at run time, as Silverlight does.
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            Xaml.Load(component, Xaml.Read(component.GetType().Assembly, resourceLocator));
        }

        internal void RaiseUnhandledException(ApplicationUnhandledExceptionEventArgs e) => UnhandledException?.Invoke(this, e);
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception exception)
        {
            ExceptionObject = exception;
        }

        public Exception ExceptionObject { get; }

        public bool Handled { get; set; }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public class FrameworkElement
    {
        public string Name { get; set; }

        public object DataContext { get; set; }

        public event EventHandler<RoutedEventArgs> Loaded;

        // The toolkit's attached gesture listener and context menu.
        internal List<object> Attached { get; } = new List<object>();

        internal virtual IEnumerable<FrameworkElement> Parts => [];

        public object FindName(string name) => Tree().FirstOrDefault(e => e.Name == name);

        // This element and all it holds, in page order.
        internal IEnumerable<FrameworkElement> Tree() => Parts.SelectMany(p => p.Tree()).Prepend(this);

        internal void RaiseLoaded() => Loaded?.Invoke(this, new RoutedEventArgs());
    }

    public class DataTemplate
    {
        internal XElement Content { get; set; }

        // The object whose methods the template's events call.
        internal object Root { get; set; }

        // Makes the template's elements for one item, its bindings read from that item.
        internal FrameworkElement LoadContent(object item)
        {
            var element = (FrameworkElement)Xaml.Create(Content, Root, item);
            element.DataContext = item;
            return element;
        }
    }

    public enum MessageBoxButton
    {
        OK,
        OKCancel
    }

    public enum MessageBoxResult
    {
        OK = 1,
        Cancel = 2
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText) => Show(messageBoxText, "", MessageBoxButton.OK);

        // Asks the person at the console.
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            string buttons = button == MessageBoxButton.OK ? "[OK]" : "[OK] [Cancel]";
            string title = caption == "" ? "MessageBox" : "MessageBox " + caption;
            string answer = Phone.Current.Ask($"{title}: {messageBoxText} {buttons}", "ok", "cancel");
            return answer == "ok" ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }
}

namespace System.Windows.Input
{
    public class ManipulationStartedEventArgs : RoutedEventArgs
    {
    }
}
