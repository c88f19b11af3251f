namespace App.Notes;

/// <summary>
/// A count out of a total, as ResultDialog shows it.
/// </summary>
public sealed class UsageInfo
{
    private readonly int count;

    private readonly int total;

    public UsageInfo(int count, int total)
    {
        this.count = count;
        this.total = total;
    }

    public int GetCount()
    {
        return count;
    }

    /// <summary>
    /// Rounded down; 0 when the total is 0.
    /// </summary>
    public int GetPercentage()
    {
        return total == 0 ? 0 : (int)(count * 100L / total);
    }
}
