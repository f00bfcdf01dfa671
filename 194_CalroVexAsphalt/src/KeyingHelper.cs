using System;
using System.Globalization;
using System.IO;
using CalroVex.Utils;

namespace CalroVex.Asphalt;

/// <summary>
/// The application's keyed options: reads the machine's licence key folder through a
/// KeyedOptionsManager, answers which option bits the keys enable, and watches the folder so a
/// key file added, changed, renamed or removed reloads the keys and raises KeyedOptionsChanged.
/// With no key folder no option is enabled.
/// </summary>
public class KeyingHelper : IDisposable
{
    private readonly KeyedOptionsManager _keyedOptionsManager;
    private readonly FileSystemWatcher _watcher;

    public KeyingHelper(IPreferences preferences)
    {
        string keyPath = preferences.GetApplicationDataPath(ApplicationDataScope.Machine, "Keys");
        // A machine with no key folder yet has no keys to read or watch.
        if (!string.IsNullOrEmpty(keyPath) && Directory.Exists(keyPath))
        {
            _keyedOptionsManager = new KeyedOptionsManager(keyPath);
            _watcher = new FileSystemWatcher(keyPath);
            _watcher.Created += OnKeyFilesChanged;
            _watcher.Changed += OnKeyFilesChanged;
            _watcher.Deleted += OnKeyFilesChanged;
            _watcher.Renamed += OnKeyFilesChanged;
            _watcher.EnableRaisingEvents = true;
        }
    }

    public event EventHandler KeyedOptionsChanged;

    /// <summary>
    /// True when the keys together enable every bit of <paramref name="options"/>.
    /// </summary>
    public bool IsOptionKeysEnabled(long options)
    {
        return _keyedOptionsManager != null && _keyedOptionsManager.IsOptionKeysEnabled(options);
    }

    /// <summary>
    /// True when the keys (or a demo or manufacturing key) let every bit of
    /// <paramref name="options"/> run.
    /// </summary>
    public bool CanRunKeyedOptions(long options)
    {
        return _keyedOptionsManager != null && _keyedOptionsManager.CanRunKeyedOptions(KeyedOptionsManager.GenericInst, options);
    }

    /// <summary>
    /// The enabled option bits as text: "No Options" when none, else the bits in hexadecimal.
    /// </summary>
    public string GetKeyedOptionsString()
    {
        long options = _keyedOptionsManager != null ? _keyedOptionsManager.GetKeyedOptions() : 0;
        return options == 0 ? "No Options" : "0x" + options.ToString("X", CultureInfo.InvariantCulture);
    }

    private void OnKeyFilesChanged(object sender, FileSystemEventArgs e)
    {
        _keyedOptionsManager.ReloadKeys(true);
        KeyedOptionsChanged?.Invoke(this, EventArgs.Empty);
    }

    public void Dispose()
    {
        _watcher?.Dispose();
    }
}
