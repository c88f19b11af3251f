/*
 * Shows change-log entries from the project settings in a sorted list, filtered by one of four
 * radio-button categories, and opens a report on an entry when it is double-clicked. The
 * constructor loads the list once while isLoading is true, so a radio handler raised before that
 * load finishes does nothing. After that, each radio handler clears the filter flags, sets its own
 * flag and reuses the refresh handler, which rebuilds Entries through LoadEntries. A double-click
 * builds a string through ReportWriter and shows it in a modal HtmlViewerWindow.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml.Linq;

namespace App.Notes;

public sealed partial class ChangeLogWindow : Window
{
    /// <summary>
    /// Set once in the constructor. It supplies the settings store that LoadEntries reads, fits the
    /// window to the screen, and is handed on to the report viewer.
    /// </summary>
    private ProjectManager projectManager;

    /// <summary>
    /// Found by name in the constructor. LoadEntries and the double-click handler both use it.
    /// </summary>
    private ListView entryList;

    /// <summary>
    /// Bound as the list's ItemsSource and reachable by bindings, because DataContext is this
    /// window. Each load clears and refills it rather than replacing it.
    /// </summary>
    public ObservableCollection<ChangeEntry> Entries = new ObservableCollection<ChangeEntry>();

    /// <summary>
    /// Builds the report by appending to a string that is passed to it by ref.
    /// </summary>
    private ReportWriter reportWriter = new ReportWriter();

    /// <summary>
    /// True until the constructor's first load finishes. The radio handlers test it so that setup
    /// does not start a second load.
    /// </summary>
    private bool isLoading = true;

    /// <summary>
    /// LoadEntries checks the filter flags in the order fixes, features, docs, all, and the first
    /// flag that is set decides which elements are added. showAll starts true and ResetFilters
    /// never clears it, so it applies whenever the other three are false.
    /// </summary>
    private bool showAll = true;

    private bool showFixes;

    private bool showDocs;

    private bool showFeatures;

    public ChangeLogWindow(ProjectManager manager)
    {
        // Order matters: the DataContext and entryList are set before LoadEntries, and isLoading
        // is cleared only after it.
        isLoading = true;
        InitializeComponent();
        DataContext = this;
        projectManager = manager;
        PreviewKeyDown += OnPreviewKeyDown;
        // The cast throws if the element found under this name is not a ListView.
        entryList = (ListView)FindName(StringResolver.zg(-1291555818));
        LoadEntries();
        isLoading = false;
        projectManager.FitToScreen(this, true);
    }

    private void OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Escape)
        {
            Close();
        }
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
    }

    /// <summary>
    /// Rebuilds Entries from the change-log XML. Every element returned by Descendants that has
    /// child elements, at any depth, is treated as a group, and each of its children becomes one
    /// ChangeEntry. Attributes that are missing leave the defaults from the constructor call. Any
    /// exception ends the loop and is swallowed. Entries added before the failure stay in the
    /// collection, but the ItemsSource and sort steps are skipped.
    /// </summary>
    private async void LoadEntries()
    {
        try
        {
            // The wait cursor is cleared after the catch, so it is reset even when loading throws.
            Mouse.OverrideCursor = Cursors.Wait;
            if (Entries != null)
            {
                Entries.Clear();
            }
            XDocument changeLog = projectManager.GetSettings().ReadChangeLog();
            foreach (XElement parent in changeLog.Descendants())
            {
                if (!parent.HasElements)
                {
                    continue;
                }
                foreach (XElement element in parent.Elements())
                {
                    // All text fields start empty except the seventh argument, and the last
                    // argument starts at 0, which an element without the ID attribute keeps.
                    ChangeEntry item = new ChangeEntry(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, StringResolver.zg(-1291540917), string.Empty, 0);
                    if (element.Attribute(StringResolver.zg(-1291525057)) != null)
                    {
                        item.ProjectName = element.Attribute(StringResolver.zg(-1291525057)).Value;
                    }
                    if (element.Attribute(StringResolver.zg(-1291522894)) != null)
                    {
                        item.CategoryName = element.Attribute(StringResolver.zg(-1291522894)).Value;
                    }
                    if (element.Attribute(StringResolver.zg(-1291525075)) != null)
                    {
                        // Underscores become spaces, so a value of a_b_c is stored as a b c.
                        item.l1lilliIililI = element.Attribute(StringResolver.zg(-1291525075)).Value.Replace('_', ' ');
                    }
                    if (element.Attribute(StringResolver.zg(-1291525099)) != null)
                    {
                        item.Date = element.Attribute(StringResolver.zg(-1291525099)).Value;
                    }
                    if (element.Attribute(StringResolver.zg(-1291525110)) != null)
                    {
                        item.Time = element.Attribute(StringResolver.zg(-1291525110)).Value;
                    }
                    // Only one branch runs for each element. When a category flag is set, the
                    // element is added only if the attribute that is also passed to SetText below
                    // contains that category's marker. Elements without that attribute are
                    // skipped, and each branch sets its own value on ii1i1i1IIlll.
                    if (showFixes)
                    {
                        if (element.Attribute(StringResolver.zg(-1291523532)) != null && element.Attribute(StringResolver.zg(-1291523532)).Value.Contains(StringResolver.zg(-1291533351)))
                        {
                            item.ii1i1i1IIlll = StringResolver.zg(-1291523532);
                            Entries.Add(item);
                        }
                    }
                    else if (showFeatures)
                    {
                        if (element.Attribute(StringResolver.zg(-1291523532)) != null && element.Attribute(StringResolver.zg(-1291523532)).Value.Contains(StringResolver.zg(-1291532357)))
                        {
                            item.ii1i1i1IIlll = StringResolver.zg(-1291555746);
                            Entries.Add(item);
                        }
                    }
                    else if (showDocs)
                    {
                        if (element.Attribute(StringResolver.zg(-1291523532)) != null && element.Attribute(StringResolver.zg(-1291523532)).Value.Contains(StringResolver.zg(-1291533217)))
                        {
                            item.ii1i1i1IIlll = StringResolver.zg(-1291555771);
                            Entries.Add(item);
                        }
                    }
                    else if (showAll)
                    {
                        // The all branch adds every element without looking at the attribute.
                        item.ii1i1i1IIlll = StringResolver.zg(-1291555728);
                        Entries.Add(item);
                    }
                    // This assignment and the ID assignment below run for every element, whether
                    // or not it was added above.
                    if (element.Attribute(StringResolver.zg(-1291523532)) != null)
                    {
                        item.SetText(element.Attribute(StringResolver.zg(-1291523532)).Value);
                    }
                    if (element.Attribute(StringResolver.zg(-1291522644)) != null)
                    {
                        // int.Parse throws on a value that is not numeric, which ends the whole
                        // load in the catch below.
                        item.ID = int.Parse(element.Attribute(StringResolver.zg(-1291522644)).Value);
                    }
                }
            }
            entryList.ItemsSource = Entries;
            // Sorting happens in the collection's default view, in descending order of the named
            // property, so Entries itself keeps the order of the file.
            CollectionViewSource.GetDefaultView(entryList.ItemsSource).SortDescriptions.Add(new SortDescription(StringResolver.zg(-1291555809), ListSortDirection.Descending));
        }
        catch (Exception)
        {
        }
        Mouse.OverrideCursor = null;
        await Task.Delay(0);
    }

    private void CloseButton_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }

    /// <summary>
    /// Each radio handler also calls this handler with null arguments. It does not use its
    /// parameters.
    /// </summary>
    private void RefreshButton_Click(object sender, RoutedEventArgs e)
    {
        Entries.Clear();
        entryList.ItemsSource = Entries;
        LoadEntries();
    }

    /// <summary>
    /// The report opens only when an entry is selected and its xo is not empty; otherwise an
    /// information box is shown. Exceptions from the cast, the date parse or the report are
    /// swallowed here.
    /// </summary>
    private void EntryListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        try
        {
            if (entryList.SelectedItems.Count == 0)
            {
                MessageBox.Show(StringResolver.zg(-1291555836), StringResolver.zg(-1291555801), MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else if (!string.IsNullOrEmpty(((ChangeEntry)entryList.Items[entryList.SelectedIndex]).xo))
            {
                ShowSelectedEntry();
            }
            else
            {
                MessageBox.Show(StringResolver.zg(-1291555629), StringResolver.zg(-1291555801), MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Builds the report by passing one string by ref through the ReportWriter calls in turn: a
    /// heading, a title line around entry.xi, a rule, four rows, a blank line, then a line ending
    /// in entry.xo.
    /// </summary>
    private void ShowSelectedEntry()
    {
        ChangeEntry entry = (ChangeEntry)entryList.Items[entryList.SelectedIndex];
        string value = string.Empty;
        reportWriter.AddLine(ref value, StringResolver.zg(-1291555597));
        reportWriter.AddLine(ref value, StringResolver.zg(-1291533622) + entry.xi + StringResolver.zg(-1291533690));
        reportWriter.AddRule(ref value);
        // DateTime.Parse uses the current culture and throws on text it cannot read. The exception
        // reaches the double-click handler's catch, and no report opens.
        DateTime dateTime = DateTime.Parse(entry.xl);
        reportWriter.AddRow(ref value, StringResolver.zg(-1291534857), entry.xj, string.Empty, StringResolver.zg(-1291532716), StringResolver.zg(-1291533494));
        reportWriter.AddRow(ref value, StringResolver.zg(-1291533475), entry.xk, string.Empty, StringResolver.zg(-1291532716), StringResolver.zg(-1291533494));
        reportWriter.AddRow(ref value, StringResolver.zg(-1291533558), dateTime.ToLongDateString(), StringResolver.zg(-1291533509), StringResolver.zg(-1291532716), StringResolver.zg(-1291533494));
        reportWriter.AddRow(ref value, StringResolver.zg(-1291555495), entry.xm, StringResolver.zg(-1291533509), StringResolver.zg(-1291532716), StringResolver.zg(-1291533494));
        reportWriter.AddLine(ref value);
        reportWriter.AddLine(ref value, StringResolver.zg(-1291555510) + entry.xo);
        // Before display, the marker tested by the fixes filter is replaced with the string used
        // as that attribute's name, and the features and docs markers are removed.
        ShowReport(value.Replace(StringResolver.zg(-1291533351), StringResolver.zg(-1291523532)).Replace(StringResolver.zg(-1291532357), string.Empty).Replace(StringResolver.zg(-1291533217), string.Empty));
    }

    private void ShowReport(string html)
    {
        try
        {
            // ShowDialog blocks until the viewer closes. A failure creating or showing the viewer
            // is swallowed.
            new HtmlViewerWindow(projectManager, html, StringResolver.zg(-1291555473)).ShowDialog();
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Only the three category flags are cleared. showAll keeps its value, so leaving a category
    /// filter falls back to the all branch in LoadEntries.
    /// </summary>
    public void ResetFilters()
    {
        showFixes = false;
        showFeatures = false;
        showDocs = false;
    }

    private void FixesRadio_Checked(object sender, RoutedEventArgs e)
    {
        // All four radio handlers share one pattern: they do nothing while isLoading is true;
        // otherwise they clear the filters, set one flag and rebuild through the refresh handler.
        if (!isLoading)
        {
            ResetFilters();
            showFixes = true;
            RefreshButton_Click(null, null);
        }
    }

    private void FeaturesRadio_Checked(object sender, RoutedEventArgs e)
    {
        if (!isLoading)
        {
            ResetFilters();
            showFeatures = true;
            RefreshButton_Click(null, null);
        }
    }

    private void DocsRadio_Checked(object sender, RoutedEventArgs e)
    {
        if (!isLoading)
        {
            ResetFilters();
            showDocs = true;
            RefreshButton_Click(null, null);
        }
    }

    private void AllRadio_Checked(object sender, RoutedEventArgs e)
    {
        if (!isLoading)
        {
            ResetFilters();
            showAll = true;
            RefreshButton_Click(null, null);
        }
    }
}
