/*
 * Picks or builds the heat capacity standard that matches a set of results files and samples it
 * into temperature and Cp lists. Build allows a standard only when every file has a sample and all
 * the sample names agree. Create then matches two fixed names, sapphire and polystyrene, and
 * otherwise falls back to the standards cached in CpStandardVariableFactory.
 */
using CalroVex.CommonComponents.Analysis.ThermalTransforms;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System.Collections.Generic;

namespace CalroVex.ThermalCommon.Analysis
{
    public class CpStandardFactory
    {
        private const double gmPerKg = 1000.0;

        /// <summary>
        /// Returns null if any file has no sample or two sample names differ. An empty list leaves
        /// name null, so Create also returns null.
        /// </summary>
        public static ICpStandardEx Build(List<IResultsFile> files)
        {
            string name = null;
            bool match = true;
            foreach (var rf in files)
            {
                if (rf.Sample != null)
                {
                    var bufSampleName = rf.Sample.Name;
                    if (name == null)
                    {
                        name = bufSampleName;
                    }
                    else if (name != bufSampleName)
                    {
                        match = false;
                    }
                }
                else
                {
                    match = false;
                }
            }

            if (!match)
            {
                return null;
            }

            return Create(name);
        }

        public static ICpStandardEx Create(string sampleName)
        {
            if (sampleName == null)
            {
                return null;
            }

            // Matching ignores case because the name is lowercased before it is compared with the
            // fixed keys.
            sampleName = sampleName.ToLower();
            if (sampleName == "trios.dsc.standard.sapphire")
            {
                return new CpSapphire();
            }
            if (sampleName == "trios.dsc.standard.polystyrene")
            {
                return new CpSRM705PolyStyrene();
            }

            // The fallback finds only standards that CpStandardVariableFactory has already cached,
            // by FromVariable or CreateCpUserVariables. An uncached name gives null.
            var factoryStandard = CpStandardVariableFactory.Instance.FromName(sampleName);

            return factoryStandard;
        }

        public static void FillRange(ICpStandardEx cps, int npts, out List<float> tempList, out List<float> cpList, bool bGramsFlag)
        {
            tempList = new List<float>(npts);
            cpList = new List<float>(npts);
            var tMin = cps.TMin;
            // The step divides the range by npts, so TMax itself is never sampled. For example,
            // TMin 0, TMax 100 and npts 4 give 0, 25, 50 and 75. When bGramsFlag is set, every Cp
            // value is divided by 1000.
            var step = (cps.TMax - tMin) / npts;
            var bufGramsFlag = bGramsFlag ? 1.0 / gmPerKg : 1.0;
            for (var i = 0; i < npts; i++)
            {
                var temp = tMin + i * step;
                tempList.Add((float)temp);
                cpList.Add((float)(bufGramsFlag * cps.Cp(temp)));
            }
        }
    }
}
