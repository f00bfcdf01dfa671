using CalroVex.ThermalGeneral;

namespace CalroVex.ElsaFen.NGTGA
{
	/// <summary>
	/// The TGA's Curie point temperature standards, kept per instrument serial number in an XML
	/// standards file. A missing or unreadable file gives the built-in standards.
	/// </summary>
	public class TGASampleStandards : SampleStandardsBase<SampleStandardItem>
	{
		const string standardPrefix = "Trios.TGA.Standard.";

		/// <summary>
		/// Loads the standards from the file, or fills the built-in ones when the file cannot be
		/// read; those are written to the file on the next flush or on dispose.
		/// </summary>
		public TGASampleStandards(string standardsFilePath) : base(standardsFilePath)
		{
			if (!LoadSampleStandards())
			{
				InitialStandards();
			}
		}

		/// <summary>
		/// Replaces every standard with the built-in Curie point standards (temperatures in degree
		/// C; a Curie point has no heat of transition).
		/// </summary>
		public override void InitialStandards()
		{
			StandardsDic.Clear();
			AddStandard(standardPrefix + "Alumel", 152.6f, 0f);
			AddStandard(standardPrefix + "Nickel", 358.2f, 0f);
			AddStandard(standardPrefix + "Ni83Co17", 554.4f, 0f);
			AddStandard(standardPrefix + "Ni63Co37", 746.4f, 0f);
			AddStandard(standardPrefix + "Ni37Co63", 930.8f, 0f);
			Dirty = true;
		}
	}
}
