/*
 * Shows the about page; it only loads its XAML layout.
 */
using System.Windows; 
using System.Windows.Controls; 
using Microsoft.Phone.Controls; 

namespace SMSapp
{
    public partial class AboutPage : PhoneApplicationPage
    {
        public AboutPage()
        {
            InitializeComponent(); 
        }
    }
}
