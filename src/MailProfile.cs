namespace App.Notes;

/// <summary>
/// The mail settings that SettingsWindow saves in section "Setting".
/// </summary>
public sealed class MailProfile
{
    public string Host;

    public string Port;

    public string Active;

    public string UserName;

    public string MailAddress;

    public string Password;
}
