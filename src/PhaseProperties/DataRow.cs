namespace ThermoFAST.PhaseProperties
{
    /// <summary>
    /// One point of the phase properties line, in the user's units: the selected property's value
    /// for each phase column.
    /// </summary>
    public sealed class DataRow
    {
        public double Temperature { get; set; }
        public double Pressure { get; set; }
        public double[] Values { get; set; }
    }
}
