using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Threading;

namespace CalroVex.AresLink.TartDBWrapper
{
	public class AresFTPDaemon
	{
		readonly string ipStr;
		readonly string localPath;
		const string aresUserName = "ares";
		const string aresPassword = "password";
		readonly NetworkCredential aresCred;

		public AresFTPDaemon(string ipStr, string localPath, string userName = "ares", string password = "password")
		{
			this.ipStr = ipStr;
			this.localPath = localPath;
			aresCred = new NetworkCredential(userName, password);

		}

		/// <summary>
		/// Empty is set at creation, Busy during a fetch, Valid after success and Error on
		/// exception; Missing and Updated are not set here.
		/// </summary>
		public enum FileState {Missing, Error, Empty, Busy, Valid, Updated }

		public class AresFile {

			internal AresFile(string fileName, Guid id)
			{
				FileName = fileName;
				State = FileState.Empty;
				UpdateTime = DateTime.Now;
				Contents = "";
			}

			public string FileName { get; set; }

			public FileState State { get; set; }

			public string Contents { get; set; }

			public DateTime UpdateTime { get; set; }

		}

		public Dictionary<string, AresFile> Files { get; } = new Dictionary<string, AresFile>();

		public void Append(string fileName)
		{
			Append(fileName, Guid.Empty);
		}

		public void Append(string fileName, Guid id)
		{
			// Dictionary.Add throws ArgumentException on a duplicate key, so each name can be
			// appended only once.
			Files.Add(fileName, new AresFile(fileName, id));
		}


		public bool Update(string fileName)
		{
			if (Files.ContainsKey(fileName))
			{
				AresFile file = Files[fileName];
				file.State = FileState.Busy;

				Uri uri = new Uri("ftp://"+ipStr+"/"+file.FileName);

				try
				{
					FtpWebRequest request = (FtpWebRequest)WebRequest.Create(uri);
					// Limits the request to 2000 milliseconds.
					request.Timeout = 2000;
					request.UseBinary = true;
					request.Credentials = aresCred;
					request.Method = "RETR";
					WebResponse resp = request.GetResponse();

					Stream stream = resp.GetResponseStream();
					// If there is no response stream, false is returned and the entry stays Busy.
					if (stream != null)
					{
						using (StreamReader tr = new StreamReader(stream))
						{
							// for text
							file.Contents = tr.ReadToEnd();

						}

						file.UpdateTime = DateTime.Now;
						file.State = FileState.Valid;

						return true;
					}

				}
				catch (Exception)
				{
					file.State = FileState.Error;
					return false;
				}


			}

			// Names never appended return false without touching any entry.
			return false;
		}


	}
}
