/*
 * XML text writer that emits indented UTF-8 and, when a non-empty stylesheet path is given, places
 * an xml-stylesheet processing instruction right after the XML declaration.
 */
using System.Xml;
using System.Text;

namespace GARVANEX.DSCRun3Data
{
	public class DscXmlTextWriter : XmlTextWriter
	{
		private string  _PathToXslFile;

		public DscXmlTextWriter(string Filename, string PathToXslFile) : base(Filename, new UTF8Encoding())
		{
			Formatting = Formatting.Indented;
			_PathToXslFile = PathToXslFile;
		}

		public override void WriteStartDocument() 
		{ 
			base.WriteStartDocument();
			if(_PathToXslFile != null && _PathToXslFile != "")
			{
				string content    = "type=\"text/xsl\" href=\"" + _PathToXslFile + "\"";
				this.WriteProcessingInstruction ("xml-stylesheet", content);
			}
		} 
	}
}
