using System;
using System.Windows.Forms;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using OpId = CalroVex.ISLCode.BaseOp.OpId;
using DataStreamManager = CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager;

namespace CalroVex.AresLog.AresLogControlsG3 {
    public class LogMsg : ILogMsg {
        private readonly TextBox		tbSink;
        private readonly setTextDel		setText;

		private delegate void setTextDel(string s);

        public LogMsg(TextBox tb) {
            tbSink = tb;
            setText = new setTextDel(doSetText);
        }

		public void Flush() {
			if( tbSink.InvokeRequired ) {
				tbSink.Invoke(new MethodInvoker(Flush));
				return;
			}
			tbSink.Text = "";
        }
        public void Append() {
			Append("");
		}
		public void Append(string msg) {
			if( tbSink.InvokeRequired ) {
                // Invoke blocks the calling thread until the UI thread has appended the text, so
                // messages from worker threads keep their order.
                tbSink.Invoke(setText, new object[] { msg });
			}else
				doSetText(msg);
        }
        
		private void doSetText(string s) {
			// Rebuilding the whole text on every append costs more as the log grows; Flush resets
			// it.
			tbSink.Text = tbSink.Text + s + "\r\n";
			scrollEnd();
		}

		private void scrollEnd() {
			// scroll it automatically
			tbSink.Select(tbSink.Text.Length,0);
			tbSink.ScrollToCaret();
		}

	}

	public class AresLogUtils {
        private const string username = "root";
        private const string password = "";

		#region SFTP interface to Ares
		public static string SFTPFetchFile( string ipAddress, string logfilePath, string srcFilename) {
			StringBuilder	sb = new StringBuilder();

			var connInfo = new Renci.SshNet.ConnectionInfo(ipAddress, username,
						new Renci.SshNet.PasswordAuthenticationMethod(username, password));
			string[] fileData = null;
			try {
				using (var sftp = new Renci.SshNet.SftpClient(connInfo)) {
					sftp.Connect();
					if (sftp.IsConnected) {
						// cd to the file directory
						sftp.ChangeDirectory(logfilePath);
						// read the file
						string	fn = sftp.WorkingDirectory + "/" + srcFilename;
						fileData = sftp.ReadAllLines(fn);
					}
				}
				// fileData stays null when the connection did not come up, which returns an empty
				// string rather than an error line.
				if (fileData != null) {
					foreach (string l in fileData) {
						sb.AppendLine(l);
					}
				}
			} catch (Exception ex) {
				// Failures are returned as text so the caller can drop them straight into the log.
				sb.AppendLine("ERROR Transfer failed: " + ex.Message );
			}
			return sb.ToString();
        }

        #endregion
        
		public static async void DumpZones( ISuperTartDB tart, ILogMsg logMsg )
        {
			// Need to start zone dump and then wait a bit
			(tart as TartWrap).TartDBX.PullZoneBlocks();
			// The zone blocks are pulled asynchronously, so the counts and zone records are read
			// only after this pause. Being async void, callers return before the dump is written
			// and cannot catch its exceptions.
			await Task.Delay(1000);

			// Now we need to fetch the number of zones
			int pzNum = (int)tart.GetObject(TocDef.PrimaryZoneCount) + 2;
			int szNum = (int)tart.GetObject(TocDef.SecondaryZoneCount) + 2;
			StringBuilder sb = new StringBuilder();
			// Primary then Secondary
			sb.AppendLine("PRIMARY Zone Count: " + pzNum.ToString());
			sb.AppendLine();
			for( int i = 0; i < pzNum; i++ ){
				sb.AppendLine( dumpZone(tart, DataStreamManager.DataChannel.Primary, i) );
			}
			sb.AppendLine("SECONDARY Zone Count: " + szNum.ToString());
			sb.AppendLine();
			// Secondary zones
			for (int i = 0; i < szNum; i++) {
				sb.AppendLine(dumpZone(tart, DataStreamManager.DataChannel.Secondary, i));
			}
			logMsg.Append(sb.ToString());
        }
        public static string GetMyIPAddress()
        {
            try
            {
                IPAddress[] IpHost = Dns.GetHostAddresses(Dns.GetHostName());
                if (IpHost != null && IpHost.Length > 0)
                {
                    foreach (IPAddress ipa in IpHost)
                    {
                        if (ipa.AddressFamily == AddressFamily.InterNetwork)
                            return ipa.ToString();
                    }
                }
            }
            catch (Exception)
            {
            }
            return "0.0.0.0";
        }
        /// <summary> Convenience method to perform the file save
		/// and send a local notification message </summary>
		/// <returns>True if Remote file save succeeds</returns>
		public static bool DoTdbFileSave(ISuperTartDB tart, ILogMsg logMsg = null ) {
			bool			result = false;

			// Write the file TdbSave file

			if (tart.SetCmdOpRemote(OpId.PutSettings)) {
				logMsg?.Append("Sent PUTSETTINGS");
				// Give it a moment to ingest the command
				Thread.Sleep(2000);

				if (tart.SetCmdOpRemote(OpId.SaveSettings)) {
					result = true;
				}
			}
			// Also reports failure when PUTSETTINGS itself was refused, in which case SaveSettings
			// is never sent.
			logMsg?.Append(result ? "Wrote TdbSave file" : "Failed to write TdbSave file");
			return result;
		}

        /// <summary> Convert an Ares InstrumentType to a printable form </summary>
        public static string InstrStr(int id) {
			switch (id) {
				case 1: return "AresG2";
				case 2: return "RSAG2";
				case 3: return "NGDMA";
				case 4: return "AresG3";
				case 5: return "AresRDA";
				default: return "Unknown";
            }
        }

		/// <summary> Convert Ares wait type to a short acronym </summary>
		public static string WaitType( int wdBits ) {
			switch(wdBits) {
				case 1: return "MotAcq";
				case 2: return "Mot";
				case 4: return "Acq";
				case 8: return "Temp";
				case 16: return "Gap";
				// Values other than the single listed bits, including combined masks, are shown in
				// hex, so 24 becomes "18".
				default: return wdBits.ToString("X");
			}
        }

		/// <summary> Retrieve an identity string for the Cmd Connection Client List</summary>
		/// <remarks> The format is a Master server(S), Tart Client(T), M-Monitor(M),
		/// (-) == vacant, Other (C) == Controller type client </remarks>
		/// <returns>String length 8 ASCII containing one char per entry</returns>
		public static string ClientString( ISuperTartDB tart ) {
			StringBuilder		sb = new StringBuilder();
			uint[]              vals = (uint[])tart.GetObject(TocDef.CmdClientSessions);
			int					uid = tart.UID;

			// Refresh this in case it is connected
			tart.PullObjectFromServer(TocDef.CmdClientSessions);

			for (int i = 0; i < vals.Length; i++) {
				char ch = '?';
				int sesId = (int)vals[i];
				if (i == 0) {			// ServerID
					ch = 'S';
				} else if (i == uid) {	// Tart ID
					// Our own slot counts as this client whether the instrument reports it vacant
					// or zero; any other session id there is shown as a monitor.
					if (sesId == (int)OpId.Vacant) {
						// This way we know we're connected, but Ares doesn't confirm that
						ch = 'T';
					} else if( sesId == 0) {
                        ch = 'T';
                    } else {
						ch = 'M';
					}
				} else if (sesId == (int)OpId.Vacant) {	// Vacant
					ch = '-';
				} else if( sesId == 0) {
                    ch = '-';
                } else {				// Other type
					ch = 'C';
				}
				sb.Append(ch);
			}
			return sb.ToString();
		}

		/// <summary> Comvert Ise command to more readable form 
		/// filling in useful detail for wait and delay </summary> 
		public static string IseStateStr( ISuperTartDB tart ) {
			try {
				TartValue opId = tart.TartDic.GetTV(TocDef.IseOpCode);
				TartValue waitVal = tart.TartDic.GetTV(TocDef.IseWaitDone);
				TartValue delayT = tart.TartDic.GetTV(TocDef.IseDelayTime);
				TartValue delayTotT = tart.TartDic.GetTV(TocDef.IseDelayTimeTotal);

				OpId cmd = (OpId)opId.GetInt();
				int waitMask = waitVal.GetInt();

				switch (cmd) {
				case OpId.WaitOn:
					return "WaitDone:" + WaitType(waitMask);
				case OpId.IseDelaySecs:
					// Both times are truncated toward zero, so 12.9 of 60.0 seconds shows as
					// "Delay:12/60".
					return string.Format("Delay:{0}/{1}",
						(int)delayT.GetFloat(),
						(int)delayTotT.GetFloat());
				default:
					// The wait mask is appended only when non-zero, e.g. "Move[4]".
					return waitMask == 0 ? cmd.ToString() :
					string.Format("{0}[{1}]", cmd.ToString(), waitMask);
				}
			} catch (Exception) {
				return "Invalid";
			}
        }

        #region data zone logging

        public static ILogMsg LogMsg {
			// Assumes the first open form implements ILogMsg; this is null when it does not, and
			// throws when no form is open.
			get { return Application.OpenForms[0] as ILogMsg; }
        }

		private static string dumpZone(ISuperTartDB tart, DataStreamManager.DataChannel ch,
				int zoneIndex ) {
			StringBuilder		sb = new StringBuilder();

			// The zone store indexes channels as 0 for primary and 1 for anything else.
			int	chInt = ch == CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager.DataChannel.Primary ? 0: 1;

			ZoneRec zb = tart.GetZone(chInt, zoneIndex);
			dumpZoneChannel(sb, ch, zb);
			return sb.ToString();
        }
		private static void dumpZoneChannel(StringBuilder s,
			DataStreamManager.DataChannel channel, ZoneRec zb) {
			// The text is used as a format string a second time, so braces within zone values
			// would throw.
			s.AppendFormat(String.Format("Zone: {0} - channel Ident: 0x {1:X}  time: {2:F3}  Test: {3} Pts: {4} DataCnt: {5} ",
				zb.ZoneNumber, zb.Ident, zb.DTime, zb.TestType, zb.PtCnt, zb.DataID.Length));
			s.AppendFormat(String.Format("ZoneOpt: {0} Zone2Opt: {1}", zb.ZoneOpt, zb.ZoneOpt2));
			s.AppendLine();
			for (int j = 0; j < zb.DataID.Length; j++) {
				TocDef tocId = (TocDef)zb.DataID[j];
				string idStr = tocId.ToString();
				// Starts a new line after every five data ids.
				if (j % 5 == 0 && j != 0) { s.AppendLine(); }
				s.AppendFormat(idStr + ", ");
			}
			s.AppendLine();
		}

		#endregion

	}
}
