namespace CalroVex.TriosUI
{
    using Divelements.SandRibbon;
    using System;
    using System.Drawing;
    using System.IO;
	using System.Xml;

	/// <summary>
	/// SerializableRibbonTab helps Serializing a RibbonTab from the Ribbon
	/// into XML
	/// </summary>
	public class SerializableRibbonTab : RibbonTab
	{
		/// <summary>
		/// Convert a ribbon tab into xml format
		/// </summary>
		/// <returns></returns>
		public string ToXml()
		{
			// Strings are joined by repeated concatenation, so the cost grows with the square of
			// the output length.
			string xml = "<Tab>";

		    foreach (var element in this.Chunks)
		    {
				xml += this.ElementToXML(element);

		    }
            
		    xml += "</Tab>";
		    
            return xml;
		}
		/// <summary>
		/// Convert ribbon element into XML page element with contents
		/// </summary>
		/// <param name="element"></param>
		/// <returns></returns>
		private string ElementToXML(object element)
        { 
	    	// Get element as type and call ToXML
            string xml = "";

            if(element is RibbonChunk)
            {
				// Chunk is just a container
                xml += @"<Chunk>";
	            foreach(object childElement in (element as RibbonChunk).Items)
	            {
	                xml += this.ElementToXML(childElement);
	            }
                xml += "</Chunk>";
            }
            // Only chunks and buttons are written; other items are dropped without a trace.
            if (element is Button)
            {
                xml += "<Button>";
                
                var button = element as Button;
                
                xml += "<Text>" + System.Security.SecurityElement.Escape(button.Text) + "</Text>";
                // Text, tag and description are escaped so that FromXML can parse them back.
                xml += "<Tag>" + System.Security.SecurityElement.Escape(button.Tag?.ToString()) + "</Tag>";
                if (button.Image != null)
                {
	                MemoryStream stream = new MemoryStream();
	                // Saving in RawFormat keeps the image's own encoding so Image.FromStream can
	                // rebuild it. An image without a known encoder may throw here.
	                button.Image.Save(stream, button.Image.RawFormat);

	                Byte[] bitmapData = stream.ToArray();
	                xml += @"<Image>" + Convert.ToBase64String(bitmapData) + "</Image>";
                }
				if(null != button.ToolTip)
				{
					xml += @"<DescriptionText>" + System.Security.SecurityElement.Escape(button.ToolTip.Description) + "</DescriptionText>";
				}

				xml += "</Button>";
            }

            return xml;
        }
        /// <summary>
        /// Expects a single Tab root; any other root or extra top-level node leaves the tab
        /// unchanged. Chunks are appended to the existing ones.
        /// </summary>
        public void FromXML(string xmlString, EventHandler buttonHandler)
        {
	        XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(xmlString);
           
            if(xml.ChildNodes.Count == 1) {
				// look for tab element 
                if(string.Compare(xml.ChildNodes[0].Name, "tab", true) == 0) {
					// insert chunks into tab
                    foreach(XmlNode element in xml.ChildNodes[0].ChildNodes) {
                        // Null parent: only chunk elements take effect at this level.
                        this.XmlToElement(element, buttonHandler, null);
                    }
                }
            }
        }
        /// <summary>
        /// Convert xml to button menu element
        /// </summary>
        /// <param name="element"></param>
        /// <param name="buttonHandler"></param>
        /// <param name="parentControl"></param>
        public void XmlToElement(XmlNode element, EventHandler buttonHandler, object parentControl)
        {
            if(string.Equals(element.Name, "chunk", StringComparison.OrdinalIgnoreCase))
            {
				// create the chunk and add children elements to it.
                RibbonChunk chunk = new RibbonChunk();
				// Set for every rebuilt chunk, whatever the original chunk had.
				chunk.FurtherOptions = false;   // prevents small 'launcher' icon on bottom right of chunk.
                this.Chunks.Add(chunk);
                foreach(XmlNode childElement in element.ChildNodes)
                {
                    this.XmlToElement(childElement, buttonHandler, chunk);
                }
            }
            else if (string.Equals(element.Name, "button", StringComparison.OrdinalIgnoreCase))
            {
	            // get text, tag, and image from xml
                Button button = new Button();
	            button.Guid = Guid.NewGuid();
                button.Text = element.ChildNodes[0].InnerText;
				button.Tag = element.ChildNodes[1].InnerText;
                // Text and Tag are read by position; Image and DescriptionText are optional.
                XmlNode imageNode = element["Image"];
                if (imageNode != null)
                {
                    MemoryStream stream = new MemoryStream(Convert.FromBase64String(imageNode.InnerText));
	                Image img = Image.FromStream(stream);
                
                    button.Image = img;
                }
                button.TextContentRelation = TextContentRelation.SideBySide;
	            button.Activate += buttonHandler;

				// add tooltip if there is any
				if(element["DescriptionText"] != null)
				{
					// The tooltip title reuses the button text from the first child; only the
					// description is stored.
					button.ToolTip = new SuperToolTip(element.ChildNodes[0].InnerText, element["DescriptionText"].InnerText, null, false);
				}

				// add this button to the parent control
				if (parentControl is RibbonChunk)
                    (parentControl as RibbonChunk).Items.Add(button);
				
			}
        }
    }
}
