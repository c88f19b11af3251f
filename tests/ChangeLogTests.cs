using System.Xml.Linq;

namespace App.Notes.Tests;

/// <summary>
/// What ChangeLogWindow, ResultDialog and TextInputWindow call.
/// </summary>
public class ChangeLogTests
{
    private static string Text(int id)
    {
        return StringResolver.zg(id);
    }

    [Fact]
    public void ChangeLogIsReadFromBesideTheSettingsFile()
    {
        string path = TempSettings.NewPath();
        ProjectManager manager = new ProjectManager(path);
        Assert.Empty(manager.GetSettings().ReadChangeLog().Descendants());

        // The window's attribute names are hidden strings, which the stand-in can't give as XML names.
        File.WriteAllText(Path.Combine(Path.GetDirectoryName(path), "changelog.xml"), "<log><release><change project=\"Core\"/></release></log>");
        Assert.Equal("Core", manager.GetSettings().ReadChangeLog().Descendants("change").Single().Attribute("project").Value);
    }

    [Fact]
    public void ReportOfAnEntryEncodesItsValues()
    {
        // LoadEntries, then ShowSelectedEntry.
        ChangeEntry entry = new ChangeEntry(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, Text(-1291540917), string.Empty, 0);
        entry.ProjectName = "Core <UI>";
        entry.CategoryName = "Fixes";
        entry.l1lilliIililI = "Crash on start";
        entry.Date = "2026-12-01";
        entry.Time = "10:30";
        entry.SetText("Fixed the start");
        ReportWriter reportWriter = new ReportWriter();
        string value = string.Empty;
        reportWriter.AddLine(ref value, Text(-1291555597));
        reportWriter.AddLine(ref value, Text(-1291533622) + entry.xi + Text(-1291533690));
        reportWriter.AddRule(ref value);
        DateTime dateTime = DateTime.Parse(entry.xl);
        reportWriter.AddRow(ref value, Text(-1291534857), entry.xj, string.Empty, Text(-1291532716), Text(-1291533494));
        reportWriter.AddRow(ref value, Text(-1291533558), dateTime.ToLongDateString(), Text(-1291533509), Text(-1291532716), Text(-1291533494));
        reportWriter.AddRow(ref value, Text(-1291555495), entry.xm, Text(-1291533509), Text(-1291532716), Text(-1291533494));
        reportWriter.AddLine(ref value);
        reportWriter.AddLine(ref value, Text(-1291555510) + entry.xo);

        Assert.Contains(Text(-1291533622) + "Crash on start" + Text(-1291533690), value);
        Assert.Contains(Text(-1291534857) + Text(-1291532716) + "Core &lt;UI&gt;" + Text(-1291533494), value);
        Assert.Contains(Text(-1291532716) + "10:30" + Text(-1291533494) + Text(-1291533509), value);
        Assert.EndsWith(Text(-1291555510) + "Fixed the start<br/>", value);
    }

    [Theory]
    [InlineData(2, 3, 66)]
    [InlineData(5, 0, 0)]
    public void PercentageIsRoundedDownAndZeroForNoTotal(int count, int total, int percentage)
    {
        Assert.Equal(percentage, new UsageInfo(count, total).GetPercentage());
    }

    [Fact]
    public void TransformTranslatesThroughTheServiceAndItsRefusalIsToldApart()
    {
        using TranslationService service = new TranslationService("app-1", "key-1");
        ProjectManager host = new ProjectManager(TempSettings.NewPath());
        PageHelper helper = new PageHelper();
        host.GetSettings().SetValue("Setting", "BaiduAccount", PageHelper.Encode(helper.Encrypt("app-1")));
        host.GetSettings().SetValue("Setting", "BaiduAPIKey", PageHelper.Encode(helper.Encrypt("key-1")));
        host.GetSettings().SetValue("Setting", "BaiduAPIAddress", service.Address);

        string text = "Grüße & mehr\nzweite Zeile";
        string translated = TextTransformer.Transform(text, TextTransformer.TransformMode.Default, host);
        Assert.Equal(text, translated);
        Assert.False(host.IsServiceError(translated));

        host.GetSettings().SetValue("Setting", "BaiduAPIKey", PageHelper.Encode(helper.Encrypt("wrong")));
        string refused = TextTransformer.Transform(text, TextTransformer.TransformMode.Default, host);
        Assert.Contains("54001", refused);
        Assert.True(host.IsServiceError(refused));
    }
}
