namespace ThermoFAST.Enum
{
    /// <summary>
    /// Starts at 1, so zero is undefined. Liquid covers aqueous and non-aqueous phases alike, so
    /// this value alone cannot tell them apart.
    /// </summary>
    public enum PhaseType
    {
        Liquid = 1,   // Both aqueous & non-aqueous liquid phases
        Vapour = 2,
        Solid = 3,
        Hydrate = 4,  // All hydrate structures
        SupercriticalFluid = 5
    }
}
