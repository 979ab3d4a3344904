using System;
using System.Collections.Generic;
using System.Linq;

namespace ThermoFAST.Ion
{
    /// <summary>
    /// This is an immutable catalogue entry for one dissolved ion. All instances are built once, in
    /// the static constructor. Ids and symbols are the CationId/CationSymbol and AnionId/AnionSymbol
    /// pairs of the electrolyte catalogue: cations are 1 to 38 and anions 39 to 68.
    /// </summary>
    public class Ion
    {
        /// <summary>
        /// This is the ion number the engine uses, equal to Electrolyte.CationId or AnionId.
        /// </summary>
        public int Id { get; }
        /// <summary>
        /// This is the ion's English name, for example "Sulfate".
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// This is the symbol the electrolyte catalogue uses, for example "Na+1" or "H+1(2)_PO4-3".
        /// </summary>
        public string Symbol { get; }
        /// <summary>
        /// This is the display form of Symbol, with subscript and superscript digits, for example
        /// "SO₄²⁻".
        /// </summary>
        public string UnicodeSymbol { get; }
        /// <summary>
        /// This is the signed charge number. For a composite symbol it is the sum over its "_" parts of
        /// the part charge times its count, so "H+1(2)_PO4-3" is −1.
        /// </summary>
        public int Charge { get; }
        /// <summary>
        /// This is the full catalogue in Id order, so Items[id − 1].Id equals id.
        /// </summary>
        public static IReadOnlyList<Ion> Items { get; }
        /// <summary>
        /// The key is Symbol, compared with OrdinalIgnoreCase.
        /// </summary>
        internal static IReadOnlyDictionary<string, Ion> BySymbol { get; }

        static Ion()
        {
            Items = new[]
            {
                new Ion(1, "Sodium", "Na+1", "Na⁺"),
                new Ion(2, "Potassium", "K+1", "K⁺"),
                new Ion(3, "Calcium", "Ca+2", "Ca²⁺"),
                new Ion(4, "Magnesium", "Mg+2", "Mg²⁺"),
                new Ion(5, "Ammonium", "H+1_NH3", "NH₄⁺"),
                new Ion(6, "Hydrogen", "H+1", "H⁺"),
                new Ion(7, "Lithium", "Li+1", "Li⁺"),
                new Ion(8, "Iron(II)", "Fe+2", "Fe²⁺"),
                new Ion(9, "Iron(III)", "Fe+3", "Fe³⁺"),
                new Ion(10, "Aluminium", "Al+3", "Al³⁺"),
                new Ion(11, "Copper(II)", "Cu+2", "Cu²⁺"),
                new Ion(12, "Zinc", "Zn+2", "Zn²⁺"),
                new Ion(13, "Barium", "Ba+2", "Ba²⁺"),
                new Ion(14, "Beryllium", "Be+2", "Be²⁺"),
                new Ion(15, "Cadmium", "Cd+2", "Cd²⁺"),
                new Ion(16, "Cerium(III)", "Ce+3", "Ce³⁺"),
                new Ion(17, "Caesium", "Cs+1", "Cs⁺"),
                new Ion(18, "Chromium(III)", "Cr+3", "Cr³⁺"),
                new Ion(19, "Cobalt(II)", "Co+2", "Co²⁺"),
                new Ion(20, "Europium(III)", "Eu+3", "Eu³⁺"),
                new Ion(21, "Gadolinium(III)", "Gd+3", "Gd³⁺"),
                new Ion(22, "Lanthanum(III)", "La+3", "La³⁺"),
                new Ion(23, "Lead(II)", "Pb+2", "Pb²⁺"),
                new Ion(24, "Manganese(II)", "Mn+2", "Mn²⁺"),
                new Ion(25, "Neodymium(III)", "Nd+3", "Nd³⁺"),
                new Ion(26, "Nickel(II)", "Ni+2", "Ni²⁺"),
                new Ion(27, "Praseodymium(III)", "Pr+3", "Pr³⁺"),
                new Ion(28, "Rubidium", "Rb+1", "Rb⁺"),
                new Ion(29, "Samarium(III)", "Sm+3", "Sm³⁺"),
                new Ion(30, "Scandium(III)", "Sc+3", "Sc³⁺"),
                new Ion(31, "Silver", "Ag+1", "Ag⁺"),
                new Ion(32, "Strontium", "Sr+2", "Sr²⁺"),
                new Ion(33, "Tetrabutylammonium", "Bu4N+1", "TBA⁺"),
                new Ion(34, "Tetraethylammonium", "Et4N+1", "TEA⁺"),
                new Ion(35, "Tetramethylammonium", "Me4N+1", "TMA⁺"),
                new Ion(36, "Thallium(I)", "Tl+1", "Tl⁺"),
                new Ion(37, "Uranyl", "UO2+2", "UO₂²⁺"),
                new Ion(38, "Yttrium", "Y+3", "Y³⁺"),
                new Ion(39, "Chloride", "Cl-1", "Cl⁻"),
                new Ion(40, "Sulfate", "SO4-2", "SO₄²⁻"),
                new Ion(41, "Bicarbonate", "H+1_CO3-2", "HCO₃⁻"),
                new Ion(42, "Carbonate", "CO3-2", "CO₃²⁻"),
                new Ion(43, "Hydroxide", "OH-1", "OH⁻"),
                new Ion(44, "Nitrate", "NO3-1", "NO₃⁻"),
                new Ion(45, "Dihydrogen Phosphate", "H+1(2)_PO4-3", "H₂PO₄⁻"),
                new Ion(46, "Hydrogen Phosphate", "H+1_PO4-3", "HPO₄²⁻"),
                new Ion(47, "Phosphate", "PO4-3", "PO₄³⁻"),
                new Ion(48, "Acetate", "Acetic-1", "CH₃COO⁻"),
                new Ion(49, "Bromide", "Br-1", "Br⁻"),
                new Ion(50, "Nitrite", "NO2-1", "NO₂⁻"),
                new Ion(51, "Fluoride", "F-1", "F⁻"),
                new Ion(52, "Thiosulfate", "S2O3-2", "S₂O₃²⁻"),
                new Ion(53, "Sulfite", "SO3-2", "SO₃²⁻"),
                new Ion(54, "Benzoate", "Benzoic-1", "C₆H₅COO⁻"),
                new Ion(55, "Bromate", "BrO3-1", "BrO₃⁻"),
                new Ion(56, "Chlorate", "ClO3-1", "ClO₃⁻"),
                new Ion(57, "Chromate", "CrO4-2", "CrO₄²⁻"),
                new Ion(58, "Dichromate", "Cr2O7-2", "Cr₂O₇²⁻"),
                new Ion(59, "Hexacyanoferrate(III)", "Fe+3_CN-1(6)", "Fe(CN)₆³⁻"),
                new Ion(60, "Hexacyanoferrate(II)", "Fe+2_CN-1(6)", "Fe(CN)₆⁴⁻"),
                new Ion(61, "Formate", "Formic-1", "HCOO⁻"),
                new Ion(62, "Hydrogen Succinate", "H+1_Succinic-2", "HC₄H₄O₄⁻"),
                new Ion(63, "Iodide", "I-1", "I⁻"),
                new Ion(64, "Perchlorate", "ClO4-1", "ClO₄⁻"),
                new Ion(65, "Propanoate", "Propanoic-1", "C₂H₅COO⁻"),
                new Ion(66, "Succinate", "Succinic-2", "C₄H₄O₄²⁻"),
                new Ion(67, "Thiocyanate", "SCN-1", "SCN⁻"),
                new Ion(68, "Triflate", "CF3SO3-1", "CF₃SO₃⁻"),
            };
            BySymbol = Items.ToDictionary(item => item.Symbol, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Charge is worked out from the symbol.
        /// </summary>
        internal Ion(int id, string name, string symbol, string unicodeSymbol)
        {
            Id = id;
            Name = name ?? string.Empty;
            Symbol = symbol ?? string.Empty;
            UnicodeSymbol = unicodeSymbol ?? string.Empty;
            Charge = SymbolCharge(Symbol);
        }

        /// <summary>
        /// Each "_" part ends in an optional signed charge, then an optional "(n)" count; a part with
        /// no sign, such as "NH3", is neutral.
        /// </summary>
        private static int SymbolCharge(string symbol)
        {
            int charge = 0;
            foreach (string part in symbol.Split('_'))
            {
                string body = part;
                int count = 1;
                int open = body.LastIndexOf('(');
                if (open >= 0 && body.EndsWith(")"))
                {
                    count = int.Parse(body.Substring(open + 1, body.Length - open - 2));
                    body = body.Substring(0, open);
                }
                int sign = body.LastIndexOfAny(new[] { '+', '-' });
                if (sign >= 0)
                {
                    charge += int.Parse(body.Substring(sign)) * count;
                }
            }
            return charge;
        }

        /// <summary>
        /// Lookup is by symbol, for example "so4-2". Letter case is ignored, an unknown symbol returns
        /// null, and the instance returned is the one in Items.
        /// </summary>
        public static Ion FromSymbol(string symbol) =>
            BySymbol.TryGetValue(symbol, out Ion ion) ? ion : null;

        /// <summary>
        /// This returns Name.
        /// </summary>
        public override string ToString() => Name;
    }
}
