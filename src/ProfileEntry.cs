namespace App.Notes;

/// <summary>
/// One stored profile as SettingsStore.ReadProfiles() reads it: its key, its value (the path), and
/// the attributes ProfileEditorWindow.RewriteProfileOrder writes back from them. The two kept
/// values are carried over unchanged when a profile is edited.
/// </summary>
public sealed class ProfileEntry
{
    public string Key;
    public string Path;
    public string Default;
    public string Timeout;
    public string Note;
    public string GitPreferences;
    public string GlobalGitOption;
    public string PinState;
    public string FirstKeptValue;
    public string SecondKeptValue;
}
