using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.VisualBasic;
using CalroVex.CommonComponents.ApplicationSupport.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.ApplicationSupport.Instrument
{
    public class DataFileInfo
    {
        /// <summary>
        /// returns NGDSC for T0 Cal file, otherwise the Module or Instrument type
        /// </summary>
        public static string GetThermalInstrumentType(string fileName, ThermalInstrumentInformation thermalInformation, out bool isTriosFormat)
        {
            // The fallback text is held here because the same variable is reused below as the out
            // value of each TryGetValue lookup.
            string unknownThermalInstrument = Resources.DataFileInfo_GetThermalInstrumentType_Undetermined;
            InstrumentType ngInstrumentType =
                GetNgThermalInstrumentType(fileName, thermalInformation, out isTriosFormat);
            // A header with an embedded instrument model takes precedence; the plain-text header
            // is parsed only when that check finds nothing.
            if (ngInstrumentType != default(InstrumentType))
            {
                return ngInstrumentType.ToString();
            }
            Dictionary<string, string> dataFileHeader = LoadDataFileHeader(fileName);
            // LoadDataFileHeader returns null only for a zero-length file.
            if (dataFileHeader == null)
            {
                return unknownThermalInstrument;
            }
            // check to see if there is an Assembly Instrument section or a Sample=T0 Cal
            if (dataFileHeader.TryGetValue("Instrument", out unknownThermalInstrument))
            {
                // look in the instrument header strings, and compare
                return ParseThermalInstrumentParameter(unknownThermalInstrument, thermalInformation);
            }
            // Checked after "Instrument", so an Instrument entry wins even when the sample is a T0
            // Cal run.
            if (dataFileHeader.TryGetValue("Sample", out unknownThermalInstrument))
            {
                // Case-insensitive substring match, so "t0 cal run 2" also counts.
                if (unknownThermalInstrument.IndexOf("T0 Cal", StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    return "NGDSC";
                }
            }
            if (dataFileHeader.TryGetValue("Module", out unknownThermalInstrument))
            {
                // look in the module section, and look at the legacy thermal objects array for a match
                string foundNGModule = thermalInformation.FindTypeFromModuleName(unknownThermalInstrument);
                // If we don't find it in the Module list, just assume that it is a DSC test
                if (!string.IsNullOrEmpty(foundNGModule))
                {
                    return foundNGModule;
                }
                // A Module entry that matches no known module name is still reported as NGDSC,
                // never as undetermined.
                return "NGDSC";
            }
            return Resources.DataFileInfo_GetThermalInstrumentType_Undetermined;
        }

        /// <summary>
        /// Parses the Instrument Parameter from the data file header
        /// </summary>
        private static string ParseThermalInstrumentParameter(string instrumentParameter, 
                                                              ThermalInstrumentInformation thermalInformation)
        {
            string rtnVal;
            // A configured instrument name wins; otherwise any name containing "DMA" maps to NGDMA
            // and everything else, including an empty value, to NGDSC.
            string foundNGInstrument =
                        thermalInformation.FindTypeFromNgInstrumentName(instrumentParameter);
            if (!string.IsNullOrEmpty(foundNGInstrument))
            {
                rtnVal = foundNGInstrument;
            }
            else if (!string.IsNullOrEmpty(instrumentParameter) &&
                instrumentParameter.Contains("DMA"))
            {
                rtnVal = "NGDMA";
            }
            else
            {
                rtnVal = "NGDSC";
            }
            return rtnVal;
        }
        /// <summary>
        /// Returns default(InstrumentType) when the file is not an experiment file, has no
        /// InstrumentModel key or the model maps to no enum value; callers treat that default as
        /// "not found".
        /// </summary>
        public static InstrumentType GetNgThermalInstrumentType(string fileName, ThermalInstrumentInformation thermalInformation, out bool isTriosFormat)
        {
            InstrumentType instrumentType = default(InstrumentType);
            isTriosFormat = false;
            try
            {
                // Only the first 512 characters are examined, so the marker and the
                // InstrumentModel key must both fall within them.
                const short SIZECHAR = 512;
                char[] aBuffer = new char[SIZECHAR];

                //for finding the InstrumentType string.
                using (StreamReader reader = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // FileShare.ReadWrite lets the header be read while another process still has
                    // the file open for writing.
                    reader.ReadBlock(aBuffer, 0, SIZECHAR);
                    reader.Close();
                }
                //trios files are UTF-16LE format
                Int16 trios = BitConverter.ToInt16(new[] { (byte) aBuffer[0], (byte) aBuffer[1] }, 0);
                // Only the low byte of each of the first two decoded chars is used, so this
                // compares against a fixed two-byte pattern rather than decoding the text.
                isTriosFormat = trios == 0x3500;
                string result = new string(aBuffer);
                if (result.Contains("CalroVex Thermal Experiment File"))
                {
                    // Normalising " = " to "=" lets both spaced and unspaced key forms match the
                    // single search string below.
                    result = result.Replace(" = ", "="); //remove the space so that we can find key.
                    int index = result.IndexOf("InstrumentModel=", StringComparison.InvariantCulture);
                    // Requires index > 0; a key at the very start of the buffer is not accepted.
                    if (index > 0)
                    {
                        // The extra +1 skips the opening quote, so for InstrumentModel="X" the
                        // substring starts at X and ends before the closing quote.
                        result = result.Substring(index + "InstrumentModel=".Length + 1);
                        int moduleEnd = result.IndexOf("\"", StringComparison.InvariantCulture);
                        // find end of ModuleString.
                        result = result.Substring(0, moduleEnd);
                        // The embedded name must map to a string that Enum.TryParse accepts,
                        // otherwise the default type is kept.
                        string foundType = thermalInformation.FindTypeFromEmbeddedInstrumentType(result);
                        InstrumentType returnedType;
                        if (!string.IsNullOrEmpty(foundType) && Enum.TryParse(foundType, out returnedType))
                        {
                            instrumentType = returnedType;
                        }
                    }
                }
            }
            catch (FieldAccessException e)
            {
                // turn this into a different exception type and rethrow.
                throw new FieldAccessException(
                    string.Format(
                        Resources.DataFileInfo_GetNgThermalInstrumentType_Cannot_open_the_data_file___0__,
                        fileName), e);
            }
            return instrumentType;
        }

        /// <summary>
        /// Reads plain-text "key value" lines up to the first form feed; returns an empty
        /// dictionary when the first line is not a recognised file status.
        /// </summary>
        private static Dictionary<string, string> LoadDataFileHeader(string fileName)
        {
            // returns null if the file is empty, otherwise the header dictionary
            Dictionary<string, string> headerDictionary = new Dictionary<string, string>();
            //Open the file.  Because it can be rather large, we don't want to work with the whole thing at once.
            //Read file in per key/value pair to avoid running out of memory
            using (FileStream instrumentFile = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                if (instrumentFile == null)
                {
                    throw new IOException(
                        string.Format(
                            Resources.DataFileInfo_GetNgThermalInstrumentType_Cannot_open_the_data_file___0__,
                            fileName));
                }
                // Zero-length files return null, which GetThermalInstrumentType reports as
                // undetermined.
                if (instrumentFile.Length == 0)
                {
                    return null;
                }

                // Read through the file looking for text blocks until the form feed
                using (StreamReader reader = new StreamReader(instrumentFile))
                {
                    char[] whiteSpace = {' ', '\t'};
                    bool foundText = false;
                    try
                    {
                        var languageSection = string.Empty;
                        // Peek returns -1 at end of stream, which also ends the loop, so a header
                        // with no form feed after it is read to its last line.
                        while (reader.Peek() != ControlChars.FormFeed && reader.Peek() != -1)
                        {
                            string readLine = reader.ReadLine();
                            CheckParameter.ForNull(readLine, "text");
                            if (readLine == null)
                                continue;
                            readLine = readLine.Trim();
                            // Only the first line is checked for a status of ACTIVE, CLOSED,
                            // REJECT or a "RUN..." prefix.
                            if (!foundText)
                            {
                                bool readNext = true;
                                foundText = true;
                                string checkStatus = readLine.ToUpper();
                                if (checkStatus != "ACTIVE" &&
                                    checkStatus != "CLOSED" &&
                                    checkStatus != "REJECT"
                                    && !checkStatus.StartsWith(("RUN")))
                                {
                                    // Any other first line means this is not a header format
                                    // handled here, so no keys are collected.
                                    return headerDictionary;
                                }
                                headerDictionary["FileStatus"] = checkStatus;
                                if (checkStatus.StartsWith(("RUN")))
                                {
                                    // if it starts with the string 'Run' we need to call it a closed file for the ngde.
                                    // this is a valid string for TRIOS (like Run 1 of 10).
                                    headerDictionary["FileStatus"] = "CLOSED";
                                    // A "Run..." first line is also parsed as a key/value line
                                    // below, unlike the other statuses.
                                    readNext = false;
                                }
                                if (readNext)
                                {
                                    // read the next line automatically if the first line is a FileStatus
                                    continue;
                                }
                            }
                            int index = readLine.IndexOfAny(whiteSpace);
                            // index > 0 skips lines that have no space or tab and lines that start
                            // with one after trimming.
                            if (index > 0)
                            {
                                string key = readLine.Substring(0, index).Trim();
                                string keyValue = readLine.Substring(index + 1).Trim();

                                // We need to treat language different since it's not a field/value type
                                // format. We need to append the languages to the keyName when multiple
                                // languages are present. The language will be English in NGDC and en in NGDE
                                if (key == "Language")
                                {
                                    // English resets the section so keys stay unsuffixed; e.g.
                                    // after "Language fr", "Comment x" is stored as "Comment.fr".
                                    languageSection = keyValue == "English" ? "" : keyValue;
                                }

                                // append the language to the key name. Field/value structure makes this necessary
                                if (languageSection.Length > 0 && key != "Language")
                                {
                                    key = key + "." + languageSection;
                                }

                                // Repeated keys are joined with CRLF rather than overwritten, so
                                // multi-line values survive.
                                if (headerDictionary.ContainsKey(key))
                                {
                                    // Mostly for Comments so that we deal with incoming strings
                                    // that have delineating '\r' or '\n' chars in them. We will then write the
                                    // key/value pair to the results file and when they are read back, they will be
                                    // available again. Result file added the String.Split(,'\r')
                                    // Also of note is that if there are multiple occurrences of this
                                    // technique (which is only in the verification files) we end up with the
                                    // key/value pairs separated by \r\n
                                    headerDictionary[key] += "\r\n" + keyValue;
                                }
                                else
                                {
                                    headerDictionary[key] = readLine.Substring(index + 1).Trim();
                                }
                            }
                        }
                    }
                    catch (IOException)
                    {
                        throw;
                    }
                }
            }
            return headerDictionary;
        }
    }
}
