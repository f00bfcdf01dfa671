/*
 * Loads the instrument's scalar and variable definitions from resources embedded in this assembly,
 * then the shared ARES definitions, and registers a graph transformation and each embedded graph
 * layout with the analysis manager. All of this runs once, in the private constructor called by
 * the static initializer. EnsureLoaded is empty and exists only to trigger that initializer. A
 * load failure escapes the constructor, so later uses of Instance throw
 * TypeInitializationException.
 */
#region Using Directives

#region Namespace Using Directives
using System.IO;
using System;
using System.Reflection;
using CalroVex.PublicInterfaces.Utils;
#endregion

#region Class Reference Using Directives
using AnalysisManager = CalroVex.CommonComponents.Analysis.AnalysisManager;
using RheologyDefinitions = CalroVex.CommonComponents.RheologyGeneral.RheologyDefinitions;
using ScalarManager = CalroVex.CommonComponents.General.ScalarManager2;
using VariablesManager = CalroVex.CommonComponents.Variables.VariablesManager;
#endregion

#endregion

namespace CalroVex.CommonComponents.InstrumentAresG2
{
  ///<summary>
  /// Embedded custom TartScalars.xml and TartVariables.xml in Instrument assembly.
  ///</summary>
  public sealed class TartInstrDefinitions
    {

    #region Constructors
    TartInstrDefinitions()                     
      {
      RheologyDefinitions.Instance.EnsureLoaded();
      Assembly asm = Assembly.GetExecutingAssembly();
      Stream str;
      // This overload prefixes the name with this type's namespace, so the file must be embedded
      // under that namespace; the using disposes the stream once the scalars are read.
      using (str = asm.GetManifestResourceStream(GetType(), "TartScalars.xml"))
      try
        {
        ScalarManager.Instance.LoadFromResources(str);
        }
      catch
        {
        throw;
        }
      try
        {
        VariablesManager.Instance.LoadVariables("TartVariables.xml", "InstrumentAresG2", asm, GetType().Namespace);
        }
      catch (System.Exception e)
        {
        // The localized message wraps the original exception, which is kept as the inner
        // exception.
        ApplicationException ex = new ApplicationException(Properties.Resources.TartInstrDefinitions_TartInstrDefinitions_Variable_xml_load_failed, e);
        throw ex;
        }
      // The common ARES definitions hold the scalars and variables this catalogue leaves to them;
      // loaded after it, so an id both define keeps the G2's definition.
      CalroVex.CommonComponents.InstrumentAres.TartInstrDefinitions.Instance.EnsureLoaded();
      // regiter graph matrix transformations
      AnalysisManager.Instance.RegisterTransformation(new Analysis.FluidInertiaTransformation());
      string[] names = asm.GetManifestResourceNames();
      foreach (string ss in names)
        {
        // Every resource whose name contains GraphLayout is registered, keyed by its full resource
        // name.
        if (ss.Contains("GraphLayout"))
          {
          using (str = asm.GetManifestResourceStream(ss))
            {
            AnalysisManager.Instance.RegisterLayout(str, ss);
            }
          }
        }
      }
    /// <summary>
    /// Static readonly initialization runs the constructor once, on first use of the type.
    /// </summary>
    static readonly TartInstrDefinitions instance = new TartInstrDefinitions();
    #endregion
    #region Properties

    public static TartInstrDefinitions Instance
      {
      get { return instance; }
      }
    #endregion
    #region Methods
    /// <summary>NoOp method - constructor does all the work</summary>
    public void EnsureLoaded()
      {
      }
    #endregion Methods
    }
}
