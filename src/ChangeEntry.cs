namespace App.Notes;

/// <summary>
/// One entry of the change log. The getters xi to xo read the same values as the properties:
/// xi the entry's name, xj its project, xk its category, xl its date, xm its time, and xo the
/// text that SetText set. The constructor's source is not kept: nothing reads it.
/// </summary>
public sealed class ChangeEntry
{
    private string text;

    public ChangeEntry(string projectName, string categoryName, string name, string date, string time, string text, string kind, string source, int id)
    {
        ProjectName = projectName;
        CategoryName = categoryName;
        l1lilliIililI = name;
        Date = date;
        Time = time;
        this.text = text;
        ii1i1i1IIlll = kind;
        ID = id;
    }

    public string ProjectName { get; set; }

    public string CategoryName { get; set; }

    public string l1lilliIililI { get; set; }

    public string Date { get; set; }

    public string Time { get; set; }

    /// <summary>
    /// The filter the entry was listed under.
    /// </summary>
    public string ii1i1i1IIlll { get; set; }

    public int ID { get; set; }

    public string xi => l1lilliIililI;

    public string xj => ProjectName;

    public string xk => CategoryName;

    public string xl => Date;

    public string xm => Time;

    public string xo => text;

    public void SetText(string value)
    {
        text = value;
    }
}
