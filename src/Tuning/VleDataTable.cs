/*
 * Holds the vapour–liquid equilibrium (VLE) tuning table. Pasted tab-separated lines become
 * TuningData rows with liquid, vapour and overall fractions for two components. Six-column lines
 * carry one fraction per phase, and the calculator's current VLE tuning variable decides which
 * component it belongs to; the other component gets the complement. Nine-column lines give both
 * fractions per phase, in the order FormatDataset writes them, and are taken as given. Saving and
 * loading use the nine-column VLE layout of the shared dataset format.
 */
namespace ThermoFAST.Tuning
{
    using System;

    public class VleDataTable : TuningDataTable
    {
        public VleDataTable(TFCalculator calculator) : base(calculator) { }

        public override void PopulateFromString(string data)
        {
            // Pasting replaces the table. Lines that do not parse are skipped with continue, so
            // later lines are still read, unlike the SFE parser.
            Clear();
            foreach (var line in data.Split('\n'))
            {
                var split = line.Split('\t');

                // The third pasted column is the pressure.
                double weight;
                double temperature;
                double pressure;

                // Six fields are weight, temperature, pressure, then one liquid, one vapour and
                // one overall fraction.
                if (split.Length == 6)
                {
                    double liquidComponent1;
                    double vapourComponent1;
                    double overallComponent1;
                    double liquidComponent2;
                    double vapourComponent2;
                    double overallComponent2;
                    // For component 1 variables the fractions are taken as component 1, so a
                    // liquid value of 0.25 gives 0.75 for component 2. Any tuning variable outside
                    // both groups drops six-column lines.
                    if (calculator.TuningCalculator.VleTuningVariable == TuningVariable.LiquidFractionComponent1 ||
                        calculator.TuningCalculator.VleTuningVariable == TuningVariable.VapourFractionComponent1 ||
                        calculator.TuningCalculator.VleTuningVariable == TuningVariable.LiquidAndVapourFractionsComponent1)
                    {
                        if (!double.TryParse(split[0], out weight) || !double.TryParse(split[1], out temperature) ||
                            !double.TryParse(split[2], out pressure) || !double.TryParse(split[3], out liquidComponent1) ||
                            !double.TryParse(split[4], out vapourComponent1) || !double.TryParse(split[5], out overallComponent1))
                            continue;
                        liquidComponent2 = 1 - liquidComponent1;
                        vapourComponent2 = 1 - vapourComponent1;
                        overallComponent2 = 1 - overallComponent1;
                    }
                    else if (calculator.TuningCalculator.VleTuningVariable == TuningVariable.LiquidFractionComponent2 ||
                             calculator.TuningCalculator.VleTuningVariable == TuningVariable.VapourFractionComponent2 ||
                             calculator.TuningCalculator.VleTuningVariable == TuningVariable.LiquidAndVapourFractionsComponent2)
                    {
                        // For component 2 variables the same columns are read as component 2
                        // fractions, and component 1 is the complement.
                        if (!double.TryParse(split[0], out weight) || !double.TryParse(split[1], out temperature) ||
                            !double.TryParse(split[2], out pressure) || !double.TryParse(split[3], out liquidComponent2) ||
                            !double.TryParse(split[4], out vapourComponent2) || !double.TryParse(split[5], out overallComponent2))
                            continue;
                        liquidComponent1 = 1 - liquidComponent2;
                        vapourComponent1 = 1 - vapourComponent2;
                        overallComponent1 = 1 - overallComponent2;
                    }
                    else
                        continue;

                    Items.Add(new TuningData(weight, temperature, pressure, liquidComponent1, liquidComponent2,
                                             vapourComponent1, vapourComponent2, overallComponent1, overallComponent2, null));
                    continue;
                }

                // Nine fields follow the VLE layout of FormatDataset. The "Weight" header line
                // from ToString fails to parse and is skipped, and so is any row with an empty
                // field.
                if (split.Length != 9 ||
                    !double.TryParse(split[0], out weight) || !double.TryParse(split[1], out temperature) ||
                    !double.TryParse(split[2], out pressure) || !double.TryParse(split[3], out double liquidComponent1Legacy) ||
                    !double.TryParse(split[4], out double liquidComponent2Legacy) || !double.TryParse(split[5], out double vapourComponent1Legacy) ||
                    !double.TryParse(split[6], out double vapourComponent2Legacy) || !double.TryParse(split[7], out double overallComponent1Legacy) ||
                    !double.TryParse(split[8], out double overallComponent2Legacy))
                    continue;

                Items.Add(new TuningData(weight, temperature, pressure,
                                         liquidComponent1Legacy, liquidComponent2Legacy, vapourComponent1Legacy, vapourComponent2Legacy,
                                         overallComponent1Legacy, overallComponent2Legacy, null));
            }
        }
        /// <summary>
        /// Uses Validation.FormatDouble for display text rather than the G17 invariant format that
        /// Save writes.
        /// </summary>
        public override string ToString() => FormatDataset(true, static value => Validation.FormatDouble(value, string.Empty));
        /// <summary>
        /// true selects the nine-column VLE layout and the six composition header labels.
        /// </summary>
        public void Save(string fileName) => SaveDataset(fileName, true);
        public void Load(string fileName) => LoadDataset(fileName, true);
    }
}
