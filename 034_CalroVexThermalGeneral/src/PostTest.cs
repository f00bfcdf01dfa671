using System;
using System.Xml.Serialization;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.XmlRpc.Properties;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Properties related to the Post Test section of the experiment (XSD = methodInstrumentPostTest.xsd).
    /// </summary>
    [Serializable()]

    public class PostTest : ExperimentBase, IDisposable
    {
        /// <summary>
        /// Air Cool Time
        /// </summary>
        public TADoubleSet AirCoolTime;

        /// <summary>
        /// Delay Next Test
        /// </summary>
        public TADoubleSet DelayNext;
        public TABoolSet EnableAirCool;

        /// <summary>
        /// Unload To Waste
        /// </summary>
        public TABoolSet UnloadToWaste;

        /// <summary>
        /// Maximum Temperature to Unload
        /// </summary>
        public TADoubleSet UnloadTemperatureMax;

        /// <summary>
        /// Minimum Temperature to Unload
        /// </summary>
        public TADoubleSet UnloadTemperatureMin;

        /// <summary>
        /// Unload Temperature Range
        /// </summary>
        public TABoolSet EnableUnloadTemp;

        /// <summary>
        /// Fille Cooler
        /// </summary>
        public TABoolSet FillCooler;

        /// <summary>
        /// Layout of Multi-Samples
        /// </summary>
        public TAStringSet Layout;

        /// <summary>
        /// Book keeping function.
        /// </summary>
        public PostTest()
        { }

        /// <summary>
        /// User level serialized data constructor object.
        /// The actual data must be retrieved from the Instrument.
        /// </summary>
        /// <param name="instOffline">Is the Instrument Offline</param>
        /// <param name="source">The Source TO Initiate The Object.
        /// Use NULL for an empty TO being loaded from an external source (e.g. XmlRpcData.Get()).</param>
        public PostTest(bool instOffline, PostTest source)
            : base(instOffline, source)
        {
            // Stores the offline flag locally after the base copy; no fields are defaulted, so
            // they stay null when source is null.
            this.instOffline = instOffline;
        }

        #region IDisposable Members
        /// <summary>
        /// Dispose of the item.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
    }
}
