/*
 * Holds a fixed set of named bases, each registered under a sequential integer Id when constructed
 * so that FromId can find it. TryCreateValues checks a positive range and builds evenly spaced
 * values from minimum up to maximum, capped so that the batch plus the existing count never
 * exceeds 50.
 */
using System;
using System.Collections.Generic;

namespace ThermoFAST.Pseudocomponents
{
    /// <summary>
    /// Base of pseudocomponents batch creation from a defined interval of values
    /// </summary>
    public class BatchBasis
    {
        public string Name { get; set; }
        public int Id { get; set; }
        private BatchBasis(string _name)
        {
            Name = _name;
            // Incrementing before assigning makes Ids start at 1, so CarbonNumber gets 1 and
            // MolecularWeight gets 2.
            Count++;
            Id = Count;
            IdLookup.Add(Id, this);
        }
        private static int Count = 0;

		/// <summary>
		/// Count and IdLookup must stay declared above the static instances, because static
		/// initializers run in text order and the constructor writes to both.
		/// </summary>
		private static readonly Dictionary<int, BatchBasis> IdLookup = new Dictionary<int, BatchBasis>();
		
        /// <summary>
        /// Gets the element with the corresponding Id
        /// </summary>
        /// <param name="id">The int Id of the element being searched</param>
        /// <returns>The element corresponding to the Id</returns>
        public static BatchBasis FromId(int id)
        {
            if (IdLookup.ContainsKey(id))
            {
                return IdLookup[id];
            }
            // Unknown Ids, including 0, give null instead of throwing.
            return null;
        }
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Creates the progression of values between minimum and maximum at the specified interval
        /// </summary>
        public static bool TryCreateValues(double minimum, double maximum, double interval, int existingCount, out double[] values, out string error)
        {
            values = null;
            error = null;

            // NaN, infinities and values at or below zero are rejected before any values are
            // generated.
            if (double.IsNaN(minimum) || double.IsInfinity(minimum) || minimum <= 0 ||
                double.IsNaN(maximum) || double.IsInfinity(maximum) || maximum <= 0 ||
                double.IsNaN(interval) || double.IsInfinity(interval) || interval <= 0)
            {
                error = "Minimum, maximum and interval must be finite numbers greater than zero.";
                return false;
            }

            if (maximum < minimum)
            {
                error = "Maximum must be greater than or equal to minimum.";
                return false;
            }

            const int maximumPseudocomponents = 50;
            if (existingCount < 0 || existingCount > maximumPseudocomponents)
            {
                error = $"The existing component count must be between 0 and {maximumPseudocomponents}.";
                return false;
            }

            var generatedValues = new List<double>();
            // Reaching i == valueLimit while still inside the range means more than valueLimit
            // values are needed. Example: existingCount 48 gives valueLimit 2, so minimum 1,
            // maximum 3 and interval 1 fail at i = 2, while maximum 2 succeeds with 1 and 2.
            int valueLimit = maximumPseudocomponents - existingCount;
            for (int i = 0; i <= valueLimit; i++)
            {
                double value = minimum + (i * interval);
                // An overshoot of maximum within this tolerance, which is scaled by the larger
                // bound, still counts as reaching maximum, so rounding in i * interval does not
                // drop the last value.
                double tolerance = 1.7763568394002505e-15 * Math.Max(minimum, maximum);
                if (value > maximum && value - maximum > tolerance) break;
                // When the interval is tiny compared with minimum, adding it can round back to the
                // same double.
                if (i > 0 && value <= generatedValues[i - 1])
                {
                    error = "Interval is too small to produce distinct values in this range.";
                    return false;
                }
                if (i == valueLimit)
                {
                    error = $"The batch and existing components exceed the limit of {maximumPseudocomponents}. Increase the interval or reduce the range.";
                    return false;
                }
                // Clamping makes a slight overshoot land exactly on maximum, and the next line
                // then ends the batch.
                generatedValues.Add(Math.Min(value, maximum));
                if (value >= maximum) break;
            }
            // values stays null on every failure path.
            values = generatedValues.ToArray();
            return true;
        }

        /// <summary>
        /// Base of carbon number
        /// </summary>
        public static readonly BatchBasis CarbonNumber = new BatchBasis("Carbon Number");
        /// <summary>
        /// Base of molecular weight
        /// </summary>
        public static readonly BatchBasis MolecularWeight = new BatchBasis("Molecular Weight");
        /// <summary>
        /// List containing all the BatchBasis possibilities
        /// </summary>
        public static List<BatchBasis> Items { get; } = new List<BatchBasis>(new[] { CarbonNumber, MolecularWeight });
    }
}
