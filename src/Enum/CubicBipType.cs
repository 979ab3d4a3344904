namespace ThermoFAST.Enum
{
    /// <summary>
    /// This is the CubicBipType to get correct parameters of 
    /// smeared cubic EoS.
    /// </summary>
    public enum CubicBipType
    {
        /// k_{ij} set chosen automatically
        Auto = 0,

        /// vapour-liquid equilibrium k_{ij}
        Vle = 1,

        /// solid-fluid equilibrium k_{ij}
        Sfe = 2
    }
}
