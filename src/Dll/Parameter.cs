/*
 * Holds fixed sizes and the native library name used by the interop layer, plus helpers that give
 * how many result rows each fluid, solid or hydrate phase and each solid transition takes for a
 * given component count.
 */
namespace ThermoFAST.Dll
{
    public static class Parameter
    {
        public const int MFOARR = 2048;
        public const int MSOARR = 2048;
        public const int MSCOUT = 1024;
        public const int StandardComponents = 1;
        public const int AllComponents = 2;
        public const string DllName = "ThermoFAST64.dll";

        /// <summary>
        /// For 3 components a fluid phase takes 45 + 3 × 3 = 54 rows.
        /// </summary>
        public static int FlashRowsPerFluidPhase(int nComponents) { return 45 + 3 * nComponents; }
        public static int FlashRowsPerSolidPhase(int nComponents) { return 2 + 10 * nComponents; } 
        public static int FlashRowsPerHydratePhase(int nComponents, int nHydrateFormers) { return 3 + 3 * nComponents + 3 * nHydrateFormers; }
        public static int SolidsRowsPerTransition(int nComponents) { return 7 + 3 * nComponents; } 
    }
}
