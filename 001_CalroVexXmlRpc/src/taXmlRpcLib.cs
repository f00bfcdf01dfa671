#region Using directives

using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Messaging;
using System.Net.Sockets;
using CalroVex.XmlRpc.Properties;

#endregion

namespace CalroVex.XmlRpc
{
    #region Additional classes

    /// <summary>
    /// Thread of listening XML-RPC.
    /// </summary>
    public class ListeningThread
    {
        #region Fields
        private volatile bool stopThread;
        private int portNo;
        #endregion

        #region Properties

        /// <summary>
        /// 
        /// <c> public bool StopThread </c> 
        /// 
        /// <para> Description: Gets/sets a value indicating whether to stop thread.</para>
        /// 
        /// <value> true if stop thread, false if not.</value>
        /// </summary>
        public bool StopThread
        {
            get {
                return stopThread;
                }
            set {
                stopThread = value;
                }
            }

        /// <summary>
        /// 
        /// <c> public int PortNo </c>  
        /// 
        /// <para> Description: Gets/sets the port no.</para>
        /// 
        /// <value> The port no.</value>
        /// </summary>
        public int PortNo
        {
            get {
                return portNo;
                }
            set {
                portNo = value;
                }
            }
        #endregion

        #region Construction and deconstruction

        /// <summary>
        /// 
        /// <c> public ListeningThread(int portNo) </c>
        /// 
        /// <para>Description: Initializes a new instance of the ListeningThread class.</para>
        /// 
        /// <param name="portNo">The port no.</param>
        /// </summary>
		public ListeningThread(int portNo)
		{
			this.portNo = portNo;
		}
		#endregion

		#region All other methods
		/// <summary>
        /// <c> public void doListening()  </c> 
        /// 
        /// <para> Description: Listens .</para>
		/// </summary>
		///
		/// <returns>
		/// A void.
		/// </returns>
		public void doListening()
		{
			if(portNo == 0)
				return;

			// We have a port to listen

			IDictionary props = new Hashtable();
			props["name"]     = "CallbackHttpChannel";
			props["port"]     = portNo;

			try
			{
				int retryCount = 0;
				HttpChannel serverChannel;

				while(true)
				{
					try
					{
						serverChannel = new HttpChannel(props,
														null,
														new ServerSinkProvider());
						break;
					}
					catch(SocketException) {
						if(retryCount++ > 50)
							throw;

						// Port already 'in use' – try to use the next
						props["port"] = ++portNo;
					}
				}

				// Channel created, now register it and the well known objects...

				IChannel channel =
					(IChannel)ChannelServices.GetChannel("CallbackHttpChannel");

				if(channel != null)
				{
					ChannelServices.UnregisterChannel(channel);
				}

				ChannelServices.RegisterChannel(serverChannel, false);
				// The service stays registered when a listener is stopped; a new listener (a
				// reconnection, another instrument) registers only its channel again.
				if (Array.TrueForAll(RemotingConfiguration.GetRegisteredWellKnownServiceTypes(), t => t.ObjectUri != "ThermalInstCallback.rmt"))
					RemotingConfiguration.RegisterWellKnownServiceType(
						typeof(CallbackService),
						"ThermalInstCallback.rmt",
						WellKnownObjectMode.Singleton);
			}
			catch(ArgumentException argException) {
				throw new ArgumentException(Resources.ListeningThread_doListening_Argument_exception_in_doListening__ + argException.Message, argException);
			}
			catch(Exception exception) {
				throw new Exception(Resources.ListeningThread_doListening_Exception_in_doListening__ + exception.Message, exception);
			}
		}
		#endregion
	}

	/// <summary>
	/// FaultStruct
	/// </summary>
	public struct faultStruct
	{
		/// <summary>
		/// The fault code.
		/// </summary>
		public int    faultCode;
		/// <summary>
		/// The fault string.
		/// </summary>
		public string faultString;

		/// <summary>
		/// Initializes a new instance of the FaultStruct structure.
		/// </summary>
		///
		/// <param name="FaultCode">   The fault code.</param>
		/// <param name="FaultString"> The fault string.</param>
		public faultStruct(int FaultCode, String FaultString)
		{
            faultCode   = FaultCode;
            faultString = FaultString;
        }
	}

	/// <summary>
	/// INST_ACCESS
	/// </summary>
	public struct INST_ACCESS
	{
		#region Declarations/initializations
		/// <summary>
		/// The symbolic name.
		/// </summary>
		public string name; 
		/// <summary>
		/// The name of the instance serialise number.
		/// </summary>
		public string instSerialNo; 
		/// <summary>
		/// The location.
		/// </summary>
		public string location; 
		/// <summary>
		/// The type.
		/// </summary>
		[Localizable(false)]
		public string type; 
		/// <summary>
		/// The language.
		/// </summary>
		public string language; 
		/// <summary>
		/// The dot ip.
		/// </summary>
		public string dotIP; 
		/// <summary>
		/// The port no.
		/// </summary>
		public int    portNo; 
		/// <summary>
		/// The accy.
		/// </summary>
		public int    nAccy; 
		/// <summary>
		/// True to be master.
		/// </summary>
		public bool   beMaster; 
		/// <summary>
		/// True to my favorite.
		/// </summary>
		public bool   myFavorite; 
		/// <summary>
		/// The connected.
		/// </summary>
		public DateTime connected; 
		/// <summary>
		/// The user level.
		/// </summary>
		[Localizable(false)]
		public string userLevel; 
		/// <summary>
		/// True to offline.
		/// </summary>
		public bool   offline; 
		/// <summary>
		/// The instrument version.
		/// </summary>
		public string instVersion; 
		/// <summary>
		/// The cabinet serial number.
		/// </summary>
		public string CabinetSerialNumber; 
		/// <summary>
		/// True to last accessed.
		/// </summary>
		public bool lastAccessed;

		#endregion

		#region Construction

		/// <summary>
		/// Initializes a new instance of the INST_ACCESS class.
		/// </summary>
		///
		/// <param name="iA"> The a to process.</param>
		public INST_ACCESS (INST_ACCESS iA)
		{
			name               = iA.name;   
			instSerialNo       = iA.instSerialNo;   
			location           = iA.location;   
			type               = iA.type;   
			language           = iA.language;   
			dotIP              = iA.dotIP;   
			portNo             = iA.portNo;   
			nAccy              = iA.nAccy;   
			beMaster           = iA.beMaster;   
			myFavorite         = iA.myFavorite;   
			connected          = iA.connected;   
			userLevel          = iA.userLevel;   
			offline            = iA.offline;   
			instVersion        = iA.instVersion;   
			CabinetSerialNumber= iA.CabinetSerialNumber;   
			lastAccessed       = false;   
		}

		/// <summary>
		/// Initializes a new instance of the INST_ACCESS class.
		/// </summary>
		///
		/// <param name="language"> The language.</param>
		public INST_ACCESS ([Localizable(false)] string language)
		{
			name               = ""; 
			instSerialNo       = ""; 
			location           = ""; 
			type               = "Undefined"; 
			this.language      = language; 
			dotIP              = ""; 
			portNo             = 0; 
			nAccy              = 0; 
			beMaster           = false; 
			myFavorite         = false; 
			connected          = DateTime.MinValue; 
			userLevel          = "Normal"; 
			offline            = true; 
			instVersion        = ""; 
			CabinetSerialNumber = ""; 
			lastAccessed       = false;  
		}

		/// <summary>
		/// Initializes a new instance of the INST_ACCESS class from another instrument record
		/// (such as QuadaRio.INST_ACCESS): every public field of the same name and type is copied.
		/// </summary>
		///
		/// <param name="otherINST_ACCESS"> The record to copy.</param>
		public INST_ACCESS (object otherINST_ACCESS) : this("")
		{
			object boxed = this;
			foreach (System.Reflection.FieldInfo src in otherINST_ACCESS.GetType().GetFields())
			{
				System.Reflection.FieldInfo dst = typeof(INST_ACCESS).GetField(src.Name);
				if (dst != null && dst.FieldType == src.FieldType)
					dst.SetValue(boxed, src.GetValue(otherINST_ACCESS));
			}
			this = (INST_ACCESS)boxed;
		}
		#endregion

		/// <summary>
		/// Gets the name of the instrument type.
		/// </summary>
		///
		/// <value>
		/// The name of the instrument type.
		/// </value>
		public string InstTypeName { get {
                                    return GetInstTypeName(type);
                                    }
                                  }

		/// <summary>
		/// Gets the name of the instrument type.
		/// </summary>
		///
		/// <param name="typeIn"> The type.</param>
		///
		/// <returns>
		/// The instrument type name.
		/// </returns>
		[Localizable(false)]
		public string GetInstTypeName ([Localizable(false)] string typeIn)
		{
			switch(typeIn)
			{
				case "NGDSC" : return "Discovery DSC";
				case "NGTGA" : return "Discovery TGA";
				case "NGSA"  : return "Discovery SA";
				case "NGDMA" : return "Discovery DMA";
				case "NGSDT" : return "Discovery SDT";
				case "NGTMA" : return "Discovery TMA";
				default      : return typeIn;
			}
		}
	}

	#region Common routine implementations
	#region Set instrument serial dialog
	/// <summary>
	/// Set instrument serial number dialog.
	/// </summary>
	///
	/// <remarks>
	/// The current implementation takes care of setting the serial number of the instrument as per client
	/// demand. The rationale is that the discovery protocol does not contain the instrument serial
	/// number and that is done at TAServer level.
	/// </remarks>
	public class SetSerialNumber : Form
	{
		private System.Windows.Forms.Label    label1;
		private System.Windows.Forms.Label    label2;
		private System.Windows.Forms.TextBox txtSerialNo;
		private System.Windows.Forms.Button   btnOK;
		private System.Windows.Forms.Button   btnExit;
		private System.Windows.Forms.Label    lblWarning;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
		private System.ComponentModel.IContainer components = null;
		private readonly string dlogType;

		/// <summary>
		/// SetSerialNumber constructor.
		/// </summary>
		///
		/// <param name="type"> The type of text box string label shown by this dialog.</param>
		public SetSerialNumber([Localizable(false)] string type)
		{
			if(type == null || (type != "InstrumentSerial" && type != "CabinetSerial"))
			{
				throw new ArgumentNullException("type");
			}
			this.dlogType = type;
			InitializeComponent();
			btnOK.Enabled = false;

			if( type == "CabinetSerial" )
			{
				label1.Text = Resources.PromptCabinetSerialNumber;
				label2.Text = Resources.CabinetSerialNumberLabel;
			}
		} // End: SetSerialNumber

		/// <summary>
		/// Gets the serial number of the instrument.
		/// </summary>
		/// 
		/// <value> The serial number. </value>
		public String SerialNumber
		{
			get {
				return(txtSerialNo.Text);
				}
		} // End: SerialNumber

		/// <summary>
		/// Button "Exit" on click event handler.
		/// </summary>
		///
		/// <param name="sender"> Source of the event.</param>
		/// <param name="e">      Event information.</param>
		private void BtnExitClick(object  sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		} // End: BtnExitClick

		/// <summary>
		/// Button "OK" on click event handler.
		/// </summary>
		///
		/// <param name="sender"> Source of the event.</param>
		/// <param name="e">      Event information.</param>
		private void BtnOkClick(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
		} // End: BtnOkClick

		/// <summary>
		/// Text changed event handler.
		/// </summary>
		///
		/// <param name="sender"> Source of the event.</param>
		/// <param name="e">      Event information.</param>
		private void TxtInstSerialNoTextChanged(object sender, System.EventArgs e)
		{
			//  Ensure that empty space or illegal characters are not allowed and that the string length
			//  is within the limit (9 for an instrument, 15 for a cabinet) and not empty.
			//  Ok button will be disabled if any of this is detected
			if(txtSerialNo.Text.IndexOfAny(new char[] { ' ', '|', '/', '=', '`', '~', '%', '#', '@',
                                                        '!', '^', '&', '*', '(', ')', '[', ']', '{',
                                                        '}', '\\', ',', '.', '?', '<', '>' }) >= 0)
			{
				lblWarning.Text = Resources.InstSerialNumberInvalidCharacterWarning;
				btnOK.Enabled = false;
			}
			else if(txtSerialNo.Text.Length > ((dlogType == "InstrumentSerial") ? 9 : 15) ||
					txtSerialNo.Text.Length == 0)
			{
				lblWarning.Text = String.Format(Resources.InstrumentSerialNoLengthWarning,
												(dlogType == "InstrumentSerial") ? 9 : 15);
				btnOK.Enabled = false;
			}
			else
			{
				lblWarning.Text = string.Empty;
				btnOK.Enabled = true;
			}
        }//End - TxtInstSerialNoTextChanged


        #region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		///
		/// <param name="disposing"> True to release both managed and unmanaged resources; false to
		/// 							 release only unmanaged resources.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetSerialNumber));
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtSerialNo = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnExit = new System.Windows.Forms.Button();
			this.lblWarning = new System.Windows.Forms.Label();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
			this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
			this.flowLayoutPanel1.SuspendLayout();
			this.flowLayoutPanel2.SuspendLayout();
			this.flowLayoutPanel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// txtSerialNo
			// 
			resources.ApplyResources(this.txtSerialNo, "txtSerialNo");
			this.txtSerialNo.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.txtSerialNo.Name = "txtSerialNo";
			this.txtSerialNo.TextChanged += new System.EventHandler(this.TxtInstSerialNoTextChanged);
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.BtnOkClick);
			// 
			// btnExit
			// 
			resources.ApplyResources(this.btnExit, "btnExit");
			this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnExit.Name = "btnExit";
			this.btnExit.UseVisualStyleBackColor = true;
			this.btnExit.Click += new System.EventHandler(this.BtnExitClick);
			// 
			// lblWarning
			// 
			resources.ApplyResources(this.lblWarning, "lblWarning");
			this.lblWarning.ForeColor = System.Drawing.Color.Firebrick;
			this.lblWarning.Name = "lblWarning";
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.label1);
			this.flowLayoutPanel1.Controls.Add(this.flowLayoutPanel2);
			this.flowLayoutPanel1.Controls.Add(this.lblWarning);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// flowLayoutPanel2
			// 
			resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
			this.flowLayoutPanel2.Controls.Add(this.label2);
			this.flowLayoutPanel2.Controls.Add(this.txtSerialNo);
			this.flowLayoutPanel2.Name = "flowLayoutPanel2";
			// 
			// flowLayoutPanel3
			// 
			resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
			this.flowLayoutPanel3.Controls.Add(this.btnExit);
			this.flowLayoutPanel3.Controls.Add(this.btnOK);
			this.flowLayoutPanel3.Name = "flowLayoutPanel3";
			// 
			// SetSerialNumber
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnExit;
			this.ControlBox = false;
			this.Controls.Add(this.flowLayoutPanel3);
			this.Controls.Add(this.flowLayoutPanel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "SetSerialNumber";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.flowLayoutPanel2.ResumeLayout(false);
			this.flowLayoutPanel2.PerformLayout();
			this.flowLayoutPanel3.ResumeLayout(false);
			this.flowLayoutPanel3.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}//End - InitializeComponent
        #endregion
	}
	#endregion
	#endregion

	#endregion
}
