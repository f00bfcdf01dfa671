namespace CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry
{
	///<summary>
	///Q800 Sample Platform Geometries
	///</summary>
	public enum Q800GeomShape
	{
		/// <summary>
		/// Values run in sequence from 200, so BEND_RECT_GEOM is 200, FF_RECT_GEOM 201, and so on
		/// up to KSKT_GEOM at 217. Inserting an entry shifts every later value.
		/// </summary>
		BEND_RECT_GEOM = 200,	/*;Bending Rectangular*/
		FF_RECT_GEOM,			/*;Film/Fiber Rectangular*/
		SHEAR_RECT_GEOM,		/*;Shear Rectangular*/
		BEND_CYL_GEOM,			/*;Bending Circular*/
		FF_CYL_GEOM,			/*;Film Circular*/
		COMP_CYL_GEOM,			/*;Compression Circular*/
		SHEAR_CYL_GEOM			/*;Shear Circular*/,
		BEND_TUBE_GEOM,			/*;Bending Tubular*/
		FF_TUBE_GEOM,			/*;Film Tubular*/
		COMP_RING_GEOM,			/*;Compression Ring?*/
		BEND_MISC_GEOM,			/*;Bend Misc*/
		COMP_SQR_GEOM,			/*;Compression Square (WHAT!)*/
		FF_DENIER_GEOM,			/*;Fiber Denier*/
		FF_TEX_GEOM,			/*;Fiber Tex*/
		COMP_MISC_GEOM,			/*;Compression Misc*/
		FF_MISC_GEOM,			/*;Tension Misc*/
		SHEAR_MISC_GEOM,		/*;Shear Misc*/
		KSKT_GEOM,				/*;KSKT*/
		FilmCylinder = 218,
		FilmCylinderShear = 219,
		FilmRectShear = 220,
		FilmRectTorsional75x8 = 221,
		FilmStrip = 222,
		FilmStripShear = 223,
		FilmTubeShear = 224,
		FluidConcentric = 225,
		SolidCylinder = 226,
		SolidRectTorsional = 227,
		SolidRectTorsional75x8 = 228,
		FilmCylinderShearPoke = 229,
		FilmFiber = 230,
		FilmRectShearPoke = 231,
		FilmRectTorsional = 232,
		FilmStripShearPoke = 233,
	};
}
