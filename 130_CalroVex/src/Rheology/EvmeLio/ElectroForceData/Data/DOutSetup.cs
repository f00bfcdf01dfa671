/*
 * Holds a line number and a state, fixed at construction and read-only afterward.
 */
namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    public class DOutSetup
    {
        public DOutSetup(int line, int state)
        {
            this.Line = line;
            this.State = state;
        }

        public int Line { get; }

        public int State { get; }
    }
}
