using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace App.Notes;

/// <summary>
/// The program's one settings file. Sections hold items, each with a value and named attributes;
/// the entries of the settings window are kept beside them. Every name and value is any text, so
/// all of them are kept as attribute values:
/// &lt;section name=".."&gt;&lt;item key=".." value=".."&gt;&lt;attribute name=".." value=".."/&gt;.
/// </summary>
public sealed class SettingsStore
{
    /// <summary>
    /// The section that ProfileEditorWindow keeps the profiles in.
    /// </summary>
    private static readonly string ProfileSection = StringResolver.zg(-1291522653);

    private readonly string path;

    private readonly XDocument document;

    public SettingsStore(string path)
    {
        this.path = path;
        document = File.Exists(path) ? XDocument.Load(path) : new XDocument(new XElement("settings"));
    }

    private XElement Section(string name, bool create)
    {
        XElement section = document.Root.Elements("section").FirstOrDefault(s => (string)s.Attribute("name") == name);
        if (section == null && create)
        {
            section = new XElement("section", new XAttribute("name", name));
            document.Root.Add(section);
        }
        return section;
    }

    private XElement Item(string section, string key, bool create)
    {
        XElement parent = Section(section, create);
        XElement item = parent?.Elements("item").FirstOrDefault(i => (string)i.Attribute("key") == key);
        if (item == null && create)
        {
            item = new XElement("item", new XAttribute("key", key), new XAttribute("value", string.Empty));
            parent.Add(item);
        }
        return item;
    }

    private static XElement ItemAttribute(XElement item, string name)
    {
        return item?.Elements("attribute").FirstOrDefault(a => (string)a.Attribute("name") == name);
    }

    /// <summary>
    /// Null when the item is not there.
    /// </summary>
    public string GetValue(string section, string key)
    {
        return (string)Item(section, key, false)?.Attribute("value");
    }

    /// <summary>
    /// Sets the item's value and keeps its attributes. False when the value can't be kept in the
    /// file (null, or a character XML does not allow).
    /// </summary>
    public bool SetValue(string section, string key, string value)
    {
        try
        {
            XmlConvert.VerifyXmlChars(value);
        }
        catch (Exception)
        {
            return false;
        }
        Item(section, key, true).SetAttributeValue("value", value);
        return true;
    }

    /// <summary>
    /// Renames a profile, its attributes kept.
    /// </summary>
    public void RenameProfile(string oldKey, string newKey)
    {
        Item(ProfileSection, oldKey, false)?.SetAttributeValue("key", newKey);
    }

    /// <summary>
    /// Reads attribute name of the item; value stays as it was when there is none.
    /// </summary>
    public void ReadAttribute(string section, string key, string name, ref string value)
    {
        string stored = (string)ItemAttribute(Item(section, key, false), name)?.Attribute("value");
        if (stored != null)
        {
            value = stored;
        }
    }

    public void WriteAttribute(string section, string key, string name, string value, ProfileOptions options)
    {
        XElement item = Item(section, key, true);
        XElement attribute = ItemAttribute(item, name);
        if (attribute == null)
        {
            attribute = new XElement("attribute", new XAttribute("name", name));
            item.Add(attribute);
        }
        attribute.SetAttributeValue("value", value);
    }

    /// <summary>
    /// Renames a section when it exists.
    /// </summary>
    public void RenameSection(string oldSection, string newSection)
    {
        Section(oldSection, false)?.SetAttributeValue("name", newSection);
    }

    /// <summary>
    /// Empties a section.
    /// </summary>
    public void ClearSection(string section)
    {
        Section(section, false)?.RemoveNodes();
    }

    /// <summary>
    /// The profiles in stored order; an attribute that is not there reads as empty.
    /// </summary>
    public List<ProfileEntry> ReadProfiles()
    {
        string Read(XElement item, int name) => (string)ItemAttribute(item, StringResolver.zg(name))?.Attribute("value") ?? string.Empty;
        return (Section(ProfileSection, false)?.Elements("item") ?? Enumerable.Empty<XElement>()).Select(item => new ProfileEntry
        {
            Key = (string)item.Attribute("key"),
            Path = (string)item.Attribute("value"),
            Default = Read(item, -1291523329),
            Timeout = Read(item, -1291523343),
            Note = Read(item, -1291523374),
            GitPreferences = Read(item, -1291523357),
            GlobalGitOption = Read(item, -1291523435),
            PinState = Read(item, -1291523448),
            FirstKeptValue = Read(item, -1291523411),
            SecondKeptValue = Read(item, -1291539705)
        }).ToList();
    }

    public void DeleteProfile(string name)
    {
        Item(ProfileSection, name, false)?.Remove();
    }

    public void Save()
    {
        document.Save(path);
    }

    /// <summary>
    /// The change log: changelog.xml beside the settings file, else an empty document.
    /// </summary>
    public XDocument ReadChangeLog()
    {
        string file = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(path)), "changelog.xml");
        return File.Exists(file) ? XDocument.Load(file) : new XDocument();
    }

    public MailProfile ReadMailProfile(ref ProjectManager manager)
    {
        return new MailProfile
        {
            Host = GetValue("Setting", "SmtpServer"),
            Port = GetValue("Setting", "SmtpPort"),
            Active = GetValue("Setting", "SmtpActive"),
            UserName = GetValue("Setting", "SmtpAccount"),
            MailAddress = GetValue("Setting", "SmtpMailAccount"),
            Password = GetValue("Setting", "SmtpPassword")
        };
    }

    private static XElement Fill(XElement element, AccountEntry entry)
    {
        element.SetAttributeValue("ID", entry.ID);
        element.SetAttributeValue("Command", entry.Command);
        element.SetAttributeValue("Description", entry.Description);
        element.SetAttributeValue("Remark", entry.Remark);
        element.SetAttributeValue("Program", entry.Program);
        return element;
    }

    /// <summary>
    /// Adds the manager's added entries, updates the modified ones by ID and removes the deleted
    /// ones; the rest are left as they are.
    /// </summary>
    public void WriteEntries(ProjectManager manager)
    {
        foreach (AccountEntry entry in manager.Entries)
        {
            XElement stored = document.Root.Elements("entry").FirstOrDefault(e => (string)e.Attribute("ID") == entry.ID);
            if (entry.Deleted)
            {
                stored?.Remove();
            }
            else if (entry.Added)
            {
                document.Root.Add(Fill(new XElement("entry"), entry));
            }
            else if (entry.Modified && stored != null)
            {
                Fill(stored, entry);
            }
        }
    }

    /// <summary>
    /// Fills the manager's Entries from the file, replacing what was there.
    /// </summary>
    public void Load(ProjectManager manager)
    {
        manager.Entries.Clear();
        foreach (XElement stored in document.Root.Elements("entry"))
        {
            manager.Entries.Add(new AccountEntry
            {
                ID = (string)stored.Attribute("ID"),
                Command = (string)stored.Attribute("Command"),
                Description = (string)stored.Attribute("Description"),
                Remark = (string)stored.Attribute("Remark"),
                Program = (string)stored.Attribute("Program")
            });
        }
    }
}
