using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Immutable2;
using Newtonsoft.Json;
using CalroVex.Common.General;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Utils;

namespace Trios.Bqr.TouchscreenLink.Shared
{
    /// <summary>
    /// Provides methods for loading projects from JSON files.
    /// </summary>
    public sealed class ProjectProvider : IProjectProvider
    {
        private readonly IFileProvider _fileProvider;
        private readonly IPreferences _preferences;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectProvider"/> class.
        /// </summary>
        /// <param name="fileProvider">The file provider.</param>
        /// <param name="preferences">Preferences service.</param>
        public ProjectProvider(IFileProvider fileProvider, IPreferences preferences)
        {
            // Only the file provider is null-checked here. A null preferences instance shows up
            // later, when the projects path is resolved.
            _fileProvider = fileProvider.ThrowIfNull(nameof(fileProvider));
            _preferences = preferences;
        }

        /// <summary>
        /// Loads all projects asynchronously from the file system.
        /// </summary>
        /// <param name="timeoutMs">The timeout in milliseconds.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>An async operation that yields an immutable list of all projects.</returns>
        public ValueTask<IImmutableList<string>> GetAllProjectsAsync(int timeoutMs, CancellationToken cancellationToken)
        {
            // All file reading and parsing happen synchronously on the calling thread. The
            // ValueTask returned is already completed.
            var allProjects = GetAllProjects();
            return new ValueTask<IImmutableList<string>>(ImmutableList<string>.Create(allProjects));
        }

        /// <summary>
        /// Loads all projects from the file system.
        /// </summary>
        /// <returns>An immutable list of all projects.</returns>
        private IImmutableList<string> GetAllProjects()
        {
            var serializer = new JsonSerializer();
            // The file must hold a JSON array of strings, because it is deserialized as string[].
            serializer.Converters.Add(new ImmutableListJsonConverter());
            string projectsFullFilePath = BqrSettings.GetProjectsFullFilePath(_preferences);
            // A missing projects file throws FileNotFoundException instead of yielding an empty
            // list. An empty array or a JSON null yields an empty list.
            if (File.Exists(projectsFullFilePath))
            {
                // FileShare.Read lets other readers open the file at the same time, but blocks
                // writers while this stream is open.
                using (Stream fileStream = _fileProvider.CreateFileStream(projectsFullFilePath, FileMode.Open,
                           FileAccess.Read, FileShare.Read, FileOptions.SequentialScan))
                using (var sr = new StreamReader(fileStream))
                using (var reader = new JsonTextReader(sr))
                {
                    string[] allProjects = serializer.Deserialize<string[]>(reader);
                    if (allProjects is null || allProjects.Length == 0)
                    {
                        return ImmutableList<string>.Empty;
                    }

                    return ImmutableList<string>.Create(allProjects);
                }
            }

            throw new FileNotFoundException(projectsFullFilePath);
        }
    }
}
