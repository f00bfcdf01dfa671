/*
 * Null-object IRestApiModalCommandScope shared through a single instance. It reports no rejection,
 * a null code and message, no force option and an empty warning list, and disposing it does
 * nothing.
 */
using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.ApplicationSupport
{
    public sealed class NullRestApiModalCommandScope : IRestApiModalCommandScope
    {
        public static readonly IRestApiModalCommandScope Instance = new NullRestApiModalCommandScope();

        private NullRestApiModalCommandScope()
        {
        }

        public bool WasRejected { get { return false; } }
        public string RejectionCode { get { return null; } }
        public string RejectionMessage { get { return null; } }
        public bool RejectionCanForce { get { return false; } }
        public IReadOnlyList<RestApiDialogWarning> Warnings { get { return Array.Empty<RestApiDialogWarning>(); } }

        public void Dispose()
        {
        }
    }
}
