/*
 * Reads and writes run data in two forms: indented XML through DscXmlTextWriter, optionally linked
 * to an XSL stylesheet, and gzip-compressed BinaryFormatter data. Readers return ExperimentList2,
 * converting a legacy ExperimentList by copying its step references into a new list. Compressed
 * files carry a Hash that GetHash produces with the list's own Hash blanked. ReadCompressedFile
 * recomputes it and throws DSCDataFileCorruptException on mismatch, while other read failures fall
 * back to gzip-compressed XML.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.GZip;

namespace GARVANEX.DSCRun3Data
{
	public class XMLFileIO
	{
		/// <summary>
		/// Format version stamped onto every list written by WriteCompressedFile.
		/// </summary>
		const int version = 2;

		/// <summary>
		/// Built once and reused, since constructing an XmlSerializer with a custom root attribute
		/// generates a new serialization assembly each time; both use the root element name
		/// ExperimentSteps.
		/// </summary>
		private static readonly XmlSerializer ExperimentStepsSerializer = new XmlSerializer(typeof(ExperimentList), new XmlRootAttribute("ExperimentSteps"));
		private static readonly XmlSerializer ExperimentSteps2Serializer = new XmlSerializer(typeof(ExperimentList2), new XmlRootAttribute("ExperimentSteps"));
 
		public XMLFileIO()
		{
		}

		public static ExperimentList ReadDscXmlFile(string FileName)
		{
			System.Xml.Serialization.XmlSerializer StepSerializer = ExperimentStepsSerializer;

			ExperimentList ReadingList;
			using (TextReader a = new StreamReader(FileName))
			{
				ReadingList = (ExperimentList) StepSerializer.Deserialize(a);
			}

			return ReadingList;
		}

		public static ExperimentList2 ReadDscXmlFile2(string FileName)
		{
			ExperimentList2 ReadingList = null;

			// Try to read the new file format consisting of the Experiment List with everything
			// else that the old Experiment List has in it. The new file format is able to carry
			// the info that is also needed currently for loading sample onto Autosampler Correctly.
			try
			{
				System.Xml.Serialization.XmlSerializer StepSerializer = ExperimentStepsSerializer;
				using (TextReader a = new StreamReader(FileName))
				{
					ReadingList = (ExperimentList2)StepSerializer.Deserialize(a);
				}
			}
			catch
			{
				// Any failure of the first attempt re-reads the file as a legacy ExperimentList
				// and copies its steps over; errors from that second read reach the caller.
				ExperimentList OldReadingList = ReadDscXmlFile(FileName);
				ReadingList = new ExperimentList2(OldReadingList.Count);
				foreach (StepData SData in OldReadingList)
				{
					ReadingList.Add(SData);
				}
			}

			return ReadingList;
		}

		public static void WriteDscXmlFile(string FileName, string XslPath, ExperimentList StepList)
		{
			System.Xml.Serialization.XmlSerializer StepSerializer = ExperimentStepsSerializer;
			// The stylesheet instruction is emitted when the serializer starts the document; Close
			// flushes the output and releases the file.
			DscXmlTextWriter XmlWriter = new DscXmlTextWriter(FileName, XslPath);
			StepSerializer.Serialize(XmlWriter, StepList);
			XmlWriter.Close();
		}

		public static void WriteDscXmlFile2(string FileName, string XslPath, ExperimentList2 StepList)
		{
			System.Xml.Serialization.XmlSerializer StepSerializer = ExperimentSteps2Serializer;
			DscXmlTextWriter XmlWriter = new DscXmlTextWriter(FileName, XslPath);
			StepSerializer.Serialize(XmlWriter, StepList);
			XmlWriter.Close();
		}

		/// <summary>
		/// Reads a compressed binary file and uncompresses it into the ExperimentSteps object
		/// </summary>
		/// <param name="FileName"></param>
		/// <returns></returns>
		public static ExperimentList2 ReadCompressedFile(string FileName)
		{
			ExperimentList2 ReadingList = null;

			try
			{
				BinaryFormatter bf = new BinaryFormatter();
				// Every type the formatter meets must pass RunDataBinder, otherwise a
				// SerializationException sends control to the XML fallback below.
				bf.Binder = new RunDataBinder();

				//Open FileStream
				using (Stream ReadingStream = new FileStream(FileName, FileMode.Open, FileAccess.Read))
				{
					ReadingStream.Seek(0, SeekOrigin.Begin);

					//Unzip the stream
					using (GZipInputStream zipReadingStream = new GZipInputStream(ReadingStream))
					{
						// Also accept and convert the old ExperimentList data.
						object inputList = bf.Deserialize(zipReadingStream);

						// Anything other than the two list types leaves ReadingList null, which
						// skips the hash check and is returned as null.
						if (inputList is ExperimentList)
						{
							ExperimentList oldList = inputList as ExperimentList;
							ReadingList = new ExperimentList2(oldList.Count);
							foreach (StepData SData in oldList)
							{
								ReadingList.Add(SData);
							}
						}
						else if (inputList is ExperimentList2)
						{
							ReadingList = inputList as ExperimentList2;
						}

						// The check runs only when a non-blank Hash was stored, so files written
						// without one are accepted as they are.
						if (!String.IsNullOrWhiteSpace(ReadingList?.Hash)
							&& (GetHash(ReadingList) != ReadingList.Hash)
						   )
						{
							ReadingList = null;
							throw new DSCDataFileCorruptException();
						}
						
					}
				}

				return ReadingList;
			}
			catch (DSCDataFileCorruptException) { throw; }
			catch
			{
				// Temp method of reading compressed xml files
				System.Xml.Serialization.XmlSerializer StepSerializer = ExperimentStepsSerializer;
				// Reached for any failure other than a hash mismatch, which is rethrown above so a
				// corrupt binary file is not retried as XML; the file is reopened from the start
				// and read as a gzip-compressed legacy XML list.
				using (Stream ReadingStream = new FileStream(FileName, FileMode.Open, FileAccess.Read))
				{
					using (GZipInputStream zipReadingStream = new GZipInputStream(ReadingStream))
					{
						ExperimentList OldReadingList = (ExperimentList)StepSerializer.Deserialize(zipReadingStream);
						ReadingList = new ExperimentList2(OldReadingList.Count);
						foreach (StepData SData in OldReadingList)
						{
							ReadingList.Add(SData);
						}
					}
				}

				return ReadingList;
			}
		}

		/// <summary>
		/// Restricts a compressed file's content to the types that a run is made of; the assembly name is ignored.
		/// </summary>
		private sealed class RunDataBinder : System.Runtime.Serialization.SerializationBinder
		{
			private static readonly Type[] AllowedTypes =
			{
				typeof(ExperimentList), typeof(ExperimentList2), typeof(StepData), typeof(DataPoint), typeof(DataPoint[]),
				typeof(System.Collections.ArrayList), typeof(List<DateTime>), typeof(List<double>)
			};

			public override Type BindToType(string assemblyName, string typeName)
			{
				foreach (Type allowedType in AllowedTypes)
				{
					if (allowedType.FullName == typeName)
					{
						return allowedType;
					}
				}
				// This exception is caught in ReadCompressedFile and leads to the XML fallback
				// rather than reaching the caller directly.
				throw new System.Runtime.Serialization.SerializationException("Unexpected type in run data file: " + typeName);
			}
		}

		public static void WriteCompressedFile(string FileName, ExperimentList2 StepList)
		{
			// Version and Hash are written onto the caller's list object itself, and the hash is
			// taken before serialization so the stored Hash matches what GetHash recomputes with
			// Hash blanked.
			StepList.Version = version;
			StepList.Hash = GetHash(StepList);

			BinaryFormatter bf = new BinaryFormatter();

			//Open FileStream
			using (Stream WritingStream = new FileStream(FileName, FileMode.Create, FileAccess.Write, FileShare.None))
			{
				//Open GZip stream
				using (GZipOutputStream zipWritingStream = new GZipOutputStream(WritingStream))
				{
					// Disposing the gzip stream after this call writes the compressed trailer
					// before the file stream closes.
					bf.Serialize(zipWritingStream, StepList);
				}
			}
		}

		public static string GetHash(ExperimentList2 stepList)
		{
			// The list's Hash is blanked for the digest and restored in finally, so the caller's
			// value survives even when serialization throws.
			string hashBackup = stepList.Hash;

			try
			{
				// Get the hash based on an empty hash string
				stepList.Hash = "";

				BinaryFormatter bf = new BinaryFormatter();
				using (Stream WritingStream = new MemoryStream())
				{
					//Open GZip stream
					using (GZipOutputStream zipWritingStream = new GZipOutputStream(WritingStream))
					{
						bf.Serialize(zipWritingStream, stepList);
						
						MD5CryptoServiceProvider hasher = new MD5CryptoServiceProvider();
						// The MD5 digest computed from WritingStream is turned into text by
						// SerializeObjectToString, so hashes are compared as base64 strings of
						// gzip-compressed XML.
						return SerializeObjectToString(hasher.ComputeHash(WritingStream), null, typeof(System.Byte[]));
					}
				}
			}
			finally
			{
				stepList.Hash = hashBackup;
			}
		}

		/// <summary>
		/// Serializes an object to XML with an optional root element name, gzip-compresses it and
		/// returns base64 text; any exception yields null instead of propagating.
		/// </summary>
		public static string SerializeObjectToString(
						object ObjectToSave, 
						string RootName,
						System.Type Type)
		{
			try
			{
                XmlSerializer Serializer;

                if (RootName == null || RootName == "")
                {
                    Serializer = new System.Xml.Serialization.XmlSerializer(Type);
                }
                else
                {
                    XmlRootAttribute XMLRoot = new XmlRootAttribute(RootName);
                    Serializer = new System.Xml.Serialization.XmlSerializer(Type, XMLRoot);
                }

				System.Xml.XmlWriterSettings writerSettings = new System.Xml.XmlWriterSettings();
				writerSettings.NewLineHandling = System.Xml.NewLineHandling.Entitize;
				System.Xml.Serialization.XmlSerializer ExperimentalWaterSerializer = Serializer;

				using (MemoryStream ms = new MemoryStream())
				{
					using (System.IO.Compression.GZipStream gzipStream = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Compress))
					{
						using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(gzipStream, writerSettings))
						{
							ExperimentalWaterSerializer.Serialize(writer, ObjectToSave);
						}
					}

					// ToArray runs after the XML writer and gzip stream are disposed, so the
					// buffer holds the complete compressed data including its trailer.
					return Convert.ToBase64String(ms.ToArray());
				}
			}
			catch { return null; }
		}

	}
}
