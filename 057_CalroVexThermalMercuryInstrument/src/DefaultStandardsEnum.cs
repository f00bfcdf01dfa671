namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
	/// <summary>
	/// Enum type for the StandardTypeEnum.
	/// Used in the Calibration computation as the order in which the 
	/// meltings are performed.
	/// </summary>
	public enum DefaultStandardsEnum
	{
		/// <summary>
		/// Indium standard.
		/// </summary>
		Indium = 0,
		/// <summary>
		/// Mercury standard.
		/// </summary>
		Mercury,
		/// <summary>
		/// Water standard.
		/// </summary>
		Water,
		/// <summary>
		/// Tin standard.
		/// </summary>
        Tin,    
		/// <summary>
		/// Lead standard.
		/// </summary>
		Lead,
		/// <summary>
		/// Zinc standard.
		/// </summary>
		Zinc,
		/// <summary>
		/// Aluminum standard.
		/// </summary>
		Aluminum,
		/// <summary>
		/// Adamantane standard.
		/// </summary>
		Adamantane,
		/// <summary>
		/// Cyclopentane standard
		/// </summary>
		Cyclopentane,
		/// <summary>
		/// Sapphire standard.
		/// </summary>
		Sapphire,
		/// <summary>
		/// Polystyrene standard.
		/// </summary>
        Polystyrene,
		/// <summary>
		/// Alumel standard.
		/// </summary>
		Alumel,
		/// <summary>
		/// Nickel standard.
		/// </summary>
		Nickel,
        /// <summary>
        /// Ni83Co17 standard.
        /// </summary>
        Ni83Co17,
        /// <summary>
        /// Ni63Co37 standard.
        /// </summary>
        Ni63Co37,
        /// <summary>
        /// Ni37Co63 standard.
        /// </summary>
        Ni37Co63,
        /// <summary>
        /// Cobalt standard.
        /// </summary>
        Cobalt,
		/// <summary>
		/// Custom added.
		/// </summary>
		Custom,
		/// <summary>
		/// This is used for cell constant units when
		/// no standard is selected.
		/// </summary>
		None,
		/// <summary>
		/// Unknown type of standard.
		/// </summary>
		Unknown,
		/// <summary>
		/// Silver standard material
		/// </summary>
		Silver,
		/// <summary>
		/// Gold standard material
		/// </summary>
		Gold,
		/// <summary>
		/// Copper standard material
		/// </summary>
		Copper,
		/// <summary>
		/// Platinum standard material
		/// </summary>
		Platinum,
        /// <summary>
        /// Lithium chloride standard material, reference URA
        /// </summary>
        LithiumChloride,
        /// <summary>
        /// Magnesium chloride standard material, reference URA
        /// </summary>
        MagnesiumChloride,
        /// <summary>
        /// Sodium Bromide standard material, reference URA
        /// </summary>
        SodiumBromide,
        /// <summary>
        /// Potassium Iodide standard material, reference URA
        /// </summary>
        PotassiumIodide,
        /// <summary>
        /// Potassium Nitrate standard material, reference URA
        /// </summary>
        PotassiumNitrate,
        /// <summary>
        /// Sodium Chloride standard material, reference URA
        /// </summary>
        SodiumChloride,
        /// <summary>
        /// Potassium Chloride standard material, reference URA
        /// </summary>
        PotassiumChloride,
        El_USER,
        NIST_ejection_calibration,
        Teos,
        Kapton,
        LinearTempHCp,
        NonCurieStandardSDT,
        CURRENT_DFLT_TEMPERATURE,
        CURRENT_DFLT_CTE,
        MercuryKCell,
        NoStandard = None,
        Curie = 40,
        CustomStandards = 41,
        CustomStandard = CustomStandards,
        NewStandard = CustomStandards,
        Customer = 42,
        NotApplicable = 43,
        PolystyreneHeatCap = 44,
        SA9995 = 45,
        SA9999 = 46,
        SapphireHeatCap = 47,
        Sulfanilamide = 48,
        // Names the default standard tables use
        In = Indium,
        Aluminium = Aluminum,
        Cu = Copper,
        Ni = Nickel,
        Au = Gold,
        Benzoic_acid = 49,
        Bismuth = 50,
        Trichloroethene = 51,
        Aniline = 52,
        // Salt humidity standards of the SA (salt and its relative humidity)
        LiCl_11_3_z = 53,
        MgCl_32_8_z = 54,
        NaBr_57_6_z = 55,
        KI_68_9_z = 56,
        NaCl_75_3_z = 57,
        KCl_84_2_z = 58,
        KNO3_93_6_z = 59,
        CRATED = 60,
    }
}
