// What the phone SDK's XAML build generates for App.xaml.
using System;
using System.Windows;

namespace SMSapp
{
    public partial class App
    {
        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/SMSapp;component/App.xaml", UriKind.Relative));
        }
    }
}
