/*
 * Supplies graph text: which information flags are allowed, the defaults for screen and printer,
 * and the lists of header and information text items.
 */
using System.Collections.Generic;

namespace CalroVex.CommonComponents.ResultsHandler
{
	public interface IGraphTextItems
	{		
		GraphInformationDisplay InformationAllowed {get;}

		GraphInformationDisplay InformationOnScreenDefault {get;}

		GraphInformationDisplay InformationOnPrinterDefault {get;}

		List<GraphTextItem> GetDefaultHeaderItems();

		List<GraphTextItem> GetAvailableHeaderItems();

		List<GraphTextItem> GetInformationTextItems();
	}				
}
