/*
 * Serializable, ArrayList-backed list of StepData that implements ICollection so XmlSerializer and
 * BinaryFormatter can store a run's steps; items are cast to StepData on read.
 */
using System;
using System.Collections;

namespace GARVANEX.DSCRun3Data
{
	[Serializable]
	public class ExperimentList : ICollection
	{
		ArrayList StepArray;

		public ExperimentList()
		{
			StepArray = new ArrayList();
		}

		public ExperimentList(int Size)
		{
			StepArray = new ArrayList(Size);
		}

		public StepData GetAt(int index)
		{
			return (StepData) StepArray[index];
		}

		public StepData this[int index]
		{
			get => (StepData) StepArray[index];
			// Assigning at an index at or beyond Count does nothing; only Add grows the list, and
			// a negative index still throws from ArrayList.
			set
			{
				if(index < StepArray.Count)
				{
					StepArray[index] = value;
				}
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

	}//end of ExperimentList class
}//end of namespace GARVANEX.DSCRun3Data
