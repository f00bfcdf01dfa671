/*
 * Event data carrying a selected method's workflow information together with its GUID; both are
 * set once in the constructor and are read-only afterwards.
 */
using System;
using Trios.Bqr.TouchscreenLink.Handlers.MethodWorkflowInformation;

namespace Trios.Bqr.IntegrationTests
{
    public class MethodSelectedEventArgs : EventArgs
    {
        public MethodWorkflowInformationDTO WorkflowInfo { get; }
        public Guid MethodGuid { get; }

        public MethodSelectedEventArgs(MethodWorkflowInformationDTO workflowInfo, Guid methodGuid)
        {
            WorkflowInfo = workflowInfo;
            MethodGuid = methodGuid;
        }
    }
}
