/*
 * Turns a curve point index into text, optionally limited by PointStampContents flags or driven by
 * a command string. It also maps a point index to its original point index.
 */
namespace CalroVex.CommonComponents.Graph.Curves
{
	/// <summary>
	/// Summary description for IGraphCurveFormat.
	/// </summary>
	public interface IGraphCurveFormat
	{
		string FormatPoint(int pointIndex);
		string FormatPoint(int pointIndex, PointStampContents stampContents);
        string FormatPointStamp(int pointIndex, string command);
	    int GetOriginalPointIndex(int pointIndex);
    }
}
