/*
 * Holds fixed tables of version scalar ids: a list of 15 current-version ids, a list of six
 * extended-info ids, and a dictionary from each version TocDef to its scalar id. The dictionary's
 * 21 values are exactly the ids of the two lists, in the same order. A TocDef found in the map
 * therefore yields an id that belongs to one of the lists. All three tables are built once by
 * static initializers as immutable collections.
 */
using System;
using Immutable2;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.CommonComponents.InstrumentAres;

namespace CalroVex.CommonComponents.TartUI
{
  /// <summary>
  /// VersionScalarIds below lists the six G3 firmware entries first, then the motor, transducer
  /// PRT, environment, FCO and GPIB entries, then the four ExtPrt ids 10 to 13. That makes 15 in
  /// total, and the map further down repeats the same order.
  /// </summary>
  public static class Constants
  {
    /// <summary>
    /// Odd way to specify a list of unique ID's. Convert a C style arrary to a list.
    /// The scalar ID's belongs in as many expected and returned arrays as we do an
    /// IslInfoGet for.
    /// </summary>
    internal static IImmutableList<Guid> VersionScalarIds =
                  ImmutableList<Guid>.Create(new Guid[] {
            TartScalarIds.InfoVerG3Pkg,
            TartScalarIds.InfoVerG3Display,
            TartScalarIds.InfoVerG3Personality,
            TartScalarIds.InfoVerG3Power17,
            TartScalarIds.InfoVerG3Supercharger18,
            TartScalarIds.InfoVerG3PhaseFire19,
            TartScalarIds.AresMotorVer,
            TartScalarIds.AresXducerPRTVer,
            TartScalarIds.AresEnvVer,
            TartScalarIds.AresFCOVer,
            TartScalarIds.AresGPIBVer,
            TartScalarIds.InfoVerExtPrt10,
            TartScalarIds.InfoVerExtPrt11,
            TartScalarIds.InfoVerExtPrt12,
            TartScalarIds.InfoVerExtPrt13
          });

    /// <summary>
    /// A second list of six ids, kept apart from the 15 above. Each of them is also a value in the
    /// map's G3 Extended Info block; for example, TocDef.InfoG3Dsp gives InfoVerG3Dsp and
    /// TocDef.InfoLinkVersion gives InfoVerAreslink.
    /// </summary>
    internal static IImmutableList<Guid> ExVersionScalarIds =
        ImmutableList<Guid>.Create(new Guid[] {
            TartScalarIds.InfoVerG3Harmony,
            TartScalarIds.InfoVerG3Dsp,
            TartScalarIds.InfoVerG3Fpga,
            TartScalarIds.InfoVerG3Linux,
            TartScalarIds.InfoVerG3DisplayJar,
            TartScalarIds.InfoVerAreslink,
          });

    /// <summary>
    /// Version Release TocDef to Version Scalar ID Map
    /// Map relationship for Version Release tocDef to ScalarId
    /// </summary>
    public static IImmutableDictionary<TocDef, Guid> VersionTocDefToScalarIdMap =
        ImmutableDictionary<TocDef, Guid>.Create(new AssociativeEntry<TocDef, Guid>[] {
            /*-- G3 Current Version --*/
            new AssociativeEntry<TocDef, Guid>(TocDef.InfoG3PkgVersion,         TartScalarIds.InfoVerG3Pkg),
            new AssociativeEntry<TocDef, Guid>(TocDef.InfoG3DisplayVersion,     TartScalarIds.InfoVerG3Display),
            new AssociativeEntry<TocDef, Guid>(TocDef.InfoG3PersonalityVersion, TartScalarIds.InfoVerG3Personality),
            new AssociativeEntry<TocDef, Guid>(TocDef.InfoG3PasVersion,         TartScalarIds.InfoVerG3Power17),
            new AssociativeEntry<TocDef, Guid>(TocDef.InfoG3ScVersion,          TartScalarIds.InfoVerG3Supercharger18),
            new AssociativeEntry<TocDef, Guid>(TocDef.InfoG3PfVersion,          TartScalarIds.InfoVerG3PhaseFire19),

            new AssociativeEntry<TocDef, Guid>(TocDef.InfoVoyMotorLocal,        TartScalarIds.AresMotorVer),
            new AssociativeEntry<TocDef, Guid>(TocDef.InfoVoyTPRTsensor,        TartScalarIds.AresXducerPRTVer),

            new AssociativeEntry<TocDef, Guid>(TocDef.InfoVoyEnv,               TartScalarIds.AresEnvVer),
            new AssociativeEntry<TocDef, Guid>(TocDef.InfoVoyFco,               TartScalarIds.AresFCOVer),
            new AssociativeEntry<TocDef, Guid>(TocDef.InfoVoyGPIB,              TartScalarIds.AresGPIBVer),

            new AssociativeEntry<TocDef, Guid>(TocDef.InfoExtPrt10,             TartScalarIds.InfoVerExtPrt10),
            new AssociativeEntry<TocDef, Guid>(TocDef.InfoExtPrt11,             TartScalarIds.InfoVerExtPrt11),
            new AssociativeEntry<TocDef, Guid>(TocDef.InfoExtPrt12,             TartScalarIds.InfoVerExtPrt12),
            new AssociativeEntry<TocDef, Guid>(TocDef.InfoExtPrt13,             TartScalarIds.InfoVerExtPrt13),


            /*-- G3 Extended Info --*/
            new AssociativeEntry<TocDef, Guid>(TocDef.InfoG3Harmony, TartScalarIds.InfoVerG3Harmony),
            new AssociativeEntry<TocDef, Guid>(TocDef.InfoG3Dsp,     TartScalarIds.InfoVerG3Dsp),
            new AssociativeEntry<TocDef, Guid>(TocDef.InfoG3Fpga,    TartScalarIds.InfoVerG3Fpga),
            new AssociativeEntry<TocDef, Guid>(TocDef.InfoG3Linux,      TartScalarIds.InfoVerG3Linux),
            new AssociativeEntry<TocDef, Guid>(TocDef.InfoG3DisplayJar, TartScalarIds.InfoVerG3DisplayJar),
            new AssociativeEntry<TocDef, Guid>(TocDef.InfoLinkVersion,  TartScalarIds.InfoVerAreslink)
        });
  }
}
