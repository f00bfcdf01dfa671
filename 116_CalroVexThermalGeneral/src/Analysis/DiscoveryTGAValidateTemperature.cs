/*
 * Supplies the reference Curie temperature for a temperature validation run, taking the standard's
 * name from the results file's thermal sample. FetchRefValues resolves that name through Find.
 * Find builds an item on the spot for names starting with the manual-offset prefix, and otherwise
 * searches the standards list held by the running application's thermal instrument. A match yields
 * the standard's default temperature and true; no match yields NaN and false.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Analysis;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.Utils; 
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.XmlRpc.BaseInterface;
 

namespace CalroVex.ThermalGeneral.Analysis
{    
    public class DiscoveryTGAValidateTemperature : ValidateCurie
    {
        public DiscoveryTGAValidateTemperature(IResultsFile results)
            : base(results)
        {
        }
        /// <summary>
        /// Always true, so the base validation treats every run of this class as a Curie-point
        /// check.
        /// </summary>
        public override bool IsCurie
        {
            get
            {
                return true;
            }
        }

              
        public override bool FetchRefValues(out double tempCurie, out string standard)
        {
            // The name stays empty when the results file has no sample or its sample is not a
            // SampleThermal.
            string sampleName = "";

            SampleThermal mySample = ((IHasSample)rf).Sample as SampleThermal; 
            if (mySample != null)
                sampleName = mySample.Name; 
          
            // The out standard reports the sample name whether or not the lookup below succeeds.
            standard = sampleName;

            Dictionary<string, SampleStandardItem> standardsList = getStandards(); 
            
            SampleStandardItem sampleItem = Find(sampleName);
            // Find hands back a default-constructed item when nothing matches, so only a non-empty
            // NameID counts as a hit.
            if (!String.IsNullOrEmpty(sampleItem.NameID))
            {
                tempCurie = (double)sampleItem.DefaultTemperature;
                return true;
            }
            else
            {
                tempCurie = double.NaN;
                return false;
            }
        }
        /// <summary>
        /// Returns null when the application exposes no instrument or the instrument is not
        /// thermal, so callers must test for null.
        /// </summary>
        private Dictionary<string, SampleStandardItem> getStandards()
        {

            DictionarySr<string, SampleStandardItem> standardsList = null; 

            if (MainApp.App is IHasInstrument)
            {
                IThermalInstrument inst = ((IHasInstrument)MainApp.App).Instrument as IThermalInstrument;
                if (inst != null)
                    standardsList = inst.StandardsItems;
            }
            return standardsList; 
        }
 

        protected virtual SampleStandardItem Find(string sampleName)                   
        {                    
            Dictionary<string, SampleStandardItem> standardsList = getStandards(); 

            // Manual-offset names are answered without consulting the instrument's standards list.
            if (sampleName.StartsWith(ValidateCurie.ManualOffsetName))
            {
                SampleStandardItem sampleItem = new SampleStandardItem(sampleName, 100, 0.0f); 
                return sampleItem;
            }

            if (standardsList != null)
            {
                // Matching is exact, case-sensitive equality on NameID, and the first matching
                // entry wins.
                foreach (SampleStandardItem item in standardsList.Values)
                {
                    string standard = item.NameID;
                    if (standard == sampleName)
                        return item; 
                }
            }
            // This fresh item is how FetchRefValues learns that no standard matched.
            return new SampleStandardItem(); 
        }
    }
}
