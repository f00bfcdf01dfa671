using System.Collections.ObjectModel;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.Controls;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel
{
    /// <summary>
    /// The view model for the <see cref="BlockWaveformSectionView"/>.  Holds a collection of <see cref="CombinedWaveformDataViewModel"/>
    /// </summary>
    public class BlockWaveformCollectionViewModel : UISectionViewModel
    {
        public ObservableCollection<CombinedWaveformDataViewModel> WaveformBlocks { get; set; } = new ObservableCollection<CombinedWaveformDataViewModel>();

        public BlockWaveformCollectionViewModel()
        {
            Header.HeaderText = Resources.WaveformDataBlocks;
        }

        /// <summary>
        /// Adds the waveform block.
        /// </summary>
        /// <param name="combinedWaveformDataViewModel">The combined waveform data view model.</param>
        public void AddWaveformBlock(CombinedWaveformDataViewModel combinedWaveformDataViewModel)
        {
            this.WaveformBlocks.Add(combinedWaveformDataViewModel);
        }

        /// <summary>
        /// The loop body is empty, so the control channel is not applied to any block.
        /// </summary>
        public void SetControlChannel(ControlChannelType controlChannel)
        {
            foreach (CombinedWaveformDataViewModel item in WaveformBlocks)
            {
            }
        }
    }
}
