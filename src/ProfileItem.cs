namespace App.Notes;

/// <summary>
/// A profile as ProfileEditorWindow lists it and ProfileEditDialog edits it. Some values are
/// reached under two names: ShowState is jd (the edit state), DisplayName is je (the name before
/// the edit), jf is GitPreferences and GlobalGitOption is jg.
/// </summary>
public sealed class ProfileItem
{
    private string state;

    private string originalName;

    private string globalGitOption;

    private string pinState;

    public string Name { get; set; }

    public string Path { get; set; }

    public string Timeout { get; set; }

    public string Default { get; set; }

    public string GitPreferences { get; set; }

    /// <summary>
    /// The part of the stored path after '*'.
    /// </summary>
    public string l1lilliIililI { get; set; }

    public string jd()
    {
        return state;
    }

    public void jd(string value)
    {
        state = value;
    }

    public string ShowState()
    {
        return jd();
    }

    public void ShowState(string value)
    {
        jd(value);
    }

    public string je()
    {
        return originalName;
    }

    public void je(string value)
    {
        originalName = value;
    }

    public string DisplayName()
    {
        return je();
    }

    public string jf()
    {
        return GitPreferences;
    }

    public void jf(string value)
    {
        GitPreferences = value;
    }

    public string jg()
    {
        return globalGitOption;
    }

    public void jg(string value)
    {
        globalGitOption = value;
    }

    public string GlobalGitOption()
    {
        return jg();
    }

    public void GlobalGitOption(string value)
    {
        jg(value);
    }

    public string jh()
    {
        return pinState;
    }

    public void jh(string value)
    {
        pinState = value;
    }
}
