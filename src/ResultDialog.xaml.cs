/*
 * Shows a UsageInfo's count and its percentage as text, for example 42 shown as "42%", with a
 * button that closes the window.
 */
using System.Windows;
using System.Windows.Controls;

namespace App.Notes
{
    public sealed partial class ResultDialog : Window
    {
        public ResultDialog(UsageInfo usage)
        {
            InitializeComponent();
            countText.Text = usage.GetCount().ToString();
            messageText.Text = 
                FormatMessage(usage.GetPercentage());
        }

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        public string FormatMessage(int progresspercent)
        {
            return string.Format("{0}%",
                progresspercent);
        }
    }
}
