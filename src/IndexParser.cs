namespace App.Notes;

public static class IndexParser
{
    /// <summary>
    /// Text that is not a whole number gives 0.
    /// </summary>
    public static int ToInt32(string text)
    {
        return int.TryParse(text, out int value) ? value : 0;
    }
}
