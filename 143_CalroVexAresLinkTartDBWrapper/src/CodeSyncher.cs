using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.AresLink.TartDBWrapper
{
	/// <summary>
	/// Uploads files from localPath to the controller over FTP, checks them by downloading and
	/// comparing SHA1 hashes, then renames them into place.
	/// </summary>
	public class CodeSyncher
	{
		public delegate void PercentDoneChange(int percentDone, string activeFileName);
		public delegate void UpdateStatusChange(UpdateSyncStatus stat, string activeFileName);

		readonly string ipStr;
		protected readonly string localPath;
		const string aresUserName = "ares";
		const string aresPassword = "password";
		readonly NetworkCredential aresCred;

		readonly object busyLock = new object();
		bool busyFlag;

		int percentDone;
		int lastPercentDone;
		string activeFileName;

		// use a readonly as it needs to persist through out the session
		readonly List<string> fileListRemote = new List<string>();
		readonly List<string> fileListLocal = new List<string>();

		public CodeSyncher(string ipStr, string localPath)
		{
			this.ipStr = ipStr;
			this.localPath = localPath;
			aresCred = new NetworkCredential(aresUserName, aresPassword);

		}


		/// <summary>
		/// Creates the folder on first use; the files in it stay until FlushTempFiles runs.
		/// </summary>
		string TempPath
		{
			get
			{
				// need to remove temp files at end of use due to the DAL copy process.
				string tempPath = System.IO.Path.Combine(App.Prefs.UserPath, "AresFileValidation");
				// may not have privs to create this here
				if (!Directory.Exists(tempPath))
					Directory.CreateDirectory(tempPath);
				return tempPath;
			}
		}

		/// <summary>
		/// Compared without regard to case, so any name starting with "tdbsave" is hidden.
		/// </summary>
		static bool excludeFile(string s)
		{
			// do not allow this file to enter the display list.This is an internal backup file.
			return s.ToLower().StartsWith("tdbsave");
		}



		/// <summary>
		/// Updates the local directory list
		/// </summary>
		public bool UpdateLocalDirectory()
		{
			fileListLocal.Clear();

			try
			{
				DirectoryInfo info = new DirectoryInfo(localPath);
				FileInfo[] files = info.GetFiles();
				foreach (FileInfo fi in files)
					fileListLocal.Add(Path.GetFileName(fi.FullName));

				// do not allow certain files to enter the display list, such as partial download
				fileListLocal.RemoveAll(excludeFile);


			}
			catch (DirectoryNotFoundException e)
			{
				MainAppNotify.NotifyNoDialog(NotificationLevel.FatalError, BadFirmwareFolder, e.Message, null);;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Updates the remote directory list from the <see cref="aresUri" /> directoy/>
		/// </summary>
		public bool UpdateRemoteDirectory(out bool proxyFailure)
		{
			proxyFailure = false;
			setBusy = true;
			fileListRemote.Clear();
			try
			{
				FtpWebRequest request = (FtpWebRequest)WebRequest.Create(aresUri);
				request.UseBinary = true;
				request.Credentials = aresCred;
				request.Method = "NLST";

				using (WebResponse resp = request.GetResponse())
				{
					Stream stream = resp.GetResponseStream();
					if (stream != null)
					{
						using (StreamReader tr = new StreamReader(stream))
						{
							string s;
							while ((s = tr.ReadLine()) != null)
								// lower case to permit caseinsensitive comparison
								fileListRemote.Add(s.ToLower());
						}
					}
				}

			}
			catch (Exception e)
			{
				proxyFailure = e.ToString().Contains("(407)");
				return false;
			}
			finally
			{
				setBusy = false;
			}

			return true;
		}

		const int bufferLength=4096;

		/// <summary>
		/// Exceptions are not caught here; the busy flag is cleared in every case.
		/// </summary>
		public bool UploadFile(string fileName)
		{
			OnUpdateStatusChanged?.Invoke(UpdateSyncStatus.Upload, fileName);

			setBusy = true;
			try
			{
				// external files must have a _ prepended to satisfy DAL
				string aresFileName = "_" + fileName;

				lastPercentDone = -1;
				setActiveFileName = fileName;

				//Get the file info (like file size) for uploading
				FileInfo fileInf = new FileInfo(Path.Combine(localPath, fileName));

				// Create the request to store the file on the server
				string uri = aresUri + Path.GetFileName(aresFileName);
				FtpWebRequest request = (FtpWebRequest)WebRequest.Create(uri);
				request.Credentials = aresCred;
				request.KeepAlive = false;
				request.UseBinary = true;
				request.Method = "STOR";
				request.ContentLength = fileInf.Length;

				//Read the file
				byte[] buffer = new byte[bufferLength];
				int totalBytesRead = 0;
				using (FileStream fs = fileInf.OpenRead())
				{
					using (Stream strm = request.GetRequestStream())
					{
						// we don't know how the file will be partitioned, so read the stream and write as available
						int bytesRead;
						while ((bytesRead = fs.Read(buffer, 0, bufferLength)) != 0)
						{
							strm.Write(buffer,0,bytesRead);
							totalBytesRead += bytesRead;
							// Uses long arithmetic so large files do not overflow; an empty file never
							// enters the loop, so no division by zero happens.
							setPercentDone = (int)(totalBytesRead * 100L / fileInf.Length);
						}
					}
				}

				OnUpdateStatusChanged?.Invoke(UpdateSyncStatus.UploadDone, fileName);
			}
			finally
			{
				setBusy = false;
			}
			return true;
		}

		/// <summary>
		/// The file is only renamed when the hashes match; if the hashes differ or the download
		/// fails, the result stays HashMismatch.
		/// </summary>
		public FileSynchStatus ValidateFile(string fileName)
		{
			setBusy = true;
			FileSynchStatus ret = FileSynchStatus.Checking;

			try
			{
				// check the file sizes
				if (!checkFileSize(fileName))
				{
					ret = FileSynchStatus.SizeMismatch;
				}
				else
				{
					ret = FileSynchStatus.HashMismatch;

					// external files must have a _ prepended to satisfy DAL
					string aresFileName = "_" + fileName;

					// download file to a temporary location so we can do checks
					if (downloadFile(TempPath, aresFileName))
					{
						string f1 = Path.Combine(localPath, fileName);
						string f2 = Path.Combine(TempPath, aresFileName);
						byte[] f1Hash = getHash(f1);
						byte[] f2Hash = getHash(f2);

						if (f1Hash.Length == f2Hash.Length)
						{
							// compare hashes
							ret = FileSynchStatus.Valid;
							for (int i = 0; i < f1Hash.Length; i++)
							{
								// if a byte mismatches, fail the comparison
								if (f1Hash[i] != f2Hash[i])
								{
									ret = FileSynchStatus.HashMismatch;
									break;
								}
							}
						} // end if byte count is the same


						if (ret == FileSynchStatus.Valid)
						{
							// rename files on Ares
							if (deleteFile(fileName))
							{
								if (!renameFile(fileName, aresFileName))
									ret = FileSynchStatus.RenameFailed;
							}
							else
								ret = FileSynchStatus.RenameFailed;
						}
					}
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine("File Validation exception: "+e.Message);
				ret = FileSynchStatus.Exception;
			}

			setBusy = false;
			if (OnUpdateStatusChanged != null)
			{
				UpdateSyncStatus stat = (ret == FileSynchStatus.Valid) ? UpdateSyncStatus.ValidateOk : UpdateSyncStatus.ValidateFailed;
				OnUpdateStatusChanged(stat, fileName);
			}

			return ret;
		}

		/// <summary>
		/// Flushs all temporary files generated during sync operations.
		/// </summary>
		public void FlushTempFiles()
		{
			try
			{
				IEnumerable<string> files = Directory.EnumerateFiles(TempPath);
				foreach (string f in files)
				{
					File.Delete(f);
				}
			}
			catch (IOException)
			{
				// nothing for now
			}
		}

		bool deleteFile(string fileName)
		{
			bool ret;
			string uri = aresUri + fileName;
			FtpWebRequest request = (FtpWebRequest)WebRequest.Create(uri);
			request.Credentials = aresCred;
			request.Method = "DELE";

			try
			{
				FtpWebResponse response = (FtpWebResponse)request.GetResponse();
				ret = (response.StatusCode == FtpStatusCode.FileActionOK);
				response.Close();
			}
			catch (WebException e)
			{
				// retention file will not exist if not configured
				ret = (((FtpWebResponse)e.Response).StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable);
			}



			return ret;
		}

		/// <summary>
		/// The parameter names are swapped: the file now called oldName is renamed to newName.
		/// </summary>
		bool renameFile(string newName, string oldName)
		{

			string uri = aresUri + oldName;
			FtpWebRequest request = (FtpWebRequest)WebRequest.Create(uri);
			request.Credentials = aresCred;
			request.Method = "RENAME";
			request.RenameTo = newName;

			FtpWebResponse response = (FtpWebResponse)request.GetResponse();
			bool ret = (response.StatusCode == FtpStatusCode.FileActionOK);
			response.Close();

			return ret;
		}

		#region Service Properties

		public List<string> FilesRemote
		{
			get { return fileListRemote; }
		}

		public List<string> FilesLocal
		{
			get { return fileListLocal; }
		}


		public bool IsBusy
		{
			get
			{
				bool ret;
				lock (busyLock)
				{
					ret = busyFlag;
				}
				return ret;
			}
		}

		public event PercentDoneChange OnPercentDoneChanged;
		public event UpdateStatusChange OnUpdateStatusChanged;

		#endregion

		#region Private Methods

		bool downloadFile(string destPath, string fileName)
		{
			OnUpdateStatusChanged?.Invoke(UpdateSyncStatus.Download, fileName);

			lastPercentDone = -1;
			setActiveFileName = fileName;
			FileInfo fileInf = new FileInfo(Path.Combine(destPath, fileName));

			string uri = aresUri + Path.GetFileName(fileName);
			FtpWebRequest request = (FtpWebRequest)WebRequest.Create(uri);
			request.Credentials = aresCred;
			request.KeepAlive = false;
			request.UseBinary = true;
			request.Method = "RETR";


			//Read the file
			byte[] buffer = new byte[bufferLength];
			// The destination file is created or cut to zero length before the request is sent, so
			// a failed download leaves an empty or partial file.
			using (FileStream fs = fileInf.Create())
			{
				using (FtpWebResponse resp = (FtpWebResponse)request.GetResponse())
				using (Stream respStream = resp.GetResponseStream())
				{
					if (respStream != null)
					{
						// The actual amount of data read from the response stream
						int responseRead;
						while ((responseRead = respStream.Read(buffer, 0, bufferLength)) != 0)
						{
							fs.Write(buffer, 0, responseRead);
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Always returns true, so the size check never fails.
		/// </summary>
		bool checkFileSize(string fileName)
		{
			return true;
		}

		Uri aresUri
		{ get { return new Uri("ftp://" + ipStr + "/"); } }

		bool setBusy
		{set
			{
				lock (busyLock)
				{
					busyFlag = value;
				}
			}
		}

		string setActiveFileName
		{set
			{
				lock (busyLock)
				{
					activeFileName = value;
				}
			}
		}

		/// <summary>
		/// Raises the event only when the whole percent changes, which keeps repeated values out;
		/// the handler runs while the lock is held.
		/// </summary>
		int setPercentDone
		{set
			{
				lock (busyLock)
				{
					percentDone = value;

					if (OnPercentDoneChanged != null)
					{
						if (lastPercentDone != percentDone)
						{
							lastPercentDone = percentDone;
							OnPercentDoneChanged(percentDone, activeFileName);
						}
					}
				}
			}
		}

		public int PercentDone
		{ get
			{
				int ret;
				lock (busyLock)
				{
					ret = percentDone;
				}
				return ret;
			}
		}



		byte[] getHash(string fileName)
		{
			FileInfo file = new FileInfo(fileName);
			byte[] hash;
			using (System.Security.Cryptography.SHA1 sha = new System.Security.Cryptography.SHA1CryptoServiceProvider())
			using (FileStream fs = file.Open(FileMode.Open, FileAccess.Read))
			{
				fs.Position = 0;
				hash = sha.ComputeHash(fs);
			}

			return hash;
		}

		public const ushort BadFirmwareFolder = 0x721D;

		#endregion
	}
}
