namespace ThermoFAST.PhaseProperties
{
    /// <summary>
    /// One point of the phase properties line, in the user's units: the selected property's value
    /// for each phase column.
    /// </summary>
    public sealed class DataRow
    {
        /// <summary>Temperature of the point, in the user temperature unit.</summary>
        public double Temperature { get; set; }
        /// <summary>Pressure of the point, in the user pressure unit.</summary>
        public double Pressure { get; set; }
        /// <summary>The selected property per phase column, in the display unit.</summary>
        public double[] Values { get; set; }
    }
}
