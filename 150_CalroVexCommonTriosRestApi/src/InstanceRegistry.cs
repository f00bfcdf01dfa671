/*
 * Keeps a shared file that lists the running REST API instances (port, process id, name,
 * instrument IP) so separate processes can find one another. Each public operation takes a
 * machine-wide named mutex, loads and decrypts the JSON list, edits it, then encrypts and rewrites
 * the whole file. Register and read both drop entries whose process has gone before saving, so
 * reading also rewrites the file. Failures are logged and swallowed by the public methods, which
 * then do nothing or return an empty list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using CalroVex.Utils;

namespace CalroVex.Common.TriosRestApi
{
    /// <summary>
    /// Registry for tracking TRIOS REST API instances across multiple applications.
    /// Persists instance information to allow multiple applications to discover each other's REST API instances.
    /// </summary>
    internal static class InstanceRegistry
    {
        /// <summary>
        /// The "Global\" prefix puts the mutex in the machine-wide namespace, so processes in other
        /// logon sessions contend on the same lock.
        /// </summary>
        private const string RegistryFileMutexName = "Global\\TRIOS_REST_API_INSTANCE_REGISTRY_FILE";

        // Static encryption keys and IV
        private static readonly byte[] _encryptionKey = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        /// <summary>
        /// LoadInstances decrypts with the same key and IV pair that SaveInstances encrypts with,
        /// so both must match in every process sharing the file, or existing files can no longer be
        /// read.
        /// </summary>
        private static readonly byte[] _encryptionIV = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        /// <summary>
        /// Picks the common data folder, falling back to the per-user folder only when creating the
        /// common folder throws; if the common folder already exists it is used even when it cannot
        /// be written.
        /// </summary>
        private static string GetRegistryFilePath()
        {
            // Primary: Common ProgramData folder that is expected to be user-writable
            string basePath = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "CalroVex",
                "TRIOS");

            // Ensure base path exists (best-effort)
            if (!Directory.Exists(basePath))
            {
                // The directory check and creation run on every load and save, because callers ask
                // for the path again each time.
                try
                {
                    Directory.CreateDirectory(basePath);
                }
                catch
                {
                    // Fallback: per-user ApplicationData if ProgramData is not writable
                    basePath = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                        "CalroVex",
                        "TRIOS");

                    // An exception here is not caught locally; it reaches the catch in
                    // LoadInstances or SaveInstances.
                    if (!Directory.Exists(basePath))
                    {
                        Directory.CreateDirectory(basePath);
                    }
                }
            }

            // The file name is fixed, so every process resolving the same base folder shares one
            // file.
            return Path.Combine(basePath, "ILULRAINST.CSIO");
        }

        /// <summary>
        /// Registers a REST API instance in the file registry.
        /// </summary>
        public static void RegisterInstance(int port, string instanceName, string instrumentIp)
        {
            // The port is the identity of an entry: re-registering a port overwrites its process,
            // name and IP rather than adding a duplicate.
            try
            {
                WithRegistryLock(() =>
                {
                    var instances = LoadInstances();
                    // Cleanup runs before the port match, so an entry left by a dead process on
                    // the same port is dropped and replaced by a new one with a fresh
                    // RegisteredAt.
                    CleanupStaleInstances(instances);

                    // Check if already registered
                    var existing = instances.FirstOrDefault(i => i.Port == port);

                    if (existing != null)
                    {
                        // Update existing instance
                        existing.ProcessId = Process.GetCurrentProcess().Id;
                        existing.InstanceName = instanceName;
                        // A null IP is stored as "offline", the same placeholder GetAllInstances
                        // substitutes when reading.
                        existing.InstrumentIp = instrumentIp ?? "offline";
                        existing.LastUpdated = DateTime.UtcNow;
                    }
                    else
                    {
                        // Add new instance
                        instances.Add(new InstanceInfoInternal
                        {
                            Port = port,
                            ProcessId = Process.GetCurrentProcess().Id,
                            InstanceName = instanceName,
                            InstrumentIp = instrumentIp ?? "offline",
                            RegisteredAt = DateTime.UtcNow,
                            LastUpdated = DateTime.UtcNow
                        });
                    }

                    // The whole list is rewritten; a save failure is logged inside SaveInstances
                    // and does not reach the catch below.
                    SaveInstances(instances);
                });
            }
            catch (Exception ex)
            {
                // This catches lock timeouts and load errors, so a caller never sees an exception
                // from registration.
                RestApiLogger.LogWarning("Failed to register REST API instance in registry", ex);
            }
        }

        /// <summary>
        /// Unregisters a REST API instance from the file registry.
        /// </summary>
        public static void UnregisterInstance(int port)
        {
            try
            {
                // No stale cleanup is done here; removing an absent port still rewrites the file
                // with the unchanged list.
                WithRegistryLock(() =>
                {
                    var instances = LoadInstances();
                    instances.RemoveAll(i => i.Port == port);
                    SaveInstances(instances);
                });
            }
            catch (Exception ex)
            {
                RestApiLogger.LogWarning("Failed to unregister REST API instance from registry", ex);
            }
        }

        /// <summary>
        /// Gets all registered instances from the file registry.
        /// </summary>
        public static List<InstanceInfo> GetAllInstances()
        {
            try
            {
                // Assigned inside the lambda because the lock helper takes an Action and returns
                // nothing.
                List<InstanceInfoInternal> instances = null;
                WithRegistryLock(() =>
                {
                    instances = LoadInstances();
                    CleanupStaleInstances(instances);
                    // Reads also write, so a plain query removes dead entries for every other
                    // process.
                    SaveInstances(instances); // Save cleaned list
                });

                return instances.Select(i => new InstanceInfo
                {
                    Port = i.Port,
                    ProcessId = i.ProcessId,
                    InstanceName = i.InstanceName,
                    InstrumentIp = i.InstrumentIp ?? "offline",
                    BaseUrl = $"http://localhost:{i.Port}/api/"
                }).ToList();
            }
            catch (Exception ex)
            {
                RestApiLogger.LogWarning("Failed to get all REST API instances from registry", ex);
                // Any load failure, including a lock timeout, yields an empty list rather than an
                // exception.
                return new List<InstanceInfo>();
            }
        }

        /// <summary>
        /// Runs the action while holding the registry mutex for up to 20 seconds of waiting; on
        /// timeout it throws, and the public callers catch that.
        /// </summary>
        private static void WithRegistryLock(Action action)
        {
            using (var mutex = new Mutex(false, RegistryFileMutexName))
            {
                // The Load and Save calls made inside the action open the same named mutex again
                // on this thread; a Windows mutex is recursive, so those waits succeed at once.
                if (!mutex.WaitOne(TimeSpan.FromSeconds(20), false))
                {
                    throw new TimeoutException("Timed out waiting for instance registry file mutex");
                }

                try
                {
                    action();
                }
                finally
                {
                    // Released in finally so a throwing action still frees the lock for other
                    // processes.
                    mutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Returns the stored list, an empty list when the file is absent, or throws.
        /// </summary>
        private static List<InstanceInfoInternal> LoadInstances()
        {
            try
            {
                string registryFilePath = GetRegistryFilePath();

                // Use Mutex to read file safely across processes
                using (var mutex = new Mutex(false, RegistryFileMutexName))
                {
                    if (!mutex.WaitOne(TimeSpan.FromSeconds(20), false))
                    {
                        RestApiLogger.LogWarning("Timed out waiting for instance registry file mutex during load");
                        throw new TimeoutException("Timed out waiting for instance registry file mutex during load");
                    }

                    try
                    {
                        // A missing file is the normal first-run case, not an error.
                        if (!File.Exists(registryFilePath))
                        {
                            return new List<InstanceInfoInternal>();
                        }

                        byte[] encryptedData = File.ReadAllBytes(registryFilePath);
                        string json = SimpleStringEncryption.Decrypt(encryptedData, _encryptionKey, _encryptionIV);
                        // JSON text "null" deserializes to null, which is mapped to an empty list.
                        return JsonConvert.DeserializeObject<List<InstanceInfoInternal>>(json) ?? new List<InstanceInfoInternal>();
                    }
                    finally
                    {
                        mutex.ReleaseMutex();
                    }
                }
            }
            catch (Exception ex)
            {
                RestApiLogger.LogWarning("Failed to load instances from registry file", ex);
                // Rethrowing stops the calling operation before SaveInstances, so an unreadable
                // file is not overwritten with a new list built from nothing.
                throw;
            }
        }

        /// <summary>
        /// Serialization and encryption happen before the lock is taken, keeping the time spent
        /// holding the mutex to file work only.
        /// </summary>
        private static void SaveInstances(List<InstanceInfoInternal> instances)
        {
            try
            {
                string registryFilePath = GetRegistryFilePath();
                string json = JsonConvert.SerializeObject(instances, Formatting.Indented);
                byte[] encryptedData = SimpleStringEncryption.Encrypt(json, _encryptionKey, _encryptionIV);

                // Single mutex around whole file operation to prevent race conditions
                using (var mutex = new Mutex(false, RegistryFileMutexName))
                {
                    // On timeout the save is skipped without an exception; the caller's changes
                    // are then lost.
                    if (!mutex.WaitOne(TimeSpan.FromSeconds(20), false))
                    {
                        RestApiLogger.LogWarning("Timed out waiting for instance registry file mutex during save");
                        return;
                    }

                    // Holds the directory's attributes only when Hidden had to be cleared, so the
                    // finally block knows whether to restore them.
                    string directoryPath = Path.GetDirectoryName(registryFilePath);
                    FileAttributes? originalDirAttributes = null;

                    try
                    {
                        if (!string.IsNullOrEmpty(directoryPath) && Directory.Exists(directoryPath))
                        {
                            // Temporarily remove hidden attribute from directory to allow file access
                            DirectoryInfo dirInfo = new DirectoryInfo(directoryPath);
                            if ((dirInfo.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
                            {
                                originalDirAttributes = dirInfo.Attributes;
                                // Clear hidden attribute
                                dirInfo.Attributes = dirInfo.Attributes & ~FileAttributes.Hidden;
                            }
                        }

                        // Remove hidden attribute from file if it exists (to allow WriteAllBytes to work)
                        if (File.Exists(registryFilePath))
                        {
                            FileInfo fileInfo = new FileInfo(registryFilePath);
                            // Setting Normal clears every attribute, not only Hidden, before the
                            // overwrite.
                            fileInfo.Attributes = FileAttributes.Normal;
                        }

                        // Write encrypted JSON to registry file (overwrites existing)
                        File.WriteAllBytes(registryFilePath, encryptedData);

                        // Make file hidden
                        try
                        {
                            FileInfo fileInfo = new FileInfo(registryFilePath);
                            // Sets exactly Hidden, so any other attribute the file had before is
                            // not kept.
                            fileInfo.Attributes = FileAttributes.Hidden;
                        }
                        catch
                        {
                            // If setting hidden attribute fails, continue - file is still saved
                        }
                    }
                    finally
                    {
                        // Restore original directory attributes if we changed them
                        if (originalDirAttributes.HasValue && directoryPath != null && Directory.Exists(directoryPath))
                        {
                            try
                            {
                                DirectoryInfo dirInfo = new DirectoryInfo(directoryPath);
                                // Puts back the full attribute set captured before Hidden was
                                // cleared.
                                dirInfo.Attributes = originalDirAttributes.Value;
                            }
                            catch
                            {
                                // If restoring directory attribute fails, don't fail
                            }
                        }

                        // Released only after the directory attributes are restored, so no other
                        // process sees the directory in its changed state.
                        mutex.ReleaseMutex();
                    }
                }
            }
            catch (Exception ex)
            {
                // Every save error is logged and swallowed; callers cannot tell whether the write
                // happened.
                RestApiLogger.LogWarning("Failed to save instances to registry file", ex);
            }
        }

        /// <summary>
        /// Walks the list from the end so RemoveAt does not shift entries that have not been
        /// checked yet.
        /// </summary>
        private static void CleanupStaleInstances(List<InstanceInfoInternal> instances)
        {
            // Remove instances that no longer exist
            for (int i = instances.Count - 1; i >= 0; i--)
            {
                var instance = instances[i];
                try
                {
                    // Check if process still exists
                    using (var process = Process.GetProcessById(instance.ProcessId))
                    {
                        // HasExited can throw for a process owned by another user; that lands in
                        // the general catch below.
                        if (process == null || process.HasExited)
                        {
                            instances.RemoveAt(i);
                        }
                    }
                }
                catch (ArgumentException)
                {
                    // Process doesn't exist - safe to remove
                    instances.RemoveAt(i);
                }
                catch (Exception ex)
                {
                    // Process might not be accessible (different user) or some other error
                    // If the instance is older than 5 minutes, consider it stale
                    if ((DateTime.UtcNow - instance.LastUpdated).TotalMinutes > 5)
                    {
                        // For example, an entry last updated 6 minutes ago whose process cannot be
                        // inspected is removed, while one updated 3 minutes ago is kept.
                        instances.RemoveAt(i);
                    }
                    else
                    {
                        // Log but don't remove - might still be valid
                        RestApiLogger.LogDebug($"Could not verify process {instance.ProcessId} for instance on port {instance.Port}: {ex.Message}");
                    }
                }
            }
        }

        // Internal class for serialization (matches InstanceInfo structure)
        private class InstanceInfoInternal
        {
            public int Port { get; set; }
            public int ProcessId { get; set; }
            public string InstanceName { get; set; } = string.Empty;
            public string InstrumentIp { get; set; } = string.Empty;
            /// <summary>
            /// Set only when an entry is first added; updates to an existing port leave it
            /// unchanged.
            /// </summary>
            public DateTime RegisteredAt { get; set; }
            /// <summary>
            /// Stored in UTC and compared with DateTime.UtcNow by the 5-minute staleness rule in
            /// CleanupStaleInstances.
            /// </summary>
            public DateTime LastUpdated { get; set; }
        }
    }
}
