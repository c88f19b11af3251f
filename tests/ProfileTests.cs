namespace App.Notes.Tests;

/// <summary>
/// The store calls of ProfileEditorWindow and NoteEditorWindow, made as the windows make them,
/// and what the ProjectManager reloads from them.
/// </summary>
public class ProfileTests
{
    private static readonly string Section = StringResolver.zg(-1291522653);

    private static readonly string Added = StringResolver.zg(-1291545626);

    private static readonly string Edited = StringResolver.zg(-1291545700);

    private static readonly string Yes = StringResolver.zg(-1291528477);

    private static string Attribute(int id)
    {
        return StringResolver.zg(id);
    }

    /// <summary>
    /// ProfileEditorWindow.LoadProfiles: the window's list, each time it opens.
    /// </summary>
    private static List<ProfileItem> Open(ProjectManager manager)
    {
        return manager.GetSettings().ReadProfiles().Select(p =>
        {
            ProfileItem item = new ProfileItem { Name = p.Key.Replace('_', ' '), Path = p.Path, l1lilliIililI = string.Empty, Timeout = p.Timeout };
            item.Default = p.Default == Yes ? StringResolver.zg(-1291532781) : string.Empty;
            item.GitPreferences = p.GitPreferences;
            item.GlobalGitOption(p.GlobalGitOption);
            item.PinState(p.PinState);
            return item;
        }).ToList();
    }

    /// <summary>
    /// A profile as ProfileEditDialog.OnSaveClick leaves it.
    /// </summary>
    private static ProfileItem Dialog(ProfileItem profile, string name, string path, bool isDefault, string git)
    {
        profile.Name = name;
        profile.Path = path;
        profile.Default = isDefault ? "YES" : string.Empty;
        profile.GitPreferences = git;
        profile.GlobalGitOption("-c");
        profile.Timeout = "10";
        profile.l1lilliIililI ??= string.Empty;
        return profile;
    }

    /// <summary>
    /// ProfileEditorWindow.Save_Click with RewriteProfileOrder, for a list that is not empty.
    /// </summary>
    private static void Save(ProjectManager manager, List<ProfileItem> items, List<string> deleted)
    {
        SettingsStore store = manager.GetSettings();
        manager.BackupSettings();
        deleted.ForEach(name => store.DeleteProfile(name.Replace(' ', '_')));
        string defaultName = items.FirstOrDefault(p => p.Default != string.Empty)?.Name.Replace(' ', '_') ?? string.Empty;
        bool hasChanges = items.Any(p => p.ShowState() == Added || p.ShowState() == Edited);
        if (hasChanges)
        {
            items.ForEach(p => store.WriteAttribute(Section, (p.OriginalName() ?? p.Name).Replace(' ', '_'), Attribute(-1291523329), string.Empty, null));
        }
        foreach (ProfileItem profile in items)
        {
            string name = profile.Name.Replace(' ', '_');
            if (profile.ShowState() == Added)
            {
                store.SetValue(Section, name, profile.Path);
                if (profile.Default != string.Empty)
                {
                    manager.ClearSelectedProject();
                    store.WriteAttribute(Section, name, Attribute(-1291523329), Yes, null);
                }
                store.WriteAttribute(Section, name, Attribute(-1291523343), profile.Timeout, null);
                store.WriteAttribute(Section, name, Attribute(-1291523357), profile.GitPreferences, null);
                store.WriteAttribute(Section, name, Attribute(-1291523435), profile.GlobalGitOption(), null);
                store.WriteAttribute(Section, name, Attribute(-1291523448), profile.PinState(), null);
            }
            else if (profile.ShowState() == Edited)
            {
                List<ProfileEntry> list = store.ReadProfiles();
                string old = profile.OriginalName().Replace(' ', '_');
                string firstValue = string.Empty;
                store.ReadAttribute(Section, old, Attribute(-1291523411), ref firstValue);
                string secondValue = string.Empty;
                store.ReadAttribute(Section, old, Attribute(-1291539705), ref secondValue);
                if (profile.OriginalName() != name)
                {
                    store.RenameProfile(old, name);
                    store.RenameSection(Attribute(-1291524061) + old, Attribute(-1291524061) + name);
                    store.RenameSection(Attribute(-1291523500) + old, Attribute(-1291523500) + name);
                }
                store.SetValue(Section, name, profile.Path);
                store.WriteAttribute(Section, name, Attribute(-1291523343), profile.Timeout, null);
                store.WriteAttribute(Section, name, Attribute(-1291523411), firstValue, null);
                store.WriteAttribute(Section, name, Attribute(-1291539705), secondValue, null);
                store.WriteAttribute(Section, name, Attribute(-1291523357), profile.GitPreferences, null);
                store.WriteAttribute(Section, name, Attribute(-1291523435), profile.GlobalGitOption(), null);
                store.WriteAttribute(Section, name, Attribute(-1291523448), profile.PinState(), null);
                list.Where(e => e.Key.Replace('_', ' ') == profile.OriginalName()).ToList().ForEach(e => store.WriteAttribute(Section, name, Attribute(-1291523374), e.Note, null));
                profile.OriginalName(profile.Name);
            }
        }
        if (hasChanges)
        {
            store.WriteAttribute(Section, defaultName, Attribute(-1291523329), Yes, null);
        }
        List<ProfileEntry> stored = store.ReadProfiles();
        store.ClearSection(Section);
        foreach (ProfileEntry item in items.SelectMany(p => stored.Where(e => e.Key == p.Name.Replace(' ', '_'))))
        {
            store.SetValue(Section, item.Key, item.Path);
            store.WriteAttribute(Section, item.Key, Attribute(-1291523329), item.Default, null);
            store.WriteAttribute(Section, item.Key, Attribute(-1291523343), item.Timeout, null);
            store.WriteAttribute(Section, item.Key, Attribute(-1291523357), item.GitPreferences, null);
            store.WriteAttribute(Section, item.Key, Attribute(-1291523435), item.GlobalGitOption, null);
            store.WriteAttribute(Section, item.Key, Attribute(-1291523374), item.Note, null);
            store.WriteAttribute(Section, item.Key, Attribute(-1291523411), item.FirstKeptValue, null);
            store.WriteAttribute(Section, item.Key, Attribute(-1291539705), item.SecondKeptValue, null);
            store.WriteAttribute(Section, item.Key, Attribute(-1291523448), item.PinState, null);
        }
        store.Save();
        manager.ClearSelectedProject();
        manager.LoadProjects();
    }

    private static List<string> Reload(string path)
    {
        ProjectManager manager = new ProjectManager(path);
        manager.LoadProjects();
        return manager.Projects.Select(p => p.Key()).Append(manager.m_SelectedProject.Key()).ToList();
    }

    [Fact]
    public void AddedRenamedAndDeletedProfilesComeBackInOrder()
    {
        string path = TempSettings.NewPath();
        ProjectManager manager = new ProjectManager(path);
        ProfileItem alpha = Dialog(new ProfileItem(), "Alpha One", "/src/alpha", true, "user.name=a");
        alpha.ShowState(Added);
        Save(manager, Open(manager).Append(alpha).ToList(), new List<string>());
        ProfileItem beta = Dialog(new ProfileItem(), "Beta", "/src/beta", false, string.Empty);
        beta.ShowState(Added);
        Save(manager, Open(manager).Append(beta).ToList(), new List<string>());
        Assert.Equal(new[] { "Alpha_One", "Beta", "Alpha_One" }, Reload(path));
        Assert.Equal("-c", manager.GetSettings().ReadProfiles()[1].GlobalGitOption);

        // Edit_Click: the name before the edit is kept with OriginalName; a second save in the same
        // window keeps the values that only the edit carries over.
        manager.GetSettings().WriteAttribute(Section, "Alpha_One", Attribute(-1291523411), "first", null);
        manager.GetSettings().WriteAttribute(Section, "Alpha_One", Attribute(-1291539705), "second", null);
        List<ProfileItem> items = Open(manager);
        items[0].ShowState(Edited);
        items[0].OriginalName(items[0].Name);
        Dialog(items[0], "Gamma", "/src/gamma", true, "user.name=g");
        Save(manager, items, new List<string>());
        Save(manager, items, new List<string>());
        Assert.Equal(new[] { "Gamma", "Beta", "Gamma" }, Reload(path));
        Assert.True(File.Exists(path + ".bak"));

        items = Open(manager);
        Save(manager, items.Take(1).ToList(), new List<string> { items[1].Name });
        ProfileEntry gamma = Assert.Single(manager.GetSettings().ReadProfiles());
        Assert.Equal(new[] { "Gamma", "/src/gamma", Yes, "10", "user.name=g", "-c", "first", "second" }, new[] { gamma.Key, gamma.Path, gamma.Default, gamma.Timeout, gamma.GitPreferences, gamma.GlobalGitOption, gamma.FirstKeptValue, gamma.SecondKeptValue });
        Assert.Equal(new[] { "Gamma", "Gamma" }, Reload(path));
    }

    [Fact]
    public void ReloadKeepsTheChosenProjectElseTakesTheDefaultElseTheFirst()
    {
        ProjectManager manager = new ProjectManager(TempSettings.NewPath());
        foreach (string name in new[] { "One", "Two", "Three" })
        {
            manager.GetSettings().SetValue(Section, name, "/" + name);
        }
        manager.LoadProjects();
        Assert.Equal("One", manager.m_SelectedProject.Key());

        manager.GetSettings().WriteAttribute(Section, "Two", Attribute(-1291523329), Yes, null);
        manager.m_SelectedProject = manager.Projects[2];
        manager.LoadProjects();
        Assert.Equal("Three", manager.m_SelectedProject.Key());

        manager.ClearSelectedProject();
        manager.LoadProjects();
        Assert.Equal("Two", manager.m_SelectedProject.Key());
    }

    [Fact]
    public void NoteAndPinAreStoredOnTheChosenProject()
    {
        string path = TempSettings.NewPath();
        ProjectManager manager = new ProjectManager(path);
        manager.GetSettings().SetValue(Section, "My_Repo", "/src/repo");
        manager.LoadProjects();

        // NoteEditorWindow.SaveNote with text in the box, then SavePinState from the check box.
        ProjectInfo project = manager.m_SelectedProject;
        string note = "<Section><Paragraph>Call <Hyperlink NavigateUri=\"https://example.com\">back</Hyperlink></Paragraph></Section>";
        manager.GetSettings().WriteAttribute(Section, project.Key(), Attribute(-1291523374), note, null);
        project.Note(note);
        manager.m_SelectedProject = project;
        manager.GetSettings().WriteAttribute(Section, manager.m_SelectedProject.Key(), Attribute(-1291523448), Yes, null);
        manager.GetSettings().Save();

        ProjectManager reopened = new ProjectManager(path);
        reopened.LoadProjects();
        Assert.Equal("My Repo", reopened.m_SelectedProject.ProjectName);
        Assert.Equal(note, reopened.m_SelectedProject.Note());
        string pin = string.Empty;
        reopened.GetSettings().ReadAttribute(Section, "My_Repo", Attribute(-1291523448), ref pin);
        Assert.Equal(Yes, pin);
        string unset = "as it was";
        reopened.GetSettings().ReadAttribute(Section, "My_Repo", Attribute(-1291539705), ref unset);
        Assert.Equal("as it was", unset);

        // SaveNote with an empty box: the cleared note is kept aside first.
        reopened.BackupValue(Attribute(-1291523374), note);
        reopened.GetSettings().WriteAttribute(Section, "My_Repo", Attribute(-1291523374), string.Empty, null);
        Assert.Equal(string.Empty, reopened.GetSettings().ReadProfiles()[0].Note);
        Assert.Equal(note, reopened.GetSettings().GetValue("Backup", Attribute(-1291523374)));
    }
}
