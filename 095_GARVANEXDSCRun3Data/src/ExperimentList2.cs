/*
 * Newer run container holding the same StepData list as ExperimentList plus a format version, an
 * integrity hash and five liquid-sense loading logs. XMLFileIO stamps Version and Hash when
 * writing a compressed file and checks Hash when reading it back. Older ExperimentList files are
 * converted by copying their steps in through Add. It does not implement ICollection, but the
 * public GetEnumerator lets foreach walk the steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GARVANEX.DSCRun3Data
{
	[Serializable]
	public class ExperimentList2
	{
		public List<DateTime> liquidSenseLoadingLogTime;
		public List<double> liquidSenseLoadingLogDAC1;
		public List<double> liquidSenseLoadingLogDAC2;
		public List<double> liquidSenseLoadingLogADC1;
		public List<double> liquidSenseLoadingLogADC2;

		int _version;
		string _hash;

		ArrayList StepArray;

		/// <summary>
		/// Stores the caller's list objects themselves, so later changes to those lists show up
		/// here.
		/// </summary>
		public void SetLiquidSenseLogValues(List<DateTime> liquidSenseLoadingLogTime,
											List<double> liquidSenseLoadingLogDAC1,
											List<double> liquidSenseLoadingLogDAC2,
											List<double> liquidSenseLoadingLogADC1,
											List<double> liquidSenseLoadingLogADC2)
		{
			this.liquidSenseLoadingLogTime = liquidSenseLoadingLogTime;
			this.liquidSenseLoadingLogDAC1 = liquidSenseLoadingLogDAC1;
			this.liquidSenseLoadingLogDAC2 = liquidSenseLoadingLogDAC2;
			this.liquidSenseLoadingLogADC1 = liquidSenseLoadingLogADC1;
			this.liquidSenseLoadingLogADC2 = liquidSenseLoadingLogADC2;
		}

		public ExperimentList2()
		{
			StepArray = new ArrayList();
		}

		public ExperimentList2(int Size)
		{
			StepArray = new ArrayList(Size);
		}

		public int Version
		{
			get => _version;
			set => _version = value;
		}

		public string Hash
		{
			get => _hash;
			// Filled in by XMLFileIO.WriteCompressedFile from GetHash; a blank value makes
			// ReadCompressedFile skip the integrity check.
			set => _hash = value == null ? null : (string)value.Substring(0);
		}

		public StepData GetAt(int index)
		{
			return (StepData) StepArray[index];
		}

		public void SetAt(int index, StepData data)
		{
			if(index < StepArray.Count)
			{
				StepArray[index] = data;
			}
		}

		public void CopyTo(Array a, int index)
		{
			StepArray.CopyTo(a, index);
		}
  
		public int Count => StepArray.Count;

		public object SyncRoot => this;

		public bool IsSynchronized => false ;

		public IEnumerator GetEnumerator()
		{
			return StepArray.GetEnumerator();
		}

		public void Add(StepData NewStepData)
		{
			StepArray.Add(NewStepData);
		}

		public void Clear()
		{
			StepArray.Clear();
		}

	}//end of ExperimentList2 class
}//end of namespace GARVANEX.DSCRun3Data
