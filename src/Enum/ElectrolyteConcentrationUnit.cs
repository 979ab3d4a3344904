namespace ThermoFAST.Enum
{
    /// <summary>
    /// Supported concentration units for electrolyte flash input.
    /// </summary>
    public enum ElectrolyteConcentrationUnit
    {
        /// <summary>
        /// Numbered from 1 with no zero member. LegacyMolality and Molality are distinct values.
        /// </summary>
        WeightPercent = 1,
        LegacyMolality = 2,
        Molality = 3
    }
}
