namespace CalroVex.CommonComponents.Graph.Symbols
{
	/// <summary>
	///  Persistable identifiers for symbols.
	/// </summary>
	public enum GraphSymbolId
	{
		/// <summary>
		/// Not a valid symbol.
		/// </summary>
		None = -1, // None => invalid symbol

		/// <summary>
		/// An upward pointing unfilled triangle symbol.
		/// </summary>
		TriangleUp = 0,
		
		/// <summary>
		/// A downward pointing unfilled triangle symbol.
		/// </summary>
		TriangleDown = 1,

		/// <summary>
		/// An unfilled square symbol.
		/// </summary>
		Square = 2,

		/// <summary>
		/// An unfilled diamond symbol.
		/// </summary>
		Diamond = 3,

		/// <summary>
		/// An unfilled thick plus symbol.
		/// </summary>
		ThickPlus = 4,

		/// <summary>
		/// An X symbol.
		/// </summary>
		X = 5,

		/// <summary>
		/// A plus symbol.
		/// </summary>
		Plus = 6,

		/// <summary>
		/// A vertical line symbol.
		/// </summary>
		IBar = 7,

		/// <summary>
		/// A horizontal line symbol.
		/// </summary>
		HBar = 8,

		/// <summary>
		/// A hash sign (#) symbol.
		/// </summary>
		Hash = 9,

		/// <summary>
		/// An unfilled circle symbol.
		/// </summary>
		Circle = 10,

		/// <summary>
		/// A filled upward pointing triangle symbol.
		/// </summary>
		FilledTriangleUp = 31,

		/// <summary>
		/// A filled square symbol.
		/// </summary>
		FilledSquare = 32,
		
		/// <summary>
		/// A filled downward pointing triangle symbol.
		/// </summary>
		FilledTriangleDown = 33,

		/// <summary>
		/// A filled diamond symbol.
		/// </summary>
		FilledDiamond = 34,

		/// <summary>
		/// A filled thick plus symbol.
		/// </summary>
		FilledThickPlus = 35,

		/// <summary>
		/// A filled circle symbol.
		/// </summary>
		FilledCircle = 36,
		
		/// <summary>
		/// A shaded upward pointing triangle symbol.
		/// </summary>
		ShadedTriangleUp = 41,

		/// <summary>
		/// A shaded square symbol.
		/// </summary>
		ShadedSquare = 42,

		/// <summary>
		/// A shaded downward pointing triangle symbol.
		/// </summary>
		ShadedTriangleDown = 43,
		
		/// <summary>
		/// A shaded diamond symbol.
		/// </summary>
		ShadedDiamond = 44,
		
		/// <summary>
		/// A shaded thick plus symbol.
		/// </summary>
		ShadedThickPlus = 45,
		
		/// <summary>
		/// A shaded circle symbol.
		/// </summary>
		ShadedCircle = 46,

		/// <summary>
		/// An upward pointing arrow symbol.
		/// </summary>
		UpArrow = 51,

		/// <summary>
		/// A downward pointing arrow symbol.
		/// </summary>
		DownArrow = 52,

		/// <summary>
		/// The digit 0 symbol.
		/// </summary>
		Digit0 = 200,
		
		/// <summary>
		/// The digit 1 symbol.
		/// </summary>
		Digit1 = 201,
		
		/// <summary>
		/// The digit 2 symbol.
		/// </summary>
		Digit2 = 202,
		
		/// <summary>
		/// The digit 3 symbol.
		/// </summary>
		Digit3 = 203,
		
		/// <summary>
		/// The digit 4 symbol.
		/// </summary>
		Digit4 = 204,
		
		/// <summary>
		/// The digit 5 symbol.
		/// </summary>
		Digit5 = 205,
		
		/// <summary>
		/// The digit 6 symbol.
		/// </summary>
		Digit6 = 206,
		
		/// <summary>
		/// The digit 7 symbol.
		/// </summary>
		Digit7 = 207,
		
		/// <summary>
		/// The digit 8 symbol.
		/// </summary>
		Digit8 = 208,
		
		/// <summary>
		/// The digit 9 symbol.
		/// </summary>
		Digit9 = 209,

		/// <summary>
		/// The letter A symbol.
		/// </summary>
		LetterA = 300,
		
		/// <summary>
		/// The letter B symbol.
		/// </summary>
		LetterB = 301,
		
		/// <summary>
		/// The letter C symbol.
		/// </summary>
		LetterC = 302,
		
		/// <summary>
		/// The letter D symbol.
		/// </summary>
		LetterD = 303,
		
		/// <summary>
		/// The letter E symbol.
		/// </summary>
		LetterE = 304,
		
		/// <summary>
		/// The letter F symbol.
		/// </summary>
		LetterF = 305,
		
		/// <summary>
		/// The letter G symbol.
		/// </summary>
		LetterG = 306,
		
		/// <summary>
		/// The letter H symbol.
		/// </summary>
		LetterH = 307,
		
		/// <summary>
		/// The letter I symbol.
		/// </summary>
		LetterI = 308,
		
		/// <summary>
		/// The letter J symbol.
		/// </summary>
		LetterJ = 309,
		
		/// <summary>
		/// The letter K symbol.
		/// </summary>
		LetterK = 310,
		
		/// <summary>
		/// The letter L symbol.
		/// </summary>
		LetterL = 311,
		
		/// <summary>
		/// The letter M symbol.
		/// </summary>
		LetterM = 312,
		
		/// <summary>
		/// The letter N symbol.
		/// </summary>
		LetterN = 313,
		
		/// <summary>
		/// The letter O symbol.
		/// </summary>
		LetterO = 314,
		
		/// <summary>
		/// The letter P symbol.
		/// </summary>
		LetterP = 315,
		
		/// <summary>
		/// The letter Q symbol.
		/// </summary>
		LetterQ = 316,
		
		/// <summary>
		/// The letter R symbol.
		/// </summary>
		LetterR = 317,
		
		/// <summary>
		/// The letter S symbol.
		/// </summary>
		LetterS = 318,
		
		/// <summary>
		/// The letter T symbol.
		/// </summary>
		LetterT = 319,
		
		/// <summary>
		/// The letter U symbol.
		/// </summary>
		LetterU = 320,
		
		/// <summary>
		/// The letter V symbol.
		/// </summary>
		LetterV = 321,
		
		/// <summary>
		/// The letter W symbol.
		/// </summary>
		LetterW = 322,
		
		/// <summary>
		/// The letter X symbol.
		/// </summary>
		LetterX = 323,
		
		/// <summary>
		/// The letter Y symbol.
		/// </summary>
		LetterY = 324,
		
		/// <summary>
		/// The letter Z symbol.
		/// </summary>
		LetterZ = 325,

		/// <summary>
		/// Entry reserved for custom symbols.
		/// </summary>
		Custom1 = 400,

		/// <summary>
		/// Entry reserved for custom symbols.
		/// </summary>
		Custom2 = 401,
		
		/// <summary>
		/// Entry reserved for custom symbols.
		/// </summary>
		Custom3 = 402,
		
		/// <summary>
		/// Entry reserved for custom symbols.
		/// </summary>
		Custom4 = 403,
		
		/// <summary>
		/// Entry reserved for custom symbols.
		/// </summary>
		Custom5 = 404,
		
		/// <summary>
		/// Entry reserved for custom symbols.
		/// </summary>
		Custom6 = 405,
		
		/// <summary>
		/// Entry reserved for custom symbols.
		/// </summary>
		Custom7 = 406,
		
		/// <summary>
		/// Entry reserved for custom symbols.
		/// </summary>
		Custom8 = 407,
		
		/// <summary>
		/// Entry reserved for custom symbols.
		/// </summary>
		Custom9 = 408,
		
		/// <summary>
		/// Entry reserved for custom symbols.
		/// </summary>
		Custom10 = 409,
		
		/// <summary>
		/// Entry reserved for custom symbols.
		/// </summary>
		Custom11 = 410,
		
		/// <summary>
		/// Entry reserved for custom symbols.
		/// </summary>
		Custom12 = 411,
		
		/// <summary>
		/// Entry reserved for custom symbols.
		/// </summary>
		Custom13 = 412,
		
		/// <summary>
		/// Entry reserved for custom symbols.
		/// </summary>
		Custom14 = 413,
		
		/// <summary>
		/// Entry reserved for custom symbols.
		/// </summary>
		Custom15 = 414,
		
		/// <summary>
		/// Entry reserved for custom symbols.
		/// </summary>
		Custom16 = 415,
		
		/// <summary>
		/// Entry reserved for custom symbols.
		/// </summary>
		Custom17 = 416,
		
		/// <summary>
		/// Entry reserved for custom symbols.
		/// </summary>
		Custom18 = 417,
		
		/// <summary>
		/// Entry reserved for custom symbols.
		/// </summary>
		Custom19 = 418,
		
		/// <summary>
		/// Entry reserved for custom symbols.
		/// </summary>
		Custom20 = 419
	}
}
