using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ThermoFAST.Mixture
{
    /// <summary>
    /// A helper class representing a model database source citation for mixture source table.
    /// </summary>
    public class MixtureModelSource : INotifyPropertyChanged
    {
        /// <summary>
        /// Every property here is a plain auto-property, so a change after construction raises no
        /// PropertyChanged and bound views keep showing the first values.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The mixture property associated with this citation.
        /// </summary>
        public string Property { get; set; }

        /// <summary>
        /// The model key used in the calculation for this property.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// The key for the citation corresponding to the model property calculation.
        /// </summary>
        public string SourceKey { get; set; }

        /// <summary>
        /// The paper citation corresponding to the model property value.
        /// </summary>
        public string Citation { get; set; }

        /// <summary>
        /// The online library url for the paper corresponding to the model property value.
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Constructor for <see cref="MixtureModelSource"/>.
        /// </summary>
        /// <param name="property">The mixture property this citation is associated with.</param>
        /// <param name="value">The model key used in the calculation for this property.</param>
        /// <param name="srcKey">The key for the citation corresponding to the model property calculation.</param>
        /// <param name="citation">The paper citation corresponding to the model property value.</param>
        /// <param name="url">The online library url for the paper corresponding to the model property value.</param>
        public MixtureModelSource(string property, string value, string srcKey, string citation, string url)
        {
            // Arguments are stored as given, with no checks; a null field later exports as an
            // empty cell, because string interpolation writes null as empty.
            Property = property;
            Value = value;
            SourceKey = srcKey;
            Citation = citation;
            Url = url;
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// A helper class representing a model database source citation for component source table.
    /// </summary>
    public class ComponentModelSource : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The component associated with this citation.
        /// </summary>
        public string Component { get; set; }

        /// <summary>
        /// The key for the citation corresponding to the component property calculation.
        /// </summary>
        public string SourceKey { get; set; }

        /// <summary>
        /// The paper citation corresponding to the component property value.
        /// </summary>
        public string Citation { get; set; }

        /// <summary>
        /// The online library url for the paper corresponding to the component property value
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Constructor for <see cref="ComponentModelSource"/>.
        /// </summary>
        /// <param name="component">The component this citation is associated with.</param>
        /// <param name="srcKey">The key for the citation corresponding to the component property calculation.</param>
        /// <param name="citation">The paper citation corresponding to the component property value.</param>
        /// <param name="url">The online library url for the paper corresponding to the component property value</param>
        public ComponentModelSource(string component, string srcKey, string citation, string url)
        {
            // No argument is checked, so an entry without a component name is still accepted and
            // exported with an empty first cell.
            this.Component = component;
            SourceKey = srcKey;
            Citation = citation;
            Url = url;
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// A helper class representing a model database source citation for component source table.
    /// </summary>
    public class BinaryModelSource : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The first component associated with this citation.
        /// </summary>
        public string Component1 { get; set; }

        /// <summary>
        /// The secondary component associated with this citation.
        /// </summary>
        public string Component2 { get; set; }

        /// <summary>
        /// The key for the citation corresponding to the component property calculation.
        /// </summary>
        public string SourceKey { get; set; }

        /// <summary>
        /// The paper citation corresponding to the component property value.
        /// </summary>
        public string Citation { get; set; }

        /// <summary>
        /// The online library url for the paper corresponding to the component property value
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Constructor for <see cref="BinaryModelSource"/>.
        /// </summary>
        /// <param name="component1">The first component this citation is associated with.</param>
        /// <param name="component2">The second component this citation is associated with.</param>
        /// <param name="srcKey">The key for the citation corresponding to the component property calculation.</param>
        /// <param name="citation">The paper citation corresponding to the component property value.</param>
        /// <param name="url">The online library url for the paper corresponding to the component property value</param>
        public BinaryModelSource(string component1, string component2, string srcKey, string citation, string url)
        {
            // The two components are kept in the order given; swapping them gives a different row,
            // and nothing here treats the pair as unordered.
            Component1 = component1;
            Component2 = component2;
            SourceKey = srcKey;
            Citation = citation;
            Url = url;
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// A collection of model source citations for mixture model database sources.
    /// </summary>
    public class MixtureModelSourceTable
    {
        /// <summary>
        /// The observable collection of mixture model source citations.
        /// </summary>
        public ObservableCollection<MixtureModelSource> Items { get; } = new ObservableCollection<MixtureModelSource>();

        public MixtureModelSourceTable() { }

        /// <summary>
        /// Clears the collection of mixture model source citations.
        /// </summary>
        public void Clear()
        {
            // Clears in place rather than replacing the collection, so views bound to Items keep
            // the same instance and receive a reset notification.
            Items.Clear();
        }

        /// <summary>
        /// Adds a new mixture model source citation to the collection.
        /// </summary>
        /// <param name="src">Mixture model source.</param>
        public void Add(MixtureModelSource src)
        {
            // Entries are appended in call order with no duplicate check; export follows the same
            // order.
            Items.Add(src);
        }

        public override string ToString()
        {
            // The header fields match the per-row fields in count and order, five columns each.
            // Fields are written as they are, so a tab or line break inside a citation would shift
            // the columns of that row.
            string text = $"Property\tValue\tKey\tCitation\tURL";

            foreach (var item in Items)
            {
                // Rows are separated by "\n" with no trailing newline, so an empty table exports
                // as the header line alone.
                text += $"\n{item.Property}\t{item.Value}\t{item.SourceKey}\t{item.Citation}\t{item.Url}";
            }

            return text;
        }
    }

    /// <summary>
    /// A collection of model source citations for component model database sources.
    /// </summary>
    public class ComponentModelSourceTable
    {
        /// <summary>
        /// The observable collection of model source citations.
        /// </summary>
        public ObservableCollection<ComponentModelSource> Items { get; } = new ObservableCollection<ComponentModelSource>();

        public ComponentModelSourceTable() { }

        /// <summary>
        /// Clears the collection of model source citations.
        /// </summary>
        public void Clear()
        {
            Items.Clear();
        }

        /// <summary>
        /// Adds a new component model source citation to the collection.
        /// </summary>
        /// <param name="src">Component model source.</param>
        public void Add(ComponentModelSource src)
        {
            Items.Add(src);
        }

        public override string ToString()
        {
            // Four columns: the header order must stay in step with the row format below.
            string text = $"Component\tKey\tCitation\tURL";

            foreach (var item in Items)
            {
                // A null component, key, citation or URL is written as an empty cell, so every row
                // keeps exactly four fields.
                text += $"\n{item.Component}\t{item.SourceKey}\t{item.Citation}\t{item.Url}";
            }

            return text;
        }
    }

    /// <summary>
    /// A collection of model source citations for binary interaction database sources.
    /// </summary>
    public class BinaryModelSourceTable
    {
        /// <summary>
        /// The observable collection of model source citations.
        /// </summary>
        public ObservableCollection<BinaryModelSource> Items { get; } = new ObservableCollection<BinaryModelSource>();

        public BinaryModelSourceTable() { }

        /// <summary>
        /// Clears the collection of model source citations.
        /// </summary>
        public void Clear()
        {
            Items.Clear();
        }

        /// <summary>
        /// Adds a new binary interaction parameter source citation to the collection.
        /// </summary>
        /// <param name="src">Binary model source.</param>
        public void Add(BinaryModelSource src)
        {
            Items.Add(src);
        }

        public override string ToString()
        {
            // Five columns with both components first, in the order they were stored.
            string text = $"Component 1\tComponent 2\tKey\tCitation\tURL";

            foreach (var item in Items)
            {
                text += $"\n{item.Component1}\t{item.Component2}\t{item.SourceKey}\t{item.Citation}\t{item.Url}";
            }

            return text;
        }
    }
}
