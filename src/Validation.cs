/*
 * Holds shared numeric helpers: a process-wide display precision with a change event, element-wise
 * array comparison, parsing to a finite double, and text formatting that shows NaN or zero as a
 * placeholder. The format helpers read DisplayPrecision on every call, so a change applies to the
 * next value formatted. CurveLimits checks point, boundary and sampling counts against inclusive
 * ranges and can queue an InvalidPhysicalQuantity message with readable text when a count fails.
 */
using System;
using ThermoFAST.Physical;
using System.Collections.Generic;
using ThermoFAST.Message;

namespace ThermoFAST
{
    public static class Validation
    {
        /// <summary>
        /// Starts at the default and changes only through DisplayPrecision, which keeps it within 3
        /// to 17.
        /// </summary>
        private static int displayPrecision = DefaultDisplayPrecision;

        public const int DefaultDisplayPrecision = 5;
        public const int MinimumDisplayPrecision = 3;
        public const int MaximumDisplayPrecision = 17;

        public static event EventHandler DisplayPrecisionChanged;

        public static int DisplayPrecision
        {
            get
            {
                return displayPrecision;
            }
            set
            {
                // Values out of range throw rather than being clamped. Seventeen significant
                // digits are enough to round-trip any double.
                if (value < MinimumDisplayPrecision || value > MaximumDisplayPrecision)
                {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }

                // Setting the current value returns early, so subscribers are told only about real
                // changes.
                if (displayPrecision == value)
                {
                    return;
                }

                displayPrecision = value;
                // The event is raised with a null sender because the class is static, and it goes
                // through DllOperation.Notify like TuningData's events.
                DllOperation.Notify(delegate { DisplayPrecisionChanged?.Invoke(null, EventArgs.Empty); });
            }
        }

        public static bool ArraysDiffer(int[] a, int[] b)
        {
            // The same reference, including both arrays being null, counts as equal. One null
            // array or differing lengths counts as different.
            if (ReferenceEquals(a, b))
            {
                return false;
            }
            if (a == null || b == null || a.Length != b.Length)
            {
                return true;
            }
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                {
                    return true;
                }
            }
            return false;
        }

        public static bool ArraysDiffer(double[] a, double[] b)
        {
            // A tolerance of zero selects the exact-comparison branch.
            return ArraysDiffer(a, b, 0);
        }

        public static bool ArraysDiffer(double[] a, double[] b, double tolerance)
        {
            if (ReferenceEquals(a, b))
            {
                return false;
            }
            if (a == null || b == null || a.Length != b.Length)
            {
                return true;
            }
            // A tolerance of zero or less means an exact comparison; otherwise elements differ
            // only when their gap exceeds the tolerance. Example: 1.0 and 1.0005 match with a
            // tolerance of 0.001 but differ with 0. A NaN element differs in the exact branch (NaN
            // != NaN is true) but matches in the tolerant branch (NaN > tolerance is false).
            if (tolerance <= 0)
            {
                for (int i = 0; i < a.Length; i++)
                {
                    if (a[i] != b[i])
                    {
                        return true;
                    }
                }
            }
            else
            {
                for (int i = 0; i < a.Length; i++)
                {
                    if (Math.Abs(a[i] - b[i]) > tolerance)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public static double ToFiniteDouble(object value)
        {
            double d;
            // Parses the value's text using the current culture. Text that cannot be parsed, and
            // infinities, become NaN. A null value throws at ToString.
            if (!double.TryParse(value.ToString(), out d) || double.IsInfinity(d))
            {
                return double.NaN;
            }
            return d;
        }

        public static string FormatDouble(this double value, string nanString = "-")
        {
            if (double.IsNaN(value))
            {
                return nanString;
            }
            // "G" with DisplayPrecision gives that many significant digits in the invariant
            // culture, e.g. 3.14159265 at precision 5 gives "3.1416".
            return value.ToString("G" + DisplayPrecision, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static string FormatNonZeroDouble(double value, string zeroString = "-")
        {
            // Zero, including negative zero, becomes the placeholder. NaN passes through to
            // FormatDouble and shows as "-".
            if (value == 0)
            {
                return zeroString;
            }
            return FormatDouble(value);
        }

        public static string FormatDoubleQuantity(double value, Unit unit, string nanString = "-")
        {
            if (double.IsNaN(value))
            {
                return nanString;
            }
            string str = FormatDouble(value);
            // The unit text is appended after a space only when it is non-empty, so a unitless
            // quantity has no trailing space.
            if (unit.ToString().Length > 0)
            {
                return str + " " + unit.ToString();
            }
            return str;
        }

        public static double NaNToZero(double value)
        {
            return double.IsNaN(value) ? 0.0 : value;
        }
    }

    public static class CurveLimits
    {
        public const int MaximumPoints = 2000;
        public const int MaximumBoundaries = 64;
        public const int MaximumSamplingPointsPerAxis = 129;

        public static string PointCountError(int minimum = 2, string label = "Number of points", int maximum = MaximumPoints)
        {
            // Produces text such as "Number of points must be an integer between 2 and 2000.".
            return string.Format("{0} must be an integer between {1} and {2}.", label, minimum, maximum);
        }

        public static bool IsPointCountValid(int count, int minimum = 2, int maximum = MaximumPoints)
        {
            // Both bounds are inclusive.
            return count >= minimum && count <= maximum;
        }

        public static bool ValidatePointCount(int count, Queue<Message.Message> messages, int minimum = 2, string label = "Number of points", int maximum = MaximumPoints)
        {
            if (IsPointCountValid(count, minimum, maximum))
            {
                return true;
            }

            // Messages may be null, in which case the check only returns false.
            if (messages != null)
            {
                messages.Enqueue(new InvalidPhysicalQuantity(PointCountError(minimum, label, maximum)));
            }
            return false;
        }

        public static bool ValidateBoundaryMap(int points, int boundaries, int samplesX, int samplesY, Queue<Message.Message> messages)
        {
            // The && chain stops at the first failing count, so at most one message is queued per
            // call. Points and boundaries need at least 1, and each sampling axis needs at least
            // 2.
            return ValidatePointCount(points, messages, 1, "Maximum points per boundary", MaximumPoints)
                && ValidatePointCount(boundaries, messages, 1, "Maximum number of boundaries", MaximumBoundaries)
                && ValidatePointCount(samplesX, messages, 2, "Sampling points on the first axis", MaximumSamplingPointsPerAxis)
                && ValidatePointCount(samplesY, messages, 2, "Sampling points on the second axis", MaximumSamplingPointsPerAxis);
        }
    }
}
