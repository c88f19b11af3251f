using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.TextFormatting;

namespace App.Notes
{
public sealed class ProfileEditorWindow : Window, IComponentConnector
{
	private ProjectManager manager;

	private ListView profileList;

	private List<string> deletedProfiles = new List<string>();

	private bool profilesDeleted;

	private bool orderChanged;

	internal ListView ProfileListView;

	private bool contentLoaded;

	public ProfileEditorWindow(ProjectManager projectManager)
	{
		InitializeComponent();
		manager = projectManager;
		profileList = (ListView)FindName(StringResolver.zg(-1291546480));
		base.PreviewKeyDown += Window_PreviewKeyDown;
		if (manager != null)
		{
			manager.FitToScreen(this, true);
		}
	}

	private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
	{
		if (e.Key == Key.Escape)
		{
			Close_Click(sender, e);
		}
	}

	private void MoveUp_Click(object sender, EventArgs e)
	{
		if (profileList.SelectedIndex >= 0)
		{
			if (profileList.SelectedIndex == 0)
			{
				return;
			}
			int selectedIndex = profileList.SelectedIndex;
			object current = profileList.Items[selectedIndex];
			object previous = profileList.Items[selectedIndex - 1];
			profileList.Items[selectedIndex] = previous;
			profileList.Items[selectedIndex - 1] = current;
			profileList.SelectedIndex = selectedIndex - 1;
		}
		orderChanged = true;
	}

	private void MoveDown_Click(object sender, EventArgs e)
	{
		if (profileList.SelectedIndex >= 0)
		{
			if (profileList.SelectedIndex == profileList.Items.Count - 1)
			{
				return;
			}
			int selectedIndex = profileList.SelectedIndex;
			object current = profileList.Items[selectedIndex];
			object next = profileList.Items[selectedIndex + 1];
			profileList.Items[selectedIndex] = next;
			profileList.Items[selectedIndex + 1] = current;
			profileList.SelectedIndex = selectedIndex + 1;
		}
		orderChanged = true;
	}

	private void Save_Click(object sender, EventArgs e)
	{
		manager.BackupSettings();
		if (deletedProfiles != null && deletedProfiles.Count > 0)
		{
			foreach (string item in deletedProfiles)
			{
				manager.GetSettings().DeleteProfile(item.Replace(' ', '_'));
			}
		}
		if (profileList.Items.Count == 0)
		{
			if (orderChanged)
			{
				RewriteProfileOrder();
			}
			manager.GetSettings().Save();
			manager.ClearSelectedProject();
			manager.LoadProjects();
			manager.ShowProjects();
			manager.ShowNote();
			manager.ShowTab(manager.m_SelectedTabIndex);
			if (manager.GetMainWindow() != null)
			{
				manager.GetMainWindow().ShowProjectsAndNote();
			}
			manager.m_SelectedProjectComboIndex = 0;
			manager.ShowTitle();
			Mouse.OverrideCursor = null;
			Close();
			return;
		}
		Mouse.OverrideCursor = Cursors.Wait;
		string defaultName = GetDefaultProfileName();
		bool hasChanges = false;
		if (HasNewOrEditedProfiles())
		{
			hasChanges = true;
			ClearDefaultFlags();
		}
		for (int i = 0; i < profileList.Items.Count; i++)
		{
			ProfileItem profile = (ProfileItem)profileList.Items[i];
			string name = profile.Name.Replace(' ', '_');
			if (profile.ShowState() != StringResolver.zg(-1291545626) && profile.ShowState() != StringResolver.zg(-1291545700))
			{
				continue;
			}
			string path = profile.Path;
			if (profile.l1lilliIililI != string.Empty)
			{
				path = path + StringResolver.zg(-1291523366) + profile.l1lilliIililI;
			}
			if (profile.ShowState() == StringResolver.zg(-1291545626))
			{
				manager.GetSettings().SetValue(StringResolver.zg(-1291522653), name, path);
				if (profile.Default != string.Empty)
				{
					manager.ClearSelectedProject();
					manager.GetSettings().WriteAttribute(StringResolver.zg(-1291522653), name, StringResolver.zg(-1291523329), StringResolver.zg(-1291528477), null);
				}
				manager.GetSettings().WriteAttribute(StringResolver.zg(-1291522653), name, StringResolver.zg(-1291523343), profile.Timeout, null);
				manager.GetSettings().WriteAttribute(StringResolver.zg(-1291522653), name, StringResolver.zg(-1291523357), profile.GitPreferences, null);
				manager.GetSettings().WriteAttribute(StringResolver.zg(-1291522653), name, StringResolver.zg(-1291523435), profile.GlobalGitOption(), null);
				manager.GetSettings().WriteAttribute(StringResolver.zg(-1291522653), name, StringResolver.zg(-1291523448), profile.PinState(), null);
				Mouse.OverrideCursor = null;
			}
			else if (profile.ShowState() == StringResolver.zg(-1291545700))
			{
				List<ProfileEntry> list = manager.GetSettings().ReadProfiles();
				string firstValue = string.Empty;
				manager.GetSettings().ReadAttribute(StringResolver.zg(-1291522653), profile.OriginalName().Replace(' ', '_'), StringResolver.zg(-1291523411), ref firstValue);
				string secondValue = string.Empty;
				manager.GetSettings().ReadAttribute(StringResolver.zg(-1291522653), profile.OriginalName().Replace(' ', '_'), StringResolver.zg(-1291539705), ref secondValue);
				if (profile.OriginalName() != name)
				{
					manager.GetSettings().RenameProfile(profile.OriginalName().Replace(' ', '_'), name);
					string firstPrefix = StringResolver.zg(-1291524061);
					manager.GetSettings().RenameSection(firstPrefix + profile.OriginalName().Replace(' ', '_'), firstPrefix + name.Replace(' ', '_'));
					string secondPrefix = StringResolver.zg(-1291523500);
					manager.GetSettings().RenameSection(secondPrefix + profile.OriginalName().Replace(' ', '_'), secondPrefix + name.Replace(' ', '_'));
				}
				manager.GetSettings().SetValue(StringResolver.zg(-1291522653), name, path);
				manager.GetSettings().WriteAttribute(StringResolver.zg(-1291522653), name, StringResolver.zg(-1291523343), profile.Timeout, null);
				manager.GetSettings().WriteAttribute(StringResolver.zg(-1291522653), name, StringResolver.zg(-1291523411), firstValue, null);
				manager.GetSettings().WriteAttribute(StringResolver.zg(-1291522653), name, StringResolver.zg(-1291539705), secondValue, null);
				manager.GetSettings().WriteAttribute(StringResolver.zg(-1291522653), name, StringResolver.zg(-1291523357), profile.GitPreferences, null);
				manager.GetSettings().WriteAttribute(StringResolver.zg(-1291522653), name, StringResolver.zg(-1291523435), profile.GlobalGitOption(), null);
				manager.GetSettings().WriteAttribute(StringResolver.zg(-1291522653), name, StringResolver.zg(-1291523448), profile.PinState(), null);
				foreach (ProfileEntry entry in list)
				{
					if (entry.Key.Replace('_', ' ') == profile.OriginalName())
					{
						manager.GetSettings().WriteAttribute(StringResolver.zg(-1291522653), name, StringResolver.zg(-1291523374), entry.Note, null);
					}
				}
				profile.OriginalName(profile.Name);
			}
		}
		if (hasChanges)
		{
			manager.GetSettings().WriteAttribute(StringResolver.zg(-1291522653), defaultName.Replace(' ', '_'), StringResolver.zg(-1291523329), StringResolver.zg(-1291528477), null);
		}
		RewriteProfileOrder();
		if (hasChanges || profilesDeleted || orderChanged)
		{
			manager.GetSettings().Save();
			manager.ClearSelectedProject();
			manager.LoadProjects();
			manager.ShowProjects();
			manager.ShowTab(manager.m_SelectedTabIndex);
			if (manager.GetMainWindow() != null)
			{
				manager.GetMainWindow().ShowProjectsAndNote();
			}
			manager.ShowTitle();
		}
		manager.m_SelectedProjectComboIndex = 0;
		Mouse.OverrideCursor = null;
		Close();
	}

	private string GetDefaultProfileName()
	{
		for (int i = 0; i < profileList.Items.Count; i++)
		{
			ProfileItem profile = (ProfileItem)profileList.Items[i];
			string name = profile.Name.Replace(' ', '_');
			if (profile.Default != string.Empty)
			{
				return name;
			}
		}
		return string.Empty;
	}

	private void ClearDefaultFlags()
	{
		for (int i = 0; i < profileList.Items.Count; i++)
		{
			ProfileItem profile = (ProfileItem)profileList.Items[i];
			if (profile != null)
			{
				if (profile.OriginalName() != null)
				{
					manager.GetSettings().WriteAttribute(StringResolver.zg(-1291522653), profile.OriginalName().Replace(' ', '_'), StringResolver.zg(-1291523329), string.Empty, null);
				}
				else
				{
					manager.GetSettings().WriteAttribute(StringResolver.zg(-1291522653), profile.Name.Replace(' ', '_'), StringResolver.zg(-1291523329), string.Empty, null);
				}
			}
		}
	}

	private bool HasNewOrEditedProfiles()
	{
		for (int i = 0; i < profileList.Items.Count; i++)
		{
			ProfileItem profile = (ProfileItem)profileList.Items[i];
			if (profile.ShowState() == StringResolver.zg(-1291545626) || profile.ShowState() == StringResolver.zg(-1291545700))
			{
				return true;
			}
		}
		return false;
	}

	private void RewriteProfileOrder()
	{
		List<ProfileEntry> list = manager.GetSettings().ReadProfiles();
		manager.GetSettings().ClearSection(StringResolver.zg(-1291522653));
		for (int i = 0; i < profileList.Items.Count; i++)
		{
			ProfileItem profile = (ProfileItem)profileList.Items[i];
			foreach (ProfileEntry item in list)
			{
				if (item.Key == profile.Name.Replace(' ', '_'))
				{
					manager.GetSettings().SetValue(StringResolver.zg(-1291522653), item.Key.Replace(' ', '_'), item.Path);
					manager.GetSettings().WriteAttribute(StringResolver.zg(-1291522653), item.Key.Replace(' ', '_'), StringResolver.zg(-1291523329), item.Default, null);
					manager.GetSettings().WriteAttribute(StringResolver.zg(-1291522653), item.Key.Replace(' ', '_'), StringResolver.zg(-1291523343), item.Timeout, null);
					manager.GetSettings().WriteAttribute(StringResolver.zg(-1291522653), item.Key.Replace(' ', '_'), StringResolver.zg(-1291523357), item.GitPreferences, null);
					manager.GetSettings().WriteAttribute(StringResolver.zg(-1291522653), item.Key.Replace(' ', '_'), StringResolver.zg(-1291523435), item.GlobalGitOption, null);
					manager.GetSettings().WriteAttribute(StringResolver.zg(-1291522653), item.Key.Replace(' ', '_'), StringResolver.zg(-1291523374), item.Note, null);
					manager.GetSettings().WriteAttribute(StringResolver.zg(-1291522653), item.Key.Replace(' ', '_'), StringResolver.zg(-1291523411), item.FirstKeptValue, null);
					manager.GetSettings().WriteAttribute(StringResolver.zg(-1291522653), item.Key.Replace(' ', '_'), StringResolver.zg(-1291539705), item.SecondKeptValue, null);
					manager.GetSettings().WriteAttribute(StringResolver.zg(-1291522653), item.Key.Replace(' ', '_'), StringResolver.zg(-1291523448), item.PinState, null);
				}
			}
		}
	}

	private void Close_Click(object sender, EventArgs e)
	{
		Close();
	}

	private void Add_Click(object sender, EventArgs e)
	{
		ProfileItem profile = new ProfileItem();
		profile.l1lilliIililI = string.Empty;
		profile.Name = string.Empty;
		profile.Path = string.Empty;
		profile.Timeout = StringResolver.zg(-1291518709);
		profile.Default = string.Empty;
		List<string> list = new List<string>();
		if (profileList.Items.Count != 0)
		{
			for (int i = 0; i < profileList.Items.Count; i++)
			{
				ProfileItem other = (ProfileItem)profileList.Items[i];
				list.Add(other.Name);
			}
		}
		profile.ShowState(StringResolver.zg(-1291545626));
		ProfileEditDialog dialog = new ProfileEditDialog(ref profile, list);
		dialog.Owner = this;
		dialog.Activate();
		base.Visibility = Visibility.Hidden;
		dialog.ShowDialog();
		base.Visibility = Visibility.Visible;
		bool? dialogResult = dialog.DialogResult;
		if (!dialogResult.HasValue || dialogResult == true)
		{
			if (profile.Default != string.Empty)
			{
				for (int j = 0; j < profileList.Items.Count; j++)
				{
					((ProfileItem)profileList.Items[j]).Default = string.Empty;
				}
			}
			profileList.Items.Add(profile);
			profileList.Items.Refresh();
			Save_Click(sender, e);
		}
	}

	private void Edit_Click(object sender, EventArgs e)
	{
		if (profileList.SelectedItems.Count == 0)
		{
			MessageBox.Show(StringResolver.zg(-1291546435), StringResolver.zg(-1291546274), MessageBoxButton.OK, MessageBoxImage.Asterisk);
			return;
		}
		ProfileItem profile = new ProfileItem();
		profile.l1lilliIililI = string.Empty;
		profile.Name = string.Empty;
		profile.Path = string.Empty;
		profile.Timeout = StringResolver.zg(-1291518709);
		profile.Default = string.Empty;
		if (profileList.Items.Count != 0 && profileList.SelectedItems.Count > 0)
		{
			profile = (ProfileItem)profileList.SelectedItem;
		}
		List<string> list = new List<string>();
		if (profileList.Items.Count != 0)
		{
			for (int i = 0; i < profileList.Items.Count; i++)
			{
				ProfileItem other = (ProfileItem)profileList.Items[i];
				list.Add(other.Name);
			}
		}
		int selectedIndex = profileList.SelectedIndex;
		profile.ShowState(StringResolver.zg(-1291545700));
		profile.OriginalName(profile.Name);
		ProfileEditDialog dialog = new ProfileEditDialog(ref profile, list);
		dialog.Owner = this;
		dialog.Activate();
		base.Visibility = Visibility.Hidden;
		dialog.ShowDialog();
		base.Visibility = Visibility.Visible;
		string defaultValue = profile.Default;
		int previousDefaultIndex = -1;
		for (int j = 0; j < profileList.Items.Count; j++)
		{
			if (((ProfileItem)profileList.Items[j]).Default != string.Empty)
			{
				previousDefaultIndex = j;
			}
		}
		bool? dialogResult = dialog.DialogResult;
		if (!dialogResult.HasValue || dialogResult == true)
		{
			if (profileList.SelectedItems.Count > 0)
			{
				int editIndex = profileList.SelectedIndex;
				for (int k = 0; k < profileList.Items.Count; k++)
				{
					((ProfileItem)profileList.Items[k]).Default = string.Empty;
				}
				profile.Default = defaultValue;
				if (profileList.SelectedItems.Count > 0)
				{
					profileList.Items[editIndex] = profile;
				}
			}
			else
			{
				profileList.Items.Add(profile);
			}
			bool hasDefault = false;
			for (int l = 0; l < profileList.Items.Count; l++)
			{
				if (((ProfileItem)profileList.Items[l]).Default != string.Empty)
				{
					hasDefault = true;
				}
			}
			if (!hasDefault)
			{
				try
				{
					if (previousDefaultIndex != -1 && previousDefaultIndex <= profileList.Items.Count - 1)
					{
						((ProfileItem)profileList.Items[previousDefaultIndex]).Default = StringResolver.zg(-1291532781);
					}
				}
				catch (Exception)
				{
				}
			}
			profileList.Items.Refresh();
			profileList.SelectedIndex = selectedIndex;
			profileList.Focus();
			Save_Click(sender, e);
		}
		else
		{
			profile.Name = profile.OriginalName();
		}
	}

	private void Delete_Click(object sender, EventArgs e)
	{
		if (profileList.Items.Count == 0 || profileList.SelectedItems.Count == 0)
		{
			MessageBox.Show(StringResolver.zg(-1291546285), StringResolver.zg(-1291546262), MessageBoxButton.OK, MessageBoxImage.Asterisk);
		}
		else if (profileList.SelectedItems.Count > 0 && MessageBox.Show(this, StringResolver.zg(-1291546347), StringResolver.zg(-1291546262), MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
		{
			profilesDeleted = true;
			ProfileItem profile = (ProfileItem)profileList.Items[profileList.SelectedIndex];
			if (profile.OriginalName() != null && profile.OriginalName() != string.Empty)
			{
				deletedProfiles.Add(profile.OriginalName());
			}
			else
			{
				deletedProfiles.Add(profile.Name);
			}
			profileList.Items.Remove(profileList.SelectedItems[0]);
		}
	}

	private void Window_Loaded(object sender, RoutedEventArgs e)
	{
		LoadProfiles();
	}

	private async void LoadProfiles()
	{
		string activeProject = string.Empty;
		ProjectInfo selectedProject = this.manager.m_SelectedProject;
		if (selectedProject != null)
		{
			activeProject = selectedProject.ProjectName;
		}

		int activeProjectIndex = 0;
		List<ProfileEntry> projects = this.manager.GetSettings().ReadProfiles();
		foreach (ProfileEntry project in projects)
		{
			ProfileItem profile = new ProfileItem();
			profile.Name = project.Key.Replace('_', ' ');
			if (project.Default == StringResolver.zg(-1291528477))
			{
				profile.Default = StringResolver.zg(-1291532781);
			}
			else
			{
				profile.Default = string.Empty;
			}
			profile.l1lilliIililI = string.Empty;
			if (project.Path.Contains(StringResolver.zg(-1291523366)))
			{
				profile.Path = project.Path.Substring(0, project.Path.IndexOf('*'));
				string suffix = project.Path.Substring(project.Path.IndexOf('*') + 1);
				if (suffix != null)
				{
					profile.l1lilliIililI = suffix;
				}
			}
			else
			{
				profile.Path = project.Path;
			}
			if (project.GitPreferences == string.Empty || project.GitPreferences == null)
			{
				profile.GitPreferences = string.Empty;
			}
			else
			{
				profile.GitPreferences = project.GitPreferences;
			}
			if (project.GlobalGitOption == string.Empty || project.GlobalGitOption == null)
			{
				profile.GlobalGitOption(string.Empty);
			}
			else
			{
				profile.GlobalGitOption(project.GlobalGitOption);
			}
			if (project.PinState == string.Empty || project.PinState == null)
			{
				profile.PinState(string.Empty);
			}
			else
			{
				profile.PinState(project.PinState);
			}
			if (project.Timeout == string.Empty || project.Timeout == null)
			{
				profile.Timeout = StringResolver.zg(-1291518709);
			}
			else
			{
				profile.Timeout = project.Timeout;
			}
			this.profileList.Items.Add(profile);
			if (profile.Name.Equals(activeProject))
			{
				this.profileList.SelectedIndex = activeProjectIndex;
				this.profileList.ScrollIntoView(this.profileList.SelectedItem);
			}
			activeProjectIndex++;
		}

		await Task.Delay(0);
	}

	private void ProfileList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
	{
		Edit_Click(sender, e);
	}

	[DebuggerNonUserCode]
	[GeneratedCode("PresentationBuildTasks", "7.0.13.0")]
	public void InitializeComponent()
	{
		if (!contentLoaded)
		{
			contentLoaded = true;
			Uri resourceLocator = new Uri(StringResolver.zg(-1291546151), UriKind.Relative);
			Application.LoadComponent(this, resourceLocator);
		}
	}

	[GeneratedCode("PresentationBuildTasks", "7.0.13.0")]
	[DebuggerNonUserCode]
	[EditorBrowsable(EditorBrowsableState.Never)]
	void IComponentConnector.Connect(int connectionId, object target)
	{
		switch (connectionId)
		{
		case 1:
			((ProfileEditorWindow)target).Loaded += Window_Loaded;
			break;
		case 2:
			((Button)target).Click += Save_Click;
			break;
		case 3:
			((Button)target).Click += Close_Click;
			break;
		case 4:
			((Button)target).Click += Add_Click;
			break;
		case 5:
			((Button)target).Click += Edit_Click;
			break;
		case 6:
			((Button)target).Click += Delete_Click;
			break;
		case 7:
			((Button)target).Click += MoveUp_Click;
			break;
		case 8:
			((Button)target).Click += MoveDown_Click;
			break;
		case 9:
			ProfileListView = (ListView)target;
			ProfileListView.MouseDoubleClick += ProfileList_MouseDoubleClick;
			break;
		default:
			contentLoaded = true;
			break;
		}
	}
}
}
