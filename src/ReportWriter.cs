using System.Net;

namespace App.Notes;

/// <summary>
/// Builds the HTML of a change log report line by line. Only values are HTML-encoded; the
/// other parts are the caller's markup.
/// </summary>
public sealed class ReportWriter
{
    public void AddLine(ref string html, string text)
    {
        html += text + "<br/>";
    }

    public void AddLine(ref string html)
    {
        AddLine(ref html, string.Empty);
    }

    public void AddRule(ref string html)
    {
        html += "<hr/>";
    }

    /// <summary>
    /// A row: the label, then the value between open and close, then the suffix.
    /// </summary>
    public void AddRow(ref string html, string label, string value, string suffix, string open, string close)
    {
        AddLine(ref html, label + open + WebUtility.HtmlEncode(value) + close + suffix);
    }
}
