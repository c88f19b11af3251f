namespace App.Notes;

/// <summary>
/// A project of the main window's list: a stored profile's key and its note.
/// </summary>
public sealed class ProjectInfo
{
    private readonly string key;

    private string note;

    public ProjectInfo(string key, string note)
    {
        this.key = key;
        this.note = note;
    }

    /// <summary>
    /// The key with '_' shown as ' ', as profile names are kept.
    /// </summary>
    public string ProjectName => PageHelper.ToDisplayText(key);

    public string Key()
    {
        return key;
    }

    public string Note()
    {
        return note;
    }

    public void Note(string value)
    {
        note = value;
    }
}
