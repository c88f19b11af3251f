namespace App.Notes;

/// <summary>
/// One stored profile as SettingsStore.ReadProfiles() reads it: jj is its key, jk its value (the path),
/// and jl to js the attributes ProfileEditorWindow.RewriteProfileOrder writes back from them.
/// </summary>
public sealed class ProfileEntry
{
    public string jj;
    public string jk;
    public string jl;
    public string jm;
    public string jn;
    public string jo;
    public string jp;
    public string jq;
    public string jr;
    public string js;
}
