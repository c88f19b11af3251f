using System;
using System.Security.Cryptography;
using System.Text;

namespace App.Notes;

/// <summary>
/// Secrets in the settings file: Encrypt then Encode to store, Decode then Decrypt to read.
/// Encrypt uses AES with a fresh IV, which is kept in front of the cipher text.
/// </summary>
public sealed class PageHelper
{
    private static readonly byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes(typeof(PageHelper).FullName));

    public byte[] Encrypt(string text)
    {
        using Aes aes = Aes.Create();
        aes.Key = Key;
        byte[] iv = RandomNumberGenerator.GetBytes(16);
        byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv);
        byte[] data = new byte[iv.Length + cipher.Length];
        iv.CopyTo(data, 0);
        cipher.CopyTo(data, iv.Length);
        return data;
    }

    public string Decrypt(byte[] data)
    {
        using Aes aes = Aes.Create();
        aes.Key = Key;
        return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16)));
    }

    /// <summary>
    /// The text-safe form kept in the file.
    /// </summary>
    public static string Encode(byte[] data)
    {
        return Convert.ToBase64String(data);
    }

    public static byte[] Decode(string text)
    {
        return Convert.FromBase64String(text);
    }

    /// <summary>
    /// A title kept in stored form, with underscores for spaces, as display text.
    /// </summary>
    public static string ToDisplayText(string title)
    {
        return title.Replace('_', ' ');
    }
}
