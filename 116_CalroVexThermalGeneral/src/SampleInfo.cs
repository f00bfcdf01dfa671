/*
 * Two serializable data holders: SampleDataImported carries sample, pan and reference values that
 * start as empty strings or zeros with PanType "None", and ReferenceData carries just the
 * reference pan values.
 */
using System;

namespace CalroVex.ThermalGeneral
{


    /// <summary>
    /// Class to hold the Sample information
    /// </summary>
    [Serializable]
    public class SampleDataImported
    {
        public string Name = "";
        public string Operator = "";
        public string Comments = "";
        public string FilePath = "";
        public string Project = "";
        public Int32 SamplePanNumber = 0;
        public double SamplePanMass = 0.0;
        public double SampleSize = 0.0;
        public Int32 ReferencePanNumber = 0;
        public double ReferencePanMass = 0.0;
        public double ReferenceSize = 0.0;
        /// <summary>
        /// Localizable(false) marks "None" as a fixed value that is not to be translated.
        /// </summary>
        [System.ComponentModel.Localizable(false)]
        public String PanType = "None";
    }
    
    [Serializable]
    public class ReferenceData
    {
        public Int32 ReferencePanNumber;
        public double ReferencePanMass;
        public double ReferenceSize;
        public String PanType;

        /// <summary>
        /// Unlike SampleDataImported, the default PanType here is an empty string, not "None".
        /// </summary>
        public ReferenceData()
        {
            ReferencePanNumber = 0;
            ReferencePanMass = 0.0;
            ReferenceSize = 0.0;
            PanType = "";
        }

        /// <summary>
        /// Mass and size always start at zero; only the pan number and pan type come from the
        /// caller.
        /// </summary>
        public ReferenceData(Int32 panNum, [System.ComponentModel.Localizable(false)] String panType)
        {
            ReferencePanNumber = panNum;
            ReferencePanMass = 0.0;
            ReferenceSize = 0.0;
            PanType = panType;
        }
    }

}
