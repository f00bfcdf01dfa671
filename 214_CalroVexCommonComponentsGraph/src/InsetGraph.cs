using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Interfaces;
using System.ComponentModel.Design.Serialization;
using System;
using CalroVex.Utils.PropertyHandling;

namespace CalroVex.CommonComponents.Graph
{
	#region InsetGraph

	/// <summary>
	/// InsetGraph class
	/// </summary>
	internal class InsetGraph : MainGraph
	{
		#region constructors/destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="InsetGraph"/> class.
		/// </summary>
		/// <param name="parentControl">The parent control.</param>
		public InsetGraph(ElteVan parentControl)
			: base(parentControl)
		{
		}
		#endregion constructors/destructors

		#region printing methods

		/// <summary>
		/// Returns the name of this type.
		/// </summary>
		/// <returns>
		/// A String representing this Graph
		/// </returns>
		public override string ToString()
		{
			return "InsetGraph";
		}
		#endregion printing methods
	}

	#endregion InsetGraph

	#region InsetGraphCollection

	/// <summary>
	/// List of inset sub-charts owned by a graph.
	/// </summary>
	internal class InsetGraphCollection : List<InsetGraph>
	{
		[Localizable(false)]
		public override string ToString()
		{
			return "InsetGraphCollection contains " +
				Count.ToString(CultureInfo.CurrentCulture) + " entries";
		}

		public void AddTo(GraphBaseObjectCollection collection)
		{
			foreach (InsetGraph lvi in this)
			{
				// The Contains check skips insets already present, so calling AddTo again does not
				// create duplicates.
				if (!collection.Contains(lvi))
				{
					collection.Add(lvi);
				}
			}
		}
	}

	#endregion InsetGraphCollection
}
