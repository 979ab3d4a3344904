/*
 * Defines the catalogue of equation-of-state models a user can pick, each a static instance with
 * an integer id, display name, model family, description and optional reference text. The private
 * constructor registers each instance in id and name dictionaries, which FromId and FromName read
 * back. Items fixes the order offered for selection, and CubicModels filters it to the cubic
 * family. UpdateAvailableModels refreshes each listed model's IsAvailable flag from the Wrapper,
 * raising change notifications through DllOperation.Notify only for flags whose value changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ThermoFAST.Dll;
using ThermoFAST.Enum;

namespace ThermoFAST.Models
{
    public class FluidModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Both dictionaries are declared before the model instances because static initializers
        /// run top to bottom; if moved below, the first constructor call would find them null.
        /// </summary>
        private static readonly Dictionary<int, FluidModel> IdLookup = new Dictionary<int, FluidModel>();
        private static readonly Dictionary<string, FluidModel> NameLookup = new Dictionary<string, FluidModel>();

        /// <summary>
        /// Ids are not contiguous (1, 10–14, 19, 20–22, 29–31); they are the values passed to
        /// Wrapper.IsValidFeedFluidModel and accepted by FromId, so changing one changes which
        /// model a stored id resolves to.
        /// </summary>
        public static readonly FluidModel Reference = new FluidModel(1, "Pure Fluid Reference", FluidModelType.Hlm, "Uses the pure fluid reference EOS where available; the short Helmholtz EOS from GERG-2008 is used otherwise.");
        public static readonly FluidModel Gerg2008 = new FluidModel(10, "GERG-2008", FluidModelType.Hlm, "Uses the GERG-2008 base model.", "O. Kunz and W. Wagner, J. Chem. Eng. Data 2012, 57, 11, 3032–3091", "https://doi.org/10.1021/je300655b");
        public static readonly FluidModel Gerg2008EosLng = new FluidModel(11, "EOS-LNG", FluidModelType.Hlm, "GERG-2008 with the EOS-LNG extension. This is recommended for natural gas mixtures containing butanes and/or pentanes.", "Thol, M, Richter, M, May, EF, Lemmon, EW & Span, R 2019, 'EOS-LNG: A fundamental equation of state for the calculation of thermodynamic properties of liquefied natural gases' Journal of Physical and Chemical Reference Data, vol. 48, no. 3, 033102", "https://doi.org/10.1063/1.5093800");
        public static readonly FluidModel H2Gerg = new FluidModel(12, "Hydrogen Mixtures with GERG-2008 (Beckmueller)", FluidModelType.Hlm, "GERG-2008 with Beckmueller departure functions for binary mixtures containing hydrogen (the Leachman pure fluid reference model is used for Hydrogen). May be used for fluids containing Normal Hydrogen and any of Nitrogen, Methane, Carbon Dioxide and/or Carbon Monoxide.", "R. Beckmueller, M. Thol, I. H. Bell, E. W. Lemmon, and R. Span, J. Phys. Chem. Ref. Data 50, 013102 (2021)", "https://doi.org/10.1063/5.0040533");
        public static readonly FluidModel H2Reference = new FluidModel(13, "Hydrogen Mixtures with Pure Fluid Reference (Beckmueller / Tkaczuk)", FluidModelType.Hlm, "Pure fluid reference models with Beckmueller / Tkaczuk departure functions for binary mixtures containing hydrogen. This is recommended for fluids containing Normal Hydrogen and any of Nitrogen, Methane, Carbon Dioxide and/or Carbon Monoxide, as well as mixtures containing any of Normal Hydrogen, Helium, Argon, or Neon.", "R. Beckmueller, M. Thol, I. H. Bell, E. W. Lemmon, and R. Span, J. Phys. Chem. Ref. Data 50, 013102 (2021)", "https://doi.org/10.1063/5.0040533");
        public static readonly FluidModel EosCG = new FluidModel(14, "EOS-CG", FluidModelType.Hlm, "EOS-CG (\"Combustion Gases\") mixture model for CCS mixtures.", "J. Gernert and R. Span, J. Chem. Thermodynamics 93, 274-293 (2016)", "https://doi.org/10.1016/j.jct.2015.05.015");
        public static readonly FluidModel Gerg2008Optimized = new FluidModel(19, "GERG-2008 (Optimised)", FluidModelType.Hlm, "An optimised implementation of GERG-2008 that can be up to 20% faster.", "O. Kunz and W. Wagner, J. Chem. Eng. Data 2012, 57, 11, 3032–3091", "https://doi.org/10.1021/je300655b");
        public static readonly FluidModel PengRobinson1978 = new FluidModel(20, "Peng-Robinson (1978)", FluidModelType.Cubic, "The improved Peng-Robinson cubic EOS, using the parameters given in Bell & Jager (2016).", "Ian H. Bell and Andreas Jäger, Helmholtz Energy Transformations of Common Cubic Equations of State for Use with Pure Fluids and Mixtures, Journal of research of the National Institute of Standards and Technology 121:238 (2016)", "https://doi.org/10.6028/jres.121.011");
        public static readonly FluidModel SoaveRedlichKwong = new FluidModel(21, "Soave-Redlich-Kwong (1972)", FluidModelType.Cubic, "The Soave-Redlich-Kwong cubic EOS.", "G. Soave. Equilibrium constants from a modified Redlich-Kwong equation of state. Chem Eng Sci 1972;27(6):1197–203.", "https://doi.org/10.1016/0009-2509(72)80096-4");
        public static readonly FluidModel QuantumCorrectedPengRobinson = new FluidModel(22, "Quantum-Corrected Peng-Robinson", FluidModelType.Qcc, "The Quantum-Corrected Peng-Robinson Cubic, for use with mixtures involving hydrogen, helium and neon.", "A. Aasen, M. Hammer, S. Lasala, J.-N. Jaubert, and O. Wilhelmsen. Accurate quantum-corrected cubic equations of state for helium, neon, hydrogen, deuterium and their mixtures. Fluid Phase Equilibria 524, 112790 (2020).", "https://doi.org/10.1016/j.fluid.2020.112790");
        public static readonly FluidModel PengRobinson1976 = new FluidModel(29, "Peng-Robinson (1976)", FluidModelType.Cubic, "The original Peng-Robinson cubic EOS.", "Ding-Yu Peng and Donald B. Robinson, “A New Two - Constant Equation of State,” Ind. Eng. Chem. Fundamen. 1976, 15, 1, 59–64", "https://doi.org/10.1021/i160057a011");
        public static readonly FluidModel CPAWithPR = new FluidModel(30, "Cubic Plus Association With Peng-Robinson", FluidModelType.Cpa, "Cubic Plus Association (CPA) with Peng-Robinson EOS.", "G. M. Kontogeorgis, M. L. Michelsen, G. K. Folas, S. Derawi, N. Von Solms, and E. H. Stenby, “Ten Years with the CPA (Cubic-Plus-Association) equation of state. Part 1. Pure compounds and self-associating systems,” Ind. Eng. Chem. Res., vol. 45, no. 14, pp. 4855–4868, 2006", "https://doi.org/10.1021/ie051305v");
        public static readonly FluidModel CPAWithSRK = new FluidModel(31, "Cubic Plus Association With Soave-Redlich-Kwong", FluidModelType.Cpa, "Cubic Plus Association (CPA) with Soave-Redlich-Kwong EOS.", "G. M. Kontogeorgis, M. L. Michelsen, G. K. Folas, S. Derawi, N. Von Solms, and E. H. Stenby, “Ten Years with the CPA (Cubic-Plus-Association) equation of state. Part 1. Pure compounds and self-associating systems,” Ind. Eng. Chem. Res., vol. 45, no. 14, pp. 4855–4868, 2006", "https://doi.org/10.1021/ie051305v");

        /// <summary>
        /// All fluid models available.
        /// </summary>
        public static IReadOnlyList<FluidModel> Items { get; } = new List<FluidModel>()
        {
            Reference, 
            Gerg2008,
            Gerg2008EosLng,
            H2Gerg,
            H2Reference,
            EosCG,
            PengRobinson1976,
            SoaveRedlichKwong,
            PengRobinson1978,
            QuantumCorrectedPengRobinson,
            CPAWithSRK
        }; 

        public event PropertyChangedEventHandler? PropertyChanged;

        public string Name { get; }
        public FluidModelType Type { get; }
        public string Description { get; }
        public string Citation { get; }
        public string DOI { get; }
        public int Id { get; }

        /// <summary>
        /// Backing field starts false, so every model reads as unavailable until
        /// UpdateAvailableModels sets it.
        /// </summary>
        bool _isAvailable;
        public bool IsAvailable
        {
            get => _isAvailable;
            set
            {
                // Skipping equal values keeps repeated refreshes from raising PropertyChanged for
                // flags that did not change.
                if(_isAvailable != value)
                {
                    _isAvailable = value;
                    OnPropertyChanged(nameof(IsAvailable));
                }
            }
        }

        #region Convienence List
        /// <summary>
        /// Builds a new list on every read by filtering Items, keeping Items order; with the
        /// current list this yields the 1976 Peng-Robinson, Soave-Redlich-Kwong and 1978
        /// Peng-Robinson models, while the quantum-corrected and association models are excluded
        /// because their Type is Qcc or Cpa.
        /// </summary>
        public static IReadOnlyList<FluidModel> CubicModels => Items.Where(e => e.Type == FluidModelType.Cubic).ToList();
        #endregion


        /// <summary>
        /// citation and doi default to null, so Citation and DOI are null for models built without
        /// them, such as Reference. Registration here covers every instance, including ones absent
        /// from Items, and a duplicate id or name makes Dictionary.Add throw during type
        /// initialization.
        /// </summary>
        private FluidModel(int id, string name, FluidModelType type, string description, string? citation = null, string? doi = null)
        {
            Name = name;
            Type = type;
            Description = description;
            Citation = citation;
            DOI = doi;
            Id = id;

            IdLookup.Add(Id, this); 
            NameLookup.Add(Name, this);
        }



        /// <summary>
        /// Null or whitespace input returns null before the dictionary is touched; otherwise the
        /// name must match exactly, including case, so "EOS-CG" finds EosCG but "eos-cg" gives
        /// null.
        /// </summary>
        public static FluidModel? FromName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return null;

            if (NameLookup.ContainsKey(name))
                return NameLookup[name];
            
            return null;

        }

        /// <summary>
        /// Returns null for unregistered ids; for example 19 resolves to Gerg2008Optimized even
        /// though Items does not list it, because every constructed instance registers itself.
        /// </summary>
        public static FluidModel? FromId(int id)
        {
            if (IdLookup.ContainsKey(id))
                return IdLookup[id];
            
            return null;
        }

        /// <summary>
        /// Only models in Items are queried, each by its Id, so instances missing from Items keep
        /// whatever flag they already had.
        /// </summary>
        public static void UpdateAvailableModels()
        {
            foreach(var model  in Items)
            {
                model.IsAvailable = Wrapper.IsValidFeedFluidModel(model.Id);
            }
        }

        public override string ToString() => Name;

        /// <summary>
        /// The event is raised inside the delegate handed to DllOperation.Notify rather than being
        /// invoked directly here.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            DllOperation.Notify(() =>
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            });
        }
    }
}
