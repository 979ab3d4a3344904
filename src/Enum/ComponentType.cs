namespace ThermoFAST.Enum
{
    /// <summary>
    /// There are three types of the components. It is necessary to 
    /// classify them before calling many of methods in the database
    /// </summary>
    public enum ComponentType
    {
        /// <summary>
        /// Pure compounds.
        /// </summary>
        PureFluid = 1,

        /// <summary>
        /// Neutral electrolyte salts.
        /// </summary>
        Electrolyte,

        /// <summary>
        /// Aqueous cations and anions.
        /// </summary>
        Ion
    }
}
