/*
 * Edits a project's note in a rich-text box. Window_Loaded reads the selected project's key and
 * note and fills the box through the manager; the save button writes the box back through SaveNote
 * and then closes the window. Text changes made after loading mark the window dirty, and OnClosing
 * then asks for confirmation unless the note was saved. The constructor reads the font size,
 * spell-check and pin settings, and toggling the pin checkbox writes its state to settings at
 * once, separately from saving.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;

namespace App.Notes;

public sealed partial class NoteEditorWindow : Window
{
    /// <summary>
    /// Shared with ChangeLogWindow through the same manager type; supplies settings storage via
    /// GetSettings() and the selected project.
    /// </summary>
    private ProjectManager projectManager;

    /// <summary>
    /// Passed by ref to LoadDocument, which can assign a different box to it.
    /// </summary>
    public RichTextBox NoteBox;

    private CheckBox pinCheckBox;

    /// <summary>
    /// Set only by text changes after loading and never reset, so any edit triggers the closing
    /// prompt unless the note is saved.
    /// </summary>
    private bool isDirty;

    /// <summary>
    /// Set by the save button just before Close, so OnClosing skips the prompt.
    /// </summary>
    private bool isSaved;

    /// <summary>
    /// Holds the note as loaded, and after SaveDocument holds the saved text. When the box is
    /// emptied, SaveNote backs up this value.
    /// </summary>
    private string noteText = string.Empty;

    /// <summary>
    /// Filled from the selected project's key in Window_Loaded and used as the settings key when
    /// saving.
    /// </summary>
    private string projectId = string.Empty;

    private string noteContext = string.Empty;

    /// <summary>
    /// True until Window_Loaded has filled the box, so text changes made while loading do not mark
    /// the note dirty.
    /// </summary>
    private bool isLoading = true;

    public NoteEditorWindow(ProjectManager manager, string context)
    {
        projectManager = manager;
        noteContext = context;
        InitializeComponent();
        isLoading = true;
        pinCheckBox = (CheckBox)FindName(StringResolver.zg(-1291545943));
        NoteBox = (RichTextBox)FindName(StringResolver.zg(-1291546583));
        NoteBox.Focus();
        PreviewKeyDown += OnPreviewKeyDown;
        DataObject.AddPastingHandler(NoteBox, OnPasting);
        NoteBox.AddHandler(Hyperlink.RequestNavigateEvent, new RequestNavigateEventHandler(OnRequestNavigate));
        // A fixed page width makes lines wrap at 1000 rather than at the control's width.
        NoteBox.Document.PageWidth = 1000.0;
        // An empty font-size setting keeps the box's default size. A value that is not numeric
        // makes double.Parse throw out of the constructor.
        string text = projectManager.GetSettings().GetValue(StringResolver.zg(-1291523720), StringResolver.zg(-1291526391));
        if (!string.IsNullOrEmpty(text))
        {
            NoteBox.FontSize = double.Parse(text);
        }
        // Spell check is on only when the setting equals the same resource value that the pin
        // checkbox writes when it is checked.
        if (projectManager.GetSettings().GetValue(StringResolver.zg(-1291523720), StringResolver.zg(-1291528449)).Equals(StringResolver.zg(-1291528477)))
        {
            NoteBox.SpellCheck.IsEnabled = true;
        }
        else
        {
            NoteBox.SpellCheck.IsEnabled = false;
        }
        ProjectInfo project = projectManager.m_SelectedProject;
        string value = string.Empty;
        // The pin value is compared in upper case, so stored case does not matter. An empty value
        // leaves the checkbox in its initial state. Setting IsChecked raises the Checked or
        // Unchecked handler when the state changes, and that handler writes the pin value back to
        // settings.
        projectManager.GetSettings().ReadAttribute(StringResolver.zg(-1291522653), project.Key(), StringResolver.zg(-1291523448), ref value);
        if (!string.IsNullOrEmpty(value))
        {
            if (value.ToUpper().Equals(StringResolver.zg(-1291518597)))
            {
                pinCheckBox.IsChecked = true;
            }
            else
            {
                pinCheckBox.IsChecked = false;
            }
        }
        projectManager.FitToScreen(this, true);
    }

    /// <summary>
    /// SaveNote runs before ShowNote, so the selected project already holds the new note. isSaved
    /// is set before Close so that OnClosing lets the window close without asking.
    /// </summary>
    private void SaveButton_Click(object sender, RoutedEventArgs e)
    {
        SaveNote();
        projectManager.ShowNote();
        isSaved = true;
        Close();
    }

    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }

    /// <summary>
    /// Writes the note both to settings under projectId and onto the selected project. When
    /// IsEmpty(NoteBox) returns true, the stored note is replaced with an empty string rather than
    /// the box content.
    /// </summary>
    public void SaveNote()
    {
        ProjectInfo project = projectManager.m_SelectedProject;
        if (projectManager.IsEmpty(NoteBox))
        {
            // The previous text goes to BackupValue before the stored note is cleared.
            projectManager.BackupValue(StringResolver.zg(-1291523374), noteText);
            projectManager.GetSettings().WriteAttribute(StringResolver.zg(-1291522653), projectId, StringResolver.zg(-1291523374), string.Empty, null);
            project.Note(string.Empty);
            projectManager.m_SelectedProject = project;
        }
        else
        {
            // SaveDocument updates noteText by ref, and that updated value is what the settings
            // and the project receive.
            projectManager.SaveDocument(StringResolver.zg(-1291523374), ref noteText, NoteBox);
            projectManager.GetSettings().WriteAttribute(StringResolver.zg(-1291522653), projectId, StringResolver.zg(-1291523374), noteText, null);
            project.Note(noteText);
            projectManager.m_SelectedProject = project;
        }
    }

    /// <summary>
    /// With no selected project, the box stays as created and projectId stays empty. isLoading is
    /// cleared in either case.
    /// </summary>
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        ProjectInfo project = projectManager.m_SelectedProject;
        if (project != null)
        {
            projectId = project.Key();
            noteText = project.Note();
            projectManager.LoadDocument(StringResolver.zg(-1291523374), noteText, ref NoteBox, noteContext);
        }
        isLoading = false;
    }

    /// <summary>
    /// Each of the four listed formats is reassigned to itself, so the paste keeps the format that
    /// WPF chose. Any exception cancels the paste.
    /// </summary>
    private void OnPasting(object sender, DataObjectPastingEventArgs e)
    {
        try
        {
            _ = Clipboard.GetDataObject();
            if (e.FormatToApply == DataFormats.Rtf)
            {
                e.FormatToApply = DataFormats.Rtf;
            }
            else if (e.FormatToApply == DataFormats.Html)
            {
                e.FormatToApply = DataFormats.Html;
            }
            else if (e.FormatToApply == DataFormats.Xaml)
            {
                e.FormatToApply = DataFormats.Xaml;
            }
            else if (e.FormatToApply == DataFormats.UnicodeText)
            {
                e.FormatToApply = DataFormats.UnicodeText;
            }
        }
        catch (Exception)
        {
            e.CancelCommand();
        }
    }

    private void OnRequestNavigate(object sender, RequestNavigateEventArgs e)
    {
        try
        {
            // The link is marked handled only when OpenUrl returns without throwing; otherwise an
            // error box is shown.
            ProjectManager.OpenUrl(e.Uri.AbsoluteUri);
            e.Handled = true;
        }
        catch (Exception)
        {
            MessageBox.Show(StringResolver.zg(-1291528517), StringResolver.zg(-1291523532), MessageBoxButton.OK, MessageBoxImage.Hand);
        }
    }

    private void OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Escape)
        {
            Close();
        }
    }

    /// <summary>
    /// The window closes when the note was saved or was never edited. An edited window asks a
    /// yes/no question that defaults to No, and only Yes lets it close. An exception shows its
    /// message and leaves e.Cancel unchanged.
    /// </summary>
    protected override void OnClosing(CancelEventArgs e)
    {
        try
        {
            if (isSaved)
            {
                e.Cancel = false;
            }
            else if (isDirty)
            {
                switch (MessageBox.Show(StringResolver.zg(-1291526353), StringResolver.zg(-1291526151), MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No))
                {
                    case MessageBoxResult.No:
                        e.Cancel = true;
                        break;
                    case MessageBoxResult.Yes:
                        e.Cancel = false;
                        break;
                    default:
                        e.Cancel = true;
                        break;
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message + StringResolver.zg(-1291546408), StringResolver.zg(-1291523532), MessageBoxButton.OK, MessageBoxImage.Hand);
        }
    }

    private void EditorBox_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (!isLoading)
        {
            isDirty = true;
        }
    }

    /// <summary>
    /// Unlike the text handler, the pin handlers do not check isLoading, so they also run when the
    /// constructor sets the checkbox.
    /// </summary>
    private void PinToggle_Checked(object sender, RoutedEventArgs e)
    {
        SavePinState(StringResolver.zg(-1291528477));
    }

    private void PinToggle_Unchecked(object sender, RoutedEventArgs e)
    {
        SavePinState(StringResolver.zg(-1291535745));
    }

    /// <summary>
    /// Writes at once under the selected project's key rather than projectId, independent of saving
    /// the note.
    /// </summary>
    private void SavePinState(string value)
    {
        string selectedProjectId = projectManager.m_SelectedProject.Key();
        projectManager.GetSettings().WriteAttribute(StringResolver.zg(-1291522653), selectedProjectId, StringResolver.zg(-1291523448), value, null);
    }
}
