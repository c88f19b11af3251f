using System.Windows;
using System.Windows.Controls;

namespace App.Notes
{
    public sealed partial class ResultDialog : Window
    {
        public ResultDialog(UsageInfo index)
        {
            InitializeComponent();
            // Shows the raw count above the percentage line.
            countText.Text = index.GetCount().ToString();
            messageText.Text = 
                FormatMessage(index.GetPercentage()).ToString();
        }

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Formats as "&lt;n&gt;%", for example 42 gives "42%".
        /// </summary>
        public string FormatMessage(int progresspercent)
        {
            return string.Format("{0}%",
                progresspercent);
        }
    }
}
