/*
 * Declares per-user settings read by key, or by key and subkey, with or without a default, and
 * written or deleted the same way. GetUserKey hands out a Microsoft.Win32 RegistryKey directly,
 * and RegFlush is a separate call. It also builds application-data and documents paths from extra
 * segments and exposes fixed folder paths.
 */
using System.Drawing;
using Microsoft.Win32;

namespace CalroVex.Utils
{
  public interface IPreferences
  {
    /// <summary>
    /// The params array lets a caller pass any number of extra path segments, including none.
    /// </summary>
    string GetApplicationDataPath(ApplicationDataScope scope, params string[] additional);

    string GetDocumentsPath(params string[] additional);

    object GetUserSetting(string key, object defValue);

    /// <summary>
    /// Localizable(false) tells localization tools that key and subkey are fixed identifiers not to
    /// translate.
    /// </summary>
    object GetUserSetting([System.ComponentModel.Localizable(false)] string key,
                          [System.ComponentModel.Localizable(false)] string subkey, object defValue);

    RegistryKey GetUserKey(string key);

    RegistryKey GetUserKey(string key, string subkey);

    object GetUserSetting([System.ComponentModel.Localizable(false)] string key);

    object GetUserSetting(string key, string subKey);

    bool SetUserSetting(string key, object o);

    bool SetUserSetting([System.ComponentModel.Localizable(false)] string key,
                        [System.ComponentModel.Localizable(false)] string subKey, object o);

    void DeleteUserSetting(string key);

    void DeleteUserValue(string key, string value);

    Font GetUserFont(string key, string subkey);
    bool SetUserFont(string key, string subKey, Font f);

    void RegFlush();

    string ExePath { get; }

    string UserPath { get; }

    string DataPath { get; }

    string FirmwarePath { get; }
  }
}
