using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace App.Notes;

/// <summary>
/// The Transform button's work: the text goes to a translation web service with the credentials
/// the settings window keeps ("BaiduAccount" is the app id, "BaiduAPIKey" the secret key).
/// </summary>
public static class TextTransformer
{
    public enum TransformMode
    {
        /// <summary>
        /// The source language detected, to English.
        /// </summary>
        Default
    }

    /// <summary>
    /// Where the service is when the setting "BaiduAPIAddress" is not set.
    /// </summary>
    private const string ServiceAddress = "https://fanyi-api.baidu.com/api/trans/vip/translate";

    private static readonly HttpClient Client = new HttpClient();

    /// <summary>
    /// The translated text, one line for each line of text; or, when the service refuses, its
    /// error answer as it came (ProjectManager.IsServiceError tells the two apart).
    /// </summary>
    public static string Transform(string text, TransformMode mode, ProjectManager host)
    {
        SettingsStore settings = host.GetSettings();
        PageHelper helper = new PageHelper();
        string appId = helper.Decrypt(PageHelper.Decode(settings.GetValue("Setting", "BaiduAccount")));
        string key = helper.Decrypt(PageHelper.Decode(settings.GetValue("Setting", "BaiduAPIKey")));
        string salt = Random.Shared.Next().ToString();
        string sign = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(appId + text + salt + key)));
        FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["q"] = text,
            ["from"] = "auto",
            ["to"] = "en",
            ["appid"] = appId,
            ["salt"] = salt,
            ["sign"] = sign
        });
        string address = settings.GetValue("Setting", "BaiduAPIAddress");
        string answer = Client.PostAsync(string.IsNullOrEmpty(address) ? ServiceAddress : address, form).Result.Content.ReadAsStringAsync().Result;
        using JsonDocument json = JsonDocument.Parse(answer);
        if (!json.RootElement.TryGetProperty("trans_result", out JsonElement lines))
        {
            return answer;
        }
        return string.Join("\n", lines.EnumerateArray().Select(line => line.GetProperty("dst").GetString()));
    }
}
