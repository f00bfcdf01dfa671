namespace CalroVex.Rheology.ARES.InstrumentAresG3
{
    /// <summary>
    /// ARES G3 helpers shared by static methods; EnhancedRampTypes holds the ramp types of an
    /// Advanced step (values of our own choosing).
    /// </summary>
    internal static class StaticMethodsG3
    {
        internal enum EnhancedRampTypes
        {
            Chirp = 1
        }
    }
}
