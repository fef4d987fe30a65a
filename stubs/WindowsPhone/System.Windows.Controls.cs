// Stand-in for the Windows Phone SDK's System.Windows.Controls and System.Windows.Navigation:
// only what SMSapp and its XAML use.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;

namespace System.Windows.Controls
{
    /// <summary>
    /// Controls that the XAML reader fills and the phone walks: Tree descends through a panel's
    /// Children and a page's Content, and NavigationService only forwards to the frame that made
    /// it.
    /// </summary>
    public class Panel : FrameworkElement
    {
        public List<FrameworkElement> Children { get; } = new List<FrameworkElement>();

        internal override IEnumerable<FrameworkElement> Parts => Children;
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class Image : FrameworkElement
    {
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class TextBox : FrameworkElement
    {
        public string Text { get; set; }

        public event EventHandler<RoutedEventArgs> GotFocus;

        public event EventHandler<ManipulationStartedEventArgs> ManipulationStarted;

        // A text screen shows no selection: typing always replaces the whole text.
        public void SelectAll()
        {
        }

        // The person touches the box, then types in place of its text.
        internal void Type(string text)
        {
            ManipulationStarted?.Invoke(this, new ManipulationStartedEventArgs());
            GotFocus?.Invoke(this, new RoutedEventArgs());
            Text = text;
        }
    }

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public class ListBox : FrameworkElement
    {
        private object _selectedItem;

        public IEnumerable ItemsSource { get; set; }

        public DataTemplate ItemTemplate { get; set; }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public object SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (value == _selectedItem)
                {
                    return;
                }
                _selectedItem = value;
                // Raised with no added or removed items, unlike Silverlight, whose
                // SelectionChangedEventArgs lists both.
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }
    }

    public class Page : FrameworkElement
    {
        public FrameworkElement Content { get; set; }

        public NavigationService NavigationService { get; internal set; }

        internal override IEnumerable<FrameworkElement> Parts => Content == null ? [] : [Content];

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        internal void NavigatedTo() => OnNavigatedTo(new NavigationEventArgs());
    }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        public NavigationFailedEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }

        public bool Handled { get; set; }
    }

    public class NavigationService
    {
        private readonly PhoneApplicationFrame _frame;

        internal NavigationService(PhoneApplicationFrame frame)
        {
            _frame = frame;
        }

        public bool Navigate(Uri source) => _frame.Navigate(source);

        public void GoBack() => _frame.GoBack();
    }
}
