/*
 * Works out the file name of an animated PNG that illustrates an asphalt setup step. The
 * constructor stores the temperature system and geometry. GetImageFileName picks a per-system
 * table that maps the image type to a sequence number, and the geometry diameter chooses between 8
 * and 25 mm variants. Peltier, PinchPeltier and UPP share one table, while Julabo and the
 * oven-on-platform system each have their own; other systems yield an empty name.
 */
using System.Globalization;

using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Asphalt
{
    public class AsphaltImageHelper
    {
		/// <summary>
		/// Both values are fixed after construction, since their setters are private.
		/// </summary>
		public AsphaltImageHelper(TemperatureSystem temperatureSystem, IGeometry geometry)
        {
            TemperatureSystem = temperatureSystem;
            Geometry = geometry;
        }

        public TemperatureSystem TemperatureSystem { get; private set; }
        public IGeometry Geometry { get; private set; }

        /// <summary>
        /// Diameter of a ParallelPlate geometry multiplied by 1000, or 0 for any other or null
        /// geometry; e.g. Diameter 0.025 gives 25.
        /// </summary>
        public double GeometryDiameter
        {
            get
            {
                ParallelPlate plateGeometry = Geometry as ParallelPlate;
                if(plateGeometry != null)
                    return plateGeometry.Diameter * 1000d;
                return 0;
            }
        }

        /// <summary>
        /// Snaps the diameter to 25 when it is above 10, and to 8 otherwise, including the 0
        /// returned for non-plate geometries; e.g. 25 gives 25, while 8 and exactly 10 both give 8.
        /// </summary>
        public int NominalGeometryDiameter
        {
            get
            {
                if (GeometryDiameter > 10)
                    return 25;
                return 8;
            }
        }

        /// <summary>
        /// Returns "sequence{n}.apng" or "sequence{n}_{d}mm.apng", where n comes from the system's
        /// table and d is NominalGeometryDiameter. Systems without a table (Cube, OvenDtm,
        /// OvenForDma or any unlisted value), and image types missing from a table, leave n at -1
        /// and give string.Empty. E.g. Peltier with LoadSample on a 25 mm plate gives
        /// "sequence13_25mm.apng".
        /// </summary>
        public string GetImageFileName(AsphaltImage imageType)
        {
            int sequenceIndex = -1;
            bool hasGeometrySize = false;
            switch (TemperatureSystem)
            {
                case TemperatureSystem.Julabo:
                    {
                        sequenceIndex = GetImageInformationJulabo(imageType, out hasGeometrySize);
                    }
                    break;
                case TemperatureSystem.OvenOnPlatform:
                    {
                        sequenceIndex = GetImageInformationOven(imageType, out hasGeometrySize);
                    }
                    break;
                case TemperatureSystem.PinchPeltier:
                case TemperatureSystem.Peltier:
                    {
                        sequenceIndex = GetImageInformationPeltier(imageType, out hasGeometrySize);
                    }
                    break;
                case TemperatureSystem.UPP:
                    {
                        sequenceIndex = GetImageInformationUpp(imageType, out hasGeometrySize);
                    }
                    break;
                case TemperatureSystem.Cube:
                    break;
                case TemperatureSystem.OvenDtm:
                    break;
                case TemperatureSystem.OvenForDma:
                    break;
            }

            string fileName;
            // Only positive indexes produce a name; the -1 default means no image.
            if (sequenceIndex > 0)
            {
                if (hasGeometrySize)
                    fileName = string.Format(CultureInfo.InvariantCulture, "sequence{0}_{1}mm.apng", sequenceIndex, NominalGeometryDiameter);
                else
                    fileName = string.Format(CultureInfo.InvariantCulture, "sequence{0}.apng", sequenceIndex);
            }
            else
                fileName = string.Empty;

            return fileName;
        }

        /// <summary>
        /// Peltier table. AttachGeometry already encodes the plate size in its index (5 for 25 mm,
        /// 2 for 8 mm), so it drops the size suffix, while every other listed step keeps it. Clean
        /// is not listed here and returns -1.
        /// </summary>
        private int GetImageInformationPeltier(AsphaltImage imageType, out bool includeGeometrySize)
        {
            int sequenceIndex = -1;
            includeGeometrySize = true;
            switch (imageType)
            {
                case AsphaltImage.AttachGeometry:
                    sequenceIndex = NominalGeometryDiameter == 25 ? 5 : 2;
                    includeGeometrySize = false;
                    break;
                case AsphaltImage.Open:
                    sequenceIndex = 7;
                    break;
                case AsphaltImage.Close:
                    sequenceIndex = 9;
                    break;
                case AsphaltImage.LoadSample:
                    sequenceIndex = 13;
                    break;
                case AsphaltImage.TrimSample:
                    sequenceIndex = 16;
                    break;
                case AsphaltImage.RaiseHead:
                    sequenceIndex = 19;
                    break;
                case AsphaltImage.ZeroGap:
                    sequenceIndex = 22;
                    break;
                case AsphaltImage.RaiseHeadNoSample:
                    sequenceIndex = 25;
                    break;
                case AsphaltImage.LowerHeadNoSample:
                    sequenceIndex = 28;
                    break;
                case AsphaltImage.LowerHeadWithSample:
                    sequenceIndex = 31;
                    break;
            }
            return sequenceIndex;
        }

        /// <summary>
        /// UPP uses exactly the Peltier indexes and suffix rule.
        /// </summary>
        private int GetImageInformationUpp(AsphaltImage imageType, out bool includeGeometrySize)
        {
            return GetImageInformationPeltier(imageType, out includeGeometrySize);
        }

        /// <summary>
        /// Oven table: each listed index is one above the Peltier index for the same step, e.g.
        /// LoadSample 14 versus 13. Clean is not listed and returns -1.
        /// </summary>
        private int GetImageInformationOven(AsphaltImage imageType, out bool includeGeometrySize)
        {
            int sequenceIndex = -1;
            includeGeometrySize = true;
            switch (imageType)
            {
                case AsphaltImage.AttachGeometry:
                    sequenceIndex = NominalGeometryDiameter == 25 ? 6 : 3;
                    includeGeometrySize = false;
                    break;
                case AsphaltImage.Open:
                    sequenceIndex = 8;
                    break;
                case AsphaltImage.Close:
                    sequenceIndex = 10;
                    break;
                case AsphaltImage.LoadSample:
                    sequenceIndex = 14;
                    break;
                case AsphaltImage.TrimSample:
                    sequenceIndex = 17;
                    break;
                case AsphaltImage.RaiseHead:
                    sequenceIndex = 20;
                    break;
                case AsphaltImage.ZeroGap:
                    sequenceIndex = 23;
                    break;
                case AsphaltImage.RaiseHeadNoSample:
                    sequenceIndex = 26;
                    break;
                case AsphaltImage.LowerHeadNoSample:
                    sequenceIndex = 29;
                    break;
                case AsphaltImage.LowerHeadWithSample:
                    sequenceIndex = 32;
                    break;
            }
            return sequenceIndex;
        }

        /// <summary>
        /// Julabo table: it lists Clean (11) but not Open or Close, so those two return -1 and an
        /// empty file name. The other steps are one below the Peltier index, e.g. LoadSample 12
        /// versus 13.
        /// </summary>
        private int GetImageInformationJulabo(Asphalt.AsphaltImage imageType, out bool includeGeometrySize)
        {
            int sequenceIndex = -1;
            includeGeometrySize = true;
            switch (imageType)
            {
                case AsphaltImage.AttachGeometry:
                    sequenceIndex = NominalGeometryDiameter == 25 ? 4 : 1;
                    includeGeometrySize = false;
                    break;
                case AsphaltImage.Clean:
                    sequenceIndex = 11;
                    break;
                case AsphaltImage.LoadSample:
                    sequenceIndex = 12;
                    break;
                case AsphaltImage.TrimSample:
                    sequenceIndex = 15;
                    break;
                case AsphaltImage.RaiseHead:
                    sequenceIndex = 18;
                    break;
                case AsphaltImage.ZeroGap:
                    sequenceIndex = 21;
                    break;
                case AsphaltImage.RaiseHeadNoSample:
                    sequenceIndex = 24;
                    break;
                case AsphaltImage.LowerHeadNoSample:
                    sequenceIndex = 27;
                    break;
                case AsphaltImage.LowerHeadWithSample:
                    sequenceIndex = 30;
                    break;
            }
            return sequenceIndex;
        }
    }
}
