using System;
using System.Collections.Generic;

namespace CalroVex.Utils
{
  public interface IScalarsPrint
  {
    /// <summary>
    /// Scalars that must be included when printing - without this textual data will not
    /// be printed when exported to a non data format because it is textual non-data and not
    /// normally output to analog outputs
    /// </summary>
    List<Guid> ScalarsMustPrint { get;}


    /// <summary>
    /// Scalars that must be excluded when printing - include this if
    /// a scalar must be exported to an analog output but does not require printing
    /// for instance, only colors for each point result and not a numerical or textual value
    /// </summary>
    List<Guid> ScalarsMustNotPrint { get; }

    /// <summary>
    /// Scalars that must be displayed on print with a different name than on the screen
    /// for example - software requires unique names but print requires single character
    /// truncated names - many old report templates inexplicably took this approach
    /// historically - added because old templates named "color_spectrum_index" instead
    /// of "color_spectrum" and "panel_configuration_index" instead of "panel_configuration"
    /// </summary>
    List<ScalarNameReplacement> ScalarNameReplacements { get; }
  }
}
