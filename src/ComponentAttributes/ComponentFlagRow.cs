/*
 * Builds one editable grid row for a single component flag, with one boolean for each component in
 * the user mixture. For each component, the starting value is the user's override for that alias
 * and flag index if there is one, otherwise the resolved snapshot's flag, and false when neither
 * exists. The default comes from the baseline snapshot, or false. OriginalValues and Values start
 * out equal, so later edits to Values can be compared with the state as loaded. Change
 * notifications go through DllOperation.Notify.
 */
using ThermoFAST.Dll;
using System.ComponentModel;
using Enums = ThermoFAST.Enum;
using Message = ThermoFAST.Message;
using Mixture = ThermoFAST.Mixture;
using PureFluid = ThermoFAST.PureFluid;
using Serialization = ThermoFAST.Serialization;
using Unit = ThermoFAST.Physical.Unit;

namespace ThermoFAST.ComponentAttributes
{
    public class ComponentFlagRow : INotifyPropertyChanged
    {
        public string FlagName { get; }
        public int FlagIndex { get; }
        public bool[] OriginalValues { get; }
        public bool[] DefaultValues { get; }
        public bool[] Values { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        public ComponentFlagRow(TFCalculator calculator, int flagIndex)
        {
            FlagName = Wrapper.GetComponentAttributeName((int)Enum.AttributeType.Flag, flagIndex);
            FlagIndex = flagIndex;

            int nComps = calculator.UserMixture.Count;
            OriginalValues = new bool[nComps];
            DefaultValues = new bool[nComps];
            Values = new bool[nComps];
            for (int i = 0; i < nComps; i++)
            {
                string alias = calculator.UserMixture.Items[i].Alias;
                // Both dictionary levels must contain the key before the override is used; if the
                // alias has overrides but not for this flag, the resolved value is used instead.
                bool original = calculator.UserMixture.ComponentFlagOverrides.ContainsKey(alias)
                    && calculator.UserMixture.ComponentFlagOverrides[alias].ContainsKey(flagIndex)
                    ? calculator.UserMixture.ComponentFlagOverrides[alias][flagIndex].OverrideValue
                    : calculator.UserMixture.Items[i].ResolvedAttributes?.GetFlag(flagIndex) ?? false;
                // A component with no baseline snapshot gets false as its default, in the same way
                // a missing resolved snapshot gives false as the original value.
                DefaultValues[i] = calculator.UserMixture.Items[i].BaselineAttributes?.GetFlag(flagIndex) ?? false;
                OriginalValues[i] = original;
                Values[i] = original;
            }
        }

        protected void OnPropertyChanged(string name)
        {
            DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }
    }
}
