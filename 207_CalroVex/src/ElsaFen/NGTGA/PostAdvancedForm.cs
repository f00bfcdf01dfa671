using System.Windows.Forms;
using CalroVex.ThermalGeneral;

namespace CalroVex.ElsaFen.NGTGA
{
	/// <summary>
	/// The TGA's post/advanced page of the method editor. One instance is shared: it is placed in
	/// the editor's advanced panel and its data link moves the method's values between the
	/// accessor and the page's linked controls.
	/// </summary>
	public class PostAdvancedForm : Form
	{
		private static PostAdvancedForm instance;

		private readonly TARpcDataLink dataLink;

		private PostAdvancedForm()
		{
			Name = nameof(PostAdvancedForm);
			TopLevel = false;
			FormBorderStyle = FormBorderStyle.None;
			Dock = DockStyle.Fill;
			dataLink = new TARpcDataLink();
		}

		private static PostAdvancedForm Instance
		{
			get
			{
				if (instance == null || instance.IsDisposed)
				{
					instance = new PostAdvancedForm();
				}
				return instance;
			}
		}

		/// <summary>
		/// Places the page in the container; it fills the whole container.
		/// </summary>
		public static void LoadPostAdvancedForm(Panel container)
		{
			var form = Instance;
			container.Controls.Add(form);
			form.Show();
		}

		/// <summary>
		/// Reads the current method's values from the accessor into the page.
		/// </summary>
		public static void GetAllData(iiAccessor accessor)
		{
			if (accessor != null)
			{
				Instance.dataLink.GetAllDataFromAccessor(accessor, accessor.CurrentMethod, true);
			}
		}

		public static void ClearAllData()
		{
			Instance.dataLink.ClearAllData();
		}

		public static bool ValidateAndSaveAllControls()
		{
			return Instance.dataLink.ValidateAndSaveAllControls();
		}
	}
}
