/*
 * Carries options for saving a results document, here one flag for leaving images out.
 */
using System;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public class ResultsDocSaveSettings
    {
        public Boolean ExcludeImages { set; get; }


    }
}
