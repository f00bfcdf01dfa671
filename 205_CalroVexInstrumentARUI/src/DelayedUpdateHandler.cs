/*
 * Drives periodic redraws of an ElteVan graph through the application's idle scheduler. Turning
 * DelayedUpdateEnabled on registers OnDelayedUpdate at an interval of DelayTime seconds. Each tick
 * runs Callback and then the graph's own delayed update, and re-registers with a longer interval
 * if the graph's slowest draw now outlasts it. Turning the flag off notifies the graph and
 * unregisters, while Dispose unregisters without notifying.
 */
namespace CalroVex.InstrumentARUI
{
    using System;
    using CalroVex.CommonComponents.Graph;
    using static CalroVex.Utils.MainApp;

    internal class DelayedUpdateHandler : IDisposable
    {
        #region Constructor

        /// <summary>
        /// Only stores the graph and interval; scheduling begins when DelayedUpdateEnabled is later
        /// changed through its setter, even if the graph already has the flag set.
        /// </summary>
        public DelayedUpdateHandler(ElteVan graph, int delayTime)
        {
            Graph = graph;
            DelayTime = delayTime;
        }

        #endregion

        #region Properties

        private ElteVan Graph
        {
            get; set;
        }

        public int DelayTime
        {
            get; set;
        }

        public bool DelayedUpdateEnabled
        {
            get
            {
                return Graph.DelayedUpdateEnabled;
            }

            set
            {
                // Acting only on a real change keeps repeated assignments of the same value from
                // registering or notifying twice.
                if(Graph.DelayedUpdateEnabled != value)
                {
                    Graph.DelayedUpdateEnabled = value;
                    InitializeDelayedUpdate();
                }
            }
        }

        public DelayedUpdateCallback Callback
        {
            get; set;
        }

        #endregion

        #region Private Methods

        private void InitializeDelayedUpdate()
        {
            if (Graph.DelayedUpdateEnabled)
            {
                StartDelayedUpdate();
            }
            else
            {
                StopDelayedUpdate(true);
            }
        }

        private void StartDelayedUpdate()
        {
            if(Graph.MaxDrawTime > (DelayTime * 1000))
            {
                // MaxDrawTime is compared in thousandths of DelayTime's unit, so the interval
                // grows to a multiple of five above the draw time: 12300 gives 12.3 / 5 = 2.46,
                // which rounds to 2, plus 1 is 3, so 15.
                DelayTime = ((int)Math.Round(Graph.MaxDrawTime / 1000.0 / 5) + 1) * 5;
            }

            // DelayTime is split into seconds, minutes and hours for TimeSpan: 3725 gives 1 hour,
            // 2 minutes and 5 seconds.
            var seconds = DelayTime % 60;
            var minutes = (DelayTime / 60) % 60;
            var hours = DelayTime / 3600;

            App.IdleScheduler.AddClientForIdleProcessing(IdlePriority.DrawHighest, new TimeSpan(hours, minutes, seconds), OnDelayedUpdate);
        }

        private void OnDelayedUpdate(object sender, EventArgs e)
        {
            if(Callback != null)
            {
                Callback();
            }

            Graph.OnDelayedUpdate();

            if(Graph.MaxDrawTime > (DelayTime * 1000))
            {
                // Removing before re-adding leaves a single registration at the new interval.
                StopDelayedUpdate(false);
                StartDelayedUpdate();
            }
        }

        private void StopDelayedUpdate(bool flushToGraph)
        {
            if (flushToGraph)
            {
                Graph.OnDelayedUpdateStateChanged();
            }

            App.IdleScheduler.RemoveClientForIdleProcessing(OnDelayedUpdate);
        }
        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public virtual void Dispose(bool isDisposing)
        {
            StopDelayedUpdate(false);
        }
        #endregion
    }
}
