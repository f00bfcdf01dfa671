/*
 * Helpers that collect diagnostic text for the ARES log. They fetch files from an instrument over
 * FTP or SFTP, and they read the DSP command trace, zone headers, client table and command state
 * from an ISuperTartDB. Most methods either return the formatted string or append it to an ILogMsg
 * sink, and the LogMsg property can supply that sink from the first open form. DoTdbFileSave sends
 * two remote operations in a fixed order, with a pause between them. The only shared data are the
 * constant SFTP login and directory.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.ISLCode.BaseOp;
using Renci.SshNet;
using ILogMsg = CalroVex.AresLog.AresLogControlsG3.ILogMsg;

namespace CalroVex.AresLog.AresLogControls
{
	public class AresLogUtils
	{
		private const string username = "<SFTP_USER>";
		private const string password = "<SFTP_PASSWORD>";
		/// <summary>
		/// Directory relative to the SFTP login's starting directory; SFTPFetchFile changes into it
		/// before reading.
		/// </summary>
		private const string logfilePath = "support";

		/// <summary>
		/// Do an FTP fetch of the specified file
		/// </summary>
		/// <param name="fileName">Bare filename, or one containing "/" chars to navigate the FTP server.  There is no validation</param>
		/// <param name="contents">reference string reference to accept the contents of the file</param>
		/// <returns>true if successful, false if not.  If FTP fetch could not be done, the contents will be loaded with a diagnostic message</returns>
		public static bool FtpFetchFile(string ipAddress, string fileName, out string contents)
		{
			// A new daemon is built on each call, so nothing is reused between fetches. The name
			// goes through Append and then Update before its Files entry is read, and only the
			// Updated state counts as success.
			AresFTPDaemon daemon = new AresFTPDaemon(ipAddress, "", "<FTP_USER>", "<FTP_PASSWORD>");
			daemon.Append(fileName);
			daemon.Update(fileName);
			AresFTPDaemon.FileState fState = daemon.Files[fileName].State;
			System.Diagnostics.Trace.WriteLine("cmdLog: " + fState.ToString());

			if (fState == AresFTPDaemon.FileState.Updated)
			{
				string rawBody = daemon.Files[fileName].Contents;

				// why a unix or mac line ending?  adjust to DOS style
				contents = rawBody.Replace("\n", "\r\n");

				return true;
			}
			else
			{
				// On failure the out value still holds a message, so a caller can log contents
				// without checking the return value.
				contents = "FTP fetch <" + fileName + "> failed";
				return false;
			}
		}

		/// <summary>
		/// Returns the file's lines, each ended by AppendLine, or an error line; exceptions are
		/// caught, so callers must inspect the text. If Connect returns but IsConnected is false,
		/// the result is an empty string.
		/// </summary>
		public static string SFTPFetchFile(string ipAddress, string filename, bool bDeleteFile = false)
		{
			StringBuilder sb = new StringBuilder();
			ConnectionInfo connNfo = new ConnectionInfo(ipAddress, username, new PasswordAuthenticationMethod(username, password));
			try
			{
				using (var sftp = new SftpClient(connNfo))
				{
					sftp.Connect();
					if (sftp.IsConnected)
					{
						sftp.ChangeDirectory(logfilePath);

						// Building the path from WorkingDirectory after the directory change makes
						// it absolute for the read and the delete.
						string filePath = sftp.WorkingDirectory + "/" + filename;

						foreach (string l in sftp.ReadAllLines(filePath))
						{
							sb.AppendLine(l);
						}

						// The delete runs only after ReadAllLines has returned, so a failed read
						// leaves the file on the server.
						if (bDeleteFile)
						{
							sftp.DeleteFile(filePath);
						}
					}
				}
			}
			catch (Exception exp)
			{
				// If DeleteFile throws, this error line follows the contents that were already
				// copied.
				sb.AppendLine("ERROR Transfer failed: " + exp.Message);
			}

			return sb.ToString();
		}


		/// <summary>
		/// get the SuperTartDic DSP Command Log and add it to the log path
		/// </summary>
		/// <param name="tart"></param>
		/// <param name="logMsg"></param>
		public static void AppendDSPCommandLog(ISuperTartDB tart, ILogMsg logMsg)
		{
			string dspLogStr;
			if (tart.GetDSPCmdTrace(out dspLogStr))
			{
				dspLogStr = "== Start DSP Command Log ===\r\n" + dspLogStr + "\r\n";
				logMsg.Append(dspLogStr);
			}
			else
			{
				logMsg.Append("Get DSP Command log failed");
			}
		}

		/// <summary>
		/// Dump Zone Headers 
		/// </summary>
		/// <param name="tart"></param>
		/// <param name="logMsg"></param>
		public static void DumpZones(ISuperTartDB tart, ILogMsg logMsg)
		{
			// Each zone is formatted by dumpZone, which ends with a newline; AppendLine adds a
			// further blank line between zones.
			int zoneCount = (int)tart.GetObject(TocDef.kZoneCnt);
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("Zone Count: " + zoneCount.ToString());
			sb.AppendLine();		// intentional blank line
			for (int i = 0; i < zoneCount; i++)
			{
				sb.AppendLine(dumpZone(tart, i));
			}
			logMsg.Append(sb.ToString());
		}

		public static string GetMyIPAddress()
		{
			try
			{
				IPAddress[] localIPs = Dns.GetHostAddresses(Dns.GetHostName());
				if (localIPs.Length > 0)
				{
					foreach (IPAddress ip in localIPs)
					{
						if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
							return ip.ToString();
					}
				}

			}
			catch (Exception)
			{
			}

			return "0.0.0.0";
		}

		/// <summary>
		/// VERIFYSAVE is sent only if PUTSETTINGS was accepted, and the calling thread blocks for
		/// two seconds between the two. Passing a null logMsg skips all messages.
		/// </summary>
		public static bool DoTdbFileSave(ISuperTartDB tart, ILogMsg logMsg = null)
		{
			bool bSuccess = false;
			// TdbFileSave
			if (tart.SetCmdOpRemote(OpId.PUTSETTINGS))
			{
				if(logMsg != null) logMsg.Append("Sent PUTSETTINGS");
				// A little time for the DSP to get going
				System.Threading.Thread.Sleep(2000);
				if (tart.SetCmdOpRemote(OpId.VERIFYSAVE))
				{
					bSuccess = true;
				}
			}
			if (logMsg != null) logMsg.Append(bSuccess ? "Wrote TdbSave file" : "Failed to write TdbSave file");

			return bSuccess;
		}

		/// <summary>
		/// Next 2 helper methods used to format information for the ARES Log
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public static string InstrStr(int id)
		{
			// Ids 1 to 5 get a display name; any other value gives Unknown.
			switch (id)
			{
				case 1:
					return "AresG2";
				case 2:
					return "RSAG2";
				case 3:
					return "NGDMA";
				case 4:
					return "AresG2";
				case 5:
					return "AresRDA";
				default:
					return "Unknown";
			}
		}

		/// <summary>
		/// Only single-bit values are named. Combined bits fall through to hex, so 3 gives "3" and
		/// 24 gives "18".
		/// </summary>
		public static string WaitType(int wdBits)
		{
			switch (wdBits)
			{
				case 1:
					return "MotAcq";
				case 2:
					return "Mot";
				case 4:
					return "Acq";
				case 8:
					return "Temp";
				case 16:
					return "Gap";
				default:
					return wdBits.ToString("X");
			}
		}

		 
		/// <summary>
		/// Builds one character per table slot. Slot 0 is always S. The slot equal to UID gives T
		/// for 400 or 0, and M otherwise. Other slots give '-' for 400 or 0, and C otherwise. For
		/// example, values {5, 7, 0, 9} with UID 1 give "SM-C".
		/// </summary>
		public static string ClientString(ISuperTartDB tart)
		{
			StringBuilder sb = new StringBuilder();
			uint[] tabClientStatus = (uint[])tart.GetObject(TocDef.kTABClientStatus);

			int mClientID = tart.UID;
			char clientState;

			tart.PullObjectFromServer(TocDef.kTABClientStatus, 0, 8);

			for (int i = 0; i < tabClientStatus.Length; ++i)
			{
				clientState = '?';
				uint clientVal = tabClientStatus[i];

				if (i == 0)
				{
					clientState = 'S';      // server
				}
				else if (i == mClientID)
				{
					if (clientVal == 400)
						clientState = 'T';          // test window 
					else if (clientVal == 0)
						clientState = 'T';          // test window only active client
					else
						clientState = 'M';          // Main Window
				}
				else if (clientVal == 400)
					clientState = '-';          // closed
				else if (clientVal == 0)
					clientState = '-';          // closed
				else
					clientState = 'C';          // client

				sb.Append(clientState);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Reads the command op, its wait bits and two delays. Any exception while reading or
		/// formatting them yields "Invalid".
		/// </summary>
		public static string IseStateStr(ISuperTartDB tart)
		{
			try
			{
				TartValue tvOp = tart.TartDic.GetTV(TocDef.kIseCmdOp);
				TartValue tvWaitDoneType = tart.TartDic.GetTV(TocDef.kIseCmdWaitBits);
				TartValue tvDelay0 = tart.TartDic.GetTV(TocDef.kIseCmdDelayVal0);
				TartValue tvDelay1 = tart.TartDic.GetTV(TocDef.kIseCmdDelayVal1);

				OpId iseOp = (OpId)tvOp.GetInt();
				int waitdonebits = tvWaitDoneType.GetInt();

				switch (iseOp)
				{
					case OpId.WAITDONE:
						return "WaitDone:" + WaitType(waitdonebits);

					case OpId.DELAY:
						// Both delays are stored as floats and truncated toward zero, so 2.9
						// prints as 2.
						return string.Format("Delay:{0}/{1}", (int)tvDelay0.GetFloat(), (int)tvDelay1.GetFloat());


					default:
						// The bits are shown in brackets only when nonzero; bits 4 give the op
						// name followed by "[4]".
						return waitdonebits == 0 ? iseOp.ToString() : iseOp.ToString() + "[" + waitdonebits.ToString() + "]";
				}

			}
			catch (Exception)
			{
				return "Invalid";
			}

		}

		#region Private methods

		public static ILogMsg LogMsg
		{
			// The cast uses as, so the result is null when the first open form does not implement
			// ILogMsg.
			get { return Application.OpenForms[0] as ILogMsg; }
		}

		/// <summary>
		/// Produces a header line for the zone, then its data ids separated by ", ". A line break
		/// goes before every fifth id, so 12 ids print on lines of 5, 5 and 2.
		/// </summary>
		private static string dumpZone(ISuperTartDB tart, int iZone)
		{
			ZoneRec zoneRec = tart.GetZone(iZone);

			StringBuilder sb = new StringBuilder(String.Format("Zone: " + zoneRec.ZoneNumber.ToString() + " Ident: 0x" + zoneRec.Ident.ToString("X") + " time: " + zoneRec.DTime.ToString("F3") + " Test: " + zoneRec.TestType.ToString() + " Pts: " + zoneRec.PtCnt.ToString() + " DataCnt: " + zoneRec.DataID.Length.ToString()));
			sb.AppendLine();        // intentional extra line
			for (int i = 0; i < zoneRec.DataID.Length; i++)
			{
				// Each raw id is cast to TocDef, and ToString prints the enum name when one is
				// defined.
				TocDef id = (TocDef)zoneRec.DataID[i];
				String idname = id.ToString();

				if ((i % 5 == 0) && (i != 0))
				{
					sb.AppendLine();
				}

				sb.Append(String.Format(idname + ", "));
			}
			sb.AppendLine();
			return sb.ToString();
		}

		#endregion
	}
}
