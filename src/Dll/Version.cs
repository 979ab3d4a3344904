// ThermoFAST Library Version

namespace ThermoFAST.Dll;

public static class Version
{
    /// <summary>
    /// These values are const, so they are compiled into calling assemblies. A caller keeps the old
    /// version text until it is rebuilt against a changed value.
    /// </summary>
    public const string TF_VERSION_CORE = "2.4.0";
    public const string TF_VERSION_PRERELEASE = "beta.7";
    public const string TF_VERSION_DATE = "2026-10-29";
    public const int TF_VERSION_YEAR = 2026;

    // Full version tag
    public const string TF_VERSION_TAG = TF_VERSION_CORE + "-" + TF_VERSION_PRERELEASE;

    // Optional display version with date
    public const string TF_VERSION_WITH_DATE =
        TF_VERSION_CORE + "-" + TF_VERSION_PRERELEASE + " (" + TF_VERSION_DATE + ")";
}
