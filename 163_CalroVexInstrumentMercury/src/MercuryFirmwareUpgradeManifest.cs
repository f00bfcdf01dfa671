/*
 * Reads a text manifest of bracketed sections holding key=value lines into dictionaries of
 * versions, file paths and notes. File paths are resolved against the manifest's own directory.
 * Parse must run first: the Load methods read the Files and OtherFiles maps it builds, and
 * InstrumentRebootRequired reads Header. GetVersionFromBytes pulls a version either from a
 * "#VERSION" text line or from fixed offsets in a binary image. Parse also uses it to replace the
 * touchscreen version with the one found in the touchscreen script.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Common.ThermalResources;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using System;
using System.Linq;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercury
{
    public class MercuryFirmwareUpgradeManifest : IMercuryFirmwareUpgradeManifest
    {
        public string Filepath { get; private set; }
        public bool InstrumentRebootRequired
        {
            get
            {
                // Valid only after Parse has read a [header] section. The value is upper-cased
                // before comparing, so "true" and "True" both count and any other value is false.
                return this.Header.ContainsKey("instrumentRebootRequired") && this.Header["instrumentRebootRequired"].ToUpper().Equals("TRUE");
            }
        }
        /// <summary>
        /// Each section dictionary stays null until Parse meets its header, so a section the
        /// manifest lacks leaves its property null.
        /// </summary>
        public Dictionary<MercuryNodeRole, IMercuryNodeVersion> Versions { get; private set; }
        public Dictionary<string, IMercuryNodeVersion> OtherVersions { get; private set; }
        public Dictionary<MercuryNodeRole, string> Files { get; private set; }
        public Dictionary<MercuryNodeRole, List<byte>> BinaryFiles { get; private set; }
        public Dictionary<string, List<byte>> OtherFilesBinary { get; private set; }
        public Dictionary<string, string> OtherFiles { get; private set; }
        public Dictionary<string, string> OtherNotes { get; private set; }
        public Dictionary<string, string> Header { get; private set; }
        public Dictionary<MercuryNodeRole, string> Notes { get; private set; }

        public MercuryFirmwareUpgradeManifest(string filepath)
        {
            this.Filepath = filepath;
        }

        /// <summary>
        /// Each line is split at the first '=' only, so "a=b=c" gives key "a" and value "b=c". Both
        /// sides are trimmed, lines without '=' are dropped, and a duplicate key throws from
        /// ToDictionary.
        /// </summary>
        private Dictionary<string, string> ParseStringSection(StreamReader stream)
        {
            return ParseKeys(stream)
                .Select(l => l.Split(new[] { '=' }, 2))
                .Where(split => split.Length == 2)
                .ToDictionary(split => split[0].Trim(), split => split[1].Trim());
        }

        /// <summary>
        /// Like ParseStringSection, but the key must name a MercuryNodeRole member exactly, because
        /// Enum.Parse here is case-sensitive and throws for any other name.
        /// </summary>
        private Dictionary<MercuryNodeRole, string> ParseRoleToString(StreamReader stream)
        {
            return ParseKeys(stream)
                .Select(l => l.Split(new[] { '=' }, 2))
                .Where(split => split.Length == 2)
                .ToDictionary(split => (MercuryNodeRole)Enum.Parse(typeof(MercuryNodeRole), split[0].Trim()), split => split[1].Trim());

        }

        private Dictionary<MercuryNodeRole, IMercuryNodeVersion> ParseRoleToVersion(StreamReader stream)
        {
            return ParseKeys(stream)
                .Select(l => l.Split(new[] { '=' }, 2))
                .Where(split => split.Length == 2)
                .ToDictionary(split => (MercuryNodeRole)Enum.Parse(typeof(MercuryNodeRole), split[0].Trim()), split => (IMercuryNodeVersion)new MercuryNodeVersion(split[1].Trim()));
        }

        private Dictionary<string, IMercuryNodeVersion> ParseStringToVersion(StreamReader stream)
        {
            return ParseKeys(stream)
                .Select(l => l.Split(new[] { '=' }, 2))
                .Where(split => split.Length == 2)
                .ToDictionary(split => split[0].Trim(), split => (IMercuryNodeVersion)new MercuryNodeVersion(split[1].Trim()));
        }

        /// <summary>
        /// Collects the lines of one section. It stops at the first empty line, consuming it, or at
        /// the end of the stream, and skips lines starting with '#'. Sections must therefore end
        /// with a blank line; otherwise the next header, which has no '=' and is dropped, and its
        /// entries are read into this section.
        /// </summary>
        private List<string> ParseKeys(StreamReader stream)
        {
            List<string> items = new List<string>();
            while (!stream.EndOfStream)
            {
                string str = stream.ReadLine();

                if (str== "")
                {
                    break;
                }
                if (str != null && str[0] != '#')
                {
                    items.Add(str);
                }
            }
            return items;
        }

        /// <summary>
        /// The outer loop only looks for exact, case-sensitive header lines. Each section parser
        /// consumes its lines up to the blank line, so the loop resumes at the next header. Entries
        /// under an unknown header are read as top-level lines and ignored. Failures surface as
        /// exceptions, so the method returns true whenever it finishes.
        /// </summary>
        public bool Parse()
        {
            using (StreamReader stream = File.OpenText(this.Filepath))
            {
                while (!stream.EndOfStream)
                {
                    string line = stream.ReadLine();
                    if (!string.IsNullOrEmpty(line) && line[0] != '#')
                    {
                        if (line == "[header]")
                        {
                            Header = ParseStringSection(stream);
                        }
                        else if (line == "[versions]")
                        {
                            Versions = ParseRoleToVersion(stream);
                        }
                        else if (line == "[other versions]")
                        {
                            OtherVersions = ParseStringToVersion(stream);
                            // Ensures the touchscreen node exists
                            if (!OtherVersions.ContainsKey("touchscreen"))
                            {
                                OtherVersions.Add("touchscreen", new MercuryNodeVersion());
                            }
                        }
                        else if (line == "[files]")
                        {
                            Files = ParseRoleToString(stream);
                            // The loop walks over a copy because assigning through the indexer of
                            // the dictionary being enumerated invalidates its enumerator. For
                            // example, "Main=main.bin" becomes the manifest directory + "\" +
                            // "main.bin".
                            foreach (KeyValuePair<MercuryNodeRole, string> keyValuePair in new Dictionary<MercuryNodeRole, string>(this.Files))
                            {
                                this.Files[keyValuePair.Key] = Path.GetDirectoryName(this.Filepath) + "\\" + keyValuePair.Value;
                            }
                        }
                        else if (line == "[other files]")
                        {
                            OtherFiles = ParseStringSection(stream);
                            foreach (KeyValuePair<string, string> keyValuePair in new Dictionary<string, string>(this.OtherFiles))
                            {
                                if (keyValuePair.Key == "touchscreen")
                                {
                                    // Only the directory part of the touchscreen entry is used. It
                                    // is combined with the manifest directory and searched at top
                                    // level for .sh files. If any are found, the first returned
                                    // path replaces the entry; if none are found, the entry keeps
                                    // its text from the manifest.
                                    string[] strArray = Directory.GetFiles(Path.GetDirectoryName(Filepath) + "\\" + Path.GetDirectoryName(OtherFiles["touchscreen"]), "*.sh", SearchOption.TopDirectoryOnly);
                                    if (strArray.Length == 1)
                                    {
                                        OtherFiles["touchscreen"] = strArray[0];
                                    }
                                    if (strArray.Length > 1)
                                    {
                                        OtherFiles["touchscreen"] = strArray[0];
                                    }
                                }
                                else
                                {
                                    // Other entries are prefixed with the manifest directory, as
                                    // in [files].
                                    OtherFiles[keyValuePair.Key] = Path.GetDirectoryName(Filepath) + "\\" + keyValuePair.Value;
                                }
                            }
                        }
                        else if (line == "[notes]")
                        {
                            Notes = ParseRoleToString(stream);
                        }
                        else if (line == "[other notes]")
                        {
                            OtherNotes = ParseStringSection(stream);
                        }
                    }
                }
            }

            MercuryNodeUpgradeStatus status1;
            MercuryNodeUpgradeType type1;
            // Reads OtherFiles["touchscreen"], so the manifest needs an [other files] section with
            // that key. A path that does not exist becomes an empty byte list, which yields null.
            MercuryNodeVersion versionFromBytes = MercuryFirmwareUpgradeManifest.GetVersionFromBytes(File.Exists(OtherFiles["touchscreen"]) ? File.ReadAllBytes(OtherFiles["touchscreen"]).ToList() : new List<byte>(), false, out status1, out type1, 9999);
            // Only a version actually found in the script replaces the placeholder or the value
            // from [other versions].
            if (versionFromBytes != null)
                OtherVersions["touchscreen"] = versionFromBytes;
            
            return true;
        }

        public void LoadBinBinaryFiles()
        {
            this.PopulateBinBinaryFiles(this.Files);
        }

        public void LoadOtherBinaryFiles()
        {
            this.PopulateOtherBinaryFiles(this.OtherFiles);
        }
        public void UnloadBinBinaryFiles()
        {
            BinaryFiles = null;
        }
        public void UnloadOtherFiles()
        {
            OtherFiles = null;
        }
        /// <summary>
        /// Builds a new dictionary and assigns it at the end, replacing any earlier load. A path
        /// that does not exist gets an empty byte list, so a missing file and an empty file look
        /// the same to callers.
        /// </summary>
        private void PopulateBinBinaryFiles(Dictionary<MercuryNodeRole, string> files)
        {
            Dictionary<MercuryNodeRole, List<byte>> dictionary = new Dictionary<MercuryNodeRole, List<byte>>();
            foreach (KeyValuePair<MercuryNodeRole, string> file in files)
            {
                dictionary.Add(file.Key, File.Exists(file.Value) ? 
                    File.ReadAllBytes(file.Value).ToList() : new List<byte>());
            }
            BinaryFiles = dictionary;
        }

        private void PopulateOtherBinaryFiles(Dictionary<string, string> files)
        {
            Dictionary<string, List<byte>> dictionary = new Dictionary<string, List<byte>>();
            foreach (KeyValuePair<string, string> file in files)
            {
                dictionary.Add(file.Key, File.Exists(file.Value) ? 
                    File.ReadAllBytes(file.Value).ToList() : new List<byte>());
            }
            OtherFilesBinary = dictionary;
        }

        /// <summary>
        /// In text mode (isBinFile false) it searches for a "#VERSION" line. Otherwise it reads
        /// single bytes at fixed offsets. type reports the layout found: Version for text or the
        /// header at 320, EUF for the header at 0x40, and Binary only when neither marker matched.
        /// The default canAddress of 9999 turns the address check off.
        /// </summary>
        public static MercuryNodeVersion GetVersionFromBytes(List<byte> fileBytes, bool isBinFile, out MercuryNodeUpgradeStatus status, out MercuryNodeUpgradeType type, uint canAddress = 9999)
        {
            status = MercuryNodeUpgradeStatus.UpgradeError;
            type = MercuryNodeUpgradeType.Binary;
            if (!isBinFile)
            {
                type = MercuryNodeUpgradeType.Version;
                MercuryNodeVersion versionFromStreamVersion = null;
                // Tries every offset where the 8-byte marker fits, so fewer than 8 bytes skips the
                // loop and gives null with BadBinFile. The first match ends the search even when
                // its version then fails to parse.
                for (int i = 0; i <= fileBytes.Count - "#VERSION".Length; i++)
                {
                    ASCIIEncoding asciiEncoding = new ASCIIEncoding();
                    List<byte> range = fileBytes.GetRange(i, "#VERSION".Length);
                    if (asciiEncoding.GetString(range.ToArray()) == "#VERSION")
                    {
                        try
                        {
                            // Takes a window as long as "1000.2220.3030.4004" (19 bytes) plus the
                            // separator and line end. A version line longer than that, or with no
                            // line feed inside the window, throws and gives null.
                            List<byte> fileBytesVersion = fileBytes.GetRange(i + "#VERSION".Length, Math.Min("1000.2220.3030.4004".Length + 3, fileBytes.Count - i - "#VERSION".Length));
                            int endLineFeedIndex = fileBytesVersion.FindIndex(c => c == 10);

                            fileBytesVersion = fileBytesVersion.GetRange(1, endLineFeedIndex - 1);
                            versionFromStreamVersion = new MercuryNodeVersion(asciiEncoding.GetString(fileBytesVersion.ToArray()).Trim());
                        }
                        catch (Exception)
                        {
                            versionFromStreamVersion = null;
                        }
                        break;
                    }
                }

               if (versionFromStreamVersion == null)
                    status = MercuryNodeUpgradeStatus.BadBinFile;

                return versionFromStreamVersion;
            }
            // The indexes are read without length checks. The list needs 68 bytes for the first
            // test, 328 to reach the second and 341 to read its build byte. A shorter list throws
            // ArgumentOutOfRangeException.
            int index1 = 320;
            // EUFs have the Version headder 
            int index2 = 0x40;
            if (fileBytes[index2] == 72 && fileBytes[index2 + 1] == 69 && fileBytes[index2 + 2] == 65 && fileBytes[index2 + 3] == 68)
            {
                type = MercuryNodeUpgradeType.EUF;
                // Each version part is one byte, four bytes apart: major at 68, minor at 72, patch
                // at 76, build at 80. Each part therefore lies in 0–255.
                int major = (int)fileBytes[index2 + 4];
                int minor = (int)fileBytes[index2 + 8];
                int patch = (int)fileBytes[index2 + 12];
                int build = (int)fileBytes[index2 + 16];
                return new MercuryNodeVersion(major, minor, patch, build);
            }
            else if (fileBytes[index1 + 4] == 72 && fileBytes[index1 + 5] == 69 && fileBytes[index1 + 6] == 65 && fileBytes[index1 + 7] == 68)
            {
                // Bin Files have the version header 
                type = MercuryNodeUpgradeType.Version;
                // The byte at offset 320 must equal canAddress unless canAddress is 9999. For
                // example, canAddress 3 against a byte of 5 gives NodesDiffer and null.
                if (canAddress != 9999U && (int)fileBytes[index1] != (int)canAddress)
                {
                    status = MercuryNodeUpgradeStatus.NodesDiffer;
                    return null;
                }
                else
                {
                    // Same one-byte, four-apart layout as the EUF case, starting at offset 328.
                    int major = (int)fileBytes[index1 + 8];
                    int minor = (int)fileBytes[index1 + 12];
                    int patch = (int)fileBytes[index1 + 16];
                    int build = (int)fileBytes[index1 + 20];
                    return new MercuryNodeVersion(major, minor, patch, build);
                }
            }
            else
            {
                // Neither marker matched, so type is still Binary.
                status = MercuryNodeUpgradeStatus.BadFile;
                return null;
            }
        }
    }

    
}
