/*
 * Maps template names to integer ramp codes and ProcedureType values through two dictionaries.
 * Both dictionaries are read once, in the static constructor, from XML resources embedded in the
 * executing assembly. Procedure lookups first rewrite "Common" template names for three instrument
 * types, then fall back to an instrument-based default when the name is not found. Ramp lookups
 * fall back to 100. Every miss writes the unknown name to the trace output.
 */
using System;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ThermalResources;
using CalroVex.Utils;
using CalroVex.ThermalGeneral;

using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral
{
  internal static class ResultsFileThermalTypeConverter
  {
    private static readonly DictionarySr<string, int> ProcedureTypes = new DictionarySr<string, int>();
    private static readonly DictionarySr<string, int> RampTypes = new DictionarySr<string, int>();

    /// <summary>
    /// If the ramp-types resource is not found, neither resource is read, both dictionaries stay
    /// empty, and every lookup takes its fallback path.
    /// </summary>
    static ResultsFileThermalTypeConverter()
    {
      Assembly assembly = Assembly.GetExecutingAssembly();
      XmlSerializer serializer = new XmlSerializer(typeof(DictionarySr<string, int>));
      Stream stream = assembly.GetManifestResourceStream("CalroVex.Thermal.Discovery.ThermalGeneral.ThermalRampTypes.xml");

      if (stream != null)
      {
        TextReader read = new StreamReader(stream);
        RampTypes = (DictionarySr<string, int>) serializer.Deserialize(read);

        stream = assembly.GetManifestResourceStream("CalroVex.Thermal.Discovery.ThermalGeneral.ThermalProcedureTypes.xml");
        read = new StreamReader(stream);
        ProcedureTypes = (DictionarySr<string, int>) serializer.Deserialize(read);
      }
    }
    
    /// <summary>
    /// Returns the stored code for a known template, otherwise 100.
    /// </summary>
    public static int GetRampType(string templateName)
    {
      if (RampTypes.ContainsKey(templateName))
      {
        return RampTypes[templateName];
      }

      System.Diagnostics.Trace.WriteLine("Unknown ramp type " + templateName);
      return 100;
    }


    public static ProcedureType GetProcedureType(string templateName, InstrumentGeneral.InstrumentType instrumentType)
    {

      // For GCI, InSituModule and SDT, a leading "Common" is replaced by the enum name with its
      // first two characters removed. For example, SDT with "CommonRamp" gives "T" + "Ramp" =
      // "TRamp", and GCI gives "I" + "Ramp".
      if ((templateName.StartsWith("Common") && (instrumentType == InstrumentGeneral.InstrumentType.GCI ||
                                                instrumentType == InstrumentGeneral.InstrumentType.InSituModule ||
                                                instrumentType == InstrumentGeneral.InstrumentType.SDT)))
      {
        templateName = string.Format("{0}{1}", instrumentType.ToString().Substring("NG".Length),
          templateName.Substring("Common".Length));
      }

      if (ProcedureTypes.ContainsKey(templateName))
      {
        // The dictionary holds ints, which are cast directly to ProcedureType.
        return (ProcedureType)ProcedureTypes[templateName];
      }

      System.Diagnostics.Trace.WriteLine("Unknown procedure type " + templateName);
      // Unknown names get a default chosen by instrument type. The five MDSC-family types all map
      // to StdMDSC, and any other type not listed returns Unknown.
      switch (instrumentType)
      {
        case InstrumentGeneral.InstrumentType.GCI:
          return InstrumentGeneral.ProcedureType.GasChange;
        case InstrumentGeneral.InstrumentType.InSituModule:
          return InstrumentGeneral.ProcedureType.InsituModuleTGA;
        case InstrumentGeneral.InstrumentType.SDT:
          return InstrumentGeneral.ProcedureType.SimultaneousDTA;
        case InstrumentGeneral.InstrumentType.DSC:
          return InstrumentGeneral.ProcedureType.StdDSC;
        case InstrumentGeneral.InstrumentType.MDSC:
        case InstrumentGeneral.InstrumentType.mDSCII:
        case InstrumentGeneral.InstrumentType.Q2000:
        case InstrumentGeneral.InstrumentType.DHRH:
        case InstrumentGeneral.InstrumentType.Q2000_DHRH:
          return InstrumentGeneral.ProcedureType.StdMDSC;
        default:
          return InstrumentGeneral.ProcedureType.Unknown;
      }
    }
  }
}
