namespace CalroVex.CommonComponents.InstrumentOrche
{
	public enum ObjectTypeIds : short
	{
		// Object Type Ids beginning with the prefix 11 are experimental file types, which can be changed at any time.
		ResultsFileOrche = 0x2C80,		// 11,392	must be unique among standard instrument files
	}
}
