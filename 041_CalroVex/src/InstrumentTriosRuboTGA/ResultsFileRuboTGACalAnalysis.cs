using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Mercury.General;
using CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX;

namespace CalroVex.InstrumentTriosRuboTGA
{
    /// <summary>
	/// This class represents the Quatalix TGA cal analysis result file
	/// </summary>
	public class ResultsFileRuboTGACalAnalysis : ResultsFileMercuryCalAnalysis
    {
        /// <summary>
        /// This holds all the TGA specific publishable room temperature information
        /// </summary>
        public TGACmdGetRoomTemperatureResponse RoomTemperatureResponse = new TGACmdGetRoomTemperatureResponse();

        /// <summary>
        /// Constructor of Class
        /// </summary>
        public ResultsFileRuboTGACalAnalysis()
        {
            // Marks results from this class as coming from the Rubo TGA so shared results code can
            // tell them apart from other instrument files.
            InstrumentType = InstrumentType.RuboTGA;
        }
        /// <summary>
		/// This property returns the type of object
		/// </summary>
		protected override Int16 ObjectTypeId
        {
            // The type id is unique to this results file class and is fixed, so changing it
            // changes how existing files of this type are identified.
            get { return 13621; }
        }

        /// <summary>
        /// This method clones the object
        /// </summary>
        /// <returns>Clone an object instance</returns>
        public override object Clone()
        {

            // Holding Key for the whole copy keeps the source from changing while its state is
            // read into the clone.
            lock (Key)  // note that CopyFrom is not locked since it is a public method
            {
                // The clone is built with this class's constructor so its type, InstrumentType and
                // room temperature holder match the source before the copy.
                ResultsFileRuboTGACalAnalysis clone = new ResultsFileRuboTGACalAnalysis();

                clone.CopyFrom(this);

                return clone;
            }
        }

        /// <summary>
        /// This method clones the object with only the selected zones
        /// </summary>
        /// <returns>Clone an object instance</returns>
        public override object CloneSelectedZones(List<int> zoneIndices)
        {

            lock (Key)  // note that CopyFrom is not locked since it is a public method
            {
                ResultsFileRuboTGACalAnalysis clone = new ResultsFileRuboTGACalAnalysis();

                // Only the zones whose indices are listed are copied; how empty or out-of-range
                // indices are handled depends on CopyFromSelectedZones.
                clone.CopyFromSelectedZones(this, zoneIndices);

                return clone;
            }
        }
    }
}
