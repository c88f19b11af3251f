/*
 * Shows an HTML string in a WebBrowser control, in a window titled by the caller and sized to the
 * screen height when it is built. Links that raise RequestNavigate go to ProjectManager.OpenUrl
 * instead of opening inside the window. Escape closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;
using System.Windows.Input;
using System.Windows.Threading;

namespace App.Notes
{
    public sealed partial class HtmlViewerWindow : Window
    {
        private WebBrowser contentBrowser;
        public ProjectManager Launcher;
        public HtmlViewerWindow(ProjectManager manager, string szContents, string caption)
        {
            try
            {
                InitializeComponent();
                this.Launcher = manager;
                this.Title = caption;
                contentBrowser = (WebBrowser)FindName("htmlView");
                contentBrowser.Focus();
                this.PreviewKeyDown += OnPreviewKeyDown;

                contentBrowser.AddHandler(
               Hyperlink.RequestNavigateEvent,
               new RequestNavigateEventHandler(OnRequestNavigate));

                // Load the requested HTML content:
                ShowHtml(szContents);

                // Passing true sets the height to the full usable screen height instead of only
                // clamping it.
                ApplyMaxHeight(this, true);
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// The limit is the primary screen's maximized height minus 20. With load false the height
        /// can only shrink: a limit of 1030 clamps 1200 down to 1030 but leaves 800 as it is.
        /// </summary>
        public void ApplyMaxHeight(Window w, bool load)
        {
            // Set the maximum height to the actual visible screen height (minus a small margin), if needed:
            double DynamicScreenHeight = SystemParameters.
                MaximizedPrimaryScreenHeight - 20;
            if (load)
            {
                w.Height = DynamicScreenHeight;
            }

            // Change height only if it does not fit on screen:
            else if (w.Height > DynamicScreenHeight)
            {
                w.Height = DynamicScreenHeight;
            }
        }
        async public void ShowHtml(string szContents)
        {
            contentBrowser.NavigateToString(szContents);
            await System.Threading.Tasks.Task.Delay(0);
        }
        
        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Switching Topmost on and then off lifts the window above other windows without keeping
        /// it pinned there. Clearing OverrideCursor restores the normal cursor across the whole
        /// application.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.Topmost = true;
            this.Topmost = false;
            this.Focus();
            Mouse.OverrideCursor = null;
        }
        private void OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                ProjectManager.OpenUrl(e.Uri.AbsoluteUri);
                // Marking the event handled stops the link from also navigating inside the window.
                // When OpenUrl throws, the event stays unhandled and an error box is shown.
                e.Handled = true;
            }
            catch (Exception)
            {
                MessageBox.Show("Webpage could not be launched.",
                    "Error", MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
        }
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }
    }
}
