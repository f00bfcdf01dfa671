/*
 * Builds default guided screen sets for a geometry and picks a picture name for each screen.
 * GetGeometryDetail flattens the geometry settings into a token of five underscore-joined slots.
 * GetDefaultWorkflow then picks the plate, cone or cylinder builder. Each builder asks
 * GetWorkflowImage or GetGeometryImage for pictures, and these match that token against ordered
 * regex lists in two static tables. The first matching pattern wins, and no match gives an empty
 * string. All shared state is read-only static data built during type initialization, so the
 * public methods need no particular call order.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Immutable2;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod;

namespace Trios.Bqr
{
    /// <summary>
    /// Static field initializers run in textual order. The slot constants and surface codes are
    /// declared above the two tables because the tables format their patterns from those constants
    /// when the type initializes. If a table moved above a constant, that constant would still be
    /// null at format time, and string.Format would write it as empty text.
    /// </summary>
    public static class BqrMethodWorkflowTemplates
    {
        /// <summary>
        /// A regex wildcard for one slot. It matches any text, including empty text and
        /// underscores, so a pattern using it does not check that slot and can also absorb nearby
        /// separators. Patterns therefore match the token as a whole string, not slot by slot.
        /// </summary>
        public static readonly string Skip = ".*";
        /// <summary>
        /// Placed in a slot, it forces that slot to be empty. Plate and cone tokens leave the
        /// sub-type slot empty, and cylinder tokens leave the two flag slots and the surface slot
        /// empty. This is how each pattern tells the two families apart.
        /// </summary>
        public static readonly string None = "";

        /// <summary>
        /// Sub-type codes go into the first token slot for cylinder types only and are matched
        /// literally. Together with the following separator they also form the geometry-table
        /// bucket key, so "DI" leads to bucket "DI_".
        /// </summary>
        public static readonly string SubType_DWCC = "DW";
        public static readonly string SubType_DIN = "DI";
        public static readonly string SubType_VANE = "VA";
        /// <summary>
        /// Empty, so a group cylinder token starts with "_" followed by the gap, the same shape as
        /// a plate token. Its geometry bucket key is then decided by the gap text alone.
        /// </summary>
        public static readonly string SubType_Any = string.Empty;
        public static readonly string SubType_Recessed = "RE";

        /// <summary>
        /// Takes the two characters after the "sf" prefix of the enum name, so sfSANDBLASTED
        /// becomes "SA". This must use the same Substring(2, 2) rule as the surface finish text in
        /// GetGeometryDetail, or surface-specific images never match.
        /// </summary>
        public static readonly string Surface_SandBlasted = CTSurfaceFinish.sfSANDBLASTED.ToString().Substring(2, 2);
        /// <summary>
        /// sfCROSSHATCHED becomes "CR" by the same two-character rule.
        /// </summary>
        public static readonly string Surface_CrossHatch = CTSurfaceFinish.sfCROSSHATCHED.ToString().Substring(2, 2);

        /// <summary>
        /// Only the default (plate and cone) branch writes these, into the NST and solvent-trap
        /// slots. Patterns test for "T" by position and leave "F" to the broader entries that
        /// follow them.
        /// </summary>
        public static readonly string BoolFlag_T = "T";
        public static readonly string BoolFlag_F = "F";

        /// <summary>
        /// Suffixes appended to a WorkflowScreen name to form a workflow-table key, e.g. TrimSample
        /// plus "_PL" gives "TrimSample_PL". The enum member names must keep matching these keys,
        /// because a missed key yields an empty picture rather than an error.
        /// </summary>
        public static readonly string PlateOrConeImageGroup = "_PL";
        public static readonly string CylindersImageGroup = "_CC";

        /// <summary>
        /// The regex and the token share one slot order: sub type, gap, NST flag, solvent-trap
        /// flag, surface code. The ^ and $ anchors make a pattern cover the whole token. The fixed
        /// underscore after a literal gap keeps "20" from matching a token whose gap is "200".
        /// </summary>
        static readonly string s_imageRegex = "^{0}_{1}_{2}_{3}_{4}$";
        /// <summary>
        /// Produces the token itself. An empty sub type, gap "20", NST false, solvent trap on and
        /// no surface finish give "_20_F_T_".
        /// </summary>
        static readonly string s_imageTokenTemplate = "{0}_{1}_{2}_{3}_{4}";

        /// <summary>
        /// Maps a screen name plus group suffix to an ordered list of (pattern, picture) pairs, and
        /// the first matching entry wins. Each list therefore runs from the most specific pattern
        /// down to an all-wildcard fallback, and a new entry must go above any broader pattern it
        /// overlaps. Example: for "TrimSample_PL" with token "_20_T_F_", the 40, 50 and 60 patterns
        /// fail on the gap. "^_20_T_.*_.*$" then matches, returning TRIM_PLTP_20MM_DISP before the
        /// plain "20" entry is reached. An unlisted gap such as "12" falls through to the last
        /// entry.
        /// </summary>
        static readonly IReadOnlyDictionary<string, List<(string regex, string imagePath)>> s_workflowImageMap = new Dictionary<string, List<(string regex, string imagePath)>>
        {
            {
                "LoadSample_CC",
                new List<(string regex, string imagePath)>()
                {
                    {(string.Format(s_imageRegex, SubType_DWCC, Skip, None, None, None),"LOAD_CNCYL_DBLWALL_SYRINGE") },
                    {(string.Format(s_imageRegex, Skip, Skip, None, None, None),"LOAD_CNCYL_STDCUP_POUR") },
                }
            },
            {
                "VerifyLoad_CC",
                new List<(string regex, string imagePath)>()
                {
                    {(string.Format(s_imageRegex, Skip, Skip, None, None, None),"VERIFY_CNCYL_STDCUP") },
                }
            },
            {
                "Clean1_CC",
                new List<(string regex, string imagePath)>()
                {
                    {(string.Format(s_imageRegex, Skip, Skip, None, None, None),"CLEAN_CNCYL_STDCUP_DETACH") },
                }
            },
            {
                "Clean2_CC",
                new List<(string regex, string imagePath)>()
                {
                    {(string.Format(s_imageRegex, Skip, Skip, None, None, None),"CLEAN_CNCYL_STDCUP_REMOVE") },
                }
            },
            {
                "LoadSample_PL",
                new List<(string regex, string imagePath)>()
                {
                    {(string.Format(s_imageRegex, None, "40", Skip, Skip, Skip),"LOAD_PLTP_40MM_PIPETTE") },
                    {(string.Format(s_imageRegex, None, "50", Skip, Skip, Skip),"LOAD_PLTP_40MM_PIPETTE") },
                    {(string.Format(s_imageRegex, None, "60", Skip, Skip, Skip),"LOAD_PLTP_40MM_PIPETTE") },
                    {(string.Format(s_imageRegex, None, "20", Skip, Skip, Skip),"LOAD_PLTP_20MM_SCOOP") },
                    {(string.Format(s_imageRegex, None, "25", Skip, Skip, Skip),"LOAD_PLTP_20MM_SCOOP") },
                    {(string.Format(s_imageRegex, None, Skip, Skip, Skip, Skip),"LOAD_PLTP_8MM_SCOOP") },
                }
            },
            {
                "TrimSample_PL",
                new List<(string regex, string imagePath)>()
                {
                    {(string.Format(s_imageRegex, None, "40", Skip, Skip, Skip),"TRIM_PLTP_40MM") },
                    {(string.Format(s_imageRegex, None, "50", Skip, Skip, Skip),"TRIM_PLTP_40MM") },
                    {(string.Format(s_imageRegex, None, "60", Skip, Skip, Skip),"TRIM_PLTP_40MM") },
                    {(string.Format(s_imageRegex, None, "20", BoolFlag_T, Skip, Skip),"TRIM_PLTP_20MM_DISP") },
                    {(string.Format(s_imageRegex, None, "20", Skip, BoolFlag_T, Skip),"TRIM_PLTP_20MM_ST") },
                    {(string.Format(s_imageRegex, None, "20", Skip, Skip, Skip),"TRIM_PLTP_20MM_NST") },
                    {(string.Format(s_imageRegex, None, "25", Skip, Skip, Skip),"TRIM_PLTP_20MM_NST") },
                    {(string.Format(s_imageRegex, None, "8", BoolFlag_T, Skip, Skip),"TRIM_PLTP_8MM_DISP") },
                    {(string.Format(s_imageRegex, None, "8", Skip, Skip, Skip),"TRIM_PLTP_8MM") },
                    {(string.Format(s_imageRegex, None, Skip, Skip, Skip, Skip),"TRIM_PLTP_8MM") },
                }
            },
            {
                "VerifyLoad_PL",
                new List<(string regex, string imagePath)>()
                {
                    {(string.Format(s_imageRegex, None, "40", Skip, BoolFlag_T, Skip),"VERIFY_PLTP_40MM_SOLVTRAP") },
                    {(string.Format(s_imageRegex, None, "40", Skip, Skip, Skip),"VERIFY_PLTP_40MM") },
                    {(string.Format(s_imageRegex, None, "50", Skip, Skip, Skip),"VERIFY_PLTP_40MM") },
                    {(string.Format(s_imageRegex, None, "60", Skip, Skip, Skip),"VERIFY_PLTP_40MM") },
                    {(string.Format(s_imageRegex, None, "20", BoolFlag_T, Skip, Skip),"VERIFY_PLTP_20MM_DISP") },
                    {(string.Format(s_imageRegex, None, "25", BoolFlag_T, Skip, Skip),"VERIFY_PLTP_20MM_DISP") },
                    {(string.Format(s_imageRegex, None, "20", Skip, BoolFlag_T, Skip),"VERIFY_PLTP_20MM_SOLVTRAP") },
                    {(string.Format(s_imageRegex, None, "25", Skip, BoolFlag_T, Skip),"VERIFY_PLTP_20MM_SOLVTRAP") },
                    {(string.Format(s_imageRegex, None, "20", Skip, Skip, Skip),"VERIFY_PLTP_20MM_NST") },
                    {(string.Format(s_imageRegex, None, "25", Skip, Skip, Skip),"VERIFY_PLTP_20MM_NST") },
                    {(string.Format(s_imageRegex, None, "8", BoolFlag_T, Skip, Skip),"VERIFY_PLTP_8MM_DISP") },
                    {(string.Format(s_imageRegex, None, Skip, Skip, Skip, Skip),"VERIFY_PLTP_8MM") },
                }
            },
            {
                "Clean1_PL",
                new List<(string regex, string imagePath)>()
                {
                    {(string.Format(s_imageRegex, None, "40", Skip, BoolFlag_T, Skip),"RAISE_PLTP_SOLVTRAP") },
                    {(string.Format(s_imageRegex, None, "40", Skip, Skip, Skip),"RAISE_PLTP_40MM") },
                    {(string.Format(s_imageRegex, None, "50", Skip, Skip, Skip),"RAISE_PLTP_40MM") },
                    {(string.Format(s_imageRegex, None, "60", Skip, Skip, Skip),"RAISE_PLTP_40MM") },
                    {(string.Format(s_imageRegex, None, "60", Skip, Skip, Skip),"RAISE_PLTP_40MM") },
                    {(string.Format(s_imageRegex, None, "20", Skip, BoolFlag_T, Skip),"RAISE_PLTP_SOLVTRAP") },
                    {(string.Format(s_imageRegex, None, "25", Skip, BoolFlag_T, Skip),"RAISE_PLTP_SOLVTRAP") },
                    {(string.Format(s_imageRegex, None, "20", BoolFlag_T, Skip, Skip),"RAISE_PLTP_20MM_DISP") },
                    {(string.Format(s_imageRegex, None, "25", BoolFlag_T, Skip, Skip),"RAISE_PLTP_20MM_DISP") },
                    {(string.Format(s_imageRegex, None, "20", Skip, Skip, Skip),"RAISE_PLTP_20MM_NST") },
                    {(string.Format(s_imageRegex, None, "25", Skip, Skip, Skip),"RAISE_PLTP_20MM_NST") },
                    {(string.Format(s_imageRegex, None, "8", BoolFlag_T, Skip, Skip),"RAISE_PLTP_8MM_DISP") },
                    {(string.Format(s_imageRegex, None, Skip, Skip, Skip, Skip),"RAISE_PLTP_8MM") },
                }
            },
            {
                "Clean2_PL",
                new List<(string regex, string imagePath)>()
                {
                    {(string.Format(s_imageRegex, None, Skip, Skip, Skip, Skip),"CLEAN_PLTP_DETACH") },
                }
            },
            {
                "Clean3_PL",
                new List<(string regex, string imagePath)>()
                {
                    {(string.Format(s_imageRegex, None, Skip, Skip, Skip, Skip),"CLEAN_PLTP") },
                }
            },
            {
                "Clean4_PL",
                new List<(string regex, string imagePath)>()
                {
                    {(string.Format(s_imageRegex, None, Skip, Skip, Skip, Skip),"CLEAN_PLTP_REMOVE") },
                }
            },
        };

        /// <summary>
        /// Keyed by a token's first three characters. For a plate these are "_" plus a one-digit
        /// gap plus "_" (as "_8_") or "_" plus a two-digit gap; for a cylinder they are the sub
        /// type plus "_". Flag- and surface-specific entries come before the plain one in each
        /// list. Example: a 40 mm sandblasted plate gives "_40_F_F_SA". The cross-hatch pattern
        /// needs "CR" at the end and fails, the sandblast pattern matches, and GEOM_PLTP_40MM_SB is
        /// returned. An unlisted prefix such as "_35" finds no bucket and yields an empty name.
        /// </summary>
        static readonly IReadOnlyDictionary<string, List<(string regex, string imagePath)>> s_GeometryImageMap = new Dictionary<string, List<(string regex, string imagePath)>>
        {
            {
                "_8_",
                new List<(string regex, string imagePath)>()
                {
                    {(string.Format(s_imageRegex, None, "8", BoolFlag_T, Skip, Skip),"GEOM_PLTP_8MM_DISP") },
                    {(string.Format(s_imageRegex, None, "8", Skip, Skip, Surface_CrossHatch),"GEOM_PLTP_8MM_XH") },
                    {(string.Format(s_imageRegex, None, "8", Skip, Skip, Surface_SandBlasted),"GEOM_PLTP_8MM_SB") },
                    {(string.Format(s_imageRegex, None, "8", Skip, Skip, Skip),"GEOM_PLTP_8MM") },
                }
            },
            {
                "_12",
                new List<(string regex, string imagePath)>()
                {
                    {(string.Format(s_imageRegex, None, "12", Skip, Skip, Skip),"GEOM_PLTP_12MM") },
                }
            },
            {
                "_20",
                new List<(string regex, string imagePath)>()
                {
                    {(string.Format(s_imageRegex, None, "20", BoolFlag_T, Skip, Skip),"GEOM_PLTP_20MM_DISP") },
                    {(string.Format(s_imageRegex, None, "20", Skip, BoolFlag_T, Surface_SandBlasted),"GEOM_PLTP_20MM_ST_SB") },
                    {(string.Format(s_imageRegex, None, "20", Skip, BoolFlag_T, Surface_CrossHatch),"GEOM_PLTP_20MM_ST_XH") },
                    {(string.Format(s_imageRegex, None, "20", Skip, BoolFlag_T, Skip),"GEOM_PLTP_20MM_ST") },
                    {(string.Format(s_imageRegex, None, "20", Skip, Skip, Surface_SandBlasted),"GEOM_PLTP_20MM_NST_SB") },
                    {(string.Format(s_imageRegex, None, "20", Skip, Skip, Surface_CrossHatch),"GEOM_PLTP_20MM_NST_XH") },
                    {(string.Format(s_imageRegex, None, "20", Skip, Skip, Skip),"GEOM_PLTP_20MM_NST") },
                }
            },
            {
                "_25",
                new List<(string regex, string imagePath)>()
                {
                    {(string.Format(s_imageRegex, None, "25", BoolFlag_T, Skip, Skip),"GEOM_PLTP_25MM_DISP") },
                    {(string.Format(s_imageRegex, None, "25", Skip, Skip, Surface_SandBlasted),"GEOM_PLTP_25MM_SB") },
                    {(string.Format(s_imageRegex, None, "25", Skip, Skip, Skip),"GEOM_PLTP_25MM") },
                }
            },
            {
                "_40",
                new List<(string regex, string imagePath)>()
                {
                    {(string.Format(s_imageRegex, None, "40", Skip, Skip, Surface_CrossHatch),"GEOM_PLTP_40MM_XH") },
                    {(string.Format(s_imageRegex, None, "40", Skip, Skip, Surface_SandBlasted),"GEOM_PLTP_40MM_SB") },
                    {(string.Format(s_imageRegex, None, "40", Skip, Skip, Skip),"GEOM_PLTP_40MM") },
                }
            },
            {
                "_50",
                new List<(string regex, string imagePath)>()
                {
                    {(string.Format(s_imageRegex, None, "50", Skip, Skip, Skip),"GEOM_PLTP_50MM") },
                }
            },
            {
                "_60",
                new List<(string regex, string imagePath)>()
                {
                    {(string.Format(s_imageRegex, None, "60", Skip, Skip, Skip),"GEOM_PLTP_50MM") },
                }
            },
            {
                "RE_",
                new List<(string regex, string imagePath)>()
                {
                    {(string.Format(s_imageRegex, SubType_Recessed, Skip, Skip, Skip, Skip),"GEOM_CNCYL_RECESSED_STDCUP") },
                }
            },
            {
                "VA_",
                new List<(string regex, string imagePath)>()
                {
                    {(string.Format(s_imageRegex, SubType_VANE, "15", Skip, Skip, Skip),"GEOM_CNCYL_15MMVANE_STDCUP") },
                    {(string.Format(s_imageRegex, SubType_VANE, Skip, Skip, Skip, Skip),"GEOM_CNCYL_VANE_STDCUP") },
                }
            },
            {
                "DI_",
                new List<(string regex, string imagePath)>()
                {
                    {(string.Format(s_imageRegex, SubType_DIN, "15", Skip, Skip, Skip),"GEOM_CNCYL_15MMDIN_STDCUP") },
                    {(string.Format(s_imageRegex, SubType_DIN, Skip, Skip, Skip, Skip),"GEOM_CNCYL_DIN_STDCUP") },
                }
            },
            {
                "DW_",
                new List<(string regex, string imagePath)>()
                {
                    {(string.Format(s_imageRegex, SubType_DWCC, Skip, Skip, Skip, Skip),"GEOM_CNCYL_DBLWALL") },
                }
            },

        };

        /// <summary>
        /// Builds the token that drives both picture tables. Cylinder types fill the first slot
        /// with a sub-type code and leave the three non-gap slots after it empty. Every other type
        /// leaves the first slot empty and writes T/F flags and a surface code. Examples: a DIN
        /// cylinder with DimensionA "15" and no GapValue gives "DI_15___". A plate with GapValue
        /// "8", IsNST "True" and no solvent-trap entry gives "_8_T_F_".
        /// </summary>
        public static string GetGeometryDetail(IImmutableDictionary<GeometryValidationItem, string> geometry)
        {
            string instrumentGeometryType = geometry.Get(GeometryValidationItem.GeometryType);
            // Enum.Parse matches case-sensitively here and throws ArgumentException for text that
            // is not a CTGeometryTypeEnum member. A dictionary without a valid type name therefore
            // fails before any token is built.
            CTGeometryTypeEnum geometryType = (CTGeometryTypeEnum)Enum.Parse(typeof(CTGeometryTypeEnum), instrumentGeometryType);
            string gapValue;
            // An explicit GapValue takes priority, and DimensionA (the plate or bob diameter that
            // the image patterns name) is used only when GapValue is absent.
            if (!geometry.TryGet(GeometryValidationItem.GapValue, out gapValue))
            {
                gapValue = geometry.Get(GeometryValidationItem.DimensionA);
            }
            // Every switch branch below assigns all four modifiers, which the compiler requires
            // before they reach string.Format.
            string subTypeModifier, solventTrapModifier, nstModifier, surfaceFinishModifier;
            // True only when the entry exists and parses as a boolean true. A missing entry, text
            // such as "yes", and "False" all give false, which the default branch writes as "F".
            bool isNST = geometry.TryGet(GeometryValidationItem.IsNST, out string nstValue) && bool.TryParse(nstValue, out bool nstFlag) && nstFlag;
            // Parsed by the same rule. The cylinder branches ignore both flags, so these two
            // lookups only shape plate and cone tokens.
            bool hasSolventTrap = geometry.TryGet(GeometryValidationItem.InstallSolventTrap, out string solventValue) && bool.TryParse(solventValue, out bool solventFlag) && solventFlag;
            // Only the five cylinder-family types are listed. Plate, cone and any other type take
            // the default branch and get the plate-style token.
            switch (geometryType)
            {
                case CTGeometryTypeEnum.gtCC_DIN:
                    subTypeModifier = SubType_DIN;
                    // Cylinder tokens must keep the three trailing slots empty, because the
                    // cylinder patterns put None there. Writing "F" instead would make every "_CC"
                    // and cylinder geometry pattern fail, leaving the pictures empty.
                    solventTrapModifier = nstModifier = surfaceFinishModifier = string.Empty;
                    break;
                case CTGeometryTypeEnum.gtCC_VANE:
                    subTypeModifier = SubType_VANE;
                    solventTrapModifier = nstModifier = surfaceFinishModifier = string.Empty;
                    break;
                case CTGeometryTypeEnum.gtCC_RECESSED_STANDARD:
                    subTypeModifier = SubType_Recessed;
                    solventTrapModifier = nstModifier = surfaceFinishModifier = string.Empty;
                    break;
                case CTGeometryTypeEnum.gtDWCC:
                    subTypeModifier = SubType_DWCC;
                    solventTrapModifier = nstModifier = surfaceFinishModifier = string.Empty;
                    break;
                // With an empty sub type the token reads like "_15___". The "_CC" patterns whose
                // first slot is a wildcard still match it, while the sub-type-specific ones do
                // not.
                case CTGeometryTypeEnum.gtCC_GROUP:
                    subTypeModifier = SubType_Any;
                    solventTrapModifier = nstModifier = surfaceFinishModifier = string.Empty;
                    break;
                // Every type not listed above builds an empty sub type plus T/F flags.
                default: // Plate and cone geometries
                    // An empty sub type makes the token start with "_", so GetGeometryImage's
                    // bucket becomes "_" plus the leading gap characters.
                    subTypeModifier = string.Empty;
                    nstModifier = isNST ? BoolFlag_T : BoolFlag_F;
                    solventTrapModifier = hasSolventTrap ? BoolFlag_T : BoolFlag_F;
                    // The stored finish text is cut with the same Substring(2, 2) rule as the
                    // surface constants. A value in the enum-name form therefore gives the same
                    // two letters the patterns expect, and the value needs at least four
                    // characters for this call. An absent entry leaves the slot empty, so only
                    // surface-neutral patterns can match.
                    surfaceFinishModifier = geometry.TryGet(GeometryValidationItem.SurfaceFinish, out string surfaceFinish) ? surfaceFinish.Substring(2, 2) : string.Empty;
                    break;
            }
            // Arguments go in slot order, so nstModifier precedes solventTrapModifier; swapping
            // them would send a solvent trap to the NST patterns. All arguments are already
            // strings, so the gap text is inserted as stored and compared as text. For example,
            // "40.0" would miss every "40" pattern.
            return string.Format(CultureInfo.InvariantCulture, s_imageTokenTemplate, subTypeModifier, gapValue, nstModifier, solventTrapModifier, surfaceFinishModifier);
        }

        /// <summary>
        /// Returns the default screen set for one geometry. The token is computed once and shared
        /// by every screen, so all pictures agree on the same settings. The type is parsed again to
        /// pick the builder, and the solvent-trap flag is reread because the plate and cone
        /// builders also use it to choose instruction texts.
        /// </summary>
        public static IImmutableDictionary<WorkflowScreen, BqrWorkFlowScreenModel> GetDefaultWorkflow(
            IImmutableDictionary<GeometryValidationItem, string> geometry)
        {
            string geometryDetail = GetGeometryDetail(geometry);

            // Same parse as inside GetGeometryDetail, which runs first, so an invalid type name
            // has already thrown before this line.
            string instrumentGeometryType =  geometry.Get(GeometryValidationItem.GeometryType);
            CTGeometryTypeEnum geometryType = (CTGeometryTypeEnum)Enum.Parse(typeof(CTGeometryTypeEnum), instrumentGeometryType);

            // Same rule as in GetGeometryDetail: only an existing entry that parses to true
            // counts.
            bool hasSolventTrap = geometry.TryGet(GeometryValidationItem.InstallSolventTrap, out string solventValue) && bool.TryParse(solventValue, out bool solventFlag) && solventFlag;

            switch (geometryType)
            {
                case CTGeometryTypeEnum.gtPLATE:
                    {
                        return GetDefaultPlateWorkflow(geometryDetail, hasSolventTrap);
                    }
                case CTGeometryTypeEnum.gtCONE:
                    {
                        return GetDefaultConeWorkflow(geometryDetail, hasSolventTrap);
                    }
                // gtCC_GROUP shares the default branch. The other cylinder sub types and any
                // unlisted type also arrive here and get the five-screen cylinder set.
                case CTGeometryTypeEnum.gtCC_GROUP:
                default:
                    {
                        return GetDefaultCylinderWorkflow(geometryDetail);
                    }
            }
        }

        /// <summary>
        /// Eight screens, from loading to reinstalling. Each picture comes from its own "_PL"
        /// bucket, except Reinstall, which shows the geometry picture picked by the token's bucket.
        /// A solvent trap switches VerifyLoad to the solvent-trap instructions and gives Clean1 the
        /// solvent-trap raise-head text as its instructions; without one, Clean1's instructions are
        /// empty. TrimSample and VerifyLoad use BqrWorkFlowGapAction.Zero here.
        /// </summary>
        static IImmutableDictionary<WorkflowScreen, BqrWorkFlowScreenModel> GetDefaultPlateWorkflow(string geometryDetail, bool solventTrap) =>
            ImmutableDictionary<WorkflowScreen, BqrWorkFlowScreenModel>.Create
            (
                WorkflowScreen.LoadSample,
                new BqrWorkFlowScreenModel(
                    0.12,
                    BqrWorkFlowGapAction.Zero,
                    Properties.Resources.BqrMethodLoadScreenDefaultTitle,
                    Properties.Resources.BqrMethodPlateLoadScreenDefaultInstructions,
                    GetWorkflowImage(WorkflowScreen.LoadSample.ToString() + PlateOrConeImageGroup, geometryDetail),
                    Properties.Resources.BqrMethodPlateLoadScreenDefaultAction),
                WorkflowScreen.TrimSample,
                new BqrWorkFlowScreenModel(
                    0.00105,
                    BqrWorkFlowGapAction.Zero,
                    Properties.Resources.BqrMethodTrimScreenDefaultTitle,
                    Properties.Resources.BqrMethodTrimScreenDefaultInstructions,
                    GetWorkflowImage(WorkflowScreen.TrimSample.ToString() + PlateOrConeImageGroup,  geometryDetail),
                    Properties.Resources.BqrMethodTrimScreenDefaultAction),
                WorkflowScreen.VerifyLoad,
                new BqrWorkFlowScreenModel(
                    0.001,
                    BqrWorkFlowGapAction.Zero,
                    Properties.Resources.BqrMethodVerifyScreenDefaultTitle,
                    solventTrap ?
                        Properties.Resources.BqrMethodPlateSolventTrapVerifyScreenDefaultInstructions :
                        Properties.Resources.BqrMethodPlateVerifyScreenDefaultInstructions,
                    GetWorkflowImage(WorkflowScreen.VerifyLoad.ToString() + PlateOrConeImageGroup, geometryDetail),
                    Properties.Resources.BqrMethodPlateVerifyScreenDefaultAction),
                WorkflowScreen.Clean1,
                new BqrWorkFlowScreenModel(
                    0.12,
                    BqrWorkFlowGapAction.Max,
                    Properties.Resources.BqrMethodPlateRaiseHeadScreenDefaultTitle,
                    solventTrap ?
                        Properties.Resources.BqrMethodPlateSolventTrapRaiseHeadScreenDefaultAction :
                        string.Empty,
                    GetWorkflowImage(WorkflowScreen.Clean1.ToString() + PlateOrConeImageGroup, geometryDetail),
                    Properties.Resources.BqrMethodPlateRaiseHeadScreenDefaultAction),
                WorkflowScreen.Clean2,
                new BqrWorkFlowScreenModel(
                    0.12,
                    BqrWorkFlowGapAction.Max,
                    Properties.Resources.BqrMethodPlateDetachGeometryScreenDefaultTitle,
                    Properties.Resources.BqrMethodPlateDetachGeometryScreenDefaultInstructions,
                    GetWorkflowImage(WorkflowScreen.Clean2.ToString() + PlateOrConeImageGroup, geometryDetail),
                    Properties.Resources.BqrMethodPlateDetachGeometryScreenDefaultAction),
                WorkflowScreen.Clean3,
                new BqrWorkFlowScreenModel(
                    0.12,
                    BqrWorkFlowGapAction.Zero,
                    Properties.Resources.BqrMethodPlateCleanScreenDefaultTitle,
                    Properties.Resources.BqrMethodPlateCleanScreenDefaultInstructions,
                    GetWorkflowImage(WorkflowScreen.Clean3.ToString() + PlateOrConeImageGroup, geometryDetail),
                    Properties.Resources.BqrMethodFinalScreenDefaultAction),
                WorkflowScreen.Clean4,
                new BqrWorkFlowScreenModel(
                    0.12,
                    BqrWorkFlowGapAction.Zero,
                    Properties.Resources.BqrMethodPlateCleanScreenDefaultTitle,
                    Properties.Resources.BqrMethodPlateCleanStuckScreenDefaultInstructions,
                    GetWorkflowImage(WorkflowScreen.Clean4.ToString() + PlateOrConeImageGroup, geometryDetail),
                    Properties.Resources.BqrMethodFinalScreenDefaultAction),
                WorkflowScreen.Reinstall,
                new BqrWorkFlowScreenModel(
                    0.12,
                    BqrWorkFlowGapAction.Max,
                    Properties.Resources.BqrMethodPlateReinstallScreenDefaultTitle,
                    Properties.Resources.BqrMethodPlateReinstallScreenDefaultInstructions,
                    GetGeometryImage(geometryDetail),
                    Properties.Resources.BqrMethodPlateReinstallScreenDefaultAction)
            );

        /// <summary>
        /// Matches the plate set screen for screen, except that TrimSample and VerifyLoad use
        /// BqrWorkFlowGapAction.Gap instead of Zero. It reuses the "_PL" buckets and the plate
        /// resource texts, so keeping the two sets in step takes edits in both builders.
        /// </summary>
        static IImmutableDictionary<WorkflowScreen, BqrWorkFlowScreenModel> GetDefaultConeWorkflow(string geometryDetail, bool solventTrap) =>
            ImmutableDictionary<WorkflowScreen, BqrWorkFlowScreenModel>.Create
            (
                WorkflowScreen.LoadSample,
                new BqrWorkFlowScreenModel(
                    0.12,
                    BqrWorkFlowGapAction.Zero,
                    Properties.Resources.BqrMethodLoadScreenDefaultTitle,
                    Properties.Resources.BqrMethodPlateLoadScreenDefaultInstructions,
                    GetWorkflowImage(WorkflowScreen.LoadSample.ToString() + PlateOrConeImageGroup, geometryDetail),
                    Properties.Resources.BqrMethodPlateLoadScreenDefaultAction),
                WorkflowScreen.TrimSample,
                new BqrWorkFlowScreenModel(
                    0.00105,
                    BqrWorkFlowGapAction.Gap,
                    Properties.Resources.BqrMethodTrimScreenDefaultTitle,
                    Properties.Resources.BqrMethodTrimScreenDefaultInstructions,
                    GetWorkflowImage(WorkflowScreen.TrimSample.ToString() + PlateOrConeImageGroup, geometryDetail),
                    Properties.Resources.BqrMethodTrimScreenDefaultAction),
                WorkflowScreen.VerifyLoad,
                new BqrWorkFlowScreenModel(
                    0.001,
                    BqrWorkFlowGapAction.Gap,
                    Properties.Resources.BqrMethodVerifyScreenDefaultTitle,
                    solventTrap ?
                        Properties.Resources.BqrMethodPlateSolventTrapVerifyScreenDefaultInstructions :
                        Properties.Resources.BqrMethodPlateVerifyScreenDefaultInstructions,
                    GetWorkflowImage(WorkflowScreen.VerifyLoad.ToString() + PlateOrConeImageGroup, geometryDetail),
                    Properties.Resources.BqrMethodPlateVerifyScreenDefaultAction),
                WorkflowScreen.Clean1,
                new BqrWorkFlowScreenModel(
                    0.12,
                    BqrWorkFlowGapAction.Max,
                    Properties.Resources.BqrMethodPlateRaiseHeadScreenDefaultTitle,
                    solventTrap ?
                        Properties.Resources.BqrMethodPlateSolventTrapRaiseHeadScreenDefaultAction :
                        string.Empty,
                    GetWorkflowImage(WorkflowScreen.Clean1.ToString() + PlateOrConeImageGroup, geometryDetail),
                    Properties.Resources.BqrMethodPlateRaiseHeadScreenDefaultAction),
                WorkflowScreen.Clean2,
                new BqrWorkFlowScreenModel(
                    0.12,
                    BqrWorkFlowGapAction.Max,
                    Properties.Resources.BqrMethodPlateDetachGeometryScreenDefaultTitle,
                    Properties.Resources.BqrMethodPlateDetachGeometryScreenDefaultInstructions,
                    GetWorkflowImage(WorkflowScreen.Clean2.ToString() + PlateOrConeImageGroup, geometryDetail),
                    Properties.Resources.BqrMethodPlateDetachGeometryScreenDefaultAction),
                WorkflowScreen.Clean3,
                new BqrWorkFlowScreenModel(
                    0.12,
                    BqrWorkFlowGapAction.Zero,
                    Properties.Resources.BqrMethodPlateCleanScreenDefaultTitle,
                    Properties.Resources.BqrMethodPlateCleanScreenDefaultInstructions,
                    GetWorkflowImage(WorkflowScreen.Clean3.ToString() + PlateOrConeImageGroup, geometryDetail),
                    Properties.Resources.BqrMethodFinalScreenDefaultAction),
                WorkflowScreen.Clean4,
                new BqrWorkFlowScreenModel(
                    0.12,
                    BqrWorkFlowGapAction.Zero,
                    Properties.Resources.BqrMethodPlateCleanScreenDefaultTitle,
                    Properties.Resources.BqrMethodPlateCleanStuckScreenDefaultInstructions,
                    GetWorkflowImage(WorkflowScreen.Clean4.ToString() + PlateOrConeImageGroup, geometryDetail),
                    Properties.Resources.BqrMethodFinalScreenDefaultAction),
                WorkflowScreen.Reinstall,
                new BqrWorkFlowScreenModel(
                    0.12,
                    BqrWorkFlowGapAction.Max,
                    Properties.Resources.BqrMethodPlateReinstallScreenDefaultTitle,
                    Properties.Resources.BqrMethodPlateReinstallScreenDefaultInstructions,
                    GetGeometryImage(geometryDetail),
                    Properties.Resources.BqrMethodPlateReinstallScreenDefaultAction)
            );

        /// <summary>
        /// Five screens: the returned dictionary has no TrimSample, Clean3 or Clean4 keys. Pictures
        /// come from the "_CC" buckets, whose patterns expect empty flag and surface slots, and the
        /// solvent-trap setting plays no part. Reinstall uses the geometry picture and the shared
        /// final-screen action text.
        /// </summary>
        static IImmutableDictionary<WorkflowScreen, BqrWorkFlowScreenModel> GetDefaultCylinderWorkflow(string geometryDetail) =>
            ImmutableDictionary<WorkflowScreen, BqrWorkFlowScreenModel>.Create
            (
                WorkflowScreen.LoadSample,
                new BqrWorkFlowScreenModel(
                    0.115,
                    BqrWorkFlowGapAction.Zero,
                    Properties.Resources.BqrMethodLoadScreenDefaultTitle,
                    Properties.Resources.BqrMethodCylinderLoadScreenDefaultInstructions,
                    GetWorkflowImage(WorkflowScreen.LoadSample.ToString() + CylindersImageGroup, geometryDetail),
                    Properties.Resources.BqrMethodCylinderLoadScreenDefaultAction),
                WorkflowScreen.VerifyLoad,
                new BqrWorkFlowScreenModel(
                    0.001,
                    BqrWorkFlowGapAction.Gap,
                    Properties.Resources.BqrMethodVerifyScreenDefaultTitle,
                    Properties.Resources.BqrMethodCylinderVerifyScreenDefaultInstructions,
                    GetWorkflowImage(WorkflowScreen.VerifyLoad.ToString() + CylindersImageGroup, geometryDetail),
                    Properties.Resources.BqrMethodCylinderVerifyScreenDefaultAction),
                WorkflowScreen.Clean1,
                new BqrWorkFlowScreenModel(
                    0.115,
                    BqrWorkFlowGapAction.Max,
                    Properties.Resources.BqrMethodCylinderDetachGeometryScreenDefaultTitle,
                    Properties.Resources.BqrMethodCylinderDetachGeometryScreenDefaultInstructions,
                    GetWorkflowImage(WorkflowScreen.Clean1.ToString() + CylindersImageGroup, geometryDetail),
                    Properties.Resources.BqrMethodCylinderDetachGeometryScreenDefaultAction),
                WorkflowScreen.Clean2,
                new BqrWorkFlowScreenModel(
                    0.115,
                    BqrWorkFlowGapAction.Zero,
                    Properties.Resources.BqrMethodCylinderCleanScreenDefaultTitle,
                    Properties.Resources.BqrMethodCylinderCleanScreenDefaultInstructions,
                    GetWorkflowImage(WorkflowScreen.Clean2.ToString() + CylindersImageGroup, geometryDetail),
                    Properties.Resources.BqrMethodCylinderCleanScreenDefaultAction),
                WorkflowScreen.Reinstall,
                new BqrWorkFlowScreenModel(
                    0.115,
                    BqrWorkFlowGapAction.Max,
                    Properties.Resources.BqrMethodCylinderReinstallScreenDefaultTitle,
                    Properties.Resources.BqrMethodCylinderReinstallScreenDefaultInstructions,
                    GetGeometryImage(geometryDetail),
                    Properties.Resources.BqrMethodFinalScreenDefaultAction)
            );


        /// <summary>
        /// imageBucket must be an exact workflow-table key such as "Clean1_PL", and imageTemplate
        /// is a token from GetGeometryDetail. An unknown bucket and a token that no pattern matches
        /// both give an empty string, not null. Example: "LoadSample_CC" with "DW_20___" matches
        /// the double-wall pattern first. "DI_20___" fails that pattern and falls to the
        /// standard-cup one.
        /// </summary>
        public static string GetWorkflowImage(string imageBucket, string imageTemplate)
        {
            if (s_workflowImageMap.TryGetValue(imageBucket, out var images))
            {
                // Where falls through to FirstOrDefault, which stops at the first matching pattern
                // in list order. The "??" turns its null for no match into an empty name.
                return images.Where(x => Regex.IsMatch(imageTemplate, x.regex))
                    .Select(x => x.imagePath).FirstOrDefault() ?? string.Empty;
            }
            return string.Empty;
        }
        /// <summary>
        /// Picks the geometry picture from the token alone, using its first three characters as the
        /// bucket key. Example: "VA_15___" selects bucket "VA_". There the 15 mm vane pattern
        /// matches before the general vane pattern, and GEOM_CNCYL_15MMVANE_STDCUP is returned.
        /// </summary>
        public static string GetGeometryImage(string imageTemplate)
        {
            // A token from GetGeometryDetail holds four separators, so it has at least four
            // characters and this Substring stays in range. A shorter string passed in directly
            // would throw ArgumentOutOfRangeException.
            string imageBucket = imageTemplate.Substring(0, 3);
            if (s_GeometryImageMap.TryGetValue(imageBucket, out var images))
            {
                return images.Where(x => Regex.IsMatch(imageTemplate, x.regex))
                    .Select(x => x.imagePath).FirstOrDefault() ?? string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// A null or empty dictionary returns an empty name without any parsing. A non-empty one
        /// still needs a valid GeometryType entry, because GetGeometryDetail parses it.
        /// </summary>
        public static string GetGeometryImage(IImmutableDictionary<GeometryValidationItem, string> geometry)
        {
            if (geometry is null || geometry.Any() == false)
            {
                return string.Empty;
            }
            string geometryDetail = GetGeometryDetail(geometry);
            // Goes through the string overload, so the same three-character bucket rule and
            // first-match order apply.
            return GetGeometryImage(geometryDetail);
        }

    }
}
