/*
 * Declares the contracts for synchronizing and updating instrument firmware, and for the dialog
 * that shows the update. IAresCodeSynch reports progress through delegate and EventHandler events
 * and exposes its current state and Can* flags. It offers both void PIC and kernel update calls
 * and task-based manifest and firmware calls that take a timeout in milliseconds and a
 * cancellation token. ITartEmbeddedUpdateForm is shown with ShowDialog, and the outcome is read
 * from Updated and UpdateStatus.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models;

namespace CalroVex.CommonComponents.TartUI.FirmwareUpdate
{
    public interface IAresCodeSynch
    {
        #region Events

        event PercentDoneChange      OnPercentDoneChanged;
        event UpdateStatusChange      OnUpdateStatusChanged;
        event EventHandler<SynchRunStatus> OnSynchRunStatusChanged;
        event EventHandler<SynchState> OnSynchStatusChanged;
        #endregion

        SynchRunStatus SynchRunStatus { get; }
        SynchState SynchStatus { get; }

        void                 RefreshStatus();
        int                  PICUpdateCount { get; }
        void                 DoPICUpdate();

        void                 DoKernelUpdate();

        Immutable2.IImmutableList<UpdateClassItem> UpdateList { get; }
        void                 NotifyMsg();

        string SynStateMsg { get; }
        bool CanRefreshStatus { get; }
        bool CanDoPICUpdate { get; }
        bool CanDoKernelUpdate { get; }
        Task<ManifestDelta> GetManifestDeltaAsync(int timeoutMs, CancellationToken cancellationToken);
        bool IsKernalUpdateAvailable { get; }
        ComponentDelta KernelVersions { get; }
        bool IsComponentUpdateAvailable { get; }
        bool IsUpdateAvailable { get; }
        /// <summary>
        /// The result pairs an ok flag with an errorMessage string.
        /// </summary>
        Task<(bool ok, string errorMessage)> UpdateFirmwareAsync(int timeoutMs, CancellationToken cancellationToken);
    }

    public interface ITartEmbeddedUpdateForm
    {
        #region AddDependency

        DialogResult ShowDialog();
        bool          Updated { get; }

        FormUpdateStatus  UpdateStatus { get; }

        #endregion
    }


    /// <summary>
    /// Progress callback carrying a percent done and the name of the active file.
    /// </summary>
    public delegate void PercentDoneChange(int percentDone, string activeFileName);
    public delegate void UpdateStatusChange(UpdateSyncStatus status, string activeFileName);

    /// <summary>
    /// Each update phase has an in-progress value followed by its success and failure outcomes;
    /// Unknown is zero.
    /// </summary>
    public enum UpdateSyncStatus
    {
        Unknown = 0,
        Preparing, PrepareSuccess, PrepareFailure,
        Uploading, UploadSuccess, UploadFailure,
        Applying, ApppliedSuccess, AppliedFailure,
        Finalizing, FinalizeSuccess, FinalizeFailure
    }
    /// <summary>
    /// Init is zero, the default state of the form.
    /// </summary>
    public enum FormUpdateStatus { Init = 0, Running, DoneSuccess, DoneError }

    public enum SynchState {Unknown=0, Current, UpdateKernel, UpdateComponent, Disabled}
    /// <summary>
    /// NotRun is zero, so an unset status reads as not run.
    /// </summary>
    public enum SynchRunStatus {NotRun=0, Running, Failed, Success }
}
