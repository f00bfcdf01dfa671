/*
 * Holds the inputs for kinetics transforms: the IHasKinetics values (activation energy,
 * pre-exponential factor, valid temperature range, reaction orders and model) together with either
 * a temperature sweep for rate constants or the temperature and conversion ranges, steps,
 * conversion type and log flag for conversion work. Both classes copy their own fields from
 * another instance and pass the kinetics values to KineticsHelper.Copy. Both test temperatures
 * against the inclusive TempMin–TempMax range. ConversionParameters can also put start and end
 * values in order and pull a temperature into range.
 */
namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    public class KineticsParameters : IHasKinetics
    {
        public KineticsParameters()
        {
            InitialTemp = 100;
            FinalTemp = 200;
            NumPoints = 100;
        }

        /// <summary>
        /// Fills this instance from src: the sweep values directly, and the kinetics values through
        /// KineticsHelper.Copy.
        /// </summary>
        public void CopyTo(KineticsParameters src)
        {
            InitialTemp = src.InitialTemp;
            FinalTemp = src.FinalTemp;
            NumPoints = src.NumPoints;

            KineticsHelper.Copy(this, src);
        }

        public bool IsTempInRange(double temp)
        {
            return temp >= TempMin && temp <= TempMax;
        }

        public double InitialTemp { get; set; }

        public double FinalTemp { get; set; }

        public int NumPoints { get; set; }

        public double ActivationEnergy { get; set; }
        public double PreExpFactor { get; set; }

        public double TempMin { get; set; }

        public double TempMax { get; set; }

        public double ReactionOrderN { get; set; }
        public double ReactionOrderM { get; set; }
        public ReactionModel ReactionModel { get; set; }
    }

    public class ConversionParameters : IHasKinetics
    {
        /// <summary>
        /// The defaults give a 100–200 sweep in steps of 10 and conversion from 0.1 to 0.9 in steps
        /// of 0.1. Temperature and Conversion start at the initial values.
        /// </summary>
        public ConversionParameters()
        {
            InitialTemp = 100;
            FinalTemp = 200;
            Temperature = InitialTemp;
            TempStep = 10;
            InitialConv = 0.1;
            FinalConv = 0.9;
            ConvStep = 0.1;
            Conversion = InitialConv;
            ConvType = KineticsConversionType.IsoTemp;
            NumPoints = 100;
            LogFlag = false;
        }

        /// <summary>
        /// this() sets the defaults first, and CopyTo then overwrites every one of them from src.
        /// </summary>
        public ConversionParameters(ConversionParameters src)
            : this()
        {
            CopyTo(src);
        }

        public void CopyTo(ConversionParameters src)
        {
            TempStep = src.TempStep;
            Temperature = src.Temperature;
            InitialTemp = src.InitialTemp;
            FinalTemp = src.FinalTemp;
            InitialConv = src.InitialConv;
            FinalConv = src.FinalConv;
            ConvStep = src.ConvStep;
            Conversion = src.Conversion;
            ConvType = src.ConvType;
            NumPoints = src.NumPoints;
            LogFlag = src.LogFlag;

            KineticsHelper.Copy(this, src);
        }

        public bool IsTempInRange(double temp)
        {
            return temp >= TempMin && temp <= TempMax;
        }

        /// <summary>
        /// Swaps each pair whose start exceeds its end, so 200 and 100 become 100 and 200; equal
        /// pairs are left as they are.
        /// </summary>
        public void CheckInitFinal()
        {
            if (InitialTemp > FinalTemp)
            {
                var t = FinalTemp;
                FinalTemp = InitialTemp;
                InitialTemp = t;
            }

            if (InitialConv > FinalConv)
            {
                var t = FinalConv;
                FinalConv = InitialConv;
                InitialConv = t;
            }
        }

        /// <summary>
        /// Clamps to TempMin–TempMax, rounding inward when bRoundToInt is set: with limits 50.3 and
        /// 149.7, 40 becomes 51 and 160 becomes 149. An in-range value comes back unrounded.
        /// </summary>
        public double CheckTemp(double temp, bool bRoundToInt = true)
        {
            if (temp < TempMin)
                temp = bRoundToInt ? System.Math.Ceiling(TempMin) : TempMin;
            if (temp > TempMax)
                temp = bRoundToInt ? System.Math.Floor(TempMax) : TempMax;

            return temp;
        }

        public double TempStep { get; set; }

        public double Temperature { get; set; }

        public double InitialTemp { get; set; }

        public double FinalTemp { get; set; }

        public double InitialConv { get; set; }

        public double FinalConv { get; set; }

        public double ConvStep { get; set; }

        public double Conversion { get; set; }

        public KineticsConversionType ConvType { get; set; }

        public int NumPoints { get; set; }

        public bool LogFlag { get; set; }

        public double ActivationEnergy { get; set; }
        public double PreExpFactor { get; set; }

        public double TempMin { get; set; }

        public double TempMax { get; set; }

        public double ReactionOrderN { get; set; }
        public double ReactionOrderM { get; set; }
        public ReactionModel ReactionModel { get; set; }
    }
}
