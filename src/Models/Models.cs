using System.IO;
using ThermoFAST.Dll;

namespace ThermoFAST.Models
{
    /// <summary>
    /// The user's model choices: fluid, transport, solid and hydrate models, hydrate type, mixing rule and cubic BIP
    /// type, and whether the engine chooses them automatically.
    /// </summary>
    public class Models
    {
        private readonly TFCalculator calculator;

        /// <summary>When true, the engine chooses the models for each feed.</summary>
        public bool AutomaticModelSelection { get; set; } = true;

        /// <summary>Whether flashes use the legacy calculation.</summary>
        public bool UseLegacyVB { get; set; }

        /// <summary>The fluid model (equation of state).</summary>
        public FluidModel FluidModel { get; set; } = FluidModel.PengRobinson1978;

        /// <summary>The transport property model.</summary>
        public TransportModel TransportModel { get; set; } = TransportModel.None;

        /// <summary>The solid model.</summary>
        public SolidModel SolidModel { get; set; } = SolidModel.Classical;

        /// <summary>The hydrate model.</summary>
        public HydrateModel HydrateModel { get; set; } = HydrateModel.Kontogeorgis;

        /// <summary>The hydrate structure considered.</summary>
        public HydrateType HydrateType { get; set; } = HydrateType.Both;

        /// <summary>The cubic mixing rule.</summary>
        public MixingRuleModel MixingRuleModel { get; set; } = MixingRuleModel.Standard;

        /// <summary>Which cubic BIPs are used.</summary>
        public CubicBipType CubicBipType { get; set; } = CubicBipType.Automatic;

        /// <summary>Creates the choices with their defaults.</summary>
        public Models(TFCalculator calculator)
        {
            this.calculator = calculator;
            Reset();
        }

        /// <summary>
        /// Sends the models to the engine for the feed just set. With automatic, sends TF_MDL_AUTO for each and reads
        /// back the models the engine chose. False on failure.
        /// </summary>
        public bool TrySetDllModels(bool automatic)
        {
            int auto = Dll.Enum.TF_MDL_AUTO;
            if (!Wrapper.SetFeedModels(automatic ? auto : FluidModel.Id, automatic ? auto : SolidModel.Id,
                    automatic ? auto : TransportModel.Id, automatic ? auto : HydrateModel.Id,
                    automatic ? auto : HydrateType.Id, calculator.Messages))
                return false;
            if (!automatic)
                return true;
            if (!Wrapper.GetFeedModels(out int fluid, out int solid, out int transport, out int hydrateModel,
                    out int hydrateType, calculator.Messages))
                return false;
            Apply(fluid, solid, transport, hydrateModel, hydrateType);
            return true;
        }

        /// <summary>Takes the engine's default models; the current ones stay if the engine gives none.</summary>
        public void SetDefaultValues()
        {
            if (Wrapper.GetDefaultModels(out int fluid, out int solid, out int transport, out int hydrateModel,
                    out int hydrateType, calculator.Messages))
                Apply(fluid, solid, transport, hydrateModel, hydrateType);
        }

        /// <summary>Back to automatic selection with the engine's default models.</summary>
        public void Reset()
        {
            AutomaticModelSelection = true;
            UseLegacyVB = false;
            MixingRuleModel = MixingRuleModel.Standard;
            CubicBipType = CubicBipType.Automatic;
            SetDefaultValues();
        }

        /// <summary>Reads `Key\tName` lines written by Save; unknown keys and names are skipped.</summary>
        public void Load(string path)
        {
            foreach (var line in File.ReadAllLines(path))
            {
                var tokens = line.Split('\t');
                if (tokens.Length != 2)
                    continue;
                string value = tokens[1];
                switch (tokens[0])
                {
                    case "Automatic Model Selection":
                        if (bool.TryParse(value, out bool automatic)) AutomaticModelSelection = automatic;
                        break;
                    case "Fluid Model":
                        FluidModel = FluidModel.FromName(value) ?? FluidModel;
                        break;
                    case "Transport Model":
                        TransportModel = TransportModel.FromName(value) ?? TransportModel;
                        break;
                    case "Solid Model":
                        SolidModel = SolidModel.FromName(value) ?? SolidModel;
                        break;
                    case "Hydrate Model":
                        HydrateModel = HydrateModel.FromName(value) ?? HydrateModel;
                        break;
                    case "Hydrate Type":
                        HydrateType = HydrateType.FromName(value) ?? HydrateType;
                        break;
                    case "Mixing Rule Model":
                        MixingRuleModel = MixingRuleModel.FromName(value) ?? MixingRuleModel;
                        break;
                    case "Cubic BIP Type":
                        CubicBipType = CubicBipType.FromName(value) ?? CubicBipType;
                        break;
                }
            }
        }

        /// <summary>Writes one `Key\tName` line per choice.</summary>
        public void Save(string path)
        {
            File.WriteAllText(path,
                $"Automatic Model Selection\t{AutomaticModelSelection}\n" +
                $"Fluid Model\t{FluidModel.Name}\n" +
                $"Transport Model\t{TransportModel.Name}\n" +
                $"Solid Model\t{SolidModel.Name}\n" +
                $"Hydrate Model\t{HydrateModel.Name}\n" +
                $"Hydrate Type\t{HydrateType.Name}\n" +
                $"Mixing Rule Model\t{MixingRuleModel.Name}\n" +
                $"Cubic BIP Type\t{CubicBipType.ShortName}\n");
        }

        private void Apply(int fluid, int solid, int transport, int hydrateModel, int hydrateType)
        {
            FluidModel = FluidModel.FromId(fluid) ?? FluidModel;
            SolidModel = SolidModel.FromId(solid) ?? SolidModel;
            TransportModel = TransportModel.FromId(transport) ?? TransportModel;
            HydrateModel = HydrateModel.FromId(hydrateModel) ?? HydrateModel;
            HydrateType = HydrateType.FromId(hydrateType) ?? HydrateType;
        }
    }
}
