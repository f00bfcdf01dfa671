using System;
using System.Threading;
using System.Diagnostics;

using Microsoft.VisualBasic.Devices;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.Instruments.Spartan
{
    // Integration Test Helper 
    class RunSimulator : IDisposable
    {
        #region Members

        private IResultsFile file { get; set; }
        private Thread worker = null;

        /// <summary>
        /// Constructing a PerformanceCounter throws if the named category or instance is absent.
        /// Creating a RunSimulator can therefore fail on such machines.
        /// </summary>
        protected PerformanceCounter cpuCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total");
        protected PerformanceCounter ramCounter = new PerformanceCounter("Memory", "Available MBytes");
        protected PerformanceCounter pageCounter = new PerformanceCounter("Paging File", "% Usage", "_Total");

        private ComputerInfo computerInfo = new ComputerInfo();
        private readonly Process MyProcess = Process.GetCurrentProcess();

        #endregion
        #region Constructor

        public RunSimulator(IResultsFile fileIn)
        {
            file = fileIn;
        }

        #endregion
        #region Public Methods

        public void Run()
        {
            // A second Run while a worker exists is ignored. After Stop, a new worker can be
            // started.
            if (worker == null)
            {
                worker = new Thread(new ThreadStart(this.DoSimulation));
                worker.Priority = ThreadPriority.Normal;
                worker.Start();
            }
        }

        public void Stop()
        {
            if (worker != null)
            {
                // Abort raises ThreadAbortException in the worker, and the using blocks dispose
                // their transactions as the stack unwinds.
                worker.Abort();
                worker = null;
            }

        }

        public void Dispose()
        {
            cpuCounter.Dispose();
            ramCounter.Dispose();
            pageCounter.Dispose();
        }

        #endregion
        #region Worker

        private void DoSimulation()
        {
            // We operate in a generic file given, we we do not need to know anything necessarily about 
            // the results, we just need to produce them. In practice then the results can be of anything!

            if (file != null)
            {
                Thread.Sleep(1000); // Take a nap before starting to make it seem more gentleman-like

                ResultsMatrix matrix;
                // The zone and its three columns are added in one transaction on the file. The
                // matrix is kept so that later points go through transactions on the matrix alone.
                using (Transaction trans = Transaction.On(file))
                {
                    // This layer is a little more involved, since we have to make a zone, we need to add a matrix and add fields and things.

                    // If we were to operate on a specific zone, no transaction would be required since parents already have the.
                    IResultsFile rf = file; // Cost to build a new temp object vs executing the "using" clause later
                    rf.RunDateTime = DateTime.Now;

                    IResultsZone zone = rf.AddZone();
                    zone.Name = "SimulatedRun"; // for the curious, zones can have names, you can have more than one, and then you could enable/disable zones or switch by name
                    zone.ProcedureType = ProcedureType.Oscillation;

                    // Define a matrix with three columns
                    matrix = zone.Matrix;
                    matrix.AddVariable(VariableConstants.ExperimentTimeSeconds);
                    matrix.AddVariable(VariableConstants.GPrime);
                    matrix.AddVariable(VariableConstants.GDoublePrime);
                }

                // Each one is a full transaction
                DateTime start = DateTime.Now;
                int i = 0;
                // memory is PrivateMemorySize64 in bytes, read once per pass, so all 6000 rows of
                // a pass share one value.
                double memory = 0.0, appJustWrote = 0.0;
                // i counts rows, not passes. Each pass adds 6000 rows, so the loop ends after 334
                // passes (334 × 6000 = 2,004,000).
                while (i < 2000000)
                {
                    // Overhead for memory check is .5 milliseconds
                    memory = MyProcess.PrivateMemorySize64;

                    DateTime time = DateTime.Now;

                    using (Transaction trans = Transaction.On(matrix))
                    {
                        matrix.AddPoint(6000); // 1 Second
                        for (int j = 0; j < 6000; j++)
                        {
                            // i advances only in the third SetValue, so all three values of an
                            // iteration land on the same row.
                            matrix.SetValue(0, i, DateTime.Now.Subtract(start).TotalSeconds);
                            matrix.SetValue(1, i, memory);
                            matrix.SetValue(2, i++, appJustWrote);
                        }
                    }

                    // Records this pass's write time in milliseconds, which is stored in column 2
                    // on the next pass; the first pass stores 0. The wait that follows pads each
                    // pass to at least one second.
                    appJustWrote = DateTime.Now.Subtract(time).TotalMilliseconds;

                    while (DateTime.Now.Subtract(time).Seconds < 1) Thread.Sleep(1);
                }
            }
        }

        #endregion
    }
}
