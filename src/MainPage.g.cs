// What the phone SDK's XAML build generates for MainPage.xaml.
using System;
using System.Windows;
using System.Windows.Controls;

namespace SMSapp
{
    public partial class MainPage
    {
        internal ListBox listBoxMessages;

        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/SMSapp;component/MainPage.xaml", UriKind.Relative));
            listBoxMessages = (ListBox)FindName("listBoxMessages");
        }
    }
}
