using System.Linq;
using System.Reflection;

namespace App.Notes;

/// <summary>
/// Facts about the program that the build file sets as assembly metadata.
/// </summary>
public sealed class AppInfo
{
    public string GetHomepage()
    {
        return typeof(AppInfo).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "Homepage").Value;
    }
}
