// A plain stand-in for the legacy VB library ThermoFAST_Library_VB, which is not available. It is not
// the real thing: it holds only the members the ThermoFAST library calls, and computes its results
// with Wilson K-values and the Rachford-Rice equation over its own small table of components. The
// equation of state and salt-free arguments are accepted and ignored. It finds at most one vapour
// and one liquid; the second liquid and solid slots stay absent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ThermoFAST_Library_VB
{
    /// <summary>
    /// Global data of the legacy library.
    /// </summary>
    public static class CalculationData
    {
        /// <summary>Names of the components the legacy calculations accept.</summary>
        public static IEnumerable<string> Global_CompName => ComponentData.Table.Select(c => c.Name);
    }

    /// <summary>
    /// Equation-of-state identifiers of the legacy library.
    /// </summary>
    public static class EquationsOfState
    {
        /// <summary>The Peng-Robinson equation of state.</summary>
        public static class EOS_PengRobinson
        {
            /// <summary>Its identifier; the stand-in accepts and ignores it.</summary>
            public const int Id = 1;
        }
    }

    /// <summary>
    /// Legacy flash and saturation-point calculations. Pressures are in MPa and temperatures in K.
    /// </summary>
    public static class UserAPI
    {
        private const double R = 8.314462618;

        /// <summary>
        /// PT flash. The result is [0, slot, k] with slots 0 Vapour, 1 Liquid 1, 2 Liquid 2,
        /// 3 Solid (slot 4 unused); k = 0 is the phase mole fraction, k = 1 the molar density in
        /// kmol/m³ (0 for an absent phase) and k = 2 + j the mole fraction of component j.
        /// </summary>
        public static double[,,] PTFlash(string[] names, double[] molarFractions, double pMPa, double TK, int eos, bool saltFree)
        {
            var comps = ComponentData.Of(names);
            var z = Normalise(molarFractions);
            int n = z.Length;
            var k = comps.Select(c => c.K(pMPa, TK)).ToArray();
            var res = new double[1, 5, n + 2];

            double vapourFraction;
            if (RachfordRice(z, k, 0) <= 0)
                vapourFraction = 0;
            else if (RachfordRice(z, k, 1) >= 0)
                vapourFraction = 1;
            else
            {
                double lo = 0, hi = 1;
                for (int it = 0; it < 200; it++)
                {
                    double mid = 0.5 * (lo + hi);
                    if (RachfordRice(z, k, mid) > 0)
                        lo = mid;
                    else
                        hi = mid;
                }
                vapourFraction = 0.5 * (lo + hi);
            }

            var x = new double[n];
            var y = new double[n];
            for (int j = 0; j < n; j++)
            {
                x[j] = z[j] / (1 + vapourFraction * (k[j] - 1));
                y[j] = k[j] * x[j];
            }
            if (vapourFraction >= 1)
                y = z;

            if (vapourFraction > 0)
            {
                res[0, 0, 0] = vapourFraction;
                // Ideal gas, in kmol/m³.
                res[0, 0, 1] = pMPa * 1e3 / (R * TK);
                for (int j = 0; j < n; j++)
                    res[0, 0, j + 2] = y[j];
            }
            if (vapourFraction < 1)
            {
                res[0, 1, 0] = 1 - vapourFraction;
                res[0, 1, 1] = LiquidDensity(comps, x, TK);
                for (int j = 0; j < n; j++)
                    res[0, 1, j + 2] = x[j];
            }
            return res;
        }

        /// <summary>Bubble-point temperature in K at pressure pMPa.</summary>
        public static double BubblePointT(string[] names, double[] molarFractions, double pMPa, int eos, bool saltFree)
        {
            var comps = ComponentData.Of(names);
            var z = Normalise(molarFractions);
            return SolveTemperature(T => Enumerable.Range(0, z.Length).Sum(j => z[j] * comps[j].K(pMPa, T)));
        }

        /// <summary>Dew-point temperature in K at pressure pMPa.</summary>
        public static double DewPointT(string[] names, double[] molarFractions, double pMPa, int eos, bool saltFree)
        {
            var comps = ComponentData.Of(names);
            var z = Normalise(molarFractions);
            return SolveTemperature(T => 1 / Enumerable.Range(0, z.Length).Sum(j => z[j] > 0 ? z[j] / comps[j].K(pMPa, T) : 0));
        }

        /// <summary>Bubble-point pressure in MPa at temperature TK.</summary>
        public static double BubblePointP(string[] names, double[] molarFractions, double TK, int eos, bool saltFree)
        {
            var comps = ComponentData.Of(names);
            var z = Normalise(molarFractions);
            return Enumerable.Range(0, z.Length).Sum(j => z[j] * comps[j].VapourPressure(TK));
        }

        /// <summary>Dew-point pressure in MPa at temperature TK.</summary>
        public static double DewPointP(string[] names, double[] molarFractions, double TK, int eos, bool saltFree)
        {
            var comps = ComponentData.Of(names);
            var z = Normalise(molarFractions);
            return 1 / Enumerable.Range(0, z.Length).Sum(j => z[j] > 0 ? z[j] / comps[j].VapourPressure(TK) : 0);
        }

        private static double[] Normalise(double[] fractions)
        {
            double sum = fractions.Sum();
            return fractions.Select(f => f / sum).ToArray();
        }

        private static double RachfordRice(double[] z, double[] k, double v)
        {
            double sum = 0;
            for (int j = 0; j < z.Length; j++)
                sum += z[j] * (k[j] - 1) / (1 + v * (k[j] - 1));
            return sum;
        }

        /// <summary>
        /// Finds T where sumK(T) = 1; sumK rises with T. Bisection on ln T between 1 K and 10000 K;
        /// NaN when there is no root there.
        /// </summary>
        private static double SolveTemperature(Func<double, double> sumK)
        {
            double lo = Math.Log(1), hi = Math.Log(10000);
            if (!(sumK(Math.Exp(lo)) < 1 && sumK(Math.Exp(hi)) > 1))
                return double.NaN;
            for (int it = 0; it < 200; it++)
            {
                double mid = 0.5 * (lo + hi);
                if (sumK(Math.Exp(mid)) < 1)
                    lo = mid;
                else
                    hi = mid;
            }
            return Math.Exp(0.5 * (lo + hi));
        }

        /// <summary>Rackett liquid density of the mixture in kmol/m³, ideal mixing.</summary>
        private static double LiquidDensity(ComponentData[] comps, double[] x, double TK)
        {
            double volume = 0;
            for (int j = 0; j < x.Length; j++)
            {
                var c = comps[j];
                double tr = Math.Min(TK / c.Tc, 0.99);
                double zra = 0.29056 - 0.08775 * c.Omega;
                // m³/mol
                volume += x[j] * R * c.Tc / (c.Pc * 1e6) * Math.Pow(zra, 1 + Math.Pow(1 - tr, 2.0 / 7.0));
            }
            return 1e-3 / volume;
        }
    }

    /// <summary>
    /// One component's critical temperature (K), critical pressure (MPa) and acentric factor.
    /// </summary>
    internal sealed class ComponentData
    {
        public string Name { get; }
        public double Tc { get; }
        public double Pc { get; }
        public double Omega { get; }

        private ComponentData(string name, double tc, double pc, double omega)
        {
            Name = name;
            Tc = tc;
            Pc = pc;
            Omega = omega;
        }

        /// <summary>Wilson vapour pressure, MPa.</summary>
        public double VapourPressure(double TK) => Pc * Math.Exp(5.373 * (1 + Omega) * (1 - Tc / TK));

        /// <summary>Wilson K-value.</summary>
        public double K(double pMPa, double TK) => VapourPressure(TK) / pMPa;

        internal static readonly ComponentData[] Table =
        {
            new ComponentData("Methane", 190.56, 4.599, 0.011),
            new ComponentData("Ethane", 305.32, 4.872, 0.099),
            new ComponentData("Propane", 369.83, 4.248, 0.152),
            new ComponentData("Isobutane", 407.8, 3.640, 0.181),
            new ComponentData("n-Butane", 425.12, 3.796, 0.200),
            new ComponentData("Isopentane", 460.4, 3.380, 0.229),
            new ComponentData("n-Pentane", 469.7, 3.370, 0.252),
            new ComponentData("n-Hexane", 507.6, 3.025, 0.301),
            new ComponentData("n-Heptane", 540.2, 2.740, 0.350),
            new ComponentData("n-Octane", 568.7, 2.490, 0.399),
            new ComponentData("n-Nonane", 594.6, 2.290, 0.445),
            new ComponentData("n-Decane", 617.7, 2.110, 0.490),
            new ComponentData("Ethylene", 282.34, 5.041, 0.087),
            new ComponentData("Propylene", 365.57, 4.665, 0.142),
            new ComponentData("Benzene", 562.05, 4.895, 0.210),
            new ComponentData("Toluene", 591.75, 4.108, 0.264),
            new ComponentData("Nitrogen", 126.2, 3.398, 0.037),
            new ComponentData("Oxygen", 154.58, 5.043, 0.022),
            new ComponentData("Argon", 150.86, 4.898, -0.002),
            new ComponentData("Helium", 5.19, 0.227, -0.390),
            new ComponentData("Normal Hydrogen", 33.19, 1.313, -0.216),
            new ComponentData("Carbon Monoxide", 132.85, 3.494, 0.045),
            new ComponentData("Carbon Dioxide", 304.13, 7.377, 0.224),
            new ComponentData("Hydrogen Sulfide", 373.1, 8.963, 0.090),
            new ComponentData("Sulfur Dioxide", 430.8, 7.884, 0.245),
            new ComponentData("Ammonia", 405.4, 11.333, 0.256),
            new ComponentData("Water", 647.1, 22.064, 0.344),
            new ComponentData("Methanol", 512.64, 8.097, 0.565),
            new ComponentData("Ethanol", 513.92, 6.148, 0.649),
            new ComponentData("Monoethylene Glycol", 720.0, 8.2, 0.507),
        };

        /// <summary>
        /// An unknown name is taken as a heavy hydrocarbon with n-heptane's data, so it stays
        /// mostly in the liquid.
        /// </summary>
        private static readonly ComponentData Unknown = new ComponentData("", 540.2, 2.740, 0.350);

        internal static ComponentData[] Of(string[] names) =>
            names.Select(name => Table.FirstOrDefault(c => c.Name == name) ?? Unknown).ToArray();
    }
}
