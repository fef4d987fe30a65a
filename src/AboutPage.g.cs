// What the phone SDK's XAML build generates for AboutPage.xaml.
using System;
using System.Windows;

namespace SMSapp
{
    public partial class AboutPage
    {
        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/SMSapp;component/AboutPage.xaml", UriKind.Relative));
        }
    }
}
