namespace App.Notes;

/// <summary>
/// A profile as ProfileEditorWindow lists it and ProfileEditDialog edits it.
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

    /// <summary>
    /// The edit state: whether the profile was added or edited.
    /// </summary>
    public string ShowState()
    {
        return state;
    }

    public void ShowState(string value)
    {
        state = value;
    }

    /// <summary>
    /// The name before the edit.
    /// </summary>
    public string OriginalName()
    {
        return originalName;
    }

    public void OriginalName(string value)
    {
        originalName = value;
    }

    public string GlobalGitOption()
    {
        return globalGitOption;
    }

    public void GlobalGitOption(string value)
    {
        globalGitOption = value;
    }

    public string PinState()
    {
        return pinState;
    }

    public void PinState(string value)
    {
        pinState = value;
    }
}
