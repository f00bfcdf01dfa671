using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.Common.General.ModalDialogSentinel;

namespace Trios.Bqr.RestApi
{
    /// <summary>
    /// Scope that activates REST API modal dialog handling for the duration of a REST command.
    /// </summary>
    /// <remarks>
    /// Use as a using block around handler invocations: while the scope is alive, modal dialog
    /// default results are resolved through a REST API locator decorator and modal dialog display
    /// is turned off. Exiting the scope restores the previous locator so regular UI behavior resumes.
    /// </remarks>
    internal sealed class RestApiModalCommandScope : IRestApiModalCommandScope, IDisposable
    {
        private readonly RestApiDialogSession _session;
        /// <summary>
        /// Captured so Dispose can restore exactly the locator that was active when the scope was
        /// entered.
        /// </summary>
        private readonly IModalDialogDefaultResultProviderLocator _previousLocator;
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="RestApiModalCommandScope"/> class.
        /// </summary>        
        public RestApiModalCommandScope(bool force)
        {
            // The force flag goes to the session, which records any rejection that the properties
            // below expose.
            _session = new RestApiDialogSession(force);
            _previousLocator = ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get();
            // The decorator wraps the previous locator, so requests the session does not handle
            // can still reach the earlier provider.
            var restApiLocator = new RestApiModalDialogLocatorDecorator(_previousLocator, _session);
            ModalDialogDefaultResultProviderLocatorSingleton.Instance.Reset(restApiLocator);
            // Dialog display is turned off after the locator swap, so any dialog raised from here
            // on is resolved by the REST locator.
            ModalDialogSentinel.SentinelStatetateChanger.SetModalDialogDisplayMode(false);
            RestApiAutomatedContext.Enter();
        }

        public bool WasRejected => _session.WasRejected;

        public string RejectionCode => _session.RejectionCode;

        public string RejectionMessage => _session.RejectionMessage;

        public bool RejectionCanForce => _session.RejectionCanForce;

        public IReadOnlyList<RestApiDialogWarning> Warnings => _session.GetWarningsSnapshot();

        /// <summary>
        /// Restores the previous modal-dialog locator and clears the thread-local automated context.
        /// </summary>
        public void Dispose()
        {
            // Repeated Dispose calls are ignored, so the previous locator and display mode are
            // restored only once.
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            // Teardown runs in the reverse order of the constructor: context, then display mode,
            // then locator.
            RestApiAutomatedContext.Exit();
            if (!(_previousLocator is RestApiModalDialogLocatorDecorator))
            {
                ModalDialogSentinel.SentinelStatetateChanger.SetModalDialogDisplayMode(true);
            }
            // Nested scopes must be disposed in reverse order; otherwise an outer scope would
            // reinstall a locator that an inner scope has already replaced.
            ModalDialogDefaultResultProviderLocatorSingleton.Instance.Reset(_previousLocator);
        }
    }
}
