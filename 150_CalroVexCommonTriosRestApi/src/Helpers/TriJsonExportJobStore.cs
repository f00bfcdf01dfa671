/*
 * Keeps async JSON export jobs in memory in one process-wide instance, keyed by a new Guid per
 * job. Callers create a job, may mark it running, then complete or fail it; these updates do
 * nothing for unknown ids. Finished jobs are purged lazily one hour after CompletedUtc, each time
 * a job is created or looked up, so a result can be read only within that window.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using CalroVex.Common.PublicInterfaces.RestApi;

namespace CalroVex.Common.TriosRestApi.Helpers
{
    internal sealed class TriJsonExportJobStore
    {
        private static readonly TimeSpan JobRetention = TimeSpan.FromHours(1);

        private readonly ConcurrentDictionary<Guid, TriJsonExportJob> _jobs =
            new ConcurrentDictionary<Guid, TriJsonExportJob>();

        public static TriJsonExportJobStore Instance { get; } = new TriJsonExportJobStore();

        private TriJsonExportJobStore()
        {
        }

        public TriJsonExportJob CreateJob(string requestedPath)
        {
            PurgeExpiredJobs();
            var job = new TriJsonExportJob
            {
                JobId = Guid.NewGuid(),
                RequestedPath = requestedPath,
                Status = TriJsonExportJobStatus.Pending,
                CreatedUtc = DateTime.UtcNow,
            };
            _jobs[job.JobId] = job;
            return job;
        }

        public bool TryGetJob(Guid jobId, out TriJsonExportJob job)
        {
            PurgeExpiredJobs();
            return _jobs.TryGetValue(jobId, out job);
        }

        public void MarkRunning(Guid jobId)
        {
            if (_jobs.TryGetValue(jobId, out var job))
            {
                job.Status = TriJsonExportJobStatus.Running;
            }
        }

        public void CompleteJob(Guid jobId, RestApiTriJsonExportResult result)
        {
            if (!_jobs.TryGetValue(jobId, out var job))
            {
                return;
            }

            job.Result = result;
            job.CompletedUtc = DateTime.UtcNow;
            // A null result, or one with no ErrorCode, counts as Completed. Any error code marks
            // the job Failed and copies the code and message onto it.
            job.Status = string.IsNullOrEmpty(result?.ErrorCode)
                ? TriJsonExportJobStatus.Completed
                : TriJsonExportJobStatus.Failed;
            job.ErrorCode = result?.ErrorCode;
            job.ErrorMessage = result?.ErrorMessage;
        }

        public void FailJob(Guid jobId, string errorCode, string errorMessage)
        {
            if (!_jobs.TryGetValue(jobId, out var job))
            {
                return;
            }

            job.Status = TriJsonExportJobStatus.Failed;
            job.CompletedUtc = DateTime.UtcNow;
            job.ErrorCode = errorCode;
            job.ErrorMessage = errorMessage;
            // A result is built here as well, so a reader of Result sees the error with an empty
            // Outputs array instead of null.
            job.Result = new RestApiTriJsonExportResult
            {
                ErrorCode = errorCode,
                ErrorMessage = errorMessage,
                Outputs = Array.Empty<TriJsonExportOutputItem>(),
            };
        }

        private void PurgeExpiredJobs()
        {
            var cutoff = DateTime.UtcNow - JobRetention;
            // Only jobs with CompletedUtc set can expire, so pending or running jobs are never
            // purged here. Keys are copied with ToArray before removal. For example, a job
            // completed 61 minutes ago is removed, while one completed 59 minutes ago stays.
            foreach (var key in _jobs
                         .Where(kvp => kvp.Value.CompletedUtc.HasValue && kvp.Value.CompletedUtc.Value < cutoff)
                         .Select(kvp => kvp.Key)
                         .ToArray())
            {
                _jobs.TryRemove(key, out _);
            }
        }
    }
}
