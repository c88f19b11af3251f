namespace App.Notes.Tests;

internal static class TempSettings
{
    /// <summary>
    /// A settings file in a new folder of its own.
    /// </summary>
    public static string NewPath()
    {
        string folder = Path.Combine(Path.GetTempPath(), "notes-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return Path.Combine(folder, "settings.xml");
    }
}
