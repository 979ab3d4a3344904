/*
 * Holds literature-source records for model data: a base record with key, citation, link and an
 * identifier, plus variants that add the property, component or component pair the source applies
 * to. Three table classes each collect one variant in an observable collection and can render it
 * as tab-separated text under a header row.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ThermoFAST.ModelSources
{
    public class ModelSource
    {
        public string SourceKey { get; set; }

        public string JessId { get; set; }

        public string Citation { get; set; }

        public string Url { get; set; }

        /// <summary>
        /// A citation made of a single dash is treated as a placeholder and counts as absent, the
        /// same as blank text.
        /// </summary>
        public bool HasCitation => !string.IsNullOrWhiteSpace(Citation) && Citation != "-";

        /// <summary>
        /// Shows JessId when it has text; otherwise shows "Details" if a real citation exists, else
        /// "-". For example, a blank JessId with citation "-" gives "-".
        /// </summary>
        public string SourceLabel => string.IsNullOrWhiteSpace(JessId) ? (HasCitation ? "Details" : "-") : JessId;

        /// <summary>
        /// The parameter order differs from the property order: the identifier comes last.
        /// </summary>
        public ModelSource(string key, string citation, string url, string jessId)
        {
            SourceKey = key;
            Citation = citation;
            Url = url;
            JessId = jessId;
        }
    }

    public class MixtureModelSource : ModelSource, INotifyPropertyChanged
    {
        public string Property { get; set; }

        public string Value { get; set; }

        // Events
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// jessId defaults to an empty string, which makes SourceLabel fall back to the citation
        /// test.
        /// </summary>
        public MixtureModelSource(string property, string value, string srcKey, string citation, string url, string jessId = "")
            : base(srcKey, citation, url, jessId)
        {
            Property = property;
            Value = value;
        }

        protected void OnPropertyChanged(string name)
        {
            DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }
    }

    public class ComponentModelSource : ModelSource, INotifyPropertyChanged
    {
        public string Component { get; set; }
        
        // Events
        public event PropertyChangedEventHandler PropertyChanged;

        public ComponentModelSource(string component, string srcKey, string citation, string url, string jessId = "") :
            base(srcKey, citation, url, jessId)
        {
            Component = component;
        }

        protected void OnPropertyChanged(string name)
        {
            DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }
    }

    public class BinaryModelSource : ModelSource, INotifyPropertyChanged
    {
        public string Component1 { get; set; }

        public string Component2 { get; set; }
        
        // Events
        public event PropertyChangedEventHandler PropertyChanged;

        public BinaryModelSource(string component1, string component2, string srcKey, string citation, string url, string jessId = "") :
            base(srcKey, citation, url, jessId)
        {
            Component1 = component1;
            Component2 = component2;
        }

        protected void OnPropertyChanged(string name)
        {
            DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }
    }

    public class MixtureModelSourceTable
    {
        /// <summary>
        /// The getter-only property keeps one instance for the table's life; Clear and Add change
        /// its contents instead of replacing it.
        /// </summary>
        public ObservableCollection<MixtureModelSource> Items { get; } = new NativeObservableCollection<MixtureModelSource>();

        public MixtureModelSourceTable()
        {
        }

        public void Clear()
        {
            Items.Clear();
        }

        public void Add(MixtureModelSource src)
        {
            Items.Add(src);
        }

        /// <summary>
        /// Builds one header line, then one newline-separated, tab-delimited line per item. The
        /// Source column carries the raw JessId rather than SourceLabel, and null fields appear as
        /// empty text.
        /// </summary>
        public override string ToString()
        {
            string tab = "Property\tValue\tSource\tCitation\tURL";
            foreach (var r in Items)
            {
                tab += "\n" + r.Property + "\t" + r.Value + "\t" + r.JessId + "\t" + r.Citation + "\t" + r.Url;
            }
            return tab;
        }
    }

    public class ComponentModelSourceTable
    {
        public ObservableCollection<ComponentModelSource> Items { get; } = new NativeObservableCollection<ComponentModelSource>();

        public ComponentModelSourceTable()
        {
        }

        public void Clear()
        {
            Items.Clear();
        }

        public void Add(ComponentModelSource src)
        {
            Items.Add(src);
        }

        public override string ToString()
        {
            // Same layout as the mixture table, with the component name in place of property and
            // value.
            string tab = "Component\tSource\tCitation\tURL";
            foreach (var r in Items)
            {
                tab += "\n" + r.Component + "\t" + r.JessId + "\t" + r.Citation + "\t" + r.Url;
            }
            return tab;
        }
    }

    public class BinaryModelSourceTable
    {
        public ObservableCollection<BinaryModelSource> Items { get; } = new NativeObservableCollection<BinaryModelSource>();

        public BinaryModelSourceTable()
        {
        }

        public void Clear()
        {
            Items.Clear();
        }

        public void Add(BinaryModelSource src)
        {
            Items.Add(src);
        }

        public override string ToString()
        {
            // Same layout again, with both component names leading each line.
            string tab = "Component 1\tComponent 2\tSource\tCitation\tURL";
            foreach (var r in Items)
            {
                tab += "\n" + r.Component1 + "\t" + r.Component2 + "\t" + r.JessId + "\t" + r.Citation + "\t" + r.Url;
            }
            return tab;
        }
    }
}
