/*
 * Indexed list of inset graphs that can be added, cleared, removed by item or index, and
 * serialized through IVeryFastSerializable.
 */
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
	/// <summary>
	/// Summary description for IInsetGraphs.
	/// </summary>
	public interface IInsetGraphs : IVeryFastSerializable
	{
		int Count { get; }
		IInsetGraph this[int index] { get; }

		void Add();
		void Clear();
		bool Remove(IInsetGraph insetGraph);
		void RemoveAt(int index);
	}
}
