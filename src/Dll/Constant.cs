/*
 * Public compile-time constants for string-length limits, container capacities and physical and
 * math values. C# inlines const values into each calling assembly, so a changed value reaches a
 * caller only after that caller is rebuilt.
 */
namespace ThermoFAST.Dll
{
    public static class Constant
    {
        // === 字符串长度与数量限制 ===
        public const int TF_LEN_NAME = 64;
        public const int TF_LEN_KEY = 32;
        public const int TF_LEN_LONG = 256;
        public const int TF_LEN_CITATION = 1024;
        public const int TF_LEN_REPORT = 8192;
        public const int TF_LEN_COMP_NAME_ARRAY = 3072;

        // === 核心容器容量 ===
        public const int TF_N_COMPS_MAX = 50;
        public const int TF_N_SS_MAX = 4;
        public const int TF_N_BIP_COEFFS = 4;
        public const int TF_N_ELECTROLYTES_MAX = 14;
        public const int TF_N_CP0_MAX = 7;
        public const int TF_N_STR_MAX = 10;
        public const int TF_N_SRC_IDS = 8;
        public const int TF_N_PSEUDO_PROPS = 21;
        public const int TF_N_CUSTOM_PROPS = 17;
        public const int TF_N_ALERTS = 16;
        public const int TF_N_SLD_EINSTEIN_MAX = 22;
        public const int TF_LEN_SLD_ANHARM = 3;
        public const int TF_LEN_SLD_COLD_CURVE = 3;

        // === 物理与数学常量 ===
        public const double TF_CONST_PI = 3.141592653589793;
        public const double TF_CONST_GOLDEN_PHI = 1.618033988749895;
        /// <summary>
        /// Equals TF_CONST_AVOGADRO_NA times TF_CONST_BOLTZMANN_KB: 6.02214076e23 × 1.380649e-23 =
        /// 8.31446261815324 J/(mol·K).
        /// </summary>
        public const double TF_CONST_GAS_R = 8.314462618153240;
        public const double TF_CONST_AVOGADRO_NA = 6.02214076e+23;
        public const double TF_CONST_BOLTZMANN_KB = 1.380649e-23;
        /// <summary>
        /// One standard atmosphere, 101325 Pa, expressed here in MPa.
        /// </summary>
        public const double TF_CONST_P_ATM = 0.101325;
        public const double TF_CONST_LIGHT_C = 2.99792458e+08;
        /// <summary>
        /// Standard gravity in m/s².
        /// </summary>
        public const double TF_CONST_GRAVITY_G = 9.80665;
    }
}
