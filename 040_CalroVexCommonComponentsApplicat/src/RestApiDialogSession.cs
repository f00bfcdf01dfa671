/*
 * Records the outcome of prompts raised while one REST request runs, answering them with fixed
 * DialogResult values instead of interactive dialogs. Each Tier method returns the answer the
 * caller should act on and also records either a warning or a rejection. All mutable state is
 * guarded by one lock, so prompts from different threads can share a session, and only the first
 * rejection is kept.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.ApplicationSupport
{
    /// <summary>
    /// Per-request session: records warnings and rejects prompts that do not support force (Tier 2/3).
    /// </summary>
    public sealed class RestApiDialogSession
    {
        private readonly object _gate = new object();
        private readonly List<RestApiDialogWarning> _warnings = new List<RestApiDialogWarning>();
        private string _rejectionCode;
        private string _rejectionMessage;
        private bool _rejectionCanForce;
        private bool _wasRejected;

        public RestApiDialogSession(bool force)
        {
            Force = force;
        }

        public bool Force { get; }

        public bool WasRejected
        {
            get
            {
                lock (_gate)
                    return _wasRejected;
            }
        }

        public string RejectionCode
        {
            get
            {
                lock (_gate)
                    return _rejectionCode;
            }
        }

        public string RejectionMessage
        {
            get
            {
                lock (_gate)
                    return _rejectionMessage;
            }
        }

        public bool RejectionCanForce
        {
            get
            {
                lock (_gate)
                    return _rejectionCanForce;
            }
        }

        public IReadOnlyList<RestApiDialogWarning> GetWarningsSnapshot()
        {
            // Returns a copy, so warnings added later do not change a snapshot already handed out.
            lock (_gate)
                return _warnings.ToArray();
        }

        public void AddWarning(string code, string message)
        {
            lock (_gate)
                _warnings.Add(new RestApiDialogWarning(code, message));
        }

        public void SetRejection(string code, string message, bool canForce)
        {
            lock (_gate)
            {
                // First rejection wins; later calls are ignored even when their code or canForce
                // differs.
                if (_wasRejected)
                    return;
                _wasRejected = true;
                // Null inputs get defaults, so a rejected session never reports a null code or
                // message.
                _rejectionCode = code ?? "DIALOG_REJECTED";
                _rejectionMessage = message ?? string.Empty;
                _rejectionCanForce = canForce;
            }
        }

        /// <summary>Tier 2: force records a warning and is treated as affirmative; without force rejects.</summary>
        public DialogResult Tier2YesNo(string code, string message)
        {
            if (!Force)
            {
                // Refused but marked forceable, with a hint appended; for example, "Overwrite?"
                // becomes "Overwrite? Use force=true on the REST request to override."
                SetRejection(code, (message ?? string.Empty) + " Use force=true on the REST request to override.", true);
                return DialogResult.No;
            }

            // With force the prompt counts as Yes, and only a warning is kept.
            AddWarning(code, message ?? string.Empty);
            return DialogResult.Yes;
        }

        /// <summary>Tier 3: always rejects when a dialog is required.</summary>
        public DialogResult Tier3No(string code, string message)
        {
            // Force is not consulted, and the rejection is marked as not forceable.
            SetRejection(code, message ?? string.Empty, false);
            return DialogResult.No;
        }

        /// <summary>Tier 3 cancel variant.</summary>
        public DialogResult Tier3Cancel(string code, string message)
        {
            SetRejection(code, message ?? string.Empty, false);
            return DialogResult.Cancel;
        }

        /// <summary>Tier 1: proceed with a warning in the response.</summary>
        public DialogResult Tier1Ok(string code, string message)
        {
            AddWarning(code, message ?? string.Empty);
            return DialogResult.OK;
        }
    }
}
