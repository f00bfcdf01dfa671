namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	using System;
	using System.Net;
	using System.Text;
	using System.Windows.Forms;

	using CalroVex.Common.General;
	using CalroVex.CommonComponents.General;
	using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
	using CalroVex.InstrumentARComms;
	using CalroVex.Utils;

	/// <summary>
	/// Network ids setup handler. Use this object to read and write the currently used mac address, ip address, DNS address, subnet mask and gateway address.
	/// </summary>
	internal class NetworkIdsSetupHandler : InstrumentCalibrationBase, INetworkIdsSetup
	{
		#region Constants
		/// <summary>Characters one byte takes when written in hexadecimal.</summary>
		private const int OneByteToHexStringLength = 2;
		private static readonly Guid MacAddressId = ARScalarIds.ARMACAddress;
		private static readonly Guid NetworkAddressTypeId = ARScalarIds.ARNetworkAddressType;
		private static readonly Guid IpAddressId = ARScalarIds.ARIPAddress;
		private static readonly Guid SubnetMaskId = ARScalarIds.ARSubnetMask;
		private static readonly Guid DnsAddressId = ARScalarIds.ARDNSAddress;
		private static readonly Guid GatewayAddressId = ARScalarIds.ARGatewayAddress;
		private static readonly Guid CurrentIpAddressId = ARScalarIds.ARCurrentIPAddress;
		private static readonly Guid CurrentSubnetMaskId = ARScalarIds.ARCurrentSubnetMask;
		private static readonly Guid CurrentDnsAddressId = ARScalarIds.ARCurrentDNSAddress;
		private static readonly Guid CurrentGatewayAddressId = ARScalarIds.ARCurrentGatewayAddress;
		#endregion
		#region Methods

	#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="NetworkIdsSetupHandler"/> class.
		/// </summary>
		/// <param name="instrument">
		/// Instrument to use for communication
		/// </param>
		public NetworkIdsSetupHandler(IInstrumentAr instrument)
			: base(instrument)
		{
			// Pre-add our scalars to the scalar pool. This speeds up the saving of the data later
			this.AddScalar(MacAddressId);
			this.AddScalar(NetworkAddressTypeId);
			this.AddScalar(IpAddressId);
			this.AddScalar(SubnetMaskId);
			this.AddScalar(DnsAddressId);
			this.AddScalar(GatewayAddressId);
			this.AddScalar(CurrentIpAddressId);
			this.AddScalar(CurrentSubnetMaskId);
			this.AddScalar(CurrentDnsAddressId);
			this.AddScalar(CurrentGatewayAddressId);

			this.OnFinishInitializingScalars();
		}

	#endregion

	#region Properties

		/// <summary>
		/// Gets or sets the time taken for this calibration.
		/// </summary>
		public override int CalibrationTime { get; protected set; }

		/// <summary>
		/// Gets the scalar definitions of the int scalars used on this calibration.
		/// </summary>
		protected override CalibrationScalarDefinition[] IntScalarDefinitions
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Gets the scalar definitions of the double scalars used on this calibration.
		/// </summary>
		protected override CalibrationScalarDefinition[] DoubleScalarDefinitions
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Gets the name of the calibration for exception handling.
		/// </summary>
		protected override string CalibrationName
		{
			get
			{
				return "Network ids setup";
			}
		}

		/// <summary>
		/// Gets the key to use to load and save values from the application settings dictionary.
		/// </summary>
		public override string CalibrationSettingsKey
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Gets the calibration required state of the instrument.
		/// </summary>
		public override CalibrationRequiredState CalibrationRequiredState
		{
			get
			{ 
				return CalibrationRequiredState.None;
			}
		}

		/// <summary>
		/// Gets the document type to create a calibration document for when starting calibration.
		/// </summary>
		public override ArInstrumentDocumentType DocumentType
		{
			get
			{ 
				return ArInstrumentDocumentType.Service;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the IP and other related addresses are fixed or DCHP assigned.
		/// </summary>
		public NetworkAddressType AddressingType
		{
			get
			{
				return (NetworkAddressType)this.ScalarPool[NetworkAddressTypeId].GetInt();
			}

			private set
			{
				this.ScalarPool[NetworkAddressTypeId].SetValue((int)value);
				// Every assignment through this setter also overwrites OriginalAddressingType, so
				// both always hold the value last read from the instrument.
				this.OriginalAddressingType = value;
			}
		}

		/// <summary>
		/// Gets or sets the addressing type used before we changed it. Used to determine if we should reboot the instrument or not.
		/// </summary>
		private NetworkAddressType OriginalAddressingType { get; set; }

		/// <summary>
		/// Gets or sets the IP address used before we changed it. Used to determine if we should reboot the instrument or not.
		/// </summary>
		private string OriginalIpAddress { get; set; }

		/// <summary>
		/// Gets the comms communication object.
		/// </summary>
		private IArComms Comms
		{
			get
			{
				return this.InstrumentLocal.Comms;
			}
		}

	#endregion

	#region Private methods

		/// <summary>
		/// Read and store any initial calibration settings from the instrument.
		/// </summary>
		protected override void ReadInitialData()
		{
			try
			{
				this.IsReadingInitialData = true;

				// Read back the replies
				CommsRequest request = new CommsRequest("NETWORKIDS", CommsRequestFlags.None, this.InstrumentLocal, 12);

				this.FailReason = request.Request();

				if (this.FailReason.IsNoError)
				{
					string macAddress = request.GetReply(2);

					// do some formatting on this - insert hyphens
					if (macAddress == "Not set")
					{
						macAddress = Properties.Resources.NotSetMACAddress;
					}
					else
					{
						StringBuilder builder = new StringBuilder();

						int i = 0;
						// Hyphens are inserted between byte pairs but never after the last one.
						// For example, "0011AABBCCDD" becomes "00-11-AA-BB-CC-DD". The final
						// group, whatever its length, is appended by the check after the loop.
						while (i < macAddress.Length - OneByteToHexStringLength)
						{
							if (macAddress.Length - i > OneByteToHexStringLength)
							{
								builder.Append(macAddress.Substring(i, OneByteToHexStringLength));
								builder.Append("-");
							}

							i += OneByteToHexStringLength;
						}

						if (i < macAddress.Length)
						{
							builder.Append(macAddress.Substring(i));
						}

						macAddress = builder.ToString();
					}

					this.ScalarPool[MacAddressId].SetValue(macAddress);

					string addressType = request.GetReply(3);
					// Any reply other than exactly "DHCP" is treated as fixed addressing.
					this.AddressingType = (addressType == "DHCP") ? NetworkAddressType.Dhcp : NetworkAddressType.Fixed;

					this.SetIpAddress(request, 4, IpAddressId);
					// The IP address is captured straight after it is read. SetIpAddress has
					// already replaced unknown or unset values, so this is the display string, not
					// the raw reply.
					this.OriginalIpAddress = this.ScalarPool[IpAddressId].GetString();
					this.SetIpAddress(request, 5, SubnetMaskId);
					this.SetIpAddress(request, 6, DnsAddressId);
					this.SetIpAddress(request, 7, GatewayAddressId);

					this.SetIpAddress(request, 8, CurrentIpAddressId);
					this.SetIpAddress(request, 9, CurrentSubnetMaskId);
					this.SetIpAddress(request, 10, CurrentDnsAddressId);
					this.SetIpAddress(request, 11, CurrentGatewayAddressId);
				}
			}
			finally
			{
				this.IsReadingInitialData = false;
			}
		}

		/// <summary>
		/// Sets the IP address returned from the instrument for a particular scalar id,
		/// checking for the unknown IP address typed as 255.255.255.255 (or 0.0.0.0) and replacing it with an appropriate string.
		/// </summary>
		/// <param name="request">The request to read the value from.</param>
		/// <param name="index">The index of the request to get.</param>
		/// <param name="scalarId">The scalar id to set.</param>
		private void SetIpAddress(CommsRequest request, int index, Guid scalarId)
		{
			string ipAddress = request.GetReply(index);

			if (ipAddress.Contains("?"))
			{
				ipAddress = Properties.Resources.UnknownIPAddress;
			}
			else if ((ipAddress == "255.255.255.255") || (ipAddress == "0.0.0.0"))
			{
				ipAddress = Properties.Resources.UnknownIPAddress;
			}

			this.ScalarPool[scalarId].SetValue(ipAddress);
		}

		/// <summary>
		/// Write and save the current settings to the instrument.
		/// </summary>
		private void WriteSettings()
		{
			DialogResult result = TAMessageBox.ShowWithRequest(MainApp.App.MainForm, Properties.Resources.RebootRequired, Properties.Resources.RebootYN, MessageBoxButtons.YesNo, MessageBoxIcon.Information, () => Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<Rheology.AR.InstrumentAR.IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider>().CommonComponents_InstrumentAR_Calibrations_NetworkIdsSetupHandler_PromptRebootRequired());

			if (result == DialogResult.No)
			{
				return;
			}

			// Background polling is suspended so that it does not interleave with the
			// configuration writes. ResumeBackground at the end runs on every path except the "No"
			// answer, which returns before suspending.
			this.InstrumentLocal.SuspendBackground(true);

			// The addressing type is sent as its integer value through NetAdrChanged. Fixed
			// addresses are only sent when the type is Fixed.
			ActualCommsError error = this.InstrumentLocal.SendNewCnfValue(ConfigurationParameterConstant.NetAdrChanged, (int)this.AddressingType, CommsRequestFlags.LongTimeout);

			if (CheckContinue(error))
			{
				if (this.AddressingType == NetworkAddressType.Fixed)
				{
					StringBuilder commandString = new StringBuilder();

					commandString.Append("SETFIXEDIP ");
					commandString.Append(this.ScalarPool[IpAddressId].GetString());
					commandString.Append(" ");
					commandString.Append(this.ScalarPool[SubnetMaskId].GetString());
					commandString.Append(" ");
					commandString.Append(this.ScalarPool[DnsAddressId].GetString());
					commandString.Append(" ");
					commandString.Append(this.ScalarPool[GatewayAddressId].GetString());

					CommsValueRequest request = new CommsValueRequest(commandString.ToString(), CommsRequestFlags.None, this.InstrumentLocal);

					error = request.Request();

					if (error.IsNoError)
					{
						// A reply value of 1 from SETFIXEDIP means the write failed (code 32070).
						if (request.IntValue == 1)
						{
							error = new ActualCommsError(32070, Properties.Resources.NetworkIdsWriteFailed, string.Empty);
						}

						if (error.IsNoError)
						{
							this.AddNotificationMessage();

							// The same SETFIXEDIP request is sent a second time after a successful
							// first send.
							error = request.Request();
						}
					}
				}

				if (error.IsNoError)
				{
					// After the reboot command is sent, the connection is dropped and the main
					// form is closed whatever the reboot reply was. Close is marshalled to the UI
					// thread when this runs on a worker thread.
					CommsValueRequest request = new CommsValueRequest("boot 0 0", CommsRequestFlags.LongTimeout, this.InstrumentLocal, 0);

					error = request.Request();
					this.Comms.Disconnect();
					if (MainApp.App.MainForm.InvokeRequired)
					{
						MainApp.App.MainForm.BeginInvoke((MethodInvoker)delegate()
						{
							MainApp.App.MainForm.Close();
						});
					}
					else
					{
						MainApp.App.MainForm.Close();
					}
				}
			}

			// Undo the suspended background, in case we haven't shut down already
			this.FailReason = error;
			this.InstrumentLocal.ResumeBackground();
		}

		/// <summary>
		/// Calibrate script called for sending data to the instrument.
		/// </summary>
		protected override void PerformCalibration()
		{
			// This error is never assigned, so completion is always reported as NoError. The
			// actual outcome is carried in FailReason.
			ActualCommsError error = ActualCommsError.NoError;
			try
			{
				this.OnCalibrationStarted();

				if (this.Stage == NetworkIdsSetupStage.Write)
				{
					this.WriteSettings();
				}
				else
				{
					this.ReadInitialData();
				}
			}
			finally
			{
				this.OnCalibrationCompleted(error, CalibratingState.Completed);
			}
		}

		/// <summary>
		/// Disconnect any connections etc.
		/// </summary>
		protected override void Disconnect()
		{
		}

		/// <summary>
		/// Adds a notification about the network settings changing.
		/// </summary>
		protected void AddNotificationMessage()
		{
			MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info, 33101, Properties.Resources.NetworkIdsChanged, null, false);
		}
		#endregion // Private methods

	#endregion
		#region INetworkIdsSetup Members
		/// <summary>
		/// Gets or sets the current stage we're calibrating.
		/// </summary>
		public NetworkIdsSetupStage Stage { get; set; }

		#endregion
	}
}
