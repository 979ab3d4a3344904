using System.ComponentModel;

namespace ThermoFAST.Flash
{
    /// <summary>
    /// Represents a thermodynamic factor row item consisting of values for each component.
    /// </summary>
    public class ThermodynamicFactorRow : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Name of the component row.
        /// </summary>
        public string ComponentName { get; }

        /// <summary>
        /// Name of phase this row belongs to.
        /// </summary>
        public string PhaseName { get; }

        /// <summary>
        /// Array of values for each component.
        /// </summary>
        public double[] Values { get; }

        /// <summary>
        /// Constructor of <see cref="ThermodynamicFactorRow" />.
        /// </summary>
        /// <param name="phaseName">The phase name.</param>
        /// <param name="componentName">The component name.</param>
        /// <param name="nComps">The number of components.</param>
        public ThermodynamicFactorRow(string phaseName, string componentName, int nComps)
        {
            PhaseName = phaseName;
            ComponentName = componentName;
            // Values starts zeroed, one slot per component; the table fills it. Column k is the
            // k-th mixture component.
            Values = new double[nComps];
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
