using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace App.Notes;

/// <summary>
/// What the windows share: the settings store, the projects and the chosen one, the entries, and
/// the main window once it is made. A plain class: the members that touch WPF are only called by
/// the windows.
/// </summary>
public sealed class ProjectManager
{
    private readonly string settingsPath;

    private readonly SettingsStore settings;

    /// <summary>
    /// The main window, kept as object so that the members the tests call load no WPF type.
    /// </summary>
    private object mainWindow;

    private TextWriterTraceListener logListener;

    public ProjectInfo m_SelectedProject;

    public int m_SelectedTabIndex;

    public int m_SelectedProjectComboIndex;

    public List<ProjectInfo> Projects = new List<ProjectInfo>();

    public List<AccountEntry> Entries = new List<AccountEntry>();

    public AppInfo AppInfo = new AppInfo();

    public ProjectManager(string settingsPath)
    {
        this.settingsPath = settingsPath;
        settings = new SettingsStore(settingsPath);
    }

    public SettingsStore GetSettings()
    {
        return settings;
    }

    public SettingsStore GetEntryStore()
    {
        return settings;
    }

    /// <summary>
    /// The main window; null before it is made.
    /// </summary>
    public MainWindow GetMainWindow()
    {
        return (MainWindow)mainWindow;
    }

    public MainWindow CreateMainWindow()
    {
        mainWindow = new MainWindow(this);
        return GetMainWindow();
    }

    /// <summary>
    /// Reloads the projects from the stored profiles, keeping the chosen one by key, else taking
    /// the default one, else the first.
    /// </summary>
    public void LoadProjects()
    {
        string chosen = m_SelectedProject?.Key();
        List<ProfileEntry> profiles = settings.ReadProfiles();
        Projects = profiles.Select(p => new ProjectInfo(p.Key, p.Note)).ToList();
        int index = profiles.FindIndex(p => p.Key == chosen);
        if (index < 0)
        {
            index = profiles.FindIndex(p => p.Default != string.Empty);
        }
        m_SelectedProject = Projects.Count == 0 ? null : Projects[Math.Max(index, 0)];
    }

    /// <summary>
    /// Forgets the chosen project, so that LoadProjects() takes the default one again.
    /// </summary>
    public void ClearSelectedProject()
    {
        m_SelectedProject = null;
    }

    /// <summary>
    /// Keeps a copy of the settings file before the profiles are rewritten.
    /// </summary>
    public void BackupSettings()
    {
        if (File.Exists(settingsPath))
        {
            File.Copy(settingsPath, settingsPath + ".bak", true);
        }
    }

    /// <summary>
    /// Keeps a note that is being cleared in the store under key, so it isn't lost.
    /// </summary>
    public void BackupValue(string key, string oldText)
    {
        settings.SetValue("Backup", key, oldText);
    }

    public string GetSearchFilePath()
    {
        string stored = settings.GetValue("Setting", "InRegKey");
        return string.IsNullOrEmpty(stored) ? stored : new PageHelper().Decrypt(PageHelper.Decode(stored));
    }

    public string GetSearchFile()
    {
        return settings.GetValue("Setting", "Inkey");
    }

    /// <summary>
    /// Writes the program's trace to a log file beside the settings file.
    /// </summary>
    public void EnableLogging()
    {
        if (logListener == null)
        {
            logListener = new TextWriterTraceListener(Path.ChangeExtension(settingsPath, ".log"));
            Trace.Listeners.Add(logListener);
            Trace.AutoFlush = true;
        }
    }

    public void DisableLogging()
    {
        if (logListener != null)
        {
            Trace.Listeners.Remove(logListener);
            logListener.Close();
            logListener = null;
        }
    }

    /// <summary>
    /// True when result is the translation service's error answer; the user is then told, over
    /// the main window.
    /// </summary>
    public bool IsServiceError(string result)
    {
        try
        {
            using JsonDocument answer = JsonDocument.Parse(result);
            JsonElement root = answer.RootElement;
            if (root.ValueKind != JsonValueKind.Object || !root.TryGetProperty("error_code", out JsonElement code))
            {
                return false;
            }
            if (mainWindow != null)
            {
                ShowError(code + ": " + root.GetProperty("error_msg"));
            }
            return true;
        }
        catch (JsonException)
        {
            return false;
        }
    }

    private void ShowError(string message)
    {
        MessageBox.Show(GetMainWindow(), message, "Transform", MessageBoxButton.OK, MessageBoxImage.Error);
    }

    public static void OpenUrl(string url)
    {
        Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
    }

    /// <summary>
    /// Fits a window's height to the screen; with load, it takes the work area's height.
    /// </summary>
    public void FitToScreen(Window window, bool load)
    {
        double height = SystemParameters.MaximizedPrimaryScreenHeight - 20;
        if (load || window.Height > height)
        {
            window.Height = height;
        }
    }

    /// <summary>
    /// True when the box holds no text.
    /// </summary>
    public bool IsEmpty(RichTextBox box)
    {
        return string.IsNullOrWhiteSpace(new TextRange(box.Document.ContentStart, box.Document.ContentEnd).Text);
    }

    /// <summary>
    /// Puts the box's whole document into text as XAML, which keeps its formatting and links.
    /// </summary>
    public void SaveDocument(string key, ref string text, RichTextBox box)
    {
        using MemoryStream stream = new MemoryStream();
        new TextRange(box.Document.ContentStart, box.Document.ContentEnd).Save(stream, DataFormats.Xaml);
        text = Encoding.UTF8.GetString(stream.ToArray());
    }

    /// <summary>
    /// Loads text kept by the overload above, or plain text, into the box, then adds context.
    /// </summary>
    public void LoadDocument(string key, string text, ref RichTextBox box, string context)
    {
        TextRange range = new TextRange(box.Document.ContentStart, box.Document.ContentEnd);
        try
        {
            range.Load(new MemoryStream(Encoding.UTF8.GetBytes(text)), DataFormats.Xaml);
        }
        catch (Exception)
        {
            range.Text = text;
        }
        if (!string.IsNullOrEmpty(context))
        {
            box.AppendText(context);
        }
    }

    /// <summary>
    /// Refills the main window's project list and selects the chosen project.
    /// </summary>
    public void ShowProjects()
    {
        MainWindow window = GetMainWindow();
        if (window != null)
        {
            ProjectInfo chosen = m_SelectedProject;
            window.ProjectCombo.ItemsSource = Projects;
            window.ProjectCombo.SelectedItem = chosen;
        }
    }

    /// <summary>
    /// Shows the chosen project's note in the main window's Note tab.
    /// </summary>
    public void ShowNote()
    {
        MainWindow window = GetMainWindow();
        if (window != null)
        {
            LoadDocument(StringResolver.zg(-1291523374), m_SelectedProject?.Note() ?? string.Empty, ref window.NoteView, string.Empty);
        }
    }

    public void ShowTab(int tabIndex)
    {
        MainWindow window = GetMainWindow();
        if (window != null)
        {
            window.Tabs.SelectedIndex = tabIndex;
        }
    }

    /// <summary>
    /// Shows the chosen project in the main window's title.
    /// </summary>
    public void ShowTitle()
    {
        MainWindow window = GetMainWindow();
        if (window != null)
        {
            ProjectInfo project = m_SelectedProject;
            window.Title = project == null ? "Notes" : "Notes - " + project.ProjectName;
        }
    }

    /// <summary>
    /// Rebuilds the main window's list of entries from Entries.
    /// </summary>
    public void RefreshMenu()
    {
        MainWindow window = GetMainWindow();
        if (window != null)
        {
            window.EntryList.ItemsSource = Entries.ToList();
        }
    }
}
