// What the phone SDK's XAML build generates for EditMessagePage.xaml.
using System;
using System.Windows;
using System.Windows.Controls;

namespace SMSapp
{
    public partial class EditMessagePage
    {
        internal TextBlock PageTitle;
        internal TextBox TextBoxTitle;
        internal TextBox TextBoxMessage;

        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/SMSapp;component/EditMessagePage.xaml", UriKind.Relative));
            PageTitle = (TextBlock)FindName("PageTitle");
            TextBoxTitle = (TextBox)FindName("TextBoxTitle");
            TextBoxMessage = (TextBox)FindName("TextBoxMessage");
        }
    }
}
