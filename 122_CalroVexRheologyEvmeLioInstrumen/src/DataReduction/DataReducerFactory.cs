/*
 * Chooses the IDataReducer that handles incoming LS1 data, based either on the global
 * data-reduction options or on a test setup. Hold tests always get the unreduced handler. Cyclic
 * and monotonic tests fall back to the option-based choice, which yields a StepDataReducer only
 * when reduction on load is enabled.
 */
using System;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.InstrumentLS1.Options;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1.DataReduction
{
    public static class DataReducerFactory
    {
        public static IDataReducer SelectReducerByTechnique()
        {
            var options = DataReductionOptions.Instance;
            // A missing options instance or a cleared flag means every point is kept.
            if (options == null || !options.PerformReductionWhenLoadingTdf)
            {
                return new UnreducedDataHandler();
            }

            // The lambda reads X each time it is invoked, so a later change to the option is seen.
            // For example, with X = 10 the reducer's interval is 10.
            return new StepDataReducer(() => options.EveryXthPointOptions.X);
        }

        public static IDataReducer SelectReducerByTestSetup(ApexTestSetup testSetup)
        {
            switch (testSetup.TestType)
            {
            case Ls1TestType.Cyclic:
                return CreateCyclicReducer(testSetup);
            case Ls1TestType.Hold:
                return new UnreducedDataHandler();
            case Ls1TestType.Monotonic:
                return CreateMonotonicReducer(testSetup);
            }

            // Any test type not matched above ends here, with an exception naming it.
            throw new InvalidOperationException($"Unhandled {nameof(ApexTestSetup)} case: {testSetup.TestType}.");
        }

        private static IDataReducer CreateMonotonicReducer(ApexTestSetup testSetup)
        {
            return SelectReducerByTechnique();
        }

        private static IDataReducer CreateCyclicReducer(ApexTestSetup testSetup)
        {
            return SelectReducerByTechnique();
        }
    }
}
