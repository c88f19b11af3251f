using System;
using System.IO;
using System.Windows;

namespace App.Notes;

/// <summary>
/// The start: the ProjectManager on the settings file in the user's application-data folder, the
/// projects and entries loaded, then the main window. The settings are saved when the program
/// exits.
/// </summary>
public sealed class NotesApplication : Application
{
    [STAThread]
    public static void Main()
    {
        string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "App.Notes");
        Directory.CreateDirectory(folder);
        ProjectManager manager = new ProjectManager(Path.Combine(folder, "settings.xml"));
        manager.LoadProjects();
        manager.GetEntryStore().Load(manager);
        if (manager.GetSettings().GetValue("Setting", "IsWriteLog") == "True")
        {
            manager.EnableLogging();
        }
        NotesApplication application = new NotesApplication();
        application.Exit += (sender, e) => manager.GetSettings().Save();
        application.Run(manager.CreateMainWindow());
    }
}
