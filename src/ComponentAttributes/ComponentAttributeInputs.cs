/*
 * Records, in a fixed order, every model setting and per-row value that component attributes
 * depend on. Matches uses this to tell whether a mixture still has the same inputs as when the
 * snapshot was taken. The constructor stores the sequence once. Matches rebuilds the sequence from
 * the given mixture and compares it element by element with Equals. Arrays are flattened to a
 * length followed by their elements, so in-place edits to them are detected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ThermoFAST.Mixture;
using ThermoFAST.PureFluid;

namespace ThermoFAST.ComponentAttributes
{
    internal sealed class ComponentAttributeInputs
    {
        private readonly object[] _inputs;

        internal ComponentAttributeInputs(Mixture.Mixture mixture)
        {
            _inputs = Read(mixture).ToArray();
        }

        internal bool Matches(Mixture.Mixture mixture)
        {
            return _inputs.SequenceEqual(Read(mixture));
        }

        private static IEnumerable<object> Read(Mixture.Mixture mixture)
        {
            var models = mixture.calculator.UserModels;
            yield return models.AutomaticModelSelection;
            yield return models.FluidModel;
            yield return models.SolidModel;
            yield return models.HydrateModel;
            yield return models.HydrateType;
            yield return models.TransportModel;
            yield return models.MixingRuleModel;
            yield return models.CubicBipType;
            yield return mixture.CompositionUnit;
            yield return mixture.Count;

            foreach (var row in mixture.Items)
            {
                // The row object itself is included, so a replaced row counts as a change whenever
                // its Equals tells the two rows apart.
                yield return row;
                yield return row.FluidComponent;
                yield return row.Alias;
                yield return row.Weight;
                yield return row.CanFormSolid;
                for (var property = 1;
                    property <= 32;
                    property++)
                    yield return row.FluidComponent.GetDefinitionProperty(property);
                foreach (var value in Vector(row.FluidComponent.PolynomialHeatCapacityCoefficients))
                    yield return value;

                if (mixture.ComponentPropertyOverrides.TryGetValue(row.Alias, out var properties))
                {
                    yield return properties.Count;
                    // Sorting by key makes the sequence independent of dictionary enumeration
                    // order. The count written before the pairs keeps the values of one list from
                    // lining up with those of another.
                    foreach (var pair in properties.OrderBy(pair => pair.Key))
                    {
                        yield return pair.Key;
                        yield return pair.Value.OverrideValue;
                    }
                }
                else
                {
                    // Zero stands for having no overrides, giving the same sequence as an empty
                    // dictionary.
                    yield return 0;
                }

                if (mixture.ComponentFlagOverrides.TryGetValue(row.Alias, out var flags))
                {
                    yield return flags.Count;
                    foreach (var pair in flags.OrderBy(pair => pair.Key))
                    {
                        yield return pair.Key;
                        yield return pair.Value.OverrideValue;
                    }
                }
                else
                {
                    yield return 0;
                }

                // When no override exists, cp stays null, which yields a null model and a length
                // of -1 for each of the three vectors.
                mixture.IdealHeatCapacityOverrides.TryGetValue(row.Alias, out var cp);
                yield return cp?.Model;
                foreach (var value in Vector(cp?.Polynomial))
                    yield return value;
                foreach (var value in Vector(cp?.Reference))
                    yield return value;
                foreach (var value in Vector(cp?.Gerg))
                    yield return value;
            }
        }

        private static IEnumerable<object> Vector(double[] values)
        {
            // A length of -1 marks null, so a null array and an empty array compare as different.
            yield return values?.Length ?? -1;
            if (values == null)
                yield break;
            foreach (var value in values)
                yield return value;
        }
    }
}
