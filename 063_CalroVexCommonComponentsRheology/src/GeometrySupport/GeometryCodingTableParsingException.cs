/*
 * Exception raised for a coding table parse failure, whose ToString returns fixed text with no
 * message or stack trace.
 */
using System;

namespace CalroVex.CommonComponents.RheologyGeneral.GeometrySupport
{
    public class GeometryCodingTableParsingException : Exception
    {
        public override string ToString()
        {
            return "invalid table";
        }
    }
}
