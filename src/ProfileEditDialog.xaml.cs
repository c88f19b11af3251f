/*
 * Edits a ProfileItem in a modal dialog. OnLoaded copies the profile's name, path, default flag,
 * Git preferences and global Git option into the controls. OnSaveClick writes them back, validates
 * them and closes with DialogResult true only when every check passes. Cancel and Escape clear the
 * profile's show state and close with DialogResult false. existingNames supplies the names for the
 * duplicate check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace App.Notes
{
    public sealed partial class ProfileEditDialog : Window
    {
        private ProfileItem profile;
        private List<string> existingNames;
        private TextBox nameBox;
        private TextBox pathBox;
        private CheckBox defaultCheck;
        private TextBox gitConfigBox;
        private CheckBox globalGitCheck;
        public ProfileEditDialog(ref ProfileItem workspace, List<string> shownames)
        {
            InitializeComponent();
            profile = workspace;
            existingNames = shownames;

            // Controls are found by their XAML names, which differ from the field names:
            // argumentsBox holds the name, workDirBox the path, elevateCheck the default flag,
            // tagBox the Git preferences and hiddenCheck the global Git option.
            nameBox = (TextBox)FindName("argumentsBox");
            pathBox = (TextBox)FindName("workDirBox");
            defaultCheck = (CheckBox)FindName("elevateCheck");
            gitConfigBox = (TextBox)FindName("tagBox");
            globalGitCheck = (CheckBox)FindName("hiddenCheck");
        }
        /// <summary>
        /// Matches any run of characters other than ASCII letters, digits, backslash and forward
        /// slash. IsTextAllowed uses it to reject typed input.
        /// </summary>
        private static readonly Regex disallowedChars = new Regex(
            @"[^0-9a-zA-Z\\\/]+");
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (profile != null)
            {
                nameBox.Text = profile.Name;
                pathBox.Text = profile.Path;
                // The comparison ignores case, so "yes" or "Yes" also checks the box. Any other
                // value unchecks it.
                if (profile.Default.ToUpper() == "YES")
                    defaultCheck.IsChecked = true;
                else
                    defaultCheck.IsChecked = false;
                if (profile.GitPreferences != null && 
                    profile.GitPreferences != string.Empty)
                {
                    gitConfigBox.Text = profile.GitPreferences;

                }
                if (profile != null && profile.GlobalGitOption() != null)
                {
                    // Only the exact option "-c" checks the box. When GlobalGitOption returns
                    // null, the box keeps its XAML state.
                    if (profile.GlobalGitOption().Equals("-c"))
                        globalGitCheck.IsChecked = true;
                    else
                        globalGitCheck.IsChecked = false;
                }
            }
            // Selecting the whole name lets the user replace it just by typing.
            nameBox.Focus();
            nameBox.SelectionStart = 0;
            nameBox.SelectionLength = nameBox.Text.Length;
        }
        /// <summary>
        /// Every control value is written into the profile before any validation runs. A rejected
        /// save therefore returns early with the profile already changed.
        /// </summary>
        private void OnSaveClick(object sender, RoutedEventArgs e)
        {
            if (globalGitCheck.IsChecked == true)
            {
                profile.GlobalGitOption("-c");
            }
            else
            {
                profile.GlobalGitOption(string.Empty);
            }
            // A path that is not an existing directory, including an empty box, is replaced by the
            // system temp path after the user is told. The check runs on the untrimmed text.
            if (!Directory.Exists(pathBox.Text))
            {
                MessageBox.Show("Path " + pathBox.Text + " does not exists, so it will be set .", StringResolver.Get(-1291545842), MessageBoxButton.OK, MessageBoxImage.Information);
                pathBox.Text = Path.GetTempPath();
            }
            profile.Name = nameBox.Text;
            profile.Path = pathBox.Text;
            profile.GitPreferences = gitConfigBox.Text;
            profile.Name = profile.Name.Trim();
            profile.Path = profile.Path.Trim();
            if (defaultCheck.IsChecked.Value)
            {
                profile.Default = "YES";
            }
            else
            {
                profile.Default = string.Empty;
            }
            if (profile.Name == string.Empty)
            {
                MessageBox.Show("Please enter the Name.", "Error - Blank Name", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                nameBox.Focus();
                nameBox.SelectAll();
                return;
            }
            // Only letters, digits and spaces are allowed. For example, "Notes 2" passes, while
            // "notes_2" is rejected at the underscore.
            for (int i = 0; i < profile.Name.Length;
                i++)
            {
                if (!Char.IsLetterOrDigit(profile.Name[i]) &&
                    profile.Name[i] != ' ')
                {
                    MessageBox.Show("Please enter an AlphaNumeric Name.", "Error - Blank Name", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    nameBox.Focus();
                    nameBox.SelectAll();
                    return;
                }
            }
            // Each comparison is exact and case-sensitive and runs against every existing name.
            for (int i = 0; i < existingNames.Count;
                i++)
            {
                if (existingNames[i] == profile.Name)
                {
                    // && binds tighter than ||, so a Normal state rejects every match and a
                    // Maximized state rejects it only when the original name differs from the box
                    // text.
                    if (profile.ShowState().Equals("Normal") || 
                        profile.ShowState().Equals("Maximized") && 
                        !profile.OriginalName().Equals(nameBox.Text))
                    {
                        MessageBox.Show("The name" + 
                            "\n\nis already specified in another profile." + 
                            "\n\nPlease specify another name.", "Error - Blank Name", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                        nameBox.Focus();
                        nameBox.SelectAll();
                        return;
                    }
                }
            }
            if (profile.Path == string.Empty)
            {
                MessageBox.Show("Please enter the Path.", "Error - Blank Path", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                pathBox.Focus();
                pathBox.SelectAll();
                return;
            }
            // Every saved profile gets a timeout of "10", whatever its previous value was.
            profile.Timeout = "10";
            DialogResult = true;
            Close();
        }
        /// <summary>
        /// Removes the two-character sequences backslash-n and backslash-r; actual newline
        /// characters are left in place.
        /// </summary>
        private string StripNewLines(string path)
        {
            return path.Replace("\\n", string.Empty).Replace("\\r", string.Empty);
        }
        private void OnEscapeKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                OnCancelClick(sender, e);
            }
        }
        /// <summary>
        /// ShowState is cleared before the dialog closes, so after any cancel the caller sees an
        /// empty show state.
        /// </summary>
        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            profile.ShowState(string.Empty);
            DialogResult = false;
            Close();
        }
        private void OnBrowseClick(object sender, RoutedEventArgs e)
        {
            using System.Windows.Forms.FolderBrowserDialog dialog = 
                new System.Windows.Forms.FolderBrowserDialog();
            dialog.RootFolder = 
                System.Environment.SpecialFolder.Desktop;
            // The dialog's return value is ignored. The path box changes only when a non-empty
            // folder path comes back, so cancelling without a selection keeps the current path.
            dialog.ShowDialog();

            if (dialog.SelectedPath != string.Empty)
            {
                pathBox.Text = dialog.SelectedPath;
            }
        }
        private static bool IsTextAllowed(string text)
        {
            return !disallowedChars.IsMatch(text);
        }
        /// <summary>
        /// Cancels typed text that has any character outside the allowed set, such as an underscore
        /// or a space, so it never reaches the control that raised the event.
        /// </summary>
        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (!IsTextAllowed(e.Text))
                e.Handled = true;
        }
        /// <summary>
        /// Marking Enter as handled stops the key press from being routed any further.
        /// </summary>
        private void OnEnterKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                e.Handled = true;
            }
        }
    }
}
