using System.Diagnostics;

namespace App.Notes.Tests;

/// <summary>
/// The store calls of SettingsWindow, made as its constructor and btnSave_Click make them.
/// </summary>
public class SettingsTests
{
    private static AccountEntry Entry(string id, string command, string description)
    {
        return new AccountEntry { ID = id, Command = command, Description = description, Remark = string.Empty, Program = "cmd" };
    }

    [Fact]
    public void SaveStoresOptionsMailSecretsAndEntriesForTheNextStart()
    {
        string path = TempSettings.NewPath();
        ProjectManager earlier = new ProjectManager(path);
        foreach (AccountEntry entry in new[] { Entry("ID-1", "build", "Builds"), Entry("ID-2", "clean", "Cleans") })
        {
            entry.SetAdded(true);
            earlier.Entries.Add(entry);
        }
        earlier.GetSettings().WriteEntries(earlier);
        earlier.GetSettings().Save();

        // The constructor: the window edits clones of the loaded entries.
        ProjectManager manager = new ProjectManager(path);
        manager.GetEntryStore().Load(manager);
        List<AccountEntry> working = manager.Entries.Select(e => e.Clone()).ToList();
        List<AccountEntry> deleted = new List<AccountEntry>();
        // btnModify_Click, btnDelete_Click, btnAdd_Click.
        working[0].Description = "Builds all";
        working[0].SetModified(true);
        working[1].SetDeleted(true);
        deleted.Add(working[1].Clone());
        working.RemoveAt(1);
        AccountEntry added = Entry("ID-3", "test", "Tests");
        added.SetAdded(true);
        working.Add(added);

        // btnSave_Click.
        PageHelper helper = new PageHelper();
        SettingsStore settings = manager.GetSettings();
        settings.SetValue("Setting", "ShowOnlyList", "True");
        settings.SetValue("Setting", "SmtpServer", "mail.example.com");
        settings.SetValue("Setting", "SmtpPort", "587");
        settings.SetValue("Setting", "SmtpAccount", "me");
        settings.SetValue("Setting", "SmtpMailAccount", "me@example.com");
        settings.SetValue("Setting", "SmtpActive", "True");
        settings.SetValue("Setting", "SmtpPassword", PageHelper.Encode(helper.Encrypt("mail secret")));
        manager.Entries.Clear();
        working.Concat(deleted).ToList().ForEach(e => manager.Entries.Add(e.Clone()));
        settings.WriteEntries(manager);
        settings.SetValue("Setting", "InRegKey", PageHelper.Encode(helper.Encrypt("C:\\tools")));
        settings.SetValue("Setting", "Inkey", "tool.exe");
        settings.Save();
        manager.GetEntryStore().Load(manager);
        Assert.DoesNotContain(manager.Entries, e => e.ID == "ID-2");

        ProjectManager reopened = new ProjectManager(path);
        Assert.Equal("True", reopened.GetSettings().GetValue("Setting", "ShowOnlyList"));
        MailProfile mail = reopened.GetSettings().ReadMailProfile(ref reopened);
        Assert.Equal(new[] { "mail.example.com", "587", "True", "me", "me@example.com" }, new[] { mail.Host, mail.Port, mail.Active, mail.UserName, mail.MailAddress });
        Assert.Equal("mail secret", helper.Decrypt(PageHelper.Decode(mail.Password)));
        Assert.Equal("C:\\tools", reopened.GetSearchFilePath());
        Assert.Equal("tool.exe", reopened.GetSearchFile());
        reopened.Entries.Add(Entry("stale", "x", "y"));
        reopened.GetEntryStore().Load(reopened);
        Assert.Equal(new[] { "ID-1 Builds all", "ID-3 Tests" }, reopened.Entries.Select(e => e.ID + " " + e.Description));
    }

    [Fact]
    public void StoreKeepsAnyTextAndRefusesWhatXmlCannotHold()
    {
        string path = TempSettings.NewPath();
        ProjectManager manager = new ProjectManager(path);
        SettingsStore settings = manager.GetSettings();
        string secret = "пароль <&> 密码 \"✓\"\n";
        settings.SetValue("Setting", "BaiduAPIKey", PageHelper.Encode(new PageHelper().Encrypt(secret)));
        Assert.False(settings.SetValue("Setting", "SearchFolder", "bad\u0001text"));
        settings.Save();

        SettingsStore reopened = new ProjectManager(path).GetSettings();
        Assert.Equal(secret, new PageHelper().Decrypt(PageHelper.Decode(reopened.GetValue("Setting", "BaiduAPIKey"))));
        Assert.Null(reopened.GetValue("Setting", "SearchFolder"));
        Assert.Null(reopened.GetValue("Never", "Written"));
    }

    [Fact]
    public void LoggingWritesTheTraceBesideTheSettingsOnlyWhileOn()
    {
        string path = TempSettings.NewPath();
        ProjectManager manager = new ProjectManager(path);
        manager.EnableLogging();
        Trace.WriteLine("while on");
        manager.DisableLogging();
        Trace.WriteLine("while off");

        string log = File.ReadAllText(Path.ChangeExtension(path, ".log"));
        Assert.Contains("while on", log);
        Assert.DoesNotContain("while off", log);
    }

    [Fact]
    public void TestMailPortThatIsNotANumberIsZero()
    {
        Assert.Equal(587, IndexParser.ToInt32("587"));
        Assert.Equal(0, IndexParser.ToInt32("smtp"));
    }
}
