using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Button = System.Windows.Controls.Button;
using MessageBox = System.Windows.MessageBox;
using TextBox = System.Windows.Controls.TextBox;
using System.IO;
using System.Configuration;
using Microsoft.Win32;
using System.Net.Mail;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace App.Notes
{
    public sealed partial class SettingsWindow : Window
    {
        ProjectManager _Manager;
        List<AccountEntry> _PowerCommands;
        List<AccountEntry> _DeleteList;
        string _SmtpPassword = string.Empty;
        CheckBox ckbAllowHotKey;
        CheckBox ckbAllowCMD;

        string SearchFolder = "";
        string SearchCommand = "";
        string SearchKey = "";

        /// <summary>
        /// Builds the dialog from the stored settings. The entry store is reloaded first, so the
        /// working list starts from what is saved, not from edits left in memory.
        /// </summary>
        public SettingsWindow(ProjectManager manager)
        {
            _Manager = manager;
            InitializeComponent();
            MailProfile _mailProfile;
            string _baiduAccount, _baiduApiKey;
            PageHelper _SecurityCore = new PageHelper();
            _PowerCommands = new List<AccountEntry>();
            _Manager.GetEntryStore().Load(_Manager);
            string _copyCommandDir, _allowHotKey, _searchFolder, _searchKey, _searchCommand, _incommand, _searchFilePath, _searchFile;
            foreach (AccountEntry entry in _Manager.Entries)
            {
                // The dialog edits clones only. Changes reach _Manager.Entries only when Save
                // rebuilds that list, so Close discards them.
                _PowerCommands.Add(entry.Clone());
            }

            _DeleteList = new List<AccountEntry>();

            ckbSmtpEnableLog = (CheckBox)FindName("ckbSmtpEnableLog");
            ckbShowOnlyList = (CheckBox)FindName("ckbShowOnlyList");
            ckbCopyCommand = (CheckBox)FindName("ckbCopyCommand");
            ckbAllowHotKey = (CheckBox)FindName("AllowHotKey");
            ckbAllowCMD = (CheckBox)FindName("AllowCMD");
            ckbAllowBatch = (CheckBox)FindName("ckbAllowBatch");
            ckbRunAdmin = (CheckBox)FindName("ckbRunAdmin");
            rdoRun = (RadioButton)FindName("rdoRun");
            rdoNotRun = (RadioButton)FindName("rdoNotRun");
            txtSearch = (TextBox)FindName("txtSearch");
            btnSearchFile = (Button)FindName("btnSearchFile");
            txtSearchCommand = (TextBox)FindName("txtSearchCommand");
            txtSearchKey = (TextBox)FindName("txtSearchKey");
            txtSearchFilePath = (TextBox)FindName("txtSearchFilePath");
            txtSearchFile = (TextBox)FindName("txtSearchFile");
            txtIncommandSetting = (TextBox)FindName("txtIncommandSetting");

            // When nothing is stored, "$filename" is shown. Save writes the same default for an
            // empty box, so the two stay in step.
            _incommand = _Manager.GetSettings().GetValue("Setting", "Incommand");
            if (!string.IsNullOrEmpty(_incommand))
            {
                txtIncommandSetting.Text = _incommand;
            }
            else
            {
                txtIncommandSetting.Text = "$filename";
            }

            if (_Manager.GetSettings().GetValue("Setting", "IsWriteLog") == "True")
            {
                ckbSmtpEnableLog.IsChecked = true;
            }

            if (_Manager.GetSettings().GetValue("Setting", "ShowOnlyList") == "True")
            {
                ckbShowOnlyList.IsChecked = true;
            }
            else
            {
                ckbShowOnlyList.IsChecked = false;
            }

            ckbCopyCommand.IsChecked = false;
            _copyCommandDir = _Manager.GetSettings().GetValue("Setting", "CopyCommandDir");
            if (_copyCommandDir != null && _copyCommandDir != string.Empty && _copyCommandDir == "True")
            {
                ckbCopyCommand.IsChecked = true;
            }

            ckbAllowHotKey.IsChecked = false;
            _allowHotKey = _Manager.GetSettings().GetValue("Setting", "AllowHotKey");
            if (_allowHotKey != null && _allowHotKey != string.Empty && _allowHotKey == "True")
            {
                ckbAllowHotKey.IsChecked = true;
            }

            _searchFolder = _Manager.GetSettings().GetValue("Setting", "SearchFolder");
            _searchKey = _Manager.GetSettings().GetValue("Setting", "SearchKey");
            _searchCommand = _Manager.GetSettings().GetValue("Setting", "SearchCommand");
            // The "WPF" fallback applies only to an empty string. A null value is kept as it is.
            SearchCommand = _searchCommand == string.Empty ? "WPF" : _searchCommand;
            txtSearch.Text = _searchFolder;
            txtSearchCommand.Text = _searchCommand;
            txtSearchKey.Text = _searchKey;

            // The stored flag says "exclude", so "True" selects rdoNotRun. Save writes it back
            // from rdoNotRun.
            if (_Manager.GetSettings().GetValue("Setting", "IsExcludeRefDir") == "True")
            {
                rdoRun.IsChecked = false;
                rdoNotRun.IsChecked = true;
            }
            else
            {
                rdoRun.IsChecked = true;
                rdoNotRun.IsChecked = false;
            }

            if (_Manager.GetSettings().GetValue("Setting", "AllowCMD") == "True")
            {
                ckbAllowCMD.IsChecked = true;
            }
            else
            {
                ckbAllowCMD.IsChecked = false;
            }

            if (_Manager.GetSettings().GetValue("Setting", "AllowBatch") == "True")
            {
                ckbAllowBatch.IsChecked = true;
            }
            else
            {
                ckbAllowBatch.IsChecked = false;
            }

            if (_Manager.GetSettings().GetValue("Setting", "RunByAdmin") == "True")
            {
                ckbRunAdmin.IsChecked = true;
            }
            else
            {
                ckbRunAdmin.IsChecked = false;
            }

            txtSmtpServer = (TextBox)FindName("txtSmtpServer");
            txtSmtpPort = (TextBox)FindName("txtSmtpPort");
            chkSmtpActive = (CheckBox)FindName("chkSmtpActive");
            txtHideSmtpClientAccount = (TextBox)FindName("txtHideSmtpClientAccount");
            txtSmtpAccount = (TextBox)FindName("txtSmtpAccount");
            pswSmtpPassword = (PasswordBox)FindName("pswSmtpPassword");
            pswHideSmtpPassword = (PasswordBox)FindName("pswHideSmtpPassword");

            _mailProfile = _Manager.GetSettings().ReadMailProfile(ref _Manager);
            txtSmtpServer.Text = _mailProfile.Host;
            txtSmtpPort.Text = _mailProfile.Port;

            // Only the exact string "True" counts as active. Save writes an empty string for
            // inactive, and that also reads back here as unchecked.
            if (_mailProfile.Active == "True")
            {
                chkSmtpActive.IsChecked = true;
            }
            else
            {
                chkSmtpActive.IsChecked = false;
            }

            txtHideSmtpClientAccount.Text = _mailProfile.UserName;
            txtSmtpAccount.Text = _mailProfile.MailAddress;

            // Stored secrets are decoded first and then decrypted. This is the reverse of Save,
            // which encrypts and then encodes.
            if (_mailProfile.Password != null && _mailProfile.Password != string.Empty)
            {
                _SmtpPassword = _SecurityCore.Decrypt(PageHelper.Decode(_mailProfile.Password));
                // The decrypted value is kept in _SmtpPassword so Save can tell whether the
                // password was edited.
                pswSmtpPassword.Password = _SmtpPassword;
            }
            else
            {
                pswSmtpPassword.Password = string.Empty;
            }

            // The confirmation box starts empty. It is only checked when the password differs from
            // the loaded one.
            pswHideSmtpPassword.Password = string.Empty;

            // lstValue must be assigned before RefreshAccountList, because that method sets its
            // ItemsSource.
            lstValue = (ListView)FindName("lstValue");
            this.RefreshAccountList();

            txtCommand = (TextBox)FindName("txtCommand");
            txtDescription = (TextBox)FindName("txtDescription");
            txtRemark = (TextBox)FindName("txtRemark");
            txtIncommand = (TextBox)FindName("txtIncommand");
            txtInRegKey = (TextBox)FindName("txtInRegKey");
            // txtInReadme is assigned here, before the stored value is decrypted into it below.
            txtInReadme = (TextBox)FindName("txtInReadme");

            _baiduAccount = _Manager.GetSettings().GetValue("Setting", "BaiduAccount");
            if (_baiduAccount != null && _baiduAccount != string.Empty)
            {
                _baiduAccount = _SecurityCore.Decrypt(PageHelper.Decode(_baiduAccount));
                txtInReadme.Text = _baiduAccount;
            }

            txtInRegValue = (TextBox)FindName("txtInRegValue");
            _baiduApiKey = _Manager.GetSettings().GetValue("Setting", "BaiduAPIKey");
            if (_baiduApiKey != null && _baiduApiKey != string.Empty)
            {
                _baiduApiKey = _SecurityCore.Decrypt(PageHelper.Decode(_baiduApiKey));
                txtInRegValue.Text = _baiduApiKey;
            }

            _searchFilePath = _Manager.GetSearchFilePath();
            txtSearchFilePath.Text = _searchFilePath;
            _searchFile = _Manager.GetSearchFile();
            txtSearchFile.Text = _searchFile;
        }

        /// <summary>
        /// Matches any run of non-digit characters. IsDigitsOnly is true only for text made of
        /// digits: "7" and "" pass, while "a" and "7a" fail.
        /// </summary>
        static readonly System.Text.RegularExpressions.Regex _NonDigits = new System.Text.RegularExpressions.Regex(@"[^0-9]+");

        private static bool IsDigitsOnly(string text)
        {
            return !_NonDigits.IsMatch(text);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Binds the working list to the view and sorts it ascending. Any failure is shown in a
        /// message box instead of escaping the constructor.
        /// </summary>
        public void RefreshAccountList()
        {
            try
            {
                lstValue.ItemsSource = _PowerCommands;
                ICollectionView itemsSource = CollectionViewSource.GetDefaultView(lstValue.ItemsSource);
                if (itemsSource != null)
                {
                    itemsSource.SortDescriptions.Add(new SortDescription("IllIiIiiliII", System.ComponentModel.ListSortDirection.Ascending));
                }
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show("An error occurred while bounding the data." + e.Message);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Sends one message from the configured address to itself, using the values currently in
        /// the boxes, not the saved ones. On failure it returns false and puts the exception text
        /// in error. It never throws.
        /// </summary>
        public bool TrySendTestMail(ref string error)
        {
            try
            {
                SmtpClient _SmtpClient = new SmtpClient(txtSmtpServer.Text);
                MailMessage _MailMessage = new MailMessage(new MailAddress(txtSmtpAccount.Text), new MailAddress(txtSmtpAccount.Text));
                _MailMessage.Subject = "Ξ Commandgit Smtp Test Email";
                _MailMessage.Body = "If you receive this email, it means the email account is set correctly. If you do not receive it, the account settings may be incorrect. Please check your settings.";
                _SmtpClient.Port = IndexParser.ToInt32(txtSmtpPort.Text);
                _SmtpClient.UseDefaultCredentials = false;
                _SmtpClient.Credentials = new System.Net.NetworkCredential(txtHideSmtpClientAccount.Text, pswSmtpPassword.Password);
                // IsChecked is a nullable bool, so a null state turns SSL off just like unchecked.
                if (EnableSslCheck.IsChecked == true)
                {
                    _SmtpClient.EnableSsl = true;
                }
                else
                {
                    _SmtpClient.EnableSsl = false;
                }

                _SmtpClient.Send(_MailMessage);
            }
            catch (Exception e)
            {
                // When there is no inner exception, error ends with a bare newline.
                error = e.Message + Environment.NewLine + e.InnerException?.ToString();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes every option to the store, then the entry list, then the encrypted fields, and
        /// calls Save once at the end. Any exception keeps the dialog open with a message. Close
        /// runs only after a full pass.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            SearchFolder = txtSearch.Text;
            SearchCommand = txtSearchCommand.Text;
            SearchKey = txtSearchKey.Text;
            // This only warns. The save goes on with the missing path.
            if (!File.Exists(SearchKey))
            {
                System.Windows.MessageBox.Show("The file does not exist.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            PageHelper _SecurityCore = new PageHelper();
            try
            {
                // The confirmation box is checked only when the password was changed from the
                // loaded value. This lets an untouched password be saved without retyping it.
                if (pswSmtpPassword.Password != _SmtpPassword && pswHideSmtpPassword.Password != pswSmtpPassword.Password)
                {
                    System.Windows.MessageBox.Show("The passwords do not match.", "Password", MessageBoxButton.OK, MessageBoxImage.Error);
                    pswHideSmtpPassword.Focus();
                    return;
                }

                // This test is true only when the box is checked. Both null and false count as
                // off.
                if (ckbSmtpEnableLog.IsChecked == true)
                {
                    _Manager.GetSettings().SetValue("Setting", "IsWriteLog", "True");
                    _Manager.EnableLogging();
                }
                else
                {
                    _Manager.GetSettings().SetValue("Setting", "IsWriteLog", "False");
                    _Manager.DisableLogging();
                }

                // A rejected path is reported, but the save still continues.
                if (!_Manager.GetSettings().SetValue("Setting", "SearchFolder", SearchFolder))
                {
                    System.Windows.MessageBox.Show("Invalid global path.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    txtSearch.Focus();
                    txtSearch.SelectAll();
                }

                if (!_Manager.GetSettings().SetValue("Setting", "SearchKey", SearchKey))
                {
                    System.Windows.MessageBox.Show("Invalid file path.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }

                if (!_Manager.GetSettings().SetValue("Setting", "SearchCommand", SearchCommand))
                {
                    System.Windows.MessageBox.Show("Invalid command.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }

                _Manager.GetSettings().SetValue("Setting", "SmtpServer", txtSmtpServer.Text);
                _Manager.GetSettings().SetValue("Setting", "SmtpPort", txtSmtpPort.Text);
                _Manager.GetSettings().SetValue("Setting", "SmtpAccount", txtHideSmtpClientAccount.Text);
                _Manager.GetSettings().SetValue("Setting", "SmtpMailAccount", txtSmtpAccount.Text);

                if (chkSmtpActive.IsChecked == true)
                {
                    this._Manager.GetSettings().SetValue("Setting", "SmtpActive", "True");
                }
                else
                {
                    // Inactive is stored as an empty string, not "False". The loader compares only
                    // with "True".
                    this._Manager.GetSettings().SetValue("Setting", "SmtpActive", string.Empty);
                }

                if (!string.IsNullOrEmpty(txtIncommandSetting.Text))
                {
                    _Manager.GetSettings().SetValue("Setting", "Incommand", txtIncommandSetting.Text);
                }
                else
                {
                    _Manager.GetSettings().SetValue("Setting", "Incommand", "$filename");
                }

                string _baiduAccount, _searchFile, _baiduApiKey, _newPassword;
                // The password is re-encrypted and written only when it was edited. Otherwise the
                // stored value is left as is.
                if (pswSmtpPassword.Password != _SmtpPassword)
                {
                    _newPassword = pswSmtpPassword.Password;
                    _newPassword = PageHelper.Encode(_SecurityCore.Encrypt(_newPassword));
                    this._Manager.GetSettings().SetValue("Setting", "SmtpPassword", _newPassword);
                }

                if (rdoNotRun.IsChecked == true)
                {
                    _Manager.GetSettings().SetValue("Setting", "IsExcludeRefDir", "True");
                }
                else
                {
                    _Manager.GetSettings().SetValue("Setting", "IsExcludeRefDir", "False");
                }

                if (ckbShowOnlyList.IsChecked == true)
                {
                    _Manager.GetSettings().SetValue("Setting", "ShowOnlyList", "True");
                }
                else
                {
                    _Manager.GetSettings().SetValue("Setting", "ShowOnlyList", "False");
                }

                if (ckbCopyCommand.IsChecked == true)
                {
                    _Manager.GetSettings().SetValue("Setting", "CopyCommandDir", "True");
                }
                else
                {
                    _Manager.GetSettings().SetValue("Setting", "CopyCommandDir", "False");
                }

                if (ckbAllowHotKey.IsChecked == true)
                {
                    _Manager.GetSettings().SetValue("Setting", "AllowHotKey", "True");
                }
                else
                {
                    _Manager.GetSettings().SetValue("Setting", "AllowHotKey", "False");
                }

                if (ckbAllowCMD.IsChecked == true)
                {
                    _Manager.GetSettings().SetValue("Setting", "AllowCMD", "True");
                }
                else
                {
                    _Manager.GetSettings().SetValue("Setting", "AllowCMD", "False");
                }

                if (ckbAllowBatch.IsChecked == true)
                {
                    _Manager.GetSettings().SetValue("Setting", "AllowBatch", "True");
                }
                else
                {
                    _Manager.GetSettings().SetValue("Setting", "AllowBatch", "False");
                }

                if (ckbRunAdmin.IsChecked == true)
                {
                    _Manager.GetSettings().SetValue("Setting", "RunByAdmin", "True");
                }
                else
                {
                    _Manager.GetSettings().SetValue("Setting", "RunByAdmin", "False");
                }

                // The manager's list is rebuilt from the working copy. Removed entries are then
                // added after it. Those were cloned after SetDeleted(true), so they go to
                // WriteEntries carrying that flag.
                _Manager.Entries.Clear();
                foreach (AccountEntry entry in _PowerCommands)
                {
                    _Manager.Entries.Add(entry.Clone());
                }

                foreach (AccountEntry entry in _DeleteList)
                {
                    _Manager.Entries.Add(entry.Clone());
                }

                // Entries are written before the remaining settings are stored and before the
                // final Save call.
                _Manager.GetSettings().WriteEntries(_Manager);

                // Empty fields store an empty string, so the loader skips decryption for them.
                // Non-empty fields are encrypted and then encoded.
                _baiduAccount = txtInReadme.Text;
                if (!string.IsNullOrEmpty(_baiduAccount))
                {
                    _baiduAccount = PageHelper.Encode(_SecurityCore.Encrypt(_baiduAccount));
                    this._Manager.GetSettings().SetValue("Setting", "BaiduAccount", _baiduAccount);
                }
                else
                {
                    this._Manager.GetSettings().SetValue("Setting", "BaiduAccount", string.Empty);
                }

                _baiduApiKey = txtInRegValue.Text;
                if (!string.IsNullOrEmpty(_baiduApiKey))
                {
                    _baiduApiKey = PageHelper.Encode(_SecurityCore.Encrypt(_baiduApiKey));
                    this._Manager.GetSettings().SetValue("Setting", "BaiduAPIKey", _baiduApiKey);
                }
                else
                {
                    this._Manager.GetSettings().SetValue("Setting", "BaiduAPIKey", string.Empty);
                }

                // This path is stored encrypted under InRegKey. The next field (Inkey) is stored
                // as plain text.
                _searchFile = txtSearchFilePath.Text;
                if (!string.IsNullOrEmpty(_searchFile))
                {
                    _searchFile = PageHelper.Encode(_SecurityCore.Encrypt(_searchFile));
                    this._Manager.GetSettings().SetValue("Setting", "InRegKey", _searchFile);
                }
                else
                {
                    this._Manager.GetSettings().SetValue("Setting", "InRegKey", string.Empty);
                }

                _searchFile = txtSearchFile.Text;
                if (!string.IsNullOrEmpty(_searchFile))
                {
                    this._Manager.GetSettings().SetValue("Setting", "Inkey", _searchFile);
                }
                else
                {
                    this._Manager.GetSettings().SetValue("Setting", "Inkey", string.Empty);
                }

                // The order matters here. Persist first, then reload entries from the store, then
                // rebuild the menu from them, then close.
                _Manager.GetSettings().Save();
                _Manager.GetEntryStore().Load(_Manager);
                _Manager.RefreshMenu();
                Close();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("An error occurred while saving the data." + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Puts the chosen file into txtSearchKey. A cancelled dialog leaves the box unchanged.
        /// </summary>
        private void btnHmailServer_Click(object sender, EventArgs e)
        {
            Microsoft.Win32.OpenFileDialog _OpenFileDialog = new Microsoft.Win32.OpenFileDialog();
            _OpenFileDialog.Filter = "All Files (*.*) | *.*";
            _OpenFileDialog.FilterIndex = 2;
            _OpenFileDialog.RestoreDirectory = true;
            if (_OpenFileDialog.ShowDialog() == true)
            {
                txtSearchKey.Text = _OpenFileDialog.FileName;
            }
        }

        /// <summary>
        /// Uses a file dialog. The full path of the chosen file goes into txtSearch.
        /// </summary>
        private void btnSearchFilePath_Click(object sender, EventArgs e)
        {
            Microsoft.Win32.OpenFileDialog _OpenFileDialog = new Microsoft.Win32.OpenFileDialog();
            _OpenFileDialog.Filter = "Folder (*.*)|*.*";
            _OpenFileDialog.FilterIndex = 2;
            _OpenFileDialog.RestoreDirectory = true;
            if (_OpenFileDialog.ShowDialog() == true)
            {
                txtSearch.Text = _OpenFileDialog.FileName;
            }
        }

        /// <summary>
        /// Shows the wait cursor while the send blocks the UI thread. TrySendTestMail catches its
        /// own errors, so the reset at the end is reached either way.
        /// </summary>
        private void btnSendTest_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            string _error = string.Empty;
            if (!TrySendTestMail(ref _error))
            {
                System.Windows.MessageBox.Show("Failed to send the email.\r\n" + _error, "Send Test Mail", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                System.Windows.MessageBox.Show("Email sent successfully.", "Send Test Mail", MessageBoxButton.OK, MessageBoxImage.Warning);
            }

            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Adds a new entry to the working list only. Nothing is stored until Save.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            if (!this.ValidateEntryFields())
            {
                return;
            }

            AccountEntry _Model = new AccountEntry();
            // The "N" format gives 32 hex digits with no hyphens, so the ID is "ID-" followed by
            // 32 characters.
            _Model.ID = string.Format("ID-{0:N}", Guid.NewGuid());
            _Model.Command = txtCommand.Text;
            _Model.Description = txtDescription.Text;
            _Model.Remark = txtRemark.Text;
            _Model.Program = txtIncommand.Text;

            // The added flag marks this entry as new for the later write.
            _Model.SetAdded(true);
            _PowerCommands.Add(_Model);

            CollectionViewSource.GetDefaultView(lstValue.ItemsSource).SortDescriptions.Add(new SortDescription("IllIiIiiliII", System.ComponentModel.ListSortDirection.Ascending));

            this.ClearEntryFields();
        }

        /// <summary>
        /// Also clears txtInRegKey, which holds the selected entry's ID for Update.
        /// </summary>
        public void ClearEntryFields()
        {
            txtCommand.Text = string.Empty;
            txtDescription.Text = string.Empty;
            txtRemark.Text = string.Empty;
            txtIncommand.Text = string.Empty;
            txtInRegKey.Text = string.Empty;
        }

        /// <summary>
        /// Marks the selected entry deleted, keeps a clone for Save, and drops it from the working
        /// list.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // A SelectedIndex of -1 means nothing is selected.
            if (lstValue.SelectedIndex == -1)
            {
                System.Windows.MessageBox.Show("Select a a menu item to be deleted.", "Error", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // No is the default button, so pressing Enter does not delete.
            if (System.Windows.MessageBox.Show("Are you sure you want to delete this menu item?", "Confirm", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.No)
            {
                return;
            }

            // The flag is set on the selected object itself, so the clone made below carries it.
            AccountEntry _Model = (AccountEntry)lstValue.SelectedItem;
            _Model.SetDeleted(true);

            int _Index = 0;
            for (_Index = 0; _Index < _PowerCommands.Count; _Index++)
            {
                if (_PowerCommands[_Index].ID == _Model.ID)
                {
                    _PowerCommands[_Index] = _Model;
                    _DeleteList.Add(_Model.Clone());
                    break;
                }
            }

            _PowerCommands.RemoveAt(_Index);
            CollectionViewSource.GetDefaultView(lstValue.ItemsSource).SortDescriptions.Add(new SortDescription("IllIiIiiliII", System.ComponentModel.ListSortDirection.Ascending));

            this.ClearEntryFields();
        }

        /// <summary>
        /// Copies the edit boxes into the selected entry and marks it modified.
        /// </summary>
        private void btnModify_Click(object sender, RoutedEventArgs e)
        {
            if (lstValue.SelectedIndex == -1)
            {
                System.Windows.MessageBox.Show("Select a a menu item to be deleted.", "Error", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            if (!this.ValidateEntryFields())
            {
                return;
            }

            AccountEntry _Model = (AccountEntry)lstValue.SelectedItem;
            // The ID comes from the box filled on selection, and the loop below matches on that
            // ID.
            _Model.ID = txtInRegKey.Text;
            _Model.Command = txtCommand.Text;
            _Model.Description = txtDescription.Text;
            _Model.Remark = txtRemark.Text;
            _Model.Program = txtIncommand.Text;
            _Model.SetModified(true);

            for (int i = 0; i < _PowerCommands.Count; i++)
            {
                if (_PowerCommands[i].ID == _Model.ID)
                {
                    _PowerCommands[i] = _Model;
                    break;
                }
            }

            lstValue.SelectedItem = _Model;
            // Items.Refresh redraws the rows, because the edited object is changed in place.
            lstValue.Items.Refresh();
            lstValue.SelectedItems.Clear();

            this.ClearEntryFields();
        }

        /// <summary>
        /// Shows a message and focuses the first empty required field: command, description, then
        /// program. Remark may be empty.
        /// </summary>
        public bool ValidateEntryFields()
        {
            if (txtCommand.Text == string.Empty)
            {
                System.Windows.MessageBox.Show("Command cannot be empty.", "Error", MessageBoxButton.OK, MessageBoxImage.Information);
                txtCommand.Focus();
                return false;
            }

            if (txtDescription.Text == string.Empty)
            {
                System.Windows.MessageBox.Show("Description cannot be empty.", "Error", MessageBoxButton.OK, MessageBoxImage.Information);
                txtDescription.Focus();
                return false;
            }

            if (txtIncommand.Text == string.Empty)
            {
                System.Windows.MessageBox.Show("Inner program cannot be empty.", "Error", MessageBoxButton.OK, MessageBoxImage.Information);
                txtIncommand.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads the selected entry into the edit boxes. A cleared selection (null) leaves them as
        /// they are.
        /// </summary>
        private void lstValue_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ListView _View = (ListView)sender;
            if (_View != null && _View.SelectedItem != null)
            {
                AccountEntry _Model = (AccountEntry)_View.SelectedItem;
                txtInRegKey.Text = _Model.ID;
                txtCommand.Text = _Model.Command;
                txtDescription.Text = _Model.Description;
                txtRemark.Text = _Model.Remark;
                txtIncommand.Text = _Model.Program;
            }
        }

        private void btnHomepage_Click(object sender, RoutedEventArgs e)
        {
            ProjectManager.OpenUrl(_Manager.AppInfo.GetHomepage() + "/wiki");
        }

        /// <summary>
        /// Rejects any typed text that contains a non-digit. Empty text passes.
        /// </summary>
        private void txtSmtpPort_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (!IsDigitsOnly(e.Text))
                e.Handled = true;
        }
    }
}
