using System;
using System.Net;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace App.Notes;

/// <summary>
/// Shows the projects, the entries and the chosen project's note, and opens the other windows.
/// The lists are filled through the ProjectManager.
/// </summary>
public sealed partial class MainWindow : Window
{
    private readonly ProjectManager manager;

    public MainWindow(ProjectManager manager)
    {
        this.manager = manager;
        InitializeComponent();
    }

    /// <summary>
    /// Reloads the project list and the note.
    /// </summary>
    public void ShowProjectsAndNote()
    {
        manager.ShowProjects();
        manager.ShowNote();
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        ShowProjectsAndNote();
        manager.ShowTitle();
        manager.RefreshMenu();
    }

    private void ProjectCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (ProjectCombo.SelectedItem != null)
        {
            manager.m_SelectedProject = (ProjectInfo)ProjectCombo.SelectedItem;
            manager.m_SelectedProjectComboIndex = ProjectCombo.SelectedIndex;
            manager.ShowNote();
            manager.ShowTitle();
        }
    }

    private void Tabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        manager.m_SelectedTabIndex = Tabs.SelectedIndex;
    }

    /// <summary>
    /// Opens a window modally, as ChangeLogWindow.ShowReport does; failures are swallowed.
    /// </summary>
    private static void Open(Func<Window> create)
    {
        try
        {
            create().ShowDialog();
        }
        catch (Exception)
        {
        }
    }

    private void Profiles_Click(object sender, RoutedEventArgs e)
    {
        Open(() => new ProfileEditorWindow(manager));
    }

    private void Settings_Click(object sender, RoutedEventArgs e)
    {
        Open(() => new SettingsWindow(manager));
    }

    private void Note_Click(object sender, RoutedEventArgs e)
    {
        Open(() => new NoteEditorWindow(manager, string.Empty));
    }

    private void ChangeLog_Click(object sender, RoutedEventArgs e)
    {
        Open(() => new ChangeLogWindow(manager));
    }

    private void About_Click(object sender, RoutedEventArgs e)
    {
        AssemblyName name = typeof(MainWindow).Assembly.GetName();
        string homepage = WebUtility.HtmlEncode(manager.AppInfo.GetHomepage());
        string html = "<html><body><h3>" + name.Name + "</h3><p>Version " + name.Version + "</p><p><a href=\"" + homepage + "\">" + homepage + "</a></p></body></html>";
        Open(() => new HtmlViewerWindow(manager, html, "About"));
    }
}
