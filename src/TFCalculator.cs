/*
 * Owns the user's mixture, models and unit set, and the calculators built around them, and ties
 * them together through change notifications and the native feed. Component choice moves through
 * three collections: the chosen component set, minus SelectedComponents, fills
 * AvailableComponents. Selections are copied into UserMixture, which TrySetDllUserFeed pushes to
 * the native library together with the fluid and transport models. Changes to the feed mark the
 * calculators' outputs stale and raise the optional mixture-changed callback. General settings,
 * models, units and component overrides are read and written as files under a per-user data
 * folder, and named mixtures are saved as JSON in a custom fluids folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.Json;
using ThermoFAST.ComponentAttributes;
using ThermoFAST.Dll;
using ThermoFAST.Message;
using ThermoFAST.Mixture;
using ThermoFAST.Models;
using ThermoFAST.Physical;
using ThermoFAST.PureFluid;
using ThermoFAST.Serialization;
using FluidModelType = ThermoFAST.Enum.FluidModelType;
using static ThermoFAST_Library_VB.CalculationData;

namespace ThermoFAST
{
    /// <summary>Main calculator class of ThermoFAST</summary>
    public class TFCalculator : INotifyPropertyChanged
    {
        /// <summary>
        /// Called last in UpdateUnits, after every calculator and the mixture have the new units;
        /// null is allowed because it is invoked with ?.
        /// </summary>
        private readonly Action updateUnitsCallback;
        /// <summary>
        /// Called by InvalidateCalculatorOutputs each time outputs are marked stale; null is
        /// allowed.
        /// </summary>
        private readonly Action mixtureChangedCallback;

        /// <summary>
        /// Queue of messages to display to the user
        /// </summary>
        public Queue<Message.Message> Messages { get; } = new Queue<Message.Message>();

        /// <summary>
        /// List of mixtures
        /// </summary>
        public MixtureList Mixtures { get; } = new MixtureList();

        /// <summary>
        /// List of available pure components
        /// </summary>
        public ComponentCollection AvailableComponents { get; } = new ComponentCollection();

        /// <summary>
        /// List of selected pseudocomponent sets
        /// </summary>
        public PureFluid.ComponentSetList ComponentSets { get; }

        /// <summary>
        /// List of selected pure components
        /// </summary>
        public ComponentCollection SelectedComponents { get; } = new ComponentCollection();

        /// <summary>
        /// Set of pure components and pseudocomponents
        /// </summary>
        public IComponentSet<Component> ComponentSet
        {
            get => _componentSet;
            set
            {
                _componentSet = value;
                // AvailableComponents is rebuilt from the new set before PropertyChanged is
                // raised, so listeners see the matching list. There is no equality check, so
                // assigning the same set rebuilds and notifies again. A null set leaves
                // AvailableComponents empty.
                RefreshAvailableComponents();
                OnPropertyChanged(nameof(ComponentSet));
            }
        }
        /// <summary>
        /// Null until the constructor's call to RefreshUserComponentSets assigns a set through the
        /// property.
        /// </summary>
        private IComponentSet<Component> _componentSet;

        /// <summary>
        /// Mixture
        /// </summary>
        public Mixture.Mixture UserMixture { get; }

        /// <summary>
        /// Fluid model, transport model, water equilibrium model and unit set
        /// </summary>
        public Models.Models UserModels { get; }

        /// <summary>
        /// User unit set
        /// </summary>
        public UnitSet UserUnits { get; }

        /// <summary>Flash calculator</summary>
        public Flash.Calculator FlashCalculator { get; }

        /// <summary>Phase envelope calculator</summary>
        public PhaseEnvelope.Calculator PhaseEnvelopeCalculator { get; }

        /// <summary>Solid calculator</summary>
        public Solid.Calculator SolidCalculator { get; }

        /// <summary>Hydrate calculator</summary>
        public Hydrate.Calculator HydrateCalculator { get; }

        /// <summary>Hydrate equilibrium curve calculator</summary>
        public HydrateEquilibriumCurve.Calculator HydrateEquilibriumCurveCalculator { get; }

        /// <summary>Ion trio calculator</summary>
        public IonTrio.Calculator IonTrioCalculator { get; }

        /// <summary>Precipitation curve calculator</summary>
        public PrecipitationCurve.Calculator PrecipitationCurveCalculator { get; }

        /// <summary>Solubility curve calculator</summary>
        public SolubilityCurve.Calculator SolubilityCurveCalculator { get; }

        /// <summary>Freezing propensity calculator</summary>
        public FreezingPropensity.Calculator FreezingPropensityCalculator { get; }

        /// <summary>Phase properties calculator</summary>
        public PhaseProperties.Calculator PhasePropertiesCalculator { get; }

        /// <summary>Diffusion calculator</summary>
        public Diffusion.Calculator DiffusionCalculator { get; }

        /// <summary>Pseudocomponents calculator</summary>
        public Pseudocomponents.Calculator PseudocomponentsCalculator { get; }

        /// <summary>Tuning calculator</summary>
        public Tuning.Calculator TuningCalculator { get; }

        /// <summary>Equilibrium hydrogen calculator</summary>
        public EquilibriumHydrogen.Calculator EquilibriumHydrogenCalculator { get; }

        /// <summary>Hydrate inhibitor calculator</summary>
        public HydrateInhibitor.Calculator HydrateInhibitorCalculator { get; }

        /// <summary>
        /// Selected components in the custom mixture
        /// </summary>
        private string _customMixture = MixtureList.DefaultMixture;

        /// <summary>
        /// Selected components in the custom mixture
        /// </summary>
        public string CustomMixture
        {
            get => _customMixture;
            set
            {
                // There is no equality check, so every assignment raises PropertyChanged,
                // including RefreshMixtures putting back the default name.
                _customMixture = value;
                OnPropertyChanged(nameof(CustomMixture));
            }
        }

        /// <summary>
        /// If true, a disclaimer statement is displayed when ThermoFAST is opened.
        /// </summary>
        private bool _showDisclaimer = true;

        /// <summary>
        /// Unlike the warning flags below, this raises PropertyChanged, and only when the value
        /// really changes; it is written to and read from the general settings file.
        /// </summary>
        public bool ShowDisclaimer
        {
            get => _showDisclaimer;

            set
            {
                if (value != _showDisclaimer)
                {
                    _showDisclaimer = value;
                    OnPropertyChanged(nameof(ShowDisclaimer));
                }
            }
        }

        /// <summary>
        /// Written by SaveGeneralSettings, read by LoadUserSettings and set back to true by
        /// ResetWarnings.
        /// </summary>
        public bool ShowBipEditWarning { get; set; } = true;

        /// <summary>
        /// If true, show warning when fluid definition or model settings change automatically.
        /// </summary>
        public bool ShowAutomaticModelWarning { get; set; } = true;

        /// <summary>
        /// Kept like the other warning flags: saved, loaded, and set back to true by ResetWarnings.
        /// </summary>
        public bool ShowComponentAliasWarning { get; set; } = true;

        /// <summary>
        /// Last directory that the user loaded a mixture from.
        /// </summary>
        public string LastMixtureLoadDirectory { get; set; } = string.Empty;

        /// <summary>
        /// Last directory that the user loaded a case from.
        /// </summary>
        public string LastCustomCaseLoadDirectory { get; set; } = string.Empty;

        /// <summary>
        /// When set to false, the user options are not read in from text file.
        /// </summary>
        public bool PersistUserSettings { get; set; } = true;

        /// <summary>Type of host application</summary>
        public HostApplication Host { get; }

        /// <summary>Host application</summary>
        public enum HostApplication
        {
            /// <summary>Desktop</summary>
            Desktop,

            /// <summary>Web/WebAssembly</summary>
            Web
        }

        /// <summary>
        /// Uses HostApplication.Desktop as the host.
        /// </summary>
        public TFCalculator(Action updateUnitsCallback = null, Action mixtureChangedCallback = null)
            : this(HostApplication.Desktop, updateUnitsCallback, mixtureChangedCallback)
        {
        }

        /// <summary>
        /// Order matters here. ComponentSets must exist before RefreshUserComponentSets assigns
        /// ComponentSet, which fills AvailableComponents from the field-initialised
        /// SelectedComponents. The units, models, mixture and calculators all receive this
        /// instance, and UserUnits is created before any of them.
        /// </summary>
        public TFCalculator(HostApplication hostApplication, Action updateUnitsCallback = null, Action mixtureChangedCallback = null)
        {
            Host = hostApplication;

            this.updateUnitsCallback = updateUnitsCallback;
            this.mixtureChangedCallback = mixtureChangedCallback;

            // Filters are loaded before any component set is read.
            ComponentSets = new PureFluid.ComponentSetList(this);
            ComponentSets.LoadFilters();
            RefreshUserComponentSets();
            // Also sets CustomMixture to the default mixture name.
            RefreshMixtures();
            RefreshAvailableComponents();

            UserUnits = new UnitSet(this, "", UnitSet.SIFieldUnits);
            UserModels = new Models.Models(this);
            UserMixture = new Mixture.Mixture(this);
            FlashCalculator = new Flash.Calculator(this);
            PhaseEnvelopeCalculator = new PhaseEnvelope.Calculator(this);
            SolidCalculator = new Solid.Calculator(this);
            HydrateCalculator = new Hydrate.Calculator(this);
            HydrateEquilibriumCurveCalculator = new HydrateEquilibriumCurve.Calculator(this);
            IonTrioCalculator = new IonTrio.Calculator(this);
            PseudocomponentsCalculator = new Pseudocomponents.Calculator(this);
            PrecipitationCurveCalculator = new PrecipitationCurve.Calculator(this);
            SolubilityCurveCalculator = new SolubilityCurve.Calculator(this);
            FreezingPropensityCalculator = new FreezingPropensity.Calculator(this);
            PhasePropertiesCalculator = new PhaseProperties.Calculator(this);
            DiffusionCalculator = new Diffusion.Calculator(this);
            TuningCalculator = new Tuning.Calculator(this);
            EquilibriumHydrogenCalculator = new EquilibriumHydrogen.Calculator(this);
            HydrateInhibitorCalculator = new HydrateInhibitor.Calculator(this);
            // Copies the names from the statically imported Global_CompName into a new list. Later
            // changes to this list do not write back into that source.
            VBComponentNames = new List<string>(Global_CompName);

            // Subscribed only after every calculator exists. InvalidateCalculatorOutputs
            // dereferences them, and the earlier RefreshAvailableComponents calls add items that
            // would otherwise trigger it.
            AvailableComponents.Items.CollectionChanged += AvailableComponents_CollectionChanged;
            // Registers this instance with CustomComponentSetChanges.
            CustomComponentSetChanges.Register(this);
        }

        /// <summary>
        /// Reload pseudocomponent and custom component sets, selecting all pure
        /// components when the custom sets changed or no set is selected.
        /// </summary>
        public void RefreshUserComponentSets()
        {
            ComponentSets.LoadPseudocomponentSets();
            // Because of short-circuiting, a true result from TryLoadCustomComponentSets forces
            // the all-pure-components set even if another set was chosen. Otherwise that set is
            // assigned only when none is chosen yet, which is always the case during construction.
            if (ComponentSets.TryLoadCustomComponentSets() || ComponentSet == null)
            {
                // Assigning through the property also rebuilds AvailableComponents.
                ComponentSet = ComponentSets.FromName(Dll.ComponentSet.AllPureComponents.Name);
            }
        }

        /// <summary>
        /// Reload the list of mixtures and select the default mixture.
        /// </summary>
        public void RefreshMixtures()
        {
            Mixtures.Load();
            // Any earlier mixture selection is dropped, and the default name is set again after
            // every reload.
            CustomMixture = MixtureList.DefaultMixture;
        }

        /// <summary>
        /// Names a folder per component pair under TuningSfeDatasetDirectory. The two components
        /// are ordered by Name with culture-sensitive string.CompareTo, so swapping Component1 and
        /// Component2 gives the same folder. For example, names "Methane" and "Ethane" give
        /// "&lt;dir&gt;/Ethane - Methane". The folder text comes from each component's string
        /// conversion, not from Name. Equal names keep Component1 first.
        /// </summary>
        public string TuningSfeDatasetSubdirectory
        {
            get
            {
                var component1 = TuningCalculator.Component1;
                var component2 = TuningCalculator.Component2;
                if (component2.Name.CompareTo(component1.Name) < 0)
                {
                    return Path.Combine(TuningSfeDatasetDirectory, $"{ component2} - { component1}"); ;
                }
                else
                {
                    return Path.Combine(TuningSfeDatasetDirectory, $"{ component1} - { component2}"); ;
                }
            }
        }

        /// <summary>
        /// Same pair ordering as TuningSfeDatasetSubdirectory, but under TuningVleDatasetDirectory.
        /// </summary>
        public string TuningVleDatasetSubdirectory
        {
            get
            {
                var component1 = TuningCalculator.Component1;
                var component2 = TuningCalculator.Component2;
                if (component2.Name.CompareTo(component1.Name) < 0)
                {
                    return Path.Combine(TuningVleDatasetDirectory, $"{ component2} - { component1}"); ;
                }
                else
                {
                    return Path.Combine(TuningVleDatasetDirectory, $"{ component1} - { component2}"); ;
                }
            }
        }

        /// <summary>
        /// Filled once in the constructor from Global_CompName.
        /// </summary>
        public List<string> VBComponentNames { get; }

        #region Directory and Files
        /// <summary>User Data directory</summary>
        public static string UserDataDirectory { get; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ThermoFAST");

        /// <summary>CAPE-OPEN Data directory</summary>
        public static string CapeOpenDataDirectory { get; } = GetCapeOpenDataDirectory();

        /// <summary>Application directory</summary>
        public static string ApplicationDirectory { get; } = Directory.GetParent(UserDataDirectory)?.FullName;

        /// <summary>Custom Fluids directory</summary>
        public static string CustomFluidsDirectory { get; } = Path.Combine(UserDataDirectory, "Custom Fluids");

        /// <summary>Custom Component Sets directory</summary>
        public static string CustomComponentSetsDirectory { get; } = Path.Combine(UserDataDirectory, "Custom Component Sets");

        /// <summary>Pseudocomponent Sets directory</summary>
        public static string PseudocomponentSetsDirectory { get; } = Path.Combine(UserDataDirectory, "Custom Pseudocomponent Sets");

        /// <summary>Custom BIP Sets directory</summary>
        public static string CustomBipSetDirectory { get; } = Path.Combine(UserDataDirectory, "Custom BIP Sets");

        /// <summary>Solid Formation Experimental Data directory</summary>
        public static string TuningSfeDatasetDirectory { get; } = Path.Combine(UserDataDirectory, "Solid Formation Data");

        /// <summary>Vapour Liquid Equilibrium Experimental Data directory</summary>
        public static string TuningVleDatasetDirectory { get; } = Path.Combine(UserDataDirectory, "Vapour Liquid Equilibrium Data");

        /// <summary>Documents directory</summary>
        public static string DocumentsDirectory { get; } = Path.Combine(UserDataDirectory, "Documents");

        /// <summary>User Settings file</summary>
        public static string UserSettingsFile { get; } = Path.Combine(UserDataDirectory, "User Settings.txt");

        /// <summary>User Models file</summary>
        public static string UserModelsFile { get; } = Path.Combine(UserDataDirectory, "User Models.txt");

        /// <summary>User Units file</summary>
        public static string UserUnitsFile { get; } = Path.Combine(UserDataDirectory, "User Units.txt");

        /// <summary>User-selected pure-component property overrides.</summary>
        public static string ComponentPropertyOverridesFile { get; } = Path.Combine(UserDataDirectory, "Component Property Overrides.json");

        /// <summary>User-selected non-fundamental pure-component flags.</summary>
        public static string ComponentFlagOverridesFile { get; } = Path.Combine(UserDataDirectory, "Component Flag Overrides.json");

        /// <summary>User-entered pure-component ideal heat-capacity fits.</summary>
        public static string IdealHeatCapacityOverridesFile { get; } = Path.Combine(UserDataDirectory, "Ideal Heat Capacity Overrides.json");

        /// <summary>
        /// Runs once, when the static properties are initialised, so later changes to the working
        /// directory are not picked up. If the working folder's last segment is "bin"
        /// (case-insensitive), its parent is used: "/opt/tf/bin" gives "/opt/tf/CAPE-OPEN Data".
        /// Otherwise the working folder itself is used. If "bin" has no parent, it falls back to
        /// the working folder.
        /// </summary>
        private static string GetCapeOpenDataDirectory()
        {
            string currentDirectory = Directory.GetCurrentDirectory();
            string rootDirectory = string.Equals(Path.GetFileName(currentDirectory), "bin", StringComparison.OrdinalIgnoreCase)
                ? Directory.GetParent(currentDirectory)?.FullName ?? currentDirectory
                : currentDirectory;
            return Path.Combine(rootDirectory, "CAPE-OPEN Data");
        }

        #endregion
        #region Event Handling

        /// <summary>
        /// Handler for property changed events
        /// </summary>
        /// <param name="name">Name of the property that changed</param>
        protected void OnPropertyChanged(string name)
        {
            // The event is raised inside a delegate handed to DllOperation.Notify rather than
            // inline, the same path both constructor callbacks take. PropertyChanged is read when
            // that delegate runs.
            DllOperation.Notify(() =>
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }

        /// <summary>
        /// Property changed event handler
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Only Add and Remove actions invalidate outputs; Reset, Replace and Move notifications
        /// leave outputs as they are.
        /// </summary>
        private void AvailableComponents_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add ||
                e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                InvalidateCalculatorOutputs();
            }
        }
        #endregion
        #region Update

        /// <summary>
        /// Update all calculators and related objects to match the current unit set
        /// </summary>
        public void UpdateUnits()
        {
            DiffusionCalculator.UpdateUnits(UserUnits);
            EquilibriumHydrogenCalculator.UpdateUnits(UserUnits);
            FlashCalculator.UpdateUnits(UserUnits);
            FreezingPropensityCalculator.UpdateUnits(UserUnits);
            PhasePropertiesCalculator.UpdateUnits(UserUnits);
            HydrateCalculator.UpdateUnits(UserUnits);
            HydrateEquilibriumCurveCalculator.UpdateUnits(UserUnits);
            IonTrioCalculator.UpdateUnits(UserUnits);
            PhaseEnvelopeCalculator.UpdateUnits(UserUnits);
            PrecipitationCurveCalculator.UpdateUnits(UserUnits);
            SolidCalculator.UpdateUnits(UserUnits);
            SolubilityCurveCalculator.UpdateUnits(UserUnits);
            DiffusionCalculator.UpdateUnits(UserUnits);
            TuningCalculator.UpdateUnits(UserUnits);
            UserMixture.UpdateUnits(UserUnits);
            // The callback runs only after every calculator and UserMixture have received
            // UserUnits.
            DllOperation.Notify(() => updateUnitsCallback?.Invoke());
        }

        /// <summary>
        /// Keeps the component set's order, skipping selected items. Example: set A, B, C with B
        /// selected gives A, C. With no set chosen, the list stays empty after the clear.
        /// </summary>
        public void RefreshAvailableComponents()
        {
            // populates AvailableComponents with components not in SelectedComponents
            AvailableComponents.Items.Clear();
            if (ComponentSet != null)
            {
                // A hash set makes each membership test a lookup instead of a scan of
                // SelectedComponents; matching relies on Component equality and hashing.
                var selected = SelectedComponents.Items.ToHashSet();
                foreach (var component in ComponentSet.Items)
                {
                    if (!selected.Contains(component))
                    {
                        AvailableComponents.Items.Add(component);
                    }
                }
            }
        }

        /// <summary>
        /// Update UserMixture from SelectedComponents.
        /// </summary>
        public void UpdateUserMixtureFromSelectedComponents()
        {
            // Existing mixture lines are reused for components still selected, so their entered
            // values survive. New selections get a line added with 0. Order follows
            // SelectedComponents. Example: lines A and B with selection B, C gives B (old line)
            // then C (new line), and A's line is dropped. Outputs are invalidated first, and the
            // feed is re-sent at the end.
            InvalidateCalculatorOutputs();

            // Captured before ClearComponents, which would otherwise discard the lines. If two
            // lines share a component, the later one wins.
            var existingLines = new Dictionary<Component, MixtureComponent>();
            foreach (var mixtureComponent in UserMixture.Items)
            {
                existingLines[mixtureComponent.FluidComponent] = mixtureComponent;
            }

            UserMixture.ClearComponents();
            foreach (var component in SelectedComponents.Items)
            {
                if (existingLines.ContainsKey(component))
                {
                    UserMixture.AddComponent(existingLines[component]);
                }
                else
                {
                    UserMixture.AddComponent(
                        component, 0, checkForDuplicates: true);
                }
            }

            // CompleteAdding follows the last addition, and only then is the feed sent to the
            // native library.
            UserMixture.CompleteAdding();
            RefreshUserMixtureState();
        }

        /// <summary>
        /// Reverse direction of UpdateUserMixtureFromSelectedComponents: SelectedComponents is
        /// rebuilt in mixture order, then AvailableComponents. This path does not send the feed to
        /// the native library.
        /// </summary>
        public void UpdateSelectedComponentsFromUserMixture()
        {
            InvalidateCalculatorOutputs();

            SelectedComponents.Items.Clear();
            foreach (var component in UserMixture.Items)
            {
                SelectedComponents.Items.Add(component.FluidComponent);
            }
            RefreshAvailableComponents();
        }

        /// <summary>
        /// The boolean from TrySetDllUserFeed is discarded, so a failure reaches the user only
        /// through queued Messages.
        /// </summary>
        public void RefreshUserMixtureState()
        {
            InvalidateCalculatorOutputs();
            TrySetDllUserFeed();
        }

        /// <summary>
        /// Sets OutputValid to false on the eleven calculators listed, then raises the
        /// mixture-changed callback through DllOperation.Notify.
        /// </summary>
        public void InvalidateCalculatorOutputs()
        {
            FlashCalculator.OutputValid = false;
            SolidCalculator.OutputValid = false;
            HydrateCalculator.OutputValid = false;
            HydrateEquilibriumCurveCalculator.OutputValid = false;
            IonTrioCalculator.OutputValid = false;
            PrecipitationCurveCalculator.OutputValid = false;
            SolubilityCurveCalculator.OutputValid = false;
            FreezingPropensityCalculator.OutputValid = false;
            PhasePropertiesCalculator.OutputValid = false;
            DiffusionCalculator.OutputValid = false;
            PhaseEnvelopeCalculator.OutputValid = false;
            DllOperation.Notify(() => mixtureChangedCallback?.Invoke());
        }
        #endregion
        #region Validation
        /// <summary>
        /// Check that a temperature, pressure or molar enthalpy value is in the
        /// appropriate range and return an appropriate error message if it is
        /// not.
        /// </summary>
        /// <param name="value">Value of the physical quantity in SI units</param>
        /// <param name="unit">Unit of the physical quantity</param>
        /// <returns></returns>
        public bool ValidatePhysicalQuantity(double value, Unit unit)
        {
            // The limits are zero converted into the given unit, so value is compared in that same
            // unit. Only the first matching unit type is checked. Unit types other than pressure,
            // temperature and energy always pass. On failure, one InvalidPhysicalQuantity message
            // is queued and false is returned.
            string errorMessage = "";
            if (unit.Type == UnitType.Pressure)
            {
                if (double.IsNaN(value))
                {
                    errorMessage = "Please enter a value for Pressure";
                }
                else
                {
                    // Zero megapascals expressed in the caller's unit; the value must be strictly
                    // greater, so an exact 0 is rejected.
                    double pressureLowerLimit = Unit.Convert(0, Unit.Megapascals, unit);
                    if (value <= pressureLowerLimit)
                    {
                        errorMessage = string.Format(
                            "Pressure must be greater than {0} {1}", pressureLowerLimit, unit.LongName);
                    }
                }
            }
            else if (unit.Type == UnitType.Temperature)
            {
                if (double.IsNaN(value))
                {
                    errorMessage = "Please enter a value for Temperature";
                }
                else
                {
                    // Absolute zero expressed in the caller's unit. In degrees Celsius the limit
                    // is -273.15, so -300 fails, and -273.15 itself fails because the test is
                    // strict.
                    double temperatureLowerLimit = Unit.Convert(0, Unit.Kelvin, unit);
                    if (value <= temperatureLowerLimit)
                    {
                        errorMessage = string.Format(
                            "Temperature must be greater than {0} {1}", temperatureLowerLimit, unit.LongName);
                    }
                }
            }
            else if (unit.Type == UnitType.MolarEnergy ||
                     unit.Type == UnitType.SpecificEnergy)
            {
                // Enthalpy is checked only for NaN, so any number, including a negative one, is
                // accepted.
                if (double.IsNaN(value))
                {
                    errorMessage = "Please enter a value for Enthalpy";
                }
            }

            // An empty message means every applicable check passed. NaN is the only non-finite
            // value rejected; infinities pass the pressure and temperature checks.
            if (errorMessage.Length > 0)
            {
                Messages.Enqueue(new InvalidPhysicalQuantity(errorMessage));
                return false;
            }
            return true;
        }
        #endregion
        #region Settings

        /// <summary>
        /// Save general user settings (display precision, disclaimer flag and warning flags)
        /// to the default user settings file.
        /// </summary>
        public void SaveGeneralSettings()
        {
            SaveGeneralSettings(UserSettingsFile);
        }

        /// <summary>
        /// Save general user settings (display precision, disclaimer flag and warning flags) to file.
        /// </summary>
        public void SaveGeneralSettings(string fileName)
        {
            // The folder is created in both branches because a file is always written. The folder
            // is always UserDataDirectory, whatever fileName points to.
            Directory.CreateDirectory(UserDataDirectory);
            if (PersistUserSettings)
            {
                // One "name<TAB>value" line per setting, in the form LoadUserSettings parses.
                // Booleans are written as "True"/"False", which bool.TryParse reads back. A
                // directory path containing a tab splits into more than two fields and is ignored
                // on load.
                string settings = "";
                settings += $"Save User Settings\t{PersistUserSettings}\n";
                settings += $"Display Precision\t{Validation.DisplayPrecision}\n";
                settings += $"Show Disclaimer\t{ShowDisclaimer}\n";
                settings += $"Show BIP Edit Warning\t{ShowBipEditWarning}\n";
                settings += $"Show Automatic Model Warning\t{ShowAutomaticModelWarning}\n";
                settings += $"Show Component Alias Warning\t{ShowComponentAliasWarning}\n";
                settings += @"Last Mixture Load Directory" + '\t' + LastMixtureLoadDirectory + "\n";
                settings += @"Last Custom Case Load Directory" + '\t' + LastCustomCaseLoadDirectory + "\n";
                File.WriteAllText(fileName, settings);

                // Here property overrides are written only when some exist, and always to
                // ComponentPropertyOverridesFile, whatever fileName is. SaveUserData writes them
                // unconditionally.
                if (UserMixture.ComponentPropertyOverrides.Count > 0)
                {
                    UserMixture.SaveComponentPropertyOverrides(ComponentPropertyOverridesFile);
                }
            }
            else
            {
                // With persistence off, the file holds only the flag. On the next start
                // LoadUserSettings reads False, and LoadUserData stops after the settings file.
                string settings = $"Save User Settings\t{PersistUserSettings}\n";
                File.WriteAllText(fileName, settings);
            }
        }

        /// <summary>
        /// Load user data from file.
        /// </summary>
        public void LoadUserData()
        {
            // Checked twice: first with the in-memory flag, then again after the settings file may
            // have turned it off. Files are read in this order: settings, models, units, property
            // overrides, flag overrides, ideal heat-capacity overrides. Any file that does not
            // exist is skipped.
            if (!PersistUserSettings)
            {
                return;
            }

            if (File.Exists(UserSettingsFile))
            {
                LoadUserSettings(UserSettingsFile);
            }
            // The "Save User Settings" line just read can set PersistUserSettings to false, which
            // stops the load here.
            if (!PersistUserSettings)
            {
                return;
            }

            if (File.Exists(UserModelsFile))
            {
                UserModels.Load(UserModelsFile);
            }

            if (File.Exists(UserUnitsFile))
            {
                UserUnits.Load(UserUnitsFile);
            }

            if (File.Exists(ComponentPropertyOverridesFile))
            {
                UserMixture.LoadComponentPropertyOverrides(
                    ComponentPropertyOverridesFile);
            }

            if (File.Exists(ComponentFlagOverridesFile))
            {
                UserMixture.LoadComponentFlagOverrides(
                    ComponentFlagOverridesFile);
            }

            // If the JSON cannot be deserialised, the heat-capacity dictionary is left untouched.
            if (File.Exists(IdealHeatCapacityOverridesFile) &&
                JsonHelpers.TryDeserialize<Dictionary<string, IdealHeatCapacityOverride>>(File.ReadAllText(IdealHeatCapacityOverridesFile), out var overrides))
            {
                foreach (var item in overrides)
                {
                    // Merged by key: entries in the file replace entries with the same key, and
                    // keys absent from the file stay.
                    UserMixture.IdealHeatCapacityOverrides[item.Key] = item.Value;
                }
            }
        }

        /// <summary>
        /// Save user data to file.
        /// </summary>
        public void SaveUserData()
        {
            // The general settings file is always written, even if it holds only the persistence
            // flag. The remaining files are written only when persisting, and each is overwritten
            // even if its collection is empty.
            SaveGeneralSettings();

            if (!PersistUserSettings)
            {
                return;
            }

            UserModels.Save(UserModelsFile);
            UserUnits.Save(UserUnitsFile);
            UserMixture.SaveComponentPropertyOverrides(ComponentPropertyOverridesFile);
            UserMixture.SaveComponentFlagOverrides(ComponentFlagOverridesFile);
            // Serialised with JsonHelpers.DefaultOptions plus a trailing newline; read back by
            // LoadUserData through JsonHelpers.TryDeserialize.
            File.WriteAllText(
                IdealHeatCapacityOverridesFile,
                JsonSerializer.Serialize(
                    UserMixture.IdealHeatCapacityOverrides,
                    JsonHelpers.DefaultOptions) + Environment.NewLine);
        }

        /// <param name="fileName"></param>
        public void LoadUserSettings(string fileName)
        {
            // Defaults are restored first so an absent or partial settings file cannot
            // preserve a value from a previous load.
            Validation.DisplayPrecision = Validation.DefaultDisplayPrecision;
            // Only DisplayPrecision is reset beforehand; the flags and directories keep their
            // current values when their line is absent. Lines that do not split into exactly two
            // tab-separated fields, unknown names, unparsable values and precisions outside the
            // Minimum..Maximum range are ignored.
            using (var sr = new StreamReader(fileName))
            {
                // Peek returns a negative number at end of stream. ReadLine strips both "\n" and
                // "\r\n" endings, so files with either line ending parse the same.
                while (sr.Peek() >= 0)
                {
                    string[] tokens = sr.ReadLine().Split('\t');
                    if (tokens.Length == 2)
                    {
                        string setting = tokens[0];
                        string value = tokens[1];

                        if (setting == "Display Precision")
                        {
                            int precision;
                            if (int.TryParse(value, out precision))
                            {
                                if (precision >= Validation.MinimumDisplayPrecision && precision <= Validation.MaximumDisplayPrecision)
                                {
                                    Validation.DisplayPrecision = precision;
                                }
                            }
                        }
                        else if (setting == "Show Disclaimer")
                        {
                            bool show;
                            if (bool.TryParse(value, out show))
                            {
                                ShowDisclaimer = show;
                            }
                        }
                        else if (setting == "Show BIP Edit Warning")
                        {
                            bool show;
                            if (bool.TryParse(value, out show))
                            {
                                ShowBipEditWarning = show;
                            }
                        }
                        else if (setting == "Show Automatic Model Warning")
                        {
                            bool show;
                            if (bool.TryParse(value, out show))
                            {
                                ShowAutomaticModelWarning = show;
                            }
                        }
                        else if (setting == "Show Component Alias Warning")
                        {
                            bool show;
                            if (bool.TryParse(value, out show))
                            {
                                ShowComponentAliasWarning = show;
                            }
                        }
                        else if (setting == "Save User Settings")
                        {
                            bool persist;
                            if (bool.TryParse(value, out persist))
                            {
                                // Changing this mid-load is what the second PersistUserSettings
                                // check in LoadUserData responds to.
                                PersistUserSettings = persist;
                            }
                        }
                        else if (setting == "Last Mixture Load Directory")
                        {
                            // Stored as written, without checking that the folder exists; a line
                            // ending right after the tab gives an empty string.
                            LastMixtureLoadDirectory = value;
                        }
                        else if (setting == "Last Custom Case Load Directory")
                        {
                            LastCustomCaseLoadDirectory = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Write the current input feed to JSON.
        /// </summary>
        /// <param name="fileName">Target JSON file.</param>
        public void ExportJson(string fileName)
        {
            // The whole export runs inside one DllOperation scope, disposed when it finishes.
            // TrySetDllUserFeed inside it opens its own scope, so the two are nested.
            using (DllOperation.Enter())
                ExportJsonCore(fileName);
        }

        /// <summary>
        /// Export from an already-owned DLL operation.
        /// </summary>
        private void ExportJsonCore(string fileName)
        {
            // The feed is sent again first, so the saved file reflects the current UserMixture. On
            // failure the reason is already queued.
            if (!TrySetDllUserFeed())
            {
                return;
            }

            // The native routine takes the file name as a 256-length ASCII byte buffer produced by
            // Utility.
            byte[] fileNameBytes = Utility.StringToAsciiByteArray(fileName, 256);

            int status = 0;
            // An exception from the native call queues a DllError without a status. A nonzero
            // status after a normal return queues a DllError carrying that status.
            try
            {
                Subroutine.tf_save_feed_c(fileNameBytes, ref status);
            }
            catch
            {
                Messages.Enqueue(new DllError());
                return;
            }

            if (status != 0)
            {
                Messages.Enqueue(new DllError(status));
            }
        }

        /// <summary>
        /// Models, units (SI field set), mixture and calculators go back to their defaults first.
        /// LoadUserData then reapplies saved models, units and overrides when persistence is on, so
        /// saved files take precedence over these defaults.
        /// </summary>
        public void Reset()
        {
            UserModels.Reset();
            UserUnits.SetUnits(UnitSet.SIFieldUnits);
            ResetMixture();
            Clear();
            LoadUserData();
        }

        /// <summary>
        /// Empties the mixture, then SelectedComponents, then AvailableComponents. Reassigning the
        /// all-pure-components set rebuilds AvailableComponents from the full set.
        /// </summary>
        public void ResetMixture()
        {
            UserMixture.Clear();
            UpdateSelectedComponentsFromUserMixture();
            RefreshAvailableComponents();
            CustomMixture = MixtureList.DefaultMixture;
            ComponentSet = ComponentSets.FromName(Dll.ComponentSet.AllPureComponents.Name);
        }

        /// <summary>
        /// ShowDisclaimer is not affected; only the three warning flags return to true.
        /// </summary>
        public void ResetWarnings()
        {
            ShowBipEditWarning = true;
            ShowAutomaticModelWarning = true;
            ShowComponentAliasWarning = true;
        }

        /// <summary>
        /// Calls Clear on the eleven calculators listed; ClearOutputs below covers the same eleven.
        /// </summary>
        public void Clear()
        {
            DiffusionCalculator.Clear();
            FlashCalculator.Clear();
            FreezingPropensityCalculator.Clear();
            PhasePropertiesCalculator.Clear();
            HydrateCalculator.Clear();
            HydrateEquilibriumCurveCalculator.Clear();
            IonTrioCalculator.Clear();
            PhaseEnvelopeCalculator.Clear();
            PrecipitationCurveCalculator.Clear();
            SolidCalculator.Clear();
            SolubilityCurveCalculator.Clear();
        }

        /// <summary>
        /// Clear only calculator outputs, preserving feed and unit inputs.
        /// </summary>
        public void ClearOutputs()
        {
            DiffusionCalculator.ClearOutputs();
            FlashCalculator.ClearOutputs();
            FreezingPropensityCalculator.ClearOutputs();
            PhasePropertiesCalculator.ClearOutputs();
            HydrateCalculator.ClearOutputs();
            HydrateEquilibriumCurveCalculator.ClearOutputs();
            IonTrioCalculator.ClearOutputs();
            PhaseEnvelopeCalculator.ClearOutputs();
            PrecipitationCurveCalculator.ClearOutputs();
            SolidCalculator.ClearOutputs();
            SolubilityCurveCalculator.ClearOutputs();
        }

        /// <param name="sourceFile"></param>
        public void ImportMixture(string sourceFile)
        {
            // On a failed load, nothing more happens. On success, the mixture is saved under a
            // unique name derived from the file's base name, so "Gas.txt" starts from "Gas", and
            // becomes CustomMixture. SelectedComponents is not resynced here.
            if (!UserMixture.TryLoad(sourceFile))
                return;

            InvalidateCalculatorOutputs();
            SaveMixture(Mixtures.GetUniqueName(Path.GetFileNameWithoutExtension(sourceFile)));
        }

        /// <param name="mixtureName"></param>
        public void SaveMixture(string mixtureName)
        {
            // The mixture name becomes the file name unchanged, with a ".json" extension in
            // CustomFluidsDirectory.
            string path = Path.Combine(CustomFluidsDirectory, mixtureName + ".json");

            UserMixture.Save(path);

            Mixtures.Add(mixtureName);
            CustomMixture = mixtureName;
        }

        /// <param name="mixtureName"></param>
        public void LoadMixture(string mixtureName)
        {
            // An unknown name or the default name resets to an empty mixture and empty selections
            // under the default name. Outputs are invalidated before clearing.
            if (!Mixtures.Contains(mixtureName)
                || mixtureName == MixtureList.DefaultMixture)
            {
                InvalidateCalculatorOutputs();
                UserMixture.Clear();
                SelectedComponents.Items.Clear();
                RefreshAvailableComponents();
                CustomMixture = MixtureList.DefaultMixture;
                return;
            }

            if (mixtureName == MixtureList.DefaultMixture)
                return;

            // The JSON file is preferred over a ".txt" file of the same name. If neither exists, a
            // FileNotFound message is queued for each path, and nothing else changes.
            string jsonPath = Path.Combine(CustomFluidsDirectory, mixtureName + ".json");
            string legacyTextPath = Path.Combine(CustomFluidsDirectory, mixtureName + ".txt");
            string path = null;

            if (File.Exists(jsonPath))
                path = jsonPath;
            else if (File.Exists(legacyTextPath))
                path = legacyTextPath;

            if (path is null)
            {
                Messages.Enqueue(new FileNotFound(jsonPath));
                if (!jsonPath.Equals(legacyTextPath, StringComparison.OrdinalIgnoreCase))
                    Messages.Enqueue(new FileNotFound(legacyTextPath));
                return;
            }

            // If loading fails, CustomMixture keeps its old name and outputs are not invalidated;
            // SelectedComponents is not resynced on either outcome.
            if (UserMixture.TryLoad(path))
            {
                InvalidateCalculatorOutputs();
                CustomMixture = mixtureName;
            }
        }
        #endregion

        /// <summary>
        /// Attempt to set the user mixture for the DLL and set the fluid model based
        /// on the user mixture and fluid model options
        /// </summary>
        /// <returns>True if no errors occurred</returns>
        public bool TrySetDllUserFeed()
        {
            // Both component tables and binary attribute overrides are applied.
            return TrySetDllUserFeed(true);
        }

        /// <summary>
        /// Attempt to set the user mixture for the DLL and set the fluid model
        /// based on the user mixture and fluid model options.
        /// </summary>
        public bool TrySetDllUserFeed(bool updateComponentTables)
        {
            return TrySetDllUserFeed(updateComponentTables, true);
        }

        /// <summary>
        /// Set the user feed, optionally applying binary attribute overrides.
        /// </summary>
        internal bool TrySetDllUserFeed(
            bool updateComponentTables, bool applyBinaryOverrides)
        {
            // The using declaration disposes the scope only when the method returns, so it also
            // covers the catch blocks. Resolved attributes are invalidated first. If preparation
            // fails before CaptureResolvedComponentAttributes runs, they stay invalidated.
            using var operation = DllOperation.Enter();
            UserMixture.InvalidateResolvedAttributes();
            try
            {
                return PrepareDllUserFeed(updateComponentTables, applyBinaryOverrides);
            }
            catch (NativeAttributeException exception)
            {
                // The native status code carried by the exception is passed into the queued
                // message.
                Messages.Enqueue(new DllError(exception.Status));
                return false;
            }
            catch (ArgumentException)
            {
                // An ArgumentException is reported as a DllError without a status. Other exception
                // types are not caught here.
                Messages.Enqueue(new DllError());
                return false;
            }
        }

        /// <summary>
        /// The native feed is reset first. For a non-empty mixture, the order is: send the mixture;
        /// refresh the available models; fall back to automatic selection if a manual choice is
        /// unavailable; send the models; then water activity, attribute overrides, cubic BIP
        /// refresh, binary overrides; then capture the resolved attributes once every override is
        /// in place. Any false step ends with false.
        /// </summary>
        private bool PrepareDllUserFeed(bool updateComponentTables, bool applyBinaryOverrides)
        {
            if (!Wrapper.ResetUserFeed(Messages))
                return false;

            if (UserMixture.Count > 0)
            {
                if (!UserMixture.TrySetDllMixture())
                    return false;

                FluidModel.UpdateAvailableModels();
                TransportModel.UpdateAvailableModels();

                if (!UserModels.AutomaticModelSelection)
                {
                    // A null model counts as unavailable through ?? false. Only the first problem
                    // is reported: an unavailable fluid model skips the transport check. The
                    // switch to automatic selection stays on afterwards.
                    if (!(UserModels.FluidModel?.IsAvailable ?? false))
                    {
                        Messages.Enqueue(new InvalidFluidModel(UserModels.FluidModel));
                        UserModels.AutomaticModelSelection = true;
                    }
                    else if (!(UserModels.TransportModel?.IsAvailable ?? false))
                    {
                        Messages.Enqueue(new InvalidTransportModel(UserModels.TransportModel));
                        UserModels.AutomaticModelSelection = true;
                    }
                }

                // Passes the current AutomaticModelSelection, which may have just been set to true
                // above.
                if (!UserModels.TrySetDllModels(UserModels.AutomaticModelSelection))
                    return false;

                HydrateCalculator.SetDllWaterActivity();
                UserMixture.SetDllComponentAttributeOverrides();
                if (UserModels.FluidModel.Type == FluidModelType.Cubic)
                {
                    UserMixture.CubicBipVle.RefreshForFeed(updateComponentTables);
                    UserMixture.CubicBipSfe.RefreshForFeed(updateComponentTables);
                }
                // Binary overrides are sent after the cubic BIP tables are refreshed for the feed.
                if (applyBinaryOverrides)
                    UserMixture.SetDllBinaryAttributeOverrides();
                // Captured after every override has been sent, so the captured values include
                // them.
                UserMixture.CaptureResolvedComponentAttributes();
                if (updateComponentTables)
                {
                    UserMixture.PopulateComponentTables();
                }
            }
            else if (UserModels.AutomaticModelSelection)
            {
                // An empty mixture with automatic selection resets the models to default values.
                // With manual selection they are left alone. Both cases return true once the feed
                // reset has succeeded.
                UserModels.SetDefaultValues();
            }
            return true;
        }
    }
}
