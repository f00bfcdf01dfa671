/*
 * Models a test method as an ordered TAList of Segment objects plus descriptive string sets, and
 * round-trips it through XmlSerializer. Both constructors subscribe SegmentsContentChanged to the
 * segment list's ContentChanged event, and Dispose removes that subscription. The static helpers
 * either write a whole Method to a file or parse XML text into a flat TAList<object> of segments,
 * whether the text holds a full Method document or only a segment list. The instance accessors
 * check indexes only against the upper bound, report an out-of-range index through
 * BrivoTo.NotifyNoDialog with its own error code, and then return null or do nothing.
 */
using System;
using System.Collections.Generic;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.XmlRpc;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace CalroVex.ThermalGeneral
{
	[Serializable]
	[XmlInclude(typeof(TAList<Segment>))]
	[XmlInclude(typeof(Segment))]
	public class Method : ExperimentBase,IDisposable
	{
		/// <summary>
		/// Using the runtime class name means a derived class writes its own name, not the field's
		/// default "Method", into the serialized type attribute.
		/// </summary>
		public Method() {
			type = this.GetType().Name;
			Segments.ContentChanged+=new TAList<Segment>.ListChangedEventHandler(SegmentsContentChanged);
		}
		/// <summary>
		/// Field copying is left to the base constructor; this one only stores the offline flag,
		/// sets type and hooks the segment handler.
		/// </summary>
		public Method(bool instOffline, Method source):base(instOffline,source)
		{
			this.instOffline = instOffline;
			type = this.GetType().Name;
			Segments.ContentChanged+=new TAList<Segment>.ListChangedEventHandler(SegmentsContentChanged);
		}

		/// <summary>
		/// The five listed change kinds are accepted with no action; any other kind throws
		/// NotImplementedException back into whatever raised ContentChanged.
		/// </summary>
		void SegmentsContentChanged(object sender, TAList<Segment>.TAListChangedEventArgs e)
		{
			switch(e.Triggered)
			{
				case changTypes.Added:
				case changTypes.Inserted:
				case changTypes.Removed:
				case changTypes.Replaced:
				case changTypes.Changed:
					break;

				default:
					throw new NotImplementedException(CalroVex.XmlRpc.Properties.Resources.Method_SegmentsContentChanged_The_trigger_event_has_not_been_implemented);
			}
		}
		public override void RefreshObjecTree(changTypes changeType)
		{
		}
		public TAStringSet Description;
		public TAStringSet Comments;
		public TAStringSet Layout;
		public TAList<Segment> Segments = new TAList<Segment>();
		public TAStringSet Name;
		/// <summary>
		/// Save to disk methods and xmlrpc methods 
		/// must have the same name.
		/// </summary>
		public static void SaveMethodToXmlDoc(string fileName, object method)
		{
			// The parameter is typed object, but the serializer is built for Method, so the
			// argument has to be a Method instance for Serialize to succeed.
			XmlSerializer serializer = new XmlSerializer(typeof(Method));
			// The file is created or overwritten; it is closed even if Serialize throws.
			TextWriter tw = new StreamWriter(fileName);
			try
			{
				serializer.Serialize(tw, method);
			}
			finally
			{
				tw.Close();
			}
		}
		/// <summary>
		/// A parse failure is reported as error 4522 and leaves ss null, so the caller gets an
		/// empty list instead of an exception.
		/// </summary>
		public static TAList<object> GetSegmentsFromXmlMethodString(string xmlDocString)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(Method));
			StringReader sr= new StringReader(xmlDocString);
			XmlTextReader xtr = new XmlTextReader(sr);
			// With no resolver, the reader does not fetch external resources such as DTDs or
			// entities referenced by the text.
			xtr.XmlResolver = null;
			Method ss = null;
			try
			{
				ss = (Method) serializer.Deserialize(xtr);
			}
			catch(Exception err)
			{
				BrivoTo.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,4522,
					CalroVex.XmlRpc.Properties.Resources.Method_GetSegmentsFromXmlMethodString_Faild_to_get_segment_list_from_xml_string__+err.Message,err,false);
			}
			xtr.Close();
			sr.Close();
			return GetSegmentListInMethod(ss);
		}
		
		/// <summary>
		/// A null method yields an empty list; otherwise each segment is added in its original
		/// order.
		/// </summary>
		public static TAList<object> GetSegmentListInMethod(Method ss )
		{
			TAList<object> ret = new TAList<object>();
			if(ss==null) return ret;
			foreach(CalroVex.ThermalGeneral.Segment s in ss.Segments)
			{
				ret.Add(s);
			}
			return ret;
		}
		/// <summary>
		/// Unlike GetSegmentsFromXmlMethodString, this parses a bare segment list and does not
		/// catch parse errors, so they reach the caller.
		/// </summary>
		public static TAList<object> GetSegmentsFromXmlSegmentsString(string xmlDocString)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(TAList<Segment>));
			StringReader sr= new StringReader(xmlDocString);
			XmlTextReader xtr = new XmlTextReader(sr);
			xtr.XmlResolver = null;
			TAList<Segment> ss =(TAList<Segment> ) serializer.Deserialize(xtr);
			xtr.Close();
			sr.Close();

			//convert to use value semantics
			TAList<object> ret = new TAList<object>();
			foreach(Segment s in ss)
			{
				ret.Add(s);
			}
			return ret;
		}
		/// <summary>
		/// Only the upper bound is checked, and index equal to Count appends to the end; a
		/// negative index throws from Insert.
		/// </summary>
		public void InsertSegment(int index, Segment segment) {
			if(index>Segments.Count) {
				BrivoTo.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,4521,
					CalroVex.XmlRpc.Properties.Resources.Method_InsertSegment_InsertSegment__Cannot_insert_segment_because_the_inserting_segment_index_is_out_of_range,
					null,false);
				return;
			}
			Segments.Insert(index,segment);
		}
        /// <summary>
        /// With three segments, index 3 is reported as error 4523 and returns null; a negative
        /// index is not checked and throws from the indexer.
        /// </summary>
        public Segment GetSegmentAt(int index)
        {
			if(index>=Segments.Count) {
				BrivoTo.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,4523,
					CalroVex.XmlRpc.Properties.Resources.Method_GetSegmentAt_GetSegmentAt__Cannot_get_segment_because_the_segment_index_is_out_of_range,
					null,false);
				return null;
			}

			return Segments[index];
        }
        public object GetSegmentArgument(int segIndex, int argumentIndex)
        {
			// The segment index is tested first so that Segments[segIndex] is only read once it is
			// known to be below Count.
			if(segIndex>=Segments.Count || argumentIndex>=Segments[segIndex].Arguments.Count) {
				BrivoTo.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,4524,
					CalroVex.XmlRpc.Properties.Resources.Method_GetSegmentArgument_GetSegmentArgument__Cannot_get_argument_because_either_segment_index_or_argument_index_is_out_of_range,
					null,false);
				return null;
			}
			return Segments[segIndex].Arguments[argumentIndex];
        }
        public void SetSegmentArgument(int segIndex, int argumentIndex, Object arg)
        {
			if(segIndex>=Segments.Count || argumentIndex>=Segments[segIndex].Arguments.Count) {
				BrivoTo.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,4525,
					CalroVex.XmlRpc.Properties.Resources.Method_SetSegmentArgument_SetSegmentArgument__Cannot_set_argument_because_either_segment_index_or_argument_index_is_out_of_range,
					null,false);
				return;
			}
			Segments[segIndex].Arguments[argumentIndex]=arg;
        }
		private string id;
		[XmlAttribute(AttributeName="id")]
		public string Id {
			// The first read of an empty id generates a GUID and keeps it, so later reads and
			// serialization return the same value; assigning null or empty makes the next read
			// generate a new one.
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
		/// <summary>
		/// Both constructors overwrite this default with the runtime class name.
		/// </summary>
		[XmlAttribute]
		[Localizable(false)]
		public string type = "Method";

		#region IDisposable Members

		public void Dispose()
		{
			// Removing a newly created delegate works because delegate equality compares target
			// and method, so this detaches the handler added in the constructor.
			Segments.ContentChanged-=new TAList<Segment>.ListChangedEventHandler(SegmentsContentChanged);
		}
		private Dictionary<string, Control> Controls = new Dictionary<string,Control>();

		#endregion
	}
}
