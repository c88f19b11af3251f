namespace App.Notes;

/// <summary>
/// One entry of the settings window's list. The flags tell SettingsStore.WriteEntries what to do
/// with it; Clone keeps them.
/// </summary>
public sealed class AccountEntry
{
    public string ID { get; set; }

    public string Command { get; set; }

    public string Description { get; set; }

    public string Remark { get; set; }

    public string Program { get; set; }

    /// <summary>
    /// The sort key that the settings window's SortDescription names: the entry's Command.
    /// </summary>
    public string IllIiIiiliII => Command;

    public bool Added { get; private set; }

    public bool Modified { get; private set; }

    public bool Deleted { get; private set; }

    public void SetAdded(bool value)
    {
        Added = value;
    }

    public void SetModified(bool value)
    {
        Modified = value;
    }

    public void SetDeleted(bool value)
    {
        Deleted = value;
    }

    public AccountEntry Clone()
    {
        return (AccountEntry)MemberwiseClone();
    }
}
