/*
 * Declares an experiment node type that adds no members to ExperimentBase.
 */
namespace CalroVex.ThermalGeneral
{
    public class AdvertisementData : ExperimentBase
    {
        public AdvertisementData()
        {
        }
    }
}
