/*
 * Rewrites the scalars of each step in a procedure using conversion rules read from an XML file
 * when the converter is built. Convert walks every step of a Procedure, marks the procedure as
 * AresG3, and passes each step to ConvertStep. ConvertStep first applies the rule whose procedure
 * type is "all", then the first rule whose type parses to the step's own procedure type.
 * PerformConversion turns each rule operation into an add, edit or remove on the step's main
 * scalar bucket, and SetValue parses the operation's text value into the storage type it names.
 * The loaded ProcedureConversions is shared by every call and is never reloaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.ApplicationSupport.ProcedureSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils.AresG2ProcToG3;
using AresG2ToG3ProcedureConverter.XmlObjects;

namespace CalroVex.Utils.AresG2ToG3ProcedureStepConverter
{
    public class XmlBasedProcedureConverter : IProcedureConverter
    {
        /// <summary>
        /// Set only after the XML has loaded without throwing, so it names the file whose rules are
        /// in ProcedureConversions.
        /// </summary>
        public string XmlPath { get; private set; }

        /// <summary>
        /// Deserialized once in the constructor; every Convert call reads these rules and none
        /// changes them.
        /// </summary>
        public ProcedureConversions ProcedureConversions { get; private set; }
        /// <summary>
        /// Throws FileNotFoundException when the path does not exist; any error from deserializing
        /// the XML also escapes, and no object is built.
        /// </summary>
        public XmlBasedProcedureConverter(string xmlPath)
        {
            if (File.Exists(xmlPath))
            {
                LoadConversionData(xmlPath);
                XmlPath = xmlPath;
            }
            else
                throw new FileNotFoundException($"Cannot find file or part of the path {xmlPath}");
        }

        public bool Convert(ProcedureDocBase procedureToConvert)
        {
            bool conversionResult = false;
            // A document whose Procedure is not a Procedure instance is left untouched and
            // reported as false.
            if (procedureToConvert.Procedure is Procedure procedure)
            {
                // The result is overwritten on each pass, so only the last step decides it: with
                // three steps where only the first matches a type-specific rule, Convert returns
                // false. With zero steps the loop never runs, InstrumentType stays as it was and
                // false is returned.
                for (int stepNumber = 0; stepNumber < procedure.StepCount; stepNumber++)
                {
                    procedure.InstrumentType = InstrumentType.AresG3;
                    var step = procedure.GetStep(stepNumber);
                    // Nothing is caught here, so a value that SetValue cannot parse ends the loop
                    // and leaves the earlier steps already changed.
                    conversionResult = ConvertStep(step);
                }
            }

            return conversionResult;
        }

        private class Strings
        {
            /// <summary>
            /// Compared against the lower-cased rule type, so "All" or "ALL" in the XML also marks
            /// a rule that applies to every step.
            /// </summary>
            public const string All = "all";
        }

        /// <summary>
        /// Serializes the given rules to path; it neither reads nor replaces the rules this
        /// instance loaded.
        /// </summary>
        public void WriteProcedureConversions(ProcedureConversions conversions, string path)
        {
            XmlUtils.Serialize(path, conversions);
        }

        private bool ConvertStep(IProcedure step)
        {
            bool conversionResult = false;
            // The cast throws if the step does not implement IHasScalars; every operation below
            // targets only the main bucket.
            var sb = ((IHasScalars)step).ScalarPool.MainBucket;
            // Only the first "all" rule is used; any further "all" entries are ignored.
            var conversion = ProcedureConversions.Conversions.FirstOrDefault(x => x.ProcedureType.ToLower() == Strings.All);
            
            // The generic rule runs before the type-specific one, so for the same scalar a later
            // type-specific Edit or Remove wins.
            if (conversion != null)
                PerformConversion(conversion, sb);

            // Reset so that only a type-specific match found below can make this step report true.
            conversion = null;

            // Type names are matched with case-sensitive Enum.Parse, unlike the lower-cased "all"
            // check above.
            var stepConversion = ProcedureConversions.Conversions.Where(x => x.ProcedureType.ToLower() != Strings.All).ToList();
            foreach (var conv in stepConversion)
            {
                ProcedureType procType = ProcedureType.Unknown;
                try
                {
                    procType = (ProcedureType)Enum.Parse(typeof(ProcedureType), conv.ProcedureType);
                }
                catch (ArgumentException)
                {
                    conversion = null;
                    ConverterLog.LogError(@"Procedure Type " + conv.ProcedureType + @" specified in XML is not a valid procedure type. XML conversion FAILED");
                    // One unparseable type name ends the search, so a valid matching rule listed
                    // after it is never applied to this step.
                    break;
                }
                if (procType == step.ProcedureType)
                {
                    conversion = conv;
                    // The first match wins; later rules for the same type are ignored.
                    break;
                }
            }
            if (conversion != null)
            {
                PerformConversion(conversion, sb);
                // True only when a type-specific rule ran; a step changed only by the "all" rule
                // yields false.
                conversionResult = true;
            }
            return conversionResult;
        }

        private void PerformConversion(ProcedureConversion procedureConversion, ScalarBucket sb)
        {
            foreach (ScalarOperation scalar in procedureConversion.Operations)
            {
                // An Id that does not resolve to a known scalar gives isValid false and is logged
                // and skipped below, but only after the mode has been parsed.
                var (isValid, guid) = GuidUtil.FindScalarAndCreateGuid(scalar.Id);
                ScalarOperationMode mode = ScalarOperationMode.Add;
                try
                {
                    mode = (ScalarOperationMode) Enum.Parse(typeof(ScalarOperationMode), scalar.Mode);
                    ConverterLog.LogInfo(@"Converting procedure type " + procedureConversion.ProcedureType);
                }
                catch (ArgumentException)
                {
                    ConverterLog.LogError(@"Invalid scalar operation mode specified for procedur type " + procedureConversion.ProcedureType + " for scalar Id " + scalar.Id + @". Mode specified is " + scalar.Mode + @". Conversion skipped.");
                    // Returns from the whole method, so every operation after a bad mode in this
                    // rule is skipped while earlier ones stay applied. A bad mode aborts even when
                    // the Id is also invalid.
                    return;
                }
                if (isValid)
                {
                    switch (mode)
                    {
                        case ScalarOperationMode.Add:
                            {
                                // An existing scalar is kept and only its value is overwritten, so
                                // repeating an Add has the same effect as doing it once.
                                if (!sb.Contains(guid))
                                    sb.Add(guid);
                                SetValue(sb, guid, scalar.DataType, scalar.Value);
                                break;
                            }
                        case ScalarOperationMode.Edit:
                            {
                                // Unlike Add, Edit does not add the scalar to the bucket first.
                                SetValue(sb, guid, scalar.DataType, scalar.Value);
                                break;
                            }
                        case ScalarOperationMode.Remove:
                            {
                                // Remove uses neither DataType nor Value.
                                sb.Remove(guid);
                                break;
                            }
                    }
                }
                else
                    ConverterLog.LogError(@"Guid identifier " + scalar.Id + @" for procedure type " + procedureConversion.ProcedureType + @" is not a valid scalar. Conversion skipped");
            }
        }

        private void LoadConversionData(string path)
        {
            ProcedureConversions = XmlUtils.Deserialize<ProcedureConversions>(path);
        }

        /// <summary>
        /// On failure the returned Long is only a placeholder, and callers must check the flag
        /// first.
        /// </summary>
        private (bool,ValueStorageType) GetStorageType(string dataTypeText)
        {
            ValueStorageType dataType;
            try
            {
                dataType = (ValueStorageType) Enum.Parse(typeof(ValueStorageType), dataTypeText);
            }
            catch (ArgumentException)
            {
                ConverterLog.LogError(dataTypeText + @" is not a valid ValueStorageType. Conversion skipped");
                return (false, ValueStorageType.Long);
            }

            return (true, dataType);
        }

        /// <summary>
        /// The text is converted with System.Convert, whose number and date parsing uses the
        /// current culture, so "1.5" reads differently on machines with a comma decimal separator.
        /// A FormatException, or an OverflowException such as "300" for Byte, propagates to the
        /// caller.
        /// </summary>
        private void SetValue(ScalarBucket sb, Guid guid, string storageTypeText, string value)
        {
            (bool isValid, ValueStorageType storageType) = GetStorageType(storageTypeText);
            if (isValid)
            {
                // System.Convert is fully qualified because Convert on its own would name this
                // class's Convert method. A storage type with no case here sets nothing and logs
                // nothing.
                switch (storageType)
                {
                    case ValueStorageType.Bool:
                        {
                            // Accepts "True" or "False" in any letter case with surrounding white
                            // space; "1" throws FormatException.
                            sb[guid].SetValue(System.Convert.ToBoolean(value));
                            break;
                        }
                    case ValueStorageType.Byte:
                        {
                            sb[guid].SetValue(System.Convert.ToByte(value));
                            break;
                        }
                    case ValueStorageType.DateTime:
                        {
                            sb[guid].SetValue(System.Convert.ToDateTime(value));
                            break;
                        }
                    case ValueStorageType.Double:
                        {
                            sb[guid].SetValue(System.Convert.ToDouble(value));
                            break;
                        }
                    case ValueStorageType.Float:
                        {
                            sb[guid].SetValue(System.Convert.ToSingle(value));
                            break;
                        }
                    case ValueStorageType.Guid:
                        {
                            // Throws FormatException for text that is not in a Guid format.
                            sb[guid].SetValue(new Guid(value));
                            break;
                        }
                    case ValueStorageType.Int:
                        {
                            sb[guid].SetValue(System.Convert.ToInt32(value));
                            break;
                        }
                    case ValueStorageType.Long:
                        {
                            sb[guid].SetValue(System.Convert.ToInt64(value));
                            break;
                        }
                    case ValueStorageType.Short:
                        {
                            sb[guid].SetValue(System.Convert.ToInt16(value));
                            break;
                        }
                    case ValueStorageType.String:
                        {
                            sb[guid].SetValue(System.Convert.ToString(value));
                            break;
                        }
                    case ValueStorageType.UInt:
                        {
                            sb[guid].SetValue(System.Convert.ToUInt32(value));
                            break;
                        }
                    case ValueStorageType.ULong:
                        {
                            sb[guid].SetValue(System.Convert.ToUInt64(value));
                            break;
                        }
                    case ValueStorageType.UShort:
                        {
                            sb[guid].SetValue(System.Convert.ToUInt16(value));
                            break;
                        }
                }
            }
            else ConverterLog.LogError(storageTypeText + @" is not a valid scalar data type. Scalar value not set.");
        }

        /// <summary>
        /// Not supported by this converter; every call throws.
        /// </summary>
        public string GetRampType()
        {
            throw new NotSupportedException();
        }
    }
}
