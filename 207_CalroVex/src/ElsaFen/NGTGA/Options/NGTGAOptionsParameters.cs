using CalroVex.Utils;

namespace CalroVex.ElsaFen.NGTGA.Options
{
	/// <summary>
	/// The TGA entry of the Tools->Options tree: the standards page.
	/// </summary>
	public class NGTGAOptionsParameters : IOptionItem
	{
		private readonly TGAInstrument tga;
		private readonly IOptionSubForm[] optionItems;

		public NGTGAOptionsParameters(TGAInstrument tga)
		{
			this.tga = tga;
			optionItems = new IOptionSubForm[] { new OptionTGAStandards(tga) };
		}

		public string Title
		{
			get { return tga.InstrumentTypeName; }
		}

		public IOptionSubForm[] OptionItems
		{
			get { return optionItems; }
		}

		/// <summary>
		/// The standards file is local, so the page is available offline too.
		/// </summary>
		public bool AvailableOffline
		{
			get { return true; }
		}
	}
}
