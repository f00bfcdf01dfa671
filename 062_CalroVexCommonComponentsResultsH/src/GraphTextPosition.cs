/*
 * Places where graph text can go, numbered 0 to 18. Every name has its own value, so none of them
 * are aliases.
 */
namespace CalroVex.CommonComponents.ResultsHandler
{
	public enum GraphTextPosition : int
	{
		Left = 0,
		LeftFullWidth = 1,
		Center = 2,
		Right = 3,
		BeforeXAxisTitle = 4,
		TopLeft = 5,
		TopRight = 6,
		BottomLeft = 7,
		BottomRight = 8,
		FooterLeft = 9,
		UpperLeft = 10,
		UpperRight = 11,
		LowerLeft = 12,
		UpperCenter = 13,
		TopCenter = 14,
		Footer_Left = 15,
		Footer_Right = 16,
		Header_Left = 17,
		Header_Right = 18,
	}
}
