/*
 * Declares the calibration and parameter documents that derive directly from TartCalBaseDoc rather
 * than from a script document. Each class overrides only metadata: its AresCalDocType, its Title,
 * Description and Header text, and in most cases its icons. The base constructor sets the run
 * state to Idle and builds the single CalWaveUI view. DisplayFileName then shows Description on
 * the documents tab and Title elsewhere. Classes that declare no images fall back to the base
 * TartMan icons, and TartDictDoc alone adds menu and command handling for printing.
 */
using CalroVex.Utils;
using CalroVex.CommonComponents.Variables;
using System.Diagnostics;
using System.Drawing;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class TartParameterDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.TartParameters; }
        }

        public override string Title
        {
            get { return Properties.Resources.TartParameterDoc_ShortTitle; }
        }

        public override string Description
        {
            get { return Properties.Resources.TartParameterDoc_Description; }
        }

        public override string Header
        {
            get { return Properties.Resources.TartParameterDoc_Header; }
        }

        /// <summary>
        /// This static DocumentImage hides the base one, and inside the class the unqualified name
        /// binds here. Image16 therefore gets the small gears icon, while Image32 returns the large
        /// icon directly.
        /// </summary>
        public static Image DocumentImage
        {
            get { return Properties.Resources.gears; }
        }

        public override Image Image32
        {
            get { return Properties.Resources.gears_large; }
        }

        public override Image Image16
        {
            get { return DocumentImage; }
        }

    }

    /// <summary>
    /// The temperature document holds metadata only and uses the environmental icons in place of
    /// gears.
    /// </summary>
    public class TartTempDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.Temperature; }
        }

        public override string Title
        {
            get { return Properties.Resources.TartTempDoc_ShortTitle; }
        }

        public override string Description
        {
            get { return Properties.Resources.TartTempDoc_Description; }
        }

        public override string Header
        {
            get { return Properties.Resources.TartTempDoc_Header; }
        }

        /// <summary>
        /// As in TartParameterDoc, DocumentImage is the small icon and backs Image16.
        /// </summary>
        public static Image DocumentImage
        {
            get { return Properties.Resources.environmental_small; }
        }

        public override Image Image32
        {
            get { return Properties.Resources.environmental_large; }
        }

        public override Image Image16
        {
            get { return DocumentImage; }
        }
    }

    public class TartCommutationDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.Commutation; }
        }

        public override string Title
        {
            get { return Properties.Resources.TartCommutationDoc_ShortTitle; }
        }


        public override string Description
        {
            get { return Properties.Resources.TartCommutationDoc_Description; }
        }

        public override string Header
        {
            get { return Properties.Resources.TartCommutationDoc_Header; }
        }

        /// <summary>
        /// DocumentImage and Image32 both return TartMan, and Image16 goes through DocumentImage,
        /// so this document shows the same image at both sizes. The base class instead uses
        /// TartManSmall for Image16.
        /// </summary>
        public static Image DocumentImage
        {
            get { return Properties.Resources.TartMan; }
        }

        public override Image Image32
        {
            get { return Properties.Resources.TartMan; }
        }

        public override Image Image16
        {
            get { return DocumentImage; }
        }

    }

    // Specific Calibrations
    public class AresXducerCalDoc : TartCalBaseDoc
    {
        /// <summary>
        /// The ARES and RSA transducer documents differ only in CalType and resource keys. Both use
        /// the torque icon for DocumentImage and Image32 and the weight icon for Image16.
        /// </summary>
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.AresXducerCal; }
        }
        public override string Title
        {
            get { return Properties.Resources.AresXducerCalDoc_ShortTitle; }
        }
        public override string Description
        {
            get { return Properties.Resources.AresXducerCalDoc_Description; }
        }
        public override string Header
        {
            get { return Properties.Resources.AresXducerCalDoc_Header; }
        }

        public static Image DocumentImage
        {
            get { return Properties.Resources.TorqueNormal; }
        }

        public override Image Image32
        {
            get { return DocumentImage; }
        }

        public override Image Image16
        {
            get { return Properties.Resources.weight; }
        }
    }

    // Specific Calibrations
    public class RSAXducerCalDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.RSAXducerCal; }
        }
        public override string Title
        {
            get { return Properties.Resources.RSAXducerCalDoc_ShortTitle; }
        }
        public override string Description
        {
            get { return Properties.Resources.RSAXducerCalDoc_Description; }
        }
        public override string Header
        {
            get { return Properties.Resources.RSAXducerCalDoc_Header; }
        }

        public static Image DocumentImage
        {
            get { return Properties.Resources.TorqueNormal; }
        }

        public override Image Image32
        {
            get { return DocumentImage; }
        }

        public override Image Image16
        {
            get { return Properties.Resources.weight; }
        }
    }

    // Specific Calibrations
    public class RSAMotorForceCalDoc : TartCalBaseDoc
    {
        /// <summary>
        /// This document and the two that follow, AresMotorTorqueCalDoc and XducerComplCalDoc,
        /// override no image. They show the base TartMan icons through TartCalBaseDoc's Image32 and
        /// Image16.
        /// </summary>
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.RSAMotorForce; }
        }
        public override string Title
        {
            // Title and Header both go through instrumentPrefixTitle, which puts
            // TartInstr.InstrumentTypeName and " : " before the text. DisplayFileName returns
            // Title outside the documents tab, so the instrument type shows there too.
            get { return instrumentPrefixTitle(Properties.Resources.RSAMotorForceCalDoc_ShortTitle) ; }
        }
        public override string Description
        {
            get { return Properties.Resources.RSAMotorForceCalDoc_Description; }
        }
        public override string Header
        {
            get { return instrumentPrefixTitle(Properties.Resources.RSAMotorForceCalDoc_Header); }
        }
    }


    public class AresMotorTorqueCalDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.AresMotorTorque; }
        }
        public override string Title
        {
            get { return Properties.Resources.AresMotorTorqueCalDoc_ShortTitle; }
        }
        public override string Description
        {
            get { return Properties.Resources.AresMotorTorqueCalDoc_Description; }
        }
        public override string Header
        {
            get { return Properties.Resources.AresMotorTorqueCalDoc_Header; }
        }

    }

    public class XducerComplCalDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.XducerCompl; }
        }
        public override string Title
        {
            get { return Properties.Resources.AresCalXdCompShortTitle ; }
        }
        public override string Description
        {
            get { return Properties.Resources.AresCalXdCompDesc ; }
        }
        public override string Header
        {
            // Only the Header is prefixed here; the Title used for display names stays the plain
            // resource.
            get { return instrumentPrefixTitle(Properties.Resources.AresCalXdCompHeader); }
        }
    }
               
    public class ToolExpansionCalDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.ToolExpansion; }
        }
        public override string Title
        {
            get { return Properties.Resources.ToolExpansionCalDoc_ShortTitle; }
        }
        public override string Description
        {
            get { return Properties.Resources.ToolExpansionCalDoc_Description; }
        }
        public override string Header
        {
            get 
            {
                // ActiveGeom queries the instrument's geometry manager on each read, so this check
                // and the name below are two separate lookups. With a geometry named, say, PP25,
                // the header becomes the resource text followed by " : PP25". With no geometry
                // selected, it is the resource text alone.
                if (ActiveGeom != null)
                    return Properties.Resources.ToolExpansionCalDoc_Header + " : " + ActiveGeom.Name;
                return Properties.Resources.ToolExpansionCalDoc_Header; 
            }
        }

        /// <summary>
        /// The tool expansion and tool mass documents use the parallel plate image for
        /// DocumentImage and Image32, and the plate icon for Image16.
        /// </summary>
        public static Image DocumentImage
        {
            get { return Properties.Resources.ParallelPlate2; }
        }

        public override Image Image32
        {
            get { return DocumentImage; }
        }

        public override Image Image16
        {
            get { return Properties.Resources.Plate2; }
        }
    }

    public class ToolMassCalDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.ToolMass; }
        }
        public override string Title
        {
            get { return Properties.Resources.ToolMassCalDoc_ShortTitle; }
        }
        public override string Description
        {
            get { return Properties.Resources.ToolMassCalDoc_Description; }
        }
        public override string Header
        {
            get
            {
                // Same pattern as ToolExpansionCalDoc: when ActiveGeom returns a geometry, its
                // name is appended after " : ". The header is evaluated again on every read, so it
                // follows changes to the selected geometry.
                if (ActiveGeom != null)
                    return Properties.Resources.ToolMassCalDoc_Header + " : " + ActiveGeom.Name; 
                return Properties.Resources.ToolMassCalDoc_Header; 
            }
        }

        public static Image DocumentImage
        {
            get { return Properties.Resources.ParallelPlate2; }
        }

        public override Image Image32
        {
            get { return DocumentImage; }
        }

        public override Image Image16
        {
            get { return Properties.Resources.Plate2; }
        }
    }

    /// <summary>
    /// TartDictDoc declares no icons of its own, so it shows TartMan. It is the only document in
    /// this file that takes part in the print menu.
    /// </summary>
    public class TartDictDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.TartDic; }
        }

        #region Overriden Properties
        public override string Title
        {
            get { return Properties.Resources.TartDictDoc_ShortTitle; }
        }
        public override string Description
        {
            get { return Properties.Resources.TartDictDoc_Description; }
        }
        public override string Header
        {
            get { return Properties.Resources.TartDictDoc_Header; }
        }

        /// <summary>
        /// fake out the print only where print will function
        /// </summary>
        public override bool TweakMenuItem(MenuItemWrapper mi)
        {
            bool handled = false;
            // Only the FilePrint and FilePrintPreview items are touched: each is force-enabled,
            // traced with its menu text and reported as handled. Every other item is left alone
            // and false is returned.
            switch (mi.MenuCmd)
            {
                case "FilePrint":
                case "FilePrintPreview":
                    Trace.WriteLine("TweakMenuItem: " + mi.Text);
                    // Enabling does not depend on any document or instrument state, so both print
                    // items are always enabled for this document.
                    mi.Enabled = true;
                    handled = true;
                    break;
            }
            return handled;
        }
        public override bool HandleCmd(string command, string options)
        {
            bool handled = false;
            // FilePrint is reported as handled with no action taken here, so the command is
            // consumed for this document. FilePrintPreview and every other command return false.
            switch (command)
            {
                case "FilePrint":
                    handled = true;
                    break;
            }
            return handled;
        }
        #endregion
    }
}
