/*
 * Presents a calculator's chosen electrolytes or ions as bindable rows, lists the components that
 * may still be added, and turns edits back into calculator settings. Every selection edit runs
 * inside ChangeSelection. It silences the calculator-change handler, applies the edit, corrects
 * the calculation type from which second slots are filled, and then rebuilds every collection.
 * Rebuild creates rows whose getter and setter delegates read and write the calculator's three
 * molalities by slot index, so values stay live until the next rebuild. Changes made directly on
 * the calculator arrive through CalculatorChanged and cause either a rebuild or a value refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace ThermoFAST.IonTrio
{
    public sealed class Composition : INotifyPropertyChanged
    {
        /// <summary>
        /// Every value property here reads or writes through this instance.
        /// </summary>
        private readonly Calculator calculator;
        /// <summary>
        /// True while ChangeSelection runs, so the calculator events raised by its many assignments
        /// are ignored and only the single rebuild in its finally block runs.
        /// </summary>
        private bool changingSelection;

        /// <summary>
        /// Filled by Rebuild only in electrolyte mode with fewer than two salts; AddElectrolyte
        /// refuses anything not listed here.
        /// </summary>
        public ObservableCollection<Electrolyte.Electrolyte> AvailableElectrolytes { get; } = new NativeObservableCollection<Electrolyte.Electrolyte>();

        public ObservableCollection<Ion.Ion> AvailableCations { get; } = new NativeObservableCollection<Ion.Ion>();

        public ObservableCollection<Ion.Ion> AvailableAnions { get; } = new NativeObservableCollection<Ion.Ion>();

        public ObservableCollection<CompositionRow> Electrolytes { get; } = new NativeObservableCollection<CompositionRow>();

        public ObservableCollection<CompositionRow> Ions { get; } = new NativeObservableCollection<CompositionRow>();

        public ObservableCollection<IonicStrengthRow> IonicStrengthRows { get; } = new NativeObservableCollection<IonicStrengthRow>();

        /// <summary>
        /// Only the two electrolyte calculation types use electrolyte mode; every other type
        /// selects ions directly.
        /// </summary>
        public bool SelectElectrolytes => CalculationType == CalculationType.BinarySingleElectrolyte || CalculationType == CalculationType.Ternary2Electrolytes;

        public bool SelectIons => !SelectElectrolytes;

        public string SelectionModeButtonText => SelectElectrolytes ? "Show Cations / Anions" : "Show Electrolytes";

        /// <summary>
        /// A second cation slot is used only for two cations with one anion; in other types
        /// SelectedCations ignores Cation2.
        /// </summary>
        private int CationLimit => CalculationType == CalculationType.Ternary2Cations1Anion ? 2 : 1;
        private int AnionLimit => CalculationType == CalculationType.Ternary1Cation2Anions ? 2 : 1;

        /// <summary>
        /// Electrolyte mode needs a first salt before editing; ion mode needs both a first cation
        /// and a first anion.
        /// </summary>
        public bool CanEdit => SelectElectrolytes ? calculator.Electrolyte1 != null : calculator.Cation1 != null && calculator.Anion1 != null;

        public bool IsReadOnly => !CanEdit;

        public bool IsComplete => calculator.ComponentsSelected();

        public string SelectionHint => SelectElectrolytes
            ? "Select one electrolyte, or two electrolytes with a common ion."
            : "Select one cation and one anion, with an optional second cation or anion.";

        /// <summary>
        /// Switching keeps the chosen components. Leaving electrolyte mode counts the distinct ions
        /// of the selected salts, so NaCl plus KCl gives two cations and the two-cation type.
        /// Leaving ion mode counts salts matched to the ion pairs, and more than one gives the
        /// two-electrolyte type.
        /// </summary>
        public void ToggleSelectionMode()
        {
            if (SelectElectrolytes)
            {
                CalculationType = SelectedCations().Count() > 1 ? CalculationType.Ternary2Cations1Anion : SelectedAnions().Count() > 1 ? CalculationType.Ternary1Cation2Anions : CalculationType.BinaryCationAnion;
            }
            else
            {
                CalculationType = SelectedSalts().Count() > 1 ? CalculationType.Ternary2Electrolytes : CalculationType.BinarySingleElectrolyte;
            }
        }

        /// <summary>
        /// Picks the type that matches the filled second slots in the current mode, e.g. Anion2 set
        /// without Cation2 gives one cation and two anions. It writes straight to the calculator,
        /// bypassing the setter so the selection is not snapshotted and reassigned again.
        /// </summary>
        private void InferCalculationType()
        {
            CalculationType inferred = SelectElectrolytes
                ? (calculator.Electrolyte2 != null ? CalculationType.Ternary2Electrolytes : CalculationType.BinarySingleElectrolyte)
                : (calculator.Cation2 != null ? CalculationType.Ternary2Cations1Anion : calculator.Anion2 != null ? CalculationType.Ternary1Cation2Anions : CalculationType.BinaryCationAnion);
            if (inferred != CalculationType)
            {
                calculator.CalculationType = inferred;
            }
        }

        public CalculationType CalculationType
        {
            get => calculator.CalculationType;
            set
            {
                // Null or an unchanged type is ignored, so re-setting the same type does not
                // reshuffle slots.
                if (value == null || value == CalculationType)
                {
                    return;
                }
                // Snapshots are taken before the type changes because the Selected helpers and
                // Fraction read the current type; afterwards they would read the wrong slots.
                List<Ion.Ion> cations = SelectedCations().ToList();
                List<Ion.Ion> anions = SelectedAnions().ToList();
                List<Electrolyte.Electrolyte> salts = SelectedSalts().ToList();
                double fraction = Fraction;
                ChangeSelection(() =>
                {
                    calculator.CalculationType = value;
                    calculator.Cation1 = cations.FirstOrDefault();
                    // CationLimit now reads the new type, so a second cation survives only if the
                    // new type allows it; surplus components are dropped.
                    calculator.Cation2 = CationLimit == 2 ? cations.Skip(1).FirstOrDefault() : null;
                    calculator.Anion1 = anions.FirstOrDefault();
                    calculator.Anion2 = AnionLimit == 2 ? anions.Skip(1).FirstOrDefault() : null;
                    calculator.Electrolyte1 = salts.FirstOrDefault();
                    calculator.Electrolyte2 = value.IsTernary ? salts.Skip(1).FirstOrDefault() : null;
                    // Writes the old mode's fraction into all three slots, so a ternary split
                    // survives a mode switch.
                    Fraction = fraction;
                });
            }
        }

        public double IonicStrength
        {
            get => calculator.IonicStrength;
            set
            {
                // NaN, infinities and negatives are rejected; when this throws inside
                // ChangeSelection, the rebuild still happens in its finally block.
                if (double.IsNaN(value) || double.IsInfinity(value) || value < 0)
                {
                    throw new ArgumentException("Enter a finite, non-negative ionic strength.");
                }
                calculator.IonicStrength = value;
            }
        }

        private double Fraction
        {
            // Binary types report 1. Ternary types report the first component's share from the
            // slot the current mode uses: electrolyte, cation or anion fraction.
            get => CalculationType.IsTernary ? (SelectElectrolytes ? calculator.Electrolyte1Fraction : CationLimit == 2 ? calculator.Cation1Fraction : calculator.Anion1Fraction) : 1;
            set
            {
                // All three slots are written together so whichever one the getter reads after a
                // mode change holds the same value.
                calculator.Electrolyte1Fraction = value;
                calculator.Cation1Fraction = value;
                calculator.Anion1Fraction = value;
            }
        }

        internal Composition(Calculator calculator)
        {
            this.calculator = calculator;
            // Subscribes before the first Rebuild so later calculator changes keep the rows in
            // sync.
            calculator.PropertyChanged += CalculatorChanged;
            Rebuild();
        }

        /// <summary>
        /// Electrolyte mode yields the chosen salts in slot order. Ion mode yields each known
        /// electrolyte matching a selected cation–anion pair and skips pairs with no match.
        /// SelectedCations and SelectedAnions call back into this only in electrolyte mode, where
        /// this branch does not call them, so there is no loop.
        /// </summary>
        private IEnumerable<Electrolyte.Electrolyte> SelectedSalts()
        {
            if (SelectElectrolytes)
            {
                if (calculator.Electrolyte1 != null)
                {
                    yield return calculator.Electrolyte1;
                }
                if (CalculationType.IsTernary && calculator.Electrolyte2 != null)
                {
                    yield return calculator.Electrolyte2;
                }
            }
            else
            {
                foreach (Ion.Ion cation in SelectedCations())
                {
                    foreach (Ion.Ion anion in SelectedAnions())
                    {
                        Electrolyte.Electrolyte salt = FindSalt(cation, anion);
                        if (salt != null)
                        {
                            yield return salt;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Derived ions pass through Distinct so an ion shared by both salts appears once; in ion
        /// mode Cation2 is ignored unless the type allows two cations.
        /// </summary>
        private IEnumerable<Ion.Ion> SelectedCations() => SelectElectrolytes ? SelectedSalts().Select(s => Ion.Ion.FromSymbol(s.CationSymbol)).Distinct()
            : new[] { calculator.Cation1, CationLimit == 2 ? calculator.Cation2 : null }.Where(i => i != null);

        private IEnumerable<Ion.Ion> SelectedAnions() => SelectElectrolytes ? SelectedSalts().Select(s => Ion.Ion.FromSymbol(s.AnionSymbol)).Distinct()
            : new[] { calculator.Anion1, AnionLimit == 2 ? calculator.Anion2 : null }.Where(i => i != null);

        /// <summary>
        /// Returns the first electrolyte whose cation and anion symbols both match, or null.
        /// </summary>
        private Electrolyte.Electrolyte FindSalt(Ion.Ion cation, Ion.Ion anion) => calculator.AllElectrolytes.FirstOrDefault(s => s.CationSymbol == cation.Symbol && s.AnionSymbol == anion.Symbol);

        private void ChangeSelection(Action action)
        {
            changingSelection = true;
            try
            {
                // The action may throw, for example from the IonicStrength check; the finally
                // block still clears the flag and rebuilds from whatever state the calculator
                // reached.
                action();
                InferCalculationType();
            }
            finally
            {
                changingSelection = false;
                Rebuild();
            }
        }

        public void AddElectrolyte(Electrolyte.Electrolyte salt)
        {
            // Only salts currently offered are accepted, which limits the selection to two salts
            // sharing an ion.
            if (!AvailableElectrolytes.Contains(salt))
            {
                return;
            }
            ChangeSelection(() =>
            {
                if (calculator.Electrolyte1 == null)
                {
                    calculator.Electrolyte1 = salt;
                }
                else
                {
                    // A second salt starts as an even split; InferCalculationType then moves to
                    // the two-electrolyte type.
                    calculator.Electrolyte2 = salt;
                    Fraction = 0.5;
                }
            });
        }

        public void AddIon(Ion.Ion ion)
        {
            if (!AvailableCations.Contains(ion) && !AvailableAnions.Contains(ion))
            {
                return;
            }
            ChangeSelection(() =>
            {
                // A positive charge means cation; any other charge, including zero, fills an anion
                // slot.
                if (ion.Charge > 0)
                {
                    if (calculator.Cation1 == null)
                    {
                        calculator.Cation1 = ion;
                    }
                    else
                    {
                        calculator.Cation2 = ion;
                        Fraction = 0.5;
                    }
                }
                else if (calculator.Anion1 == null)
                {
                    calculator.Anion1 = ion;
                }
                else
                {
                    calculator.Anion2 = ion;
                    Fraction = 0.5;
                }
            });
        }

        public void Remove(CompositionRow row)
        {
            // Ignores null, rows left from an earlier rebuild, and rows that report they cannot be
            // removed.
            if (row == null || (!Electrolytes.Contains(row) && !Ions.Contains(row)) || !row.CanRemove)
            {
                return;
            }
            ChangeSelection(row.Remove);
        }

        /// <summary>
        /// Empties every slot; InferCalculationType then falls back to the binary type of the
        /// current mode.
        /// </summary>
        public void Clear() => ChangeSelection(() =>
        {
            calculator.Electrolyte1 = calculator.Electrolyte2 = null;
            calculator.Cation1 = calculator.Cation2 = calculator.Anion1 = calculator.Anion2 = null;
        });

        /// <summary>
        /// Sets the total ionic strength to the kept salts' contributions, each SaltFactor times
        /// its molality. Removing NaCl from NaCl + CaCl2 with CaCl2 at 0.1 leaves CaCl2 alone at
        /// ionic strength 3 × 0.1 = 0.3.
        /// </summary>
        private void RemoveSalts(Func<Electrolyte.Electrolyte, bool> remove)
        {
            // The index is taken before filtering, so it still matches the molality slot of the
            // original salt order.
            List<(Electrolyte.Electrolyte Salt, double Strength)> parts = SelectedSalts().Select((salt, index) => (Salt: salt, Strength: SaltFactor(salt) * GetMolality(index))).Where(part => !remove(part.Salt)).ToList();
            calculator.Electrolyte1 = parts.Select(part => part.Salt).FirstOrDefault();
            calculator.Electrolyte2 = null;
            // Only the first kept salt survives, with fraction 1, leaving a binary selection.
            Fraction = 1;
            IonicStrength = parts.Sum(part => part.Strength);
        }

        private void RemoveIon(Ion.Ion ion)
        {
            if (SelectElectrolytes)
            {
                // In electrolyte mode, removing an ion drops every salt that contains it.
                RemoveSalts(salt => salt.CationSymbol == ion.Symbol || salt.AnionSymbol == ion.Symbol);
                return;
            }
            var cations = SelectedCations().ToList();
            var anions = SelectedAnions().ToList();
            bool hadCounterIon = cations.Count > 0 && anions.Count > 0;
            // Molalities are captured per ion before any slot changes, because IonIndex reads the
            // current slots.
            var molalities = cations.Concat(anions).ToDictionary(i => i, i => GetMolality(IonIndex(i)));
            cations.Remove(ion);
            anions.Remove(ion);
            // If removal leaves only one charge sign, the other ions go too, since no salt can
            // remain; a lone ion that never had a partner is kept.
            if (hadCounterIon && (cations.Count == 0 || anions.Count == 0))
            {
                cations.Clear();
                anions.Clear();
            }
            double strength = 0;
            if (cations.Count > 0 && anions.Count > 0)
            {
                // Uses charge balance to get the remaining pair's ionic strength from one ion: I =
                // ½·m·|z|·(z+ − z−). Ca2+ at 0.1 with Cl−: 0.5 × 0.1 × 2 × 3 = 0.3. The ion is
                // taken from the side that was allowed two ions.
                Ion.Ion multiplier = AnionLimit == 2 ? anions[0] : cations[0];
                strength = 0.5 * molalities[multiplier] * Math.Abs(multiplier.Charge) * (cations[0].Charge - anions[0].Charge);
            }
            calculator.Cation1 = cations.FirstOrDefault();
            calculator.Cation2 = null;
            calculator.Anion1 = anions.FirstOrDefault();
            calculator.Anion2 = null;
            Fraction = 1;
            IonicStrength = strength;
        }

        /// <summary>
        /// Indexes 0 and 1 map to the first two molalities; any other index, such as 2 for the
        /// shared ion of a ternary ion mix, uses Molality3.
        /// </summary>
        private double GetMolality(int index) => index == 0 ? calculator.Molality1 : index == 1 ? calculator.Molality2 : calculator.Molality3;

        private void SetMolality(int index, double value)
        {
            if (index == 0)
            {
                calculator.Molality1 = value;
            }
            else if (index == 1)
            {
                calculator.Molality2 = value;
            }
            else
            {
                calculator.Molality3 = value;
            }
        }

        private void Rebuild()
        {
            Electrolytes.Clear();
            Ions.Clear();
            List<Electrolyte.Electrolyte> salts = SelectedSalts().ToList();
            List<Ion.Ion> cations = SelectedCations().ToList();
            List<Ion.Ion> anions = SelectedAnions().ToList();

            if (SelectElectrolytes)
            {
                for (int position = 0; position < salts.Count; position++)
                {
                    // Copied per iteration because a for variable is shared by every closure;
                    // without the copy all rows would use index salts.Count.
                    int index = position;
                    Electrolyte.Electrolyte salt = salts[index];
                    Electrolytes.Add(new CompositionRow(salt.Name, () => GetMolality(index), v => SetMolality(index, v), () => RemoveSalts(selected => selected == salt)));
                }
                foreach (Ion.Ion ion in cations.Concat(anions))
                {
                    // Lists, for this ion, the salts containing it with the count per formula
                    // unit. In NaCl + CaCl2, Cl− gets (0,1) and (1,2), so its row shows m1 + 2·m2.
                    List<(int Index, int Count)> contributions = salts.Select((salt, index) => (Index: index, Count: ion.Symbol == salt.CationSymbol ? salt.CationCount : ion.Symbol == salt.AnionSymbol ? salt.AnionCount : 0)).Where(part => part.Count > 0).ToList();
                    Ions.Add(new CompositionRow(ion.Name + " (" + ion.UnicodeSymbol + ")", () => contributions.Sum(part => part.Count * GetMolality(part.Index)),
                        value =>
                        {
                            if (contributions.Count == 1)
                            {
                                // An ion from a single salt sets that salt's molality directly:
                                // Cl− at 0.4 in CaCl2 alone sets 0.2.
                                SetMolality(contributions[0].Index, value / contributions[0].Count);
                            }
                            else
                            {
                                double total = contributions.Sum(part => part.Count * (part.Index == 0 ? Fraction : 1 - Fraction) / SaltFactor(salts[part.Index]));
                                IonicStrength = value / total;
                            }
                        }, () => RemoveIon(ion)));
                }
            }
            else
            {
                foreach (Ion.Ion ion in cations.Concat(anions))
                {
                    int index = IonIndex(ion);
                    Ions.Add(new CompositionRow(ion.Name + " (" + ion.UnicodeSymbol + ")", () => GetMolality(index), value => SetMolality(index, value), () => RemoveIon(ion)));
                }
                foreach (Ion.Ion cation in cations)
                {
                    foreach (Ion.Ion anion in anions)
                    {
                        Electrolyte.Electrolyte salt = FindSalt(cation, anion);
                        // With two anions, each pair row is tied to its anion's molality,
                        // otherwise to its cation's; removing the row removes that ion.
                        bool useAnion = AnionLimit == 2;
                        int index = IonIndex(useAnion ? anion : cation);
                        // The gcd reduces the charges to formula counts: Ca2+/Cl− gives factor 1,
                        // so an anion-based row shows m(Cl)/2; Al3+/SO4 2− gives a cation count of
                        // 2.
                        int factor = GreatestCommonDivisor(cation.Charge, -anion.Charge);
                        int count = useAnion ? cation.Charge / factor : -anion.Charge / factor;
                        // Pairs with no known electrolyte are still listed, named by the two ion
                        // symbols.
                        Electrolytes.Add(new CompositionRow(salt?.Name ?? cation.UnicodeSymbol + " / " + anion.UnicodeSymbol, () => GetMolality(index) / count,
                            value => SetMolality(index, value * count), () => RemoveIon(useAnion ? anion : cation)));
                    }
                }
            }

            IonicStrengthRows.Clear();
            IonicStrengthRows.Add(new IonicStrengthRow("Total", () => IonicStrength, value => IonicStrength = value, false));
            // Fraction rows appear only with exactly two component rows; the second always shows
            // the complement of the first.
            if (Electrolytes.Count == 2)
            {
                IonicStrengthRows.Add(new IonicStrengthRow("Fraction (" + Electrolytes[0].Name + ")", () => Fraction, value => Fraction = value, true));
                IonicStrengthRows.Add(new IonicStrengthRow("Fraction (" + Electrolytes[1].Name + ")", () => 1 - Fraction, value => Fraction = 1 - value, true));
            }

            AvailableElectrolytes.Clear();
            // Once two salts are chosen nothing is offered; with one chosen, only salts sharing
            // its cation or anion are offered.
            if (SelectElectrolytes && salts.Count < 2)
            {
                foreach (Electrolyte.Electrolyte salt in calculator.AllElectrolytes)
                {
                    if (!salts.Contains(salt) && (salts.Count == 0 || salts[0].CationSymbol == salt.CationSymbol || salts[0].AnionSymbol == salt.AnionSymbol))
                    {
                        AvailableElectrolytes.Add(salt);
                    }
                }
            }
            AvailableCations.Clear();
            AvailableAnions.Clear();
            // Cations are offered while fewer than two are chosen, or none once two anions are
            // chosen, so only one side can hold two ions.
            if (SelectIons && cations.Count < (anions.Count > 1 ? 1 : 2))
            {
                foreach (Ion.Ion ion in calculator.Cations.Where(i => !cations.Contains(i)))
                {
                    AvailableCations.Add(ion);
                }
            }
            if (SelectIons && anions.Count < (cations.Count > 1 ? 1 : 2))
            {
                foreach (Ion.Ion ion in calculator.Anions.Where(i => !anions.Contains(i)))
                {
                    AvailableAnions.Add(ion);
                }
            }

            // Raised for every dependent property, since any rebuild can change the type and mode.
            foreach (string name in new[] { "CalculationType", "SelectElectrolytes", "SelectIons", "CanEdit", "IsReadOnly", "IsComplete", "SelectionHint", "SelectionModeButtonText" })
            {
                DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
            }
            RefreshConcentrations();
        }

        /// <summary>
        /// Binary mixes put cations in slot 0 and anions in slot 1. With two cations, Cation1 and
        /// Cation2 take 0 and 1; otherwise Anion1 and Anion2 do; any other ion takes 2. Na+, K+
        /// with Cl− map to 0, 1, 2.
        /// </summary>
        private int IonIndex(Ion.Ion ion)
        {
            if (!CalculationType.IsTernary)
            {
                return ion.Charge <= 0 ? 1 : 0;
            }
            return CationLimit == 2 ? ion == calculator.Cation1 ? 0 : ion == calculator.Cation2 ? 1 : 2 : ion == calculator.Anion1 ? 0 : ion == calculator.Anion2 ? 1 : 2;
        }

        /// <summary>
        /// Euclid's algorithm: gcd(2, 1) leaves remainder 0 after one step and returns 1; b = 0
        /// returns a unchanged.
        /// </summary>
        private static int GreatestCommonDivisor(int a, int b)
        {
            while (b != 0)
            {
                int remainder = a % b;
                a = b;
                b = remainder;
            }
            return a;
        }

        /// <summary>
        /// Ionic strength per unit molality of the salt, ½(ν+·z+² + ν−·z−²): NaCl gives 1, CaCl2
        /// gives ½(4 + 2) = 3.
        /// </summary>
        private static double SaltFactor(Electrolyte.Electrolyte salt)
        {
            double cation = Ion.Ion.FromSymbol(salt.CationSymbol).Charge;
            double anion = Ion.Ion.FromSymbol(salt.AnionSymbol).Charge;
            return 0.5 * (salt.CationCount * cation * cation + salt.AnionCount * anion * anion);
        }

        private void CalculatorChanged(object sender, PropertyChangedEventArgs e)
        {
            // Events raised inside ChangeSelection are skipped because its final rebuild covers
            // them.
            if (changingSelection)
            {
                return;
            }
            // Selection or type changes need new rows, while a Molality1 change only refreshes
            // values; other property names are ignored here.
            switch (e.PropertyName)
            {
                case "CalculationType":
                case "Electrolyte1":
                case "Electrolyte2":
                case "Cation1":
                case "Cation2":
                case "Anion1":
                case "Anion2":
                    Rebuild();
                    break;
                case "Molality1":
                    RefreshConcentrations();
                    break;
            }
        }

        /// <summary>
        /// Rows read through their delegates, so refreshing re-reads current calculator values
        /// without rebuilding.
        /// </summary>
        private void RefreshConcentrations()
        {
            foreach (CompositionRow row in Electrolytes.Concat(Ions))
            {
                row.Refresh();
            }
            foreach (IonicStrengthRow row in IonicStrengthRows)
            {
                row.Refresh();
            }
            DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IonicStrength))));
            // Changed is raised after every refresh, including the one ending each rebuild.
            DllOperation.Notify(() => Changed?.Invoke(this, EventArgs.Empty));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler Changed;
    }
}
