namespace App.Notes;

/// <summary>
/// Options for a profile attribute write; every caller passes null, so it holds nothing.
/// </summary>
public sealed class ProfileOptions
{
}
