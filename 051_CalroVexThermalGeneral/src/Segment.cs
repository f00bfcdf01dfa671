/*
 * Represents one method step as a description, a format string and a list of argument objects,
 * serialized with XmlSerializer; the included TA set types let arguments of those types appear in
 * the list. Its id is generated on first read, and the copy constructor gives every copy a fresh
 * id.
 */
using System;
using System.Collections.Generic;
using CalroVex.XmlRpc.BaseInterface;
using System.Xml.Serialization;

namespace CalroVex.ThermalGeneral
{
    [Serializable]
	[XmlInclude(typeof(TAStringSet))]
	[XmlInclude(typeof(TABoolSet))]
	[XmlInclude(typeof(TAIntSet))]
	[XmlInclude(typeof(TADoubleSet))]
	[XmlInclude(typeof(TAListSet<string>))]
	[XmlInclude(typeof(TAListSet<bool>))]
	[XmlInclude(typeof(TAListSet<int>))]
	[XmlInclude(typeof(TAListSet<double>))]
    public class Segment : ExperimentBase
    {
        public Segment(string inType) {
            type = inType;
        }

		/// <summary>
		/// The source must not be null, and type takes the source's runtime class name rather than
		/// its type field.
		/// </summary>
		public Segment(bool instOffline, Segment source) : base(instOffline, source) {
			type = source.GetType().Name;
			this.instOffline = instOffline;
		}
		/// <summary>
		/// Each argument is rebuilt through its own type's constructor that takes an instance of
		/// that type; a null argument or a type lacking such a constructor makes this throw.
		/// </summary>
		public Segment(Segment source) {
			Arguments = new List<object>(source.Arguments.Count);
			for(int x = 0; x< source.Arguments.Count; x++) {
				Type targetType = source.Arguments[x].GetType();
				object argument = Activator.CreateInstance(targetType, new object[]{source.Arguments[x]});
				Arguments.Add(argument);
			}
			Description = source.Description;
			FormatString = source.FormatString;
			id = Guid.NewGuid().ToString();
			type = source.type;
			variableNames = source.variableNames;
		}
        public Segment()
        {
            type = this.GetType().Name;
        }
        public string Description;
        public string FormatString;
        public List<object> Arguments = new List<object>();

		private string id;
		[XmlAttribute(AttributeName = "id")]
		public string Id {
			get {
				if(string.IsNullOrEmpty(id)) {
					id = Guid.NewGuid().ToString();
				}
				return id;
			}
			set {
				id = value;
			}
		}
		[System.ComponentModel.Localizable(false)]
		[XmlAttribute]
		public string type = "Segment";
    }
}
