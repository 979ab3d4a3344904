namespace ThermoFAST
{
    using System.ComponentModel;
    using System.Collections.ObjectModel;
    using System.Linq;
    using ThermoFAST.ComponentAttributes;
    using ThermoFAST.Dll;
    using ThermoFAST.Mixture;
    using System;
    using ModelSources;
    using System.Collections.Generic;

    /// <summary>
    /// Attribute-centric editor state for one resolved component's ideal-gas heat capacity.
    /// </summary>
    public sealed class IdealHeatCapacityComponent
    {
        /// <summary>
        /// Vectors as loaded from the resolved attributes; GetOverride compares edited values
        /// against these to decide whether a vector counts as changed.
        /// </summary>
        private readonly double[] originalReference;
        private readonly double[] originalGerg;
        /// <summary>
        /// Private copy of the incoming override, so later edits to the caller's object cannot
        /// alter what GetOverride carries forward.
        /// </summary>
        private readonly IdealHeatCapacityOverride previous;
        /// <summary>
        /// Set only by SelectModel; until then the model in any override is taken from the previous
        /// override, not from Model.
        /// </summary>
        private bool selectionChanged;

        /// <summary>
        /// The component alias.
        /// </summary>
        public string Component { get; }

        /// <summary>
        /// The component table row.
        /// </summary>
        public int DllIndex { get; }

        /// <summary>
        /// The selected model.
        /// </summary>
        public IdealHeatCapacityModel Model { get; private set; }

        /// <summary>
        /// The displayed model name.
        /// </summary>
        public string ModelName => Model switch
        {
            IdealHeatCapacityModel.Reference => "Pure Reference Helmholtz",
            IdealHeatCapacityModel.Gerg => "GERG Hyperbolic",
            _ => "Temperature Polynomial"
        };

        /// <summary>
        /// Whether this configuration came from automatic attributes or a UI choice.
        /// </summary>
        public string Selection => previous?.Model is null && !selectionChanged ? "Automatic" : "User selected";

        /// <summary>
        /// The sources used for the resolved component attributes.
        /// </summary>
        public List<ModelSource> Sources { get; } = new();

        /// <summary>
        /// The two invariant constants in the reference model.
        /// </summary>
        public ObservableCollection<IdealHeatCapacityValue> ReferenceConstants { get; } = new NativeObservableCollection<IdealHeatCapacityValue>();

        /// <summary>
        /// The editable sparse table of up to 15 reference terms.
        /// </summary>
        public ObservableCollection<IdealReferenceTerm> ReferenceTerms { get; } = new NativeObservableCollection<IdealReferenceTerm>();

        /// <summary>
        /// The seventeen GERG constants, n and v parameters.
        /// </summary>
        public ObservableCollection<IdealHeatCapacityValue> GergParameters { get; } = new NativeObservableCollection<IdealHeatCapacityValue>();

        /// <summary>
        /// The ordered seven GERG hyperbolic terms.
        /// </summary>
        public ObservableCollection<IdealGergTerm> GergTerms { get; } = new NativeObservableCollection<IdealGergTerm>();

        /// <summary>
        /// Logarithmic-term draft rows.
        /// </summary>
        public ObservableCollection<IdealReferenceTerm> LogarithmicTerms { get; } = new NativeObservableCollection<IdealReferenceTerm>();

        /// <summary>
        /// Power-term draft rows.
        /// </summary>
        public ObservableCollection<IdealReferenceTerm> PowerTerms { get; } = new NativeObservableCollection<IdealReferenceTerm>();

        /// <summary>
        /// Planck–Einstein-term draft rows.
        /// </summary>
        public ObservableCollection<IdealReferenceTerm> PlanckEinsteinTerms { get; } = new NativeObservableCollection<IdealReferenceTerm>();

        /// <summary>
        /// The first three GERG parameters, which are the model constants.
        /// </summary>
        public IEnumerable<IdealHeatCapacityValue> GergConstants => GergParameters.Take(3);

        /// <summary>
        /// Maximum number of non-empty reference terms in the shared FAST table.
        /// </summary>
        public const int MaxReferenceTerms = 15;

        /// <summary>
        /// Creates an editor for a resolved component.
        /// </summary>
        public IdealHeatCapacityComponent(MixtureComponent component, IdealHeatCapacityOverride previousOverride)
        {
            Component = component.Alias;
            DllIndex = component.DllIndex;
            // Arrays are copied with ToArray so this instance holds its own vectors instead of
            // aliases of the caller's.
            previous = previousOverride is null ? null : new IdealHeatCapacityOverride
            {
                Model = previousOverride.Model,
                Polynomial = previousOverride.Polynomial?.ToArray(),
                Reference = previousOverride.Reference?.ToArray(),
                Gerg = previousOverride.Gerg?.ToArray()
            };

            // Fails fast when the mixture has not been resolved, because every vector and the
            // model index below are read from this snapshot.
            var snapshot = component.ResolvedAttributes ?? throw new System.InvalidOperationException("Prepare the mixture before editing heat capacity attributes.");
            // Attribute 5 is the model selector; ApplyCore writes the same attribute number back
            // through tf_set_component_parameter_c.
            Model = (IdealHeatCapacityModel)snapshot.GetParameter(5);
            originalReference = snapshot.GetVector(2);
            originalGerg = snapshot.GetVector(3);
            // Reference vector layout: two constants at 0 and 1, then 15 triples of (type,
            // coefficient, exponent). For example, term 3 (i = 2) reads indices 8, 9 and 10, for 2
            // + 3 * 15 = 47 values in all.
            ReferenceConstants.Add(new IdealHeatCapacityValue { Parameter = "Gas constant [J/mol/K]", Value = originalReference[0] });
            ReferenceConstants.Add(new IdealHeatCapacityValue { Parameter = "Reducing temperature [K]", Value = originalReference[1] });
            for (var i = 0; i < MaxReferenceTerms; i++)
                ReferenceTerms.Add(new IdealReferenceTerm { Index = i + 1, Type = (IdealReferenceTermType)(int)originalReference[2 + 3 * i], Coefficient = originalReference[3 + 3 * i], Exponent = originalReference[4 + 3 * i] });

            // Only the first three of the 17 GERG values have fixed names; the rest are generated
            // below.
            string[] gergNames = { "EOS gas constant [J/mol/K]", "Reducing temperature [K]", "Ideal gas constant [J/mol/K]" };
            for (var i = 0; i < 17; i++)
            {
                // Indices 3 to 9 become n1 to n7 and 10 to 16 become v1 to v7. For example, i = 3
                // gives n1 and i = 10 gives v1.
                string name = i < 3 ? gergNames[i] : i < 10 ? $"n{i - 2}" : $"v{i - 9}";
                GergParameters.Add(new IdealHeatCapacityValue { Parameter = name, Value = originalGerg[i] });
            }
            // Each GERG term is built from the shared GergParameters list instead of a copy, so an
            // edit made through a term lands in the values GetOverride reads.
            for (var i = 1; i <= 7; i++) GergTerms.Add(new IdealGergTerm(i, GergParameters));

            // Only used slots are sorted into the per-type lists; Unused slots stay in
            // ReferenceTerms alone, and GetReferenceTerms would throw on them.
            foreach (var term in ReferenceTerms.Where(t => t.Type != IdealReferenceTermType.Unused))
                GetReferenceTerms(term.Type).Add(term);
            // Indices are renumbered in display order, logarithmic then power then
            // Planck–Einstein, which can differ from the slot order they were loaded in.
            RenumberReferenceTerms();
        }

        private void RenumberReferenceTerms()
        {
            var index = 1;
            foreach (var term in LogarithmicTerms.Concat(PowerTerms).Concat(PlanckEinsteinTerms)) term.Index = index++;
        }

        /// <summary>
        /// Gets the row collection represented by a selector.
        /// </summary>
        public ObservableCollection<IdealReferenceTerm> GetReferenceTerms(IdealReferenceTermType type) => type switch
        {
            IdealReferenceTermType.Logarithmic => LogarithmicTerms,
            IdealReferenceTermType.Power => PowerTerms,
            IdealReferenceTermType.PlanckEinstein => PlanckEinsteinTerms,
            _ => throw new ArgumentOutOfRangeException(nameof(type))
        };

        /// <summary>
        /// Maximum rows allowed for one type while respecting the 15-row shared total.
        /// </summary>
        public int MaxTermCount(IdealReferenceTermType type) =>
            MaxReferenceTerms - LogarithmicTerms.Count - PowerTerms.Count - PlanckEinsteinTerms.Count + GetReferenceTerms(type).Count;

        /// <summary>
        /// Sets the displayed row count for one term type while preserving its other rows.
        /// </summary>
        public void ResizeReferenceTerms(IdealReferenceTermType type, int count)
        {
            // MaxTermCount adds back this type's current rows, so a type can grow only into the
            // slots the other two types leave free out of 15.
            if (count < 0 || count > MaxTermCount(type)) throw new ArgumentOutOfRangeException(nameof(count));
            var target = GetReferenceTerms(type);
            while (target.Count > count) target.RemoveAt(target.Count - 1);
            // New rows default to a zero coefficient; the exponent is 0 for power terms and 1
            // otherwise, for example a new Planck–Einstein row starts at exponent 1.
            while (target.Count < count)
                target.Add(new IdealReferenceTerm { Type = type, Coefficient = 0, Exponent = type == IdealReferenceTermType.Power ? 0 : 1 });
            RenumberReferenceTerms();
            // ReferenceTerms is rebuilt grouped by type and padded with Unused rows back up to 15,
            // so ReferenceValues writes all 15 triples and the earlier slot order is not kept.
            ReferenceTerms.Clear();
            foreach (var row in LogarithmicTerms.Concat(PowerTerms).Concat(PlanckEinsteinTerms)) ReferenceTerms.Add(row);
            while (ReferenceTerms.Count < MaxReferenceTerms) ReferenceTerms.Add(new IdealReferenceTerm { Type = IdealReferenceTermType.Unused });
        }

        /// <summary>
        /// Selects one of the resolved model sources after component resolution.
        /// </summary>
        public void SelectModel(IdealHeatCapacityModel model)
        {
            Model = model;
            selectionChanged = true;
        }

        private double[] ReferenceValues()
        {
            // The size 47 matches the loaded layout (2 + 3 * 15). Once ReferenceTerms holds more
            // than 15 rows, the writes below go past the end and throw.
            var reference = new double[47];
            reference[0] = ReferenceConstants[0].Value;
            reference[1] = ReferenceConstants[1].Value;
            for (var i = 0; i < ReferenceTerms.Count; i++)
            {
                reference[2 + 3 * i] = (int)ReferenceTerms[i].Type;
                reference[3 + 3 * i] = ReferenceTerms[i].Coefficient;
                reference[4 + 3 * i] = ReferenceTerms[i].Exponent;
            }
            return reference;
        }

        /// <summary>
        /// Builds the sparse UI override layer. It emits only model or vectors that differ from the loaded values.
        /// </summary>
        public IdealHeatCapacityOverride GetOverride()
        {
            var reference = ReferenceValues();
            // The GERG vector is taken in list order, which is the order the snapshot was read in.
            var gerg = GergParameters.Select(p => p.Value).ToArray();
            // Each part falls back to the previous override when the edited values equal the
            // loaded ones. Earlier overrides therefore stay in force, and a part never touched
            // stays null. Polynomial is never edited here and is always passed through.
            var result = new IdealHeatCapacityOverride
            {
                Model = selectionChanged ? (int)Model : previous?.Model,
                Polynomial = previous?.Polynomial,
                Reference = reference.SequenceEqual(originalReference) ? previous?.Reference : reference,
                Gerg = gerg.SequenceEqual(originalGerg) ? previous?.Gerg : gerg
            };
            // Returns null when nothing differs, so callers can tell that no override should be
            // stored.
            return result.Model is null && result.Polynomial is null && result.Reference is null && result.Gerg is null ? null : result;
        }

        /// <summary>
        /// Applies sparse attribute overrides directly to the FAST component instance.
        /// </summary>
        public static void Apply(int componentIndex, IdealHeatCapacityOverride settings)
        {
            // All native calls for one apply run inside a single DllOperation scope.
            using (DllOperation.Enter())
                ApplyCore(componentIndex, settings);
        }

        private static void ApplyCore(int componentIndex, IdealHeatCapacityOverride settings)
        {
            // A null override means there are no changes, so the native state is left untouched.
            if (settings is null) return;
            if (settings.Polynomial is not null)
            {
                if (settings.Polynomial.Length > Constant.TF_N_CP0_MAX) throw new ArgumentException("A polynomial heat capacity model allows up to seven coefficients.");
                SetVector(1, componentIndex, settings.Polynomial);
            }
            // Vectors are written before the model selector, so the selector is checked against
            // the new parameters. A nonzero ierr there is reported as the selected model having no
            // valid parameters.
            if (settings.Reference is not null) SetVector(2, componentIndex, settings.Reference);
            if (settings.Gerg is not null) SetVector(3, componentIndex, settings.Gerg);
            if (settings.Model is int model)
            {
                var attribute = 5;
                int value = model, ierr = 0;
                Subroutine.tf_set_component_parameter_c(ref attribute, ref componentIndex, ref value, ref ierr);
                if (ierr != 0) throw new ArgumentException("The selected heat capacity model has no valid parameters for this component.");
            }
        }

        private static void SetVector(int attribute, int componentIndex, double[] values)
        {
            // Non-finite values are rejected before the native call, so no NaN or infinity reaches
            // the solver.
            if (values.Any(double.IsNaN) || values.Any(double.IsInfinity))
                throw new ArgumentException("Heat capacity coefficients must be finite.");
            var length = values.Length;
            var ierr = 0;
            Subroutine.tf_set_component_property_vector_c(ref attribute, ref length, ref componentIndex, values, ref ierr);
            if (ierr != 0)
                throw new ArgumentException("Invalid heat capacity parameters. Constants and Planck–Einstein exponents must be positive; coefficients must be finite.");
        }
    }
}
