/*
 * Sends the instrument a configuration value marking SmartSwap as enabled and, when
 * DoReadSerialNumber is set, forces a read of the fitted geometry's serial number, all as an
 * IActivityStatus. The work runs on a thread started by Perform; results come back through
 * FailReason, SerialNumber and the Completed event raised from that thread. SerialNumber stays 0
 * when no read is made or the read or parse fails. An exception in the worker is reported through
 * a notification dialog, and Completed is then not raised.
 */
using System;
using System.Threading;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using CalroVex.Utils;
using Resources = CalroVex.CommonComponents.InstrumentAR.Properties.Resources;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    internal class SmartSwapEnabledHandler : IActivityStatus
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="smartSwapHandler">The SmartSwapHandler</param>
        /// <param name="doReadSerialNumber">Whether or not to read the serial number.</param>
        public SmartSwapEnabledHandler(Arg2SmartSwapHandler smartSwapHandler, bool doReadSerialNumber)
        {
            SmartSwapHandler = smartSwapHandler;
            DoReadSerialNumber = doReadSerialNumber;
            // Starts at 0 and is set to 0 again before each forced read, so a failed read never
            // reports an earlier number.
            SerialNumber = 0;
        }

        #endregion

        #region ISwapActivityStatus Members

        /// <inheritdoc cref="CalroVex.Utils.IActivityStatus.Completed" />
        public event EventHandler<ActivityCompletedEventArgs> Completed;


        /// <inheritdoc cref="CalroVex.Utils.IActivityStatus.FailReason" />
        public ActualCommsError FailReason { get; private set; }

        /// <inheritdoc cref="CalroVex.Utils.IActivityStatus.Title" />
        public string Title
        {
            get
            {
                return Resources.SmartSwapTitle;
            }
        }

        /// <inheritdoc cref="CalroVex.Utils.IActivityStatus.Text" />
        public string Text
        {
            get
            {
                // Chosen on each read of the property, so it reflects DoReadSerialNumber at that
                // moment.
                return DoReadSerialNumber ? Resources.SmartSwapProgramReading :
                   Resources.SmartSwapEnabledSend;
            }
        }

        /// <inheritdoc cref="CalroVex.Utils.IActivityStatus.Perform" />
        public void Perform()
        {
            // Each call starts a new thread and returns without waiting; callers learn the outcome
            // only from Completed.
            Thread th = new Thread(ForceReadSerialNumberMethod);
            th.Name = "AR Smart Swap Read";
            th.Start();
        }

        public long SerialNumber { get; private set; }

        public bool DoReadSerialNumber { get; set; }
        #endregion

        #region Private Methods
        #region Serial Number
        /// <summary>
        /// The Read Serial Number Thread
        /// </summary>
        private void ForceReadSerialNumberMethod()
        {
            try
            {
                var cfgreq = SmartSwapHandler.Instrument.GetSendNewCnfValueRequest(ConfigurationParameterConstant.NewGeometryDetected,
                                                                                   SmartSwapHandler.SmartSwapEnabledValue, CommsRequestFlags.None);

                FailReason = cfgreq.Request();

                // The serial number is read only when the enable request succeeded and reading was
                // asked for.
                if (FailReason.IsNoError && DoReadSerialNumber)
                {
                    SerialNumber = 0;
                    var forceReadSerialNumberRequest = SmartSwapHandler.GetForceReadSerialNumberRequest();
                    FailReason = forceReadSerialNumberRequest.Request();
                    // SerialNumber is taken only when both the request and
                    // ParseSmartSwapSerialNumber succeed.
                    if (FailReason.IsNoError &&
                        GeometryCodingTable.ParseSmartSwapSerialNumber(forceReadSerialNumberRequest.StringValue, out long sn))
                        SerialNumber = sn;
                }

                OnActivityComplete(FailReason.IsNoError, FailReason.DisplayText);
            }
            catch (Exception e)
            {
                MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                                           (ushort)35220,
                                           Resources.ForceReadSerialNumberFailed, e, true, false);
            }
        }

        private void OnActivityComplete(bool completedOk, string failReason)
        {
            // The delegate is copied to a local first, so a handler removed on another thread
            // between the null check and the call cannot cause a null invocation.
            EventHandler<ActivityCompletedEventArgs> handler = Completed;
            if (handler != null)
                handler(this, new ActivityCompletedEventArgs(completedOk, failReason));
        }
        #endregion
        #endregion

        #region Private Members
        /// <summary>
        /// Get/Set the ArInstrumentController
        /// </summary>
        private Arg2SmartSwapHandler SmartSwapHandler { get; set; }

        #endregion
    }
}
