/*
 * Defines transport-property model options as static instances with ids -1 to 3, which the private
 * constructor registers in id and name dictionaries for FromId and FromName. UpdateAvailableModels
 * asks the Wrapper about each model in Items by id and sets IsAvailable. The IsAvailable setter
 * raises PropertyChanged through DllOperation.Notify only when the value changes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ThermoFAST.Dll;

namespace ThermoFAST.Models
{
    public class TransportModel : INotifyPropertyChanged
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public int Id { get; set; }

        /// <summary>
        /// Starts false, so every model reads as unavailable until UpdateAvailableModels has run.
        /// </summary>
        bool _isAvailable;
        public bool IsAvailable
        {
            get => _isAvailable;
            set
            {
                // Equal values are ignored, so a refresh that changes nothing raises no
                // notifications.
                if (_isAvailable != value)
                {
                    _isAvailable = value;
                    OnPropertyChanged(nameof(IsAvailable));
                }
            }
        }

        /// <summary>
        /// A duplicate id or name makes Dictionary.Add throw during type initialization; the
        /// dictionaries below exist by then because they are declared before the instances.
        /// </summary>
        private TransportModel(int _id, string _name, string _description)
        {
            Name = _name;
            Description = _description;
            Id = _id;

            IdLookup.Add(Id, this);
            NameLookup.Add(Name, this);
        }

        #region Lookups
        private static readonly Dictionary<int, TransportModel> IdLookup = new Dictionary<int, TransportModel>();
        private static readonly Dictionary<string, TransportModel> NameLookup = new Dictionary<string, TransportModel>();

        public event PropertyChangedEventHandler? PropertyChanged;

        #endregion

        #region Defined_Models
        public static readonly TransportModel None = new TransportModel(-1, "None", "With this model setting, transport properties will not be calculated.");
        public static readonly TransportModel ResidualEntropyScaling = new TransportModel(1, "Residual entropy scaling", "With this model setting, transport properties will be calculated using the residual entropy scaling method.");
        public static readonly TransportModel ExtendedCorrespondingStates = new TransportModel(2, "Extended corresponding states", "With this model setting, transport properties will be calculated using the extended corresponding states method.");
        public static readonly TransportModel Reference = new TransportModel(3, "Reference model", "With this model setting, transport properties will be calculated using the reference model (only available for pure feed).");

        /// <summary>
        /// All transport models available.
        /// </summary>
        public static IReadOnlyList<TransportModel> Items { get; } = new List<TransportModel>()
        {
            None,
            ResidualEntropyScaling,
            ExtendedCorrespondingStates,
            Reference
        }; 

        #endregion

        /// <summary>
        /// None has id -1, so -1 returns None while 0 returns null.
        /// </summary>
        public static TransportModel? FromId(int id)
        {
            if (IdLookup.ContainsKey(id))
                return IdLookup[id];

            return null;
        }

        public static TransportModel? FromName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return null;

            if (NameLookup.ContainsKey(name))
                return NameLookup[name];

            return null;
        }

        /// <summary>
        /// Each model in Items, None included, is passed by Id to
        /// Wrapper.IsValidFeedTransportModel, and its flag is set from the result.
        /// </summary>
        public static void UpdateAvailableModels()
        {
            foreach (var model in Items)
            {
                model.IsAvailable = Wrapper.IsValidFeedTransportModel(model.Id);
            }
        }

        public override string ToString() => Name;

        protected void OnPropertyChanged(string propertyName)
        {
            DllOperation.Notify(() =>
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            });
        }
    }
}
