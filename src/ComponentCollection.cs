using System.Collections.ObjectModel;

namespace ThermoFAST
{
    /// <summary>
    /// A bindable list of pure-fluid components (the available or the selected components of a calculator).
    /// </summary>
    public class ComponentCollection
    {
        /// <summary>The components; change events are raised through DllOperation.Notify.</summary>
        public ObservableCollection<Component> Items { get; } = new NativeObservableCollection<Component>();
    }
}
