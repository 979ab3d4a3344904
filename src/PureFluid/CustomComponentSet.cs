/*
 * A user-defined component set that also carries two binary interaction parameter tables, one for
 * cubic vapour-liquid and one for cubic solid-fluid equilibrium. It loads from and saves to a JSON
 * document through a DTO. Loading first decodes the whole document into a throwaway candidate set
 * and copies it into this set only if every component and both tables decode, so a bad file leaves
 * the live components and parameters unchanged. Each read or format failure places a message on
 * the calculator's queue and returns false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ThermoFAST.Bip;
using ThermoFAST.Enum;
using ThermoFAST.Message;
using ThermoFAST.Serialization;

namespace ThermoFAST.PureFluid
{
    public class CustomComponentSet : ComponentSet<CustomComponent>
    {
        /// <summary>
        /// Held only for the message queue used to report load errors and for passing to the
        /// candidate set built during loading.
        /// </summary>
        private readonly TFCalculator calculator;

        public override string TypeCode => "U";

        public override string Category => "User-Defined Components";

        public BipLookup CubicBipVle { get; }
        public BipLookup CubicBipSfe { get; }

        public CustomComponentSet(TFCalculator calculator, string name = null) : base()
        {
            this.calculator = calculator;
            Name = name;
            CubicBipVle = new BipLookup(BipType.CubicVle);
            CubicBipSfe = new BipLookup(BipType.CubicSfe);
        }

        public override void Clear()
        {
            // The base class clears the components; both parameter tables are emptied as well so
            // no parameters stay behind for pairs that are gone.
            base.Clear();
            CubicBipVle.Clear();
            CubicBipSfe.Clear();
        }

        public BipCoefficients GetBipCoefficients(BipType bipType, CustomComponent customComponent1, CustomComponent customComponent2)
        {
            if (bipType == BipType.CubicVle)
            {
                return CubicBipVle.Get(customComponent1, customComponent2);
            }
            else if (bipType == BipType.CubicSfe)
            {
                return CubicBipSfe.Get(customComponent1, customComponent2);
            }
            // A type with no table of its own gets all-zero coefficients instead of an error.
            return new BipCoefficients(0, 0, 0, 0);
        }

        public bool TryLoad(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                calculator.Messages.Enqueue(new FileNotSpecified());
                return false;
            }

            string json;
            try
            {
                // The whole file is read before anything is decoded, so an I/O failure stops the
                // load before the current contents are touched.
                json = File.ReadAllText(fileName);
            }
            catch (FileNotFoundException)
            {
                calculator.Messages.Enqueue(new FileNotFound(fileName));
                return false;
            }
            catch (DirectoryNotFoundException)
            {
                calculator.Messages.Enqueue(new FileNotFound(fileName));
                return false;
            }
            catch (Exception exception) when
                (exception is IOException || exception is UnauthorizedAccessException
                 || exception is System.Security.SecurityException
                 || exception is ArgumentException || exception is NotSupportedException)
            {
                calculator.Messages.Enqueue(new DataFileReadError(fileName, exception.Message));
                return false;
            }

            if (!JsonHelpers.TryDeserialize(json, out CustomComponentSetDto dto))
            {
                calculator.Messages.Enqueue(new SavedDataFormatInvalid(fileName));
                return false;
            }

            // A document that parses as JSON but breaks the component or parameter rules is
            // reported with the same message as unparsable text.
            if (!TryApplyDto(dto))
            {
                calculator.Messages.Enqueue(new SavedDataFormatInvalid(fileName));
                return false;
            }
            return true;
        }

        internal bool TryApplyDto(CustomComponentSetDto dto)
        {
            // A null document, or one without a component list, is rejected; an empty list is
            // accepted and produces an empty set.
            if (dto?.Components == null)
            {
                return false;
            }

            var candidate = new CustomComponentSet(calculator, Name);
            // Names are compared ignoring case, so "Water" and "water" in one document reject the
            // whole document.
            var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var componentDto in dto.Components)
            {
                // Components are built against the candidate so that the parameter tables below
                // can resolve them before anything live is changed.
                if (!CustomComponent.TryFromDto(candidate, componentDto, out var component)
                    || !names.Add(component.Name))
                {
                    return false;
                }
                candidate.Add(component);
            }

            // A missing parameter section is allowed and leaves that table empty once this set is
            // cleared below.
            if (dto.CubicBipVle != null && !candidate.CubicBipVle.TryApplyDto(candidate, dto.CubicBipVle))
            {
                return false;
            }

            if (dto.CubicBipSfe != null && !candidate.CubicBipSfe.TryApplyDto(candidate, dto.CubicBipSfe))
            {
                return false;
            }

            // Only replace live state after the complete document has decoded.
            Clear();
            foreach (var component in candidate.Items)
            {
                // Each component is moved from the throwaway candidate to this set before being
                // added, so it points at the set that keeps it.
                component.ComponentSet = this;
                Add(component);
            }
            foreach (var pair in candidate.CubicBipVle.Items)
            {
                // Entries are copied by key into the cleared tables; the candidate itself is then
                // discarded.
                CubicBipVle.Items[pair.Key] = pair.Value;
            }
            foreach (var pair in candidate.CubicBipSfe.Items)
            {
                CubicBipSfe.Items[pair.Key] = pair.Value;
            }
            return true;
        }

        internal CustomComponentSetDto ToDto()
        {
            return new CustomComponentSetDto
            {
                Components = Items.Select(component => component.ToDto()).ToList(),
                CubicBipVle = CubicBipVle.ToDto(),
                CubicBipSfe = CubicBipSfe.ToDto()
            };
        }

        public void Save(string fileName)
        {
            // The full path is resolved first so that a bare file name gets the working directory,
            // and any missing folders are created.
            string directoryName = Path.GetDirectoryName(Path.GetFullPath(fileName));
            if (!string.IsNullOrEmpty(directoryName) && !Directory.Exists(directoryName))
            {
                Directory.CreateDirectory(directoryName);
            }

            // FileMode.Create truncates an existing file, so a save replaces its earlier contents.
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                System.Text.Json.JsonSerializer.Serialize(stream, ToDto(), JsonHelpers.DefaultOptions);
            }
        }
    }
}
