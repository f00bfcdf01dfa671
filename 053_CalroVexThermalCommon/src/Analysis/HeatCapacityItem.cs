using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace CalroVex.ThermalCommon.Analysis
{
	/// <summary>
	/// Class holds all info needed to analyze for Heat Capacity for a given standard. 
	/// This is used in Heat Capacity analysis but needs to be available in the zone model for calibrations as well in
	/// A DSC Multi.
	/// </summary>
	public class HeatCapacityItem
	{
		/// <summary>
		/// Default constructor for xml support
		/// </summary>
		public HeatCapacityItem ()
		{}

		/// <summary>
		/// Additional construcor for code to make creation easier
		/// </summary>
		/// <param name="id">Localizable false</param>
		/// <param name="variableId">ID of the variable that the heat capacity is on.</param>
		/// <param name="defaultLowLimit">The default low limit for this standard</param>
		/// <param name="defaultHighLimit">the default high limit for this standard</param>
		/// <param name="htcTable">Set table for this standard</param>
		/// <param name="tmpTable">Temp table for this standard</param>
		/// <param name="readOnly">read only, cannot change these values</param>
		public HeatCapacityItem ([System.ComponentModel.Localizable (false)] string id, Guid variableId, float defaultLowLimit, float defaultHighLimit, List<float> htcTable, List<float> tmpTable, bool readOnly)
		{
			// A null id is rejected because NameId is used for file IO and comparison.
			if (id == null)
			{
				throw new ArgumentNullException ("id");
			}

			NameId = id;
			VariableId = variableId;
			// User limits start equal to the defaults so a new item needs no separate setup before
			// analysis.
			DefaultHighLimit = UserHighLimit = defaultHighLimit;
			DefalutLowLimit = UserLowLimit = defaultLowLimit;
			HtcTable = htcTable;
			TmpTable = tmpTable;
			ReadOnly = readOnly;

			// These two standards get a user low limit of -90, while DefalutLowLimit keeps the
			// value passed in, so AutoTemp behaviour can differ from the user value for them.
			if (id == "Trios.DSC.Standard.Sapphire" || id == "Trios.DSC.Standard.Polystyrene")
			{
				UserLowLimit = -90;
			}
			
		}
		#region Properties

		/// <summary>
		/// Id of this standard used for file IO and comparison purposes. 
		/// Equates to a section name in the app config for a standard.
		/// </summary>
		public string NameId
		{
			get;
			set;
		}

		/// <summary>
		/// The id of the variable for this heat capacity item.
		/// </summary>
		public Guid VariableId
		{
			get;
			set;
		}

		/// <summary>
		/// The default high limit of this standard. 
		/// This is used when AutoTemp select is checked. 
		/// This is set from file based on the standard and application.
		/// </summary>
		public float DefaultHighLimit
		{
			get;
			set;
		}

		/// <summary>
		/// The default low limit of this standard. 
		/// This is used when AutoTemp select is checked. 
		/// This is set from file based on the standard and application.
		/// </summary>
		public float DefalutLowLimit
		{
			get;
			set;
		}

		/// <summary>
		/// The high limit that is currently used for heat capacity analysis.
		/// This is set by the DefaultHighLimit if AutoTemp is on,
		/// but it can be changed by the user.
		/// </summary>
		public float UserHighLimit
		{
			get;
			set;
		}

		/// <summary>
		/// The low limit that is currently used for heat capacity analysis.
		/// This is set by the default low limit if AutoTemp is on,
		/// but it can be changed by the user.
		/// </summary>
		public float UserLowLimit
		{
			get;
			set;
		}
		
		/// <summary>
		/// The heat capacity table for this standard. As for many of the other properties,
		/// this is set by the defaults make in the app.config, but many can be changed by the user.
		/// </summary>
		public List<float> HtcTable
		{
			get;
			set;
		}

		/// <summary>
		/// The temp table for this standard. As for many of the other properties,
		/// this is set by the defaults make in the app.config, but many can be changed by the user.
		/// </summary>
		public List<float> TmpTable
		{
			get;
			set;
		}

		/// <summary>
		/// Boolean to indicate if this item can be modified.
		/// Default entries are modifiable but if the stadard is part of a history file
		/// these entries cannot be changed.
		/// </summary>
		public bool ReadOnly
		{
			get;
			set;
		}

		/// <summary>
		/// Sort Method to sort the Htc and Temp Tables and remove exact duplicate temps
		/// </summary>
		public void Sort ()
		{
			var temps = new List<float>();
			var htcs = new List<float>();

			// Rows are paired by index, so when one table is longer the extra entries beyond the
			// shorter count are dropped.
			if (HtcTable != null && TmpTable != null)
			{
				var count = (HtcTable.Count < TmpTable.Count ? HtcTable.Count : TmpTable.Count);
				var sdict = new SortedDictionary<float, float>();

				for (var index = 0; index < count; index++)
				{
					// A NaN temperature or heat capacity drops the whole row, and a repeated
					// temperature keeps only its first heat capacity; e.g. temps 30, 20, 30 with
					// htcs 1, 2, 3 give temps 20, 30 and htcs 2, 1.
					if(!Single.IsNaN(TmpTable[index]) && !Single.IsNaN(HtcTable[index]) && !sdict.ContainsKey(TmpTable[index]))
					{
						sdict.Add(TmpTable[index], HtcTable[index]); 
					}
				}

				// SortedDictionary yields keys in ascending order, so both tables come out sorted
				// by temperature and stay aligned row for row.
				foreach (var temp in sdict.Keys)
				{
					temps.Add(temp);
					htcs.Add(sdict[temp]);
				}
			}

			// When either table is null, both end up as new empty lists rather than null.
			TmpTable = temps;
			HtcTable = htcs;
		}

		#endregion

	}
}
