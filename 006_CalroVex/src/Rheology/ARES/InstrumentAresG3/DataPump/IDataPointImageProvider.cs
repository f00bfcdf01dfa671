/*
 * Disposable contract that returns an image for a point from its zone, point index and time within
 * an allowed time difference, plus Cleanup.
 */
using System;
using System.Drawing;
using CalroVex.CommonComponents.InstrumentAresG3;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    internal interface IDataPointImageProvider : IDisposable
    {
        Image GetImageForDataPoint(int zoneIndex, int pointIndex, double pointTimeInSeconds, double maximumTimeDifferenceInSeconds, ITartInstrNotify tartInstrNotify);

        void Cleanup();
    }
}
