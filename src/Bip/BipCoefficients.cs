using System;
using ThermoFAST.Dll;
using ThermoFAST.Enum;
using BipType = ThermoFAST.Enum.BipType;

namespace ThermoFAST.Bip
{
    /// <summary>
    /// Represents a binary interaction parameter vector for a pair of fluid components.
    /// </summary>
    public class BipCoefficients
    {
        /// <summary>
        /// Doubles exchanged with the native engine per pair, in this order: C0, CT, CT2, CInvT,
        /// Tmin, Tmax. ToArray(true) uses the same order.
        /// </summary>
        public const int VectorLength = 6;

        /// <summary>
        /// Constant coefficient.
        /// </summary>
        public double C0 { get; set; }

        /// <summary>
        /// Linear temperature coefficient.
        /// </summary>
        public double CT { get; set; }

        /// <summary>
        /// Quadratic temperature coefficient.
        /// </summary>
        public double CT2 { get; set; }

        /// <summary>
        /// Inverse temperature coefficient.
        /// </summary>
        public double CInvT { get; set; }

        /// <summary>
        /// Lower temperature threshold in Kelvin. Zero means unbounded.
        /// </summary>
        public double Tmin { get; set; }

        /// <summary>
        /// Upper temperature threshold in Kelvin. Zero means unbounded.
        /// </summary>
        public double Tmax { get; set; }

        /// <summary>
        /// Initializes a new BIP without temperature limits.
        /// </summary>
        public BipCoefficients(double c0 = 0, double cT = 0, double cT2 = 0, double cInvT = 0)
            : this(c0, cT, cT2, cInvT, 0, 0)
        {
        }

        /// <summary>
        /// Initializes a new BIP and its temperature validity range.
        /// </summary>
        public BipCoefficients(double c0, double cT, double cT2, double cInvT, double tmin, double tmax)
        {
            C0 = c0;
            CT = cT;
            CT2 = cT2;
            CInvT = cInvT;
            ValidateLimits(tmin, tmax);
            Tmin = tmin;
            Tmax = tmax;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="BipCoefficients"/>
        /// by copying the specified existing instance.
        /// </summary>
        /// <param name="other">The source instance to copy.</param>
        public BipCoefficients(BipCoefficients other)
        {
            // CopyFrom does not validate, so the limits are only as valid as the source's.
            CopyFrom(other);
        }

        internal static BipCoefficients FromDto(Serialization.BipDto dto)
        {
            // ApplyDto throws ArgumentOutOfRangeException for invalid limits, so no instance is
            // returned for a bad DTO.
            var coefficients = new BipCoefficients(0, 0, 0, 0);
            coefficients.ApplyDto(dto);
            return coefficients;
        }

        /// <summary>
        /// Exact comparison of all six fields, limits included. Bip.IsOverridden relies on it, so
        /// any difference at all counts as an override. other must not be null.
        /// </summary>
        public bool Equals(BipCoefficients other)
        {
            return C0.Equals(other.C0)
                && CT.Equals(other.CT)
                && CT2.Equals(other.CT2)
                && CInvT.Equals(other.CInvT)
                && Tmin.Equals(other.Tmin)
                && Tmax.Equals(other.Tmax);
        }

        public void CopyFrom(BipCoefficients other)
        {
            C0 = other.C0;
            CT = other.CT;
            CT2 = other.CT2;
            CInvT = other.CInvT;
            Tmin = other.Tmin;
            Tmax = other.Tmax;
        }

        /// <summary>
        /// Sets all binary interaction parameters and temperature limits to zero.
        /// </summary>
        public void SetZero()
        {
            C0 = 0;
            CT = 0;
            CT2 = 0;
            CInvT = 0;
            Tmin = 0;
            Tmax = 0;
        }

        public double[] ToArray()
        {
            return ToArray(false);
        }

        /// <summary>
        /// Returns four elements without limits and six with them, in the native vector order.
        /// </summary>
        public double[] ToArray(bool includeLimits)
        {
            return includeLimits ? new[] { C0, CT, CT2, CInvT, Tmin, Tmax } : new[] { C0, CT, CT2, CInvT };
        }

        /// <summary>
        /// Loads the full binary interaction parameter vector from ThermoFAST.dll.
        /// </summary>
        public void LoadFromDll(BipType bipType, int comp1DllIndex, int comp2DllIndex)
        {
            // Loaded values are not validated; whatever the engine returns is kept.
            var values = Wrapper.GetBinaryPropertyVector(Utility.GetPropertyVectorIndex(bipType), VectorLength, comp1DllIndex, comp2DllIndex);
            C0 = values[0];
            CT = values[1];
            CT2 = values[2];
            CInvT = values[3];
            Tmin = values[4];
            Tmax = values[5];
        }

        /// <summary>
        /// Writes the full binary interaction parameter vector to ThermoFAST.dll.
        /// </summary>
        public void SetDll(BipType bipType, int compDllIndex1, int compDllIndex2)
        {
            // Checked here because the property setters of this class accept any value.
            ValidateLimits(Tmin, Tmax);
            Wrapper.SetBinaryPropertyVector(Utility.GetPropertyVectorIndex(bipType), VectorLength, compDllIndex1, compDllIndex2, ToArray(true));
        }

        internal void ApplyDto(Serialization.BipDto dto)
        {
            // Validation comes before any assignment, so a rejected DTO leaves this instance
            // unchanged.
            ValidateLimits(dto.Tmin, dto.Tmax);
            Tmin = dto.Tmin;
            Tmax = dto.Tmax;
            C0 = dto.C0;
            CT = dto.CT;
            CT2 = dto.CT2;
            CInvT = dto.CInvT;
        }

        /// <summary>
        /// Both limits must be finite and at least 0. A Tmax of 0 means no upper bound, so any Tmin
        /// passes with it. For example, (300, 0) and (0, 250) are valid, but (300, 250) is not.
        /// </summary>
        internal static bool LimitsValid(double tmin, double tmax)
        {
            return !double.IsNaN(tmin) && !double.IsInfinity(tmin) && tmin >= 0
                && !double.IsNaN(tmax) && !double.IsInfinity(tmax) && tmax >= 0
                && (tmax == 0 || tmin <= tmax);
        }

        internal static void ValidateLimits(double tmin, double tmax)
        {
            // The exception names tmin even when Tmax is the offending value.
            if (!LimitsValid(tmin, tmax))
                throw new ArgumentOutOfRangeException(nameof(tmin), "BIP temperature limits must be finite, nonnegative kelvin values, with Tmin <= Tmax. Zero means unbounded.");
        }

        internal Serialization.BipDto ToDto(string componentName1, string componentName2)
        {
            return new Serialization.BipDto
            {
                Component1 = componentName1,
                Component2 = componentName2,
                C0 = C0,
                CT = CT,
                CT2 = CT2,
                CInvT = CInvT,
                Tmin = Tmin,
                Tmax = Tmax
            };
        }
    }
}
