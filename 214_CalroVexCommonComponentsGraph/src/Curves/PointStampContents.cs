/*
 * Flags choosing what a point stamp shows. Combined members are sums: XAndYAndArrow 137 is X 1 + Y
 * 8 + DrawArrow 128.
 */
using System;

namespace CalroVex.CommonComponents.Graph.Curves
{
	[Flags]
	public enum PointStampContents
	{
		X			    = 1,
		Time		    = 2,
		Temperature	    = 4,
		Y			    = 8,
		XAndY		    = 9,
		DrawArrow		= 128,	//0x80
		XAndYAndArrow	= 137
	}
}
