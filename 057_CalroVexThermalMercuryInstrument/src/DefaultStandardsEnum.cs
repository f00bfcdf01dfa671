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
    }
}
