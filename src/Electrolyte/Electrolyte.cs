/*
 * Holds a fixed catalogue of dissolved salts, acids and bases, each with its naming data, chemical
 * formula, molar mass and the identity and count of the cation and anion it splits into. The
 * static constructor builds the whole list once and then indexes it by display name and by
 * cation/anion symbol, both ignoring letter case. Callers either walk Items or look up an entry
 * with FromName or FromSymbol, which return null on a miss. Instances are created only inside this
 * assembly, and every property is read-only after construction, so the list and both indexes stay
 * the same for the life of the process.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ThermoFAST.Electrolyte
{
    /// <summary>
    /// One immutable record per electrolyte. The static members hold the shared catalogue, so two
    /// lookups of the same name return the same instance and reference comparison works between
    /// them.
    /// </summary>
    public class Electrolyte
    {
        /// <summary>
        /// Numeric key of the entry. In the table it runs from 1 upward in list order, so Items[id
        /// - 1] finds an entry today. No lookup by Id exists here, and nothing checks that ids stay
        /// dense or in order.
        /// </summary>
        public int Id { get; }
        /// <summary>
        /// Display name, such as "Sodium Chloride", and the key of ByName. The constructor turns a
        /// null name into an empty string, so this is never null.
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// Alternative names for the entry. In the table each entry lists only its lowercase name.
        /// FromName does not search these, so a synonym that differs from Name by more than case
        /// will not be found through it.
        /// </summary>
        public IReadOnlyList<string> Synonyms { get; }
        /// <summary>
        /// CAS registry number of the compound, kept as the exact string passed in. Nothing parses
        /// or checks it.
        /// </summary>
        public string CasRegistryNumber { get; }
        /// <summary>
        /// Plain ASCII formula with digits on the line, e.g. "CaCl2" or "(C4H9)4NBr". It is meant
        /// for text where subscript characters are unwanted. UnicodeSymbol holds the typeset form.
        /// </summary>
        public string Formula { get; }
        /// <summary>
        /// Mass of one mole of the whole formula unit. The value is stored as given and never
        /// derived from the ions. Table values such as 58.443 for NaCl match grams per mole.
        /// </summary>
        public double MolarMass { get; }
        /// <summary>
        /// Key of BySymbol. In the table it is written as the cation symbol, a slash, then the
        /// anion symbol, e.g. "Ca+2/Cl-1". The constructor does not build or check this from
        /// CationSymbol and AnionSymbol, so a new row must keep the parts in agreement by hand.
        /// </summary>
        public string Symbol { get; }
        /// <summary>
        /// Display form using Unicode subscript digits, e.g. "CaCl₂" for Formula "CaCl2". For the
        /// tetraalkylammonium rows it uses a short label such as "(TBA)Br" in place of the full
        /// formula.
        /// </summary>
        public string UnicodeSymbol { get; }
        /// <summary>
        /// Cation written as element or group plus signed charge, e.g. "Na+1" or "Ca+2". Compound
        /// cations join parts with an underscore, as in "H+1_NH3".
        /// </summary>
        public string CationSymbol { get; }
        /// <summary>
        /// Numeric id of the cation. Rows with the same cation share it: "Na+1" is 1 in every
        /// sodium row and "K+1" is 2. In the table, cation ids run from 1 to 38.
        /// </summary>
        public int CationId { get; }
        /// <summary>
        /// How many cations one formula unit releases. For Na2SO4 it is 2, and for CaCl2 it is 1.
        /// The table puts the counts of each row here and in AnionCount, and the constructor
        /// accepts any int.
        /// </summary>
        public int CationCount { get; }
        /// <summary>
        /// Anion in the same notation as the cation. A count in parentheses marks repeated parts,
        /// as in "H+1(2)_PO4-3" for dihydrogen phosphate or "Fe+3_CN-1(6)" for ferricyanide.
        /// </summary>
        public string AnionSymbol { get; }
        /// <summary>
        /// Numeric id of the anion, shared across rows: "Cl-1" is 39 and "SO4-2" is 40 wherever
        /// they appear. In the table, anion ids start at 39, above every cation id.
        /// </summary>
        public int AnionId { get; }
        /// <summary>
        /// How many anions one formula unit releases. For CaCl2 it is 2, and for Na2SO4 it is 1.
        /// Together with CationCount it gives the ion totals, e.g. 1 + 2 = 3 ions per CaCl2.
        /// </summary>
        public int AnionCount { get; }
        /// <summary>
        /// The full catalogue in table order, which is ascending Id. It is set once in the static
        /// constructor and is the only source for both dictionaries.
        /// </summary>
        public static IReadOnlyList<Electrolyte> Items { get; }
        /// <summary>
        /// Case-insensitive index from Name to entry. It is built with ToDictionary, so two rows
        /// whose names differ only by case would make construction throw.
        /// </summary>
        internal static IReadOnlyDictionary<string, Electrolyte> ByName { get; }
        /// <summary>
        /// Case-insensitive index from Symbol to entry, with the same uniqueness rule as ByName,
        /// applied to the symbol strings.
        /// </summary>
        internal static IReadOnlyDictionary<string, Electrolyte> BySymbol { get; }

        /// <summary>
        /// Runs once, before the first use of any Electrolyte member. If it throws, for example on
        /// a duplicate dictionary key, the runtime reports a TypeInitializationException on that
        /// access and every later one. The catalogue is then unusable for the whole process.
        /// </summary>
        static Electrolyte()
        {
            // Arguments follow the constructor's parameter order, not the property order: id,
            // name, synonyms, CAS number, formula, unicode symbol, molar mass, symbol, cation
            // symbol, cation id, cation count, anion symbol, anion id, anion count. The unicode
            // symbol comes before the molar mass, and Symbol only after it. Because the string
            // arguments are positional, putting them in the wrong slot compiles without error.
            Items = new[]
            {
                new Electrolyte(1, "Sodium Chloride", new[] { "sodium chloride" }, "7647-14-5", "NaCl", "NaCl", 58.443, "Na+1/Cl-1", "Na+1", 1, 1, "Cl-1", 39, 1),
                new Electrolyte(2, "Potassium Chloride", new[] { "potassium chloride" }, "7447-40-7", "KCl", "KCl", 74.551, "K+1/Cl-1", "K+1", 2, 1, "Cl-1", 39, 1),
                new Electrolyte(3, "Calcium Chloride", new[] { "calcium chloride" }, "10043-52-4", "CaCl2", "CaCl₂", 110.986, "Ca+2/Cl-1", "Ca+2", 3, 1, "Cl-1", 39, 2),
                new Electrolyte(4, "Magnesium Chloride", new[] { "magnesium chloride" }, "7786-30-3", "MgCl2", "MgCl₂", 95.211, "Mg+2/Cl-1", "Mg+2", 4, 1, "Cl-1", 39, 2),
                new Electrolyte(5, "Magnesium Sulfate", new[] { "magnesium sulfate" }, "7487-88-9", "MgSO4", "MgSO₄", 120.363, "Mg+2/SO4-2", "Mg+2", 4, 1, "SO4-2", 40, 1),
                new Electrolyte(6, "Sodium Hydroxide", new[] { "sodium hydroxide" }, "1310-73-2", "NaOH", "NaOH", 39.997, "Na+1/OH-1", "Na+1", 1, 1, "OH-1", 43, 1),
                new Electrolyte(7, "Hydrochloric Acid", new[] { "hydrochloric acid" }, "7647-01-0", "HCl", "HCl", 36.4609, "H+1/Cl-1", "H+1", 6, 1, "Cl-1", 39, 1),
                new Electrolyte(8, "Sodium Carbonate", new[] { "sodium carbonate" }, "497-19-8", "Na2CO3", "Na₂CO₃", 105.989, "Na+1/CO3-2", "Na+1", 1, 2, "CO3-2", 42, 1),
                new Electrolyte(9, "Sodium Bicarbonate", new[] { "sodium bicarbonate" }, "144-55-8", "NaHCO3", "NaHCO₃", 84.007, "Na+1/H+1_CO3-2", "Na+1", 1, 1, "H+1_CO3-2", 41, 1),
                new Electrolyte(10, "Sodium Sulfate", new[] { "sodium sulfate" }, "7757-82-6", "Na2SO4", "Na₂SO₄", 142.038, "Na+1/SO4-2", "Na+1", 1, 2, "SO4-2", 40, 1),
                new Electrolyte(11, "Potassium Hydroxide", new[] { "potassium hydroxide" }, "1310-58-3", "KOH", "KOH", 56.105, "K+1/OH-1", "K+1", 2, 1, "OH-1", 43, 1),
                new Electrolyte(12, "Nitric Acid", new[] { "nitric acid" }, "7697-37-2", "HNO3", "HNO₃", 63.0129, "H+1/NO3-1", "H+1", 6, 1, "NO3-1", 44, 1),
                new Electrolyte(13, "Ammonium Chloride", new[] { "ammonium chloride" }, "12125-02-9", "NH4Cl", "NH₄Cl", 53.492, "H+1_NH3/Cl-1", "H+1_NH3", 5, 1, "Cl-1", 39, 1),
                new Electrolyte(14, "Ammonium Nitrate", new[] { "ammonium nitrate" }, "6484-52-2", "NH4NO3", "NH₄NO₃", 80.044, "H+1_NH3/NO3-1", "H+1_NH3", 5, 1, "NO3-1", 44, 1),
                new Electrolyte(15, "Ammonium Sulfate", new[] { "ammonium sulfate" }, "7783-20-2", "(NH4)2SO4", "(NH₄)₂SO₄", 132.136, "H+1_NH3/SO4-2", "H+1_NH3", 5, 2, "SO4-2", 40, 1),
                new Electrolyte(16, "Potassium Nitrate", new[] { "potassium nitrate" }, "7757-79-1", "KNO3", "KNO₃", 101.103, "K+1/NO3-1", "K+1", 2, 1, "NO3-1", 44, 1),
                new Electrolyte(17, "Sodium Nitrate", new[] { "sodium nitrate" }, "7631-99-4", "NaNO3", "NaNO₃", 84.995, "Na+1/NO3-1", "Na+1", 1, 1, "NO3-1", 44, 1),
                new Electrolyte(18, "Potassium Sulfate", new[] { "potassium sulfate" }, "7778-80-5", "K2SO4", "K₂SO₄", 174.254, "K+1/SO4-2", "K+1", 2, 2, "SO4-2", 40, 1),
                new Electrolyte(19, "Calcium Nitrate", new[] { "calcium nitrate" }, "10124-37-5", "Ca(NO3)2", "Ca(NO₃)₂", 164.09, "Ca+2/NO3-1", "Ca+2", 3, 1, "NO3-1", 44, 2),
                new Electrolyte(20, "Potassium Carbonate", new[] { "potassium carbonate" }, "584-08-7", "K2CO3", "K₂CO₃", 138.205, "K+1/CO3-2", "K+1", 2, 2, "CO3-2", 42, 1),
                new Electrolyte(21, "Sodium Dihydrogen Phosphate", new[] { "sodium dihydrogen phosphate" }, "7558-80-7", "NaH2PO4", "NaH₂PO₄", 119.977, "Na+1/H+1(2)_PO4-3", "Na+1", 1, 1, "H+1(2)_PO4-3", 45, 1),
                new Electrolyte(22, "Sodium Hydrogen Phosphate", new[] { "sodium hydrogen phosphate" }, "7558-79-4", "Na2HPO4", "Na₂HPO₄", 141.959, "Na+1/H+1_PO4-3", "Na+1", 1, 2, "H+1_PO4-3", 46, 1),
                new Electrolyte(23, "Potassium Dihydrogen Phosphate", new[] { "potassium dihydrogen phosphate" }, "7778-77-0", "KH2PO4", "KH₂PO₄", 136.085, "K+1/H+1(2)_PO4-3", "K+1", 2, 1, "H+1(2)_PO4-3", 45, 1),
                new Electrolyte(24, "Potassium Hydrogen Phosphate", new[] { "potassium hydrogen phosphate" }, "7758-11-4", "K2HPO4", "K₂HPO₄", 174.175, "K+1/H+1_PO4-3", "K+1", 2, 2, "H+1_PO4-3", 46, 1),
                new Electrolyte(25, "Sodium Acetate", new[] { "sodium acetate" }, "127-09-3", "NaCH3COO", "NaCH₃COO", 82.035, "Na+1/Acetic-1", "Na+1", 1, 1, "Acetic-1", 48, 1),
                new Electrolyte(26, "Iron(III) Chloride", new[] { "iron(iii) chloride" }, "7705-08-0", "FeCl3", "FeCl₃", 162.206, "Fe+3/Cl-1", "Fe+3", 9, 1, "Cl-1", 39, 3),
                new Electrolyte(27, "Iron(II) Chloride", new[] { "iron(ii) chloride" }, "7758-94-3", "FeCl2", "FeCl₂", 126.753, "Fe+2/Cl-1", "Fe+2", 8, 1, "Cl-1", 39, 2),
                new Electrolyte(28, "Copper(II) Sulfate", new[] { "copper(ii) sulfate" }, "7758-98-7", "CuSO4", "CuSO₄", 319.208, "Cu+2/SO4-2", "Cu+2", 11, 2, "SO4-2", 40, 2),
                new Electrolyte(29, "Zinc Sulfate", new[] { "zinc sulfate" }, "7733-02-0", "ZnSO4", "ZnSO₄", 161.438, "Zn+2/SO4-2", "Zn+2", 12, 1, "SO4-2", 40, 1),
                new Electrolyte(30, "Zinc Chloride", new[] { "zinc chloride" }, "7646-85-7", "ZnCl2", "ZnCl₂", 136.286, "Zn+2/Cl-1", "Zn+2", 12, 1, "Cl-1", 39, 2),
                new Electrolyte(31, "Lithium Chloride", new[] { "lithium chloride" }, "7447-41-8", "LiCl", "LiCl", 42.394, "Li+1/Cl-1", "Li+1", 7, 1, "Cl-1", 39, 1),
                new Electrolyte(32, "Lithium Bromide", new[] { "lithium bromide" }, "7550-35-8", "LiBr", "LiBr", 86.845, "Li+1/Br-1", "Li+1", 7, 1, "Br-1", 49, 1),
                new Electrolyte(33, "Lithium Hydroxide", new[] { "lithium hydroxide" }, "1310-65-2", "LiOH", "LiOH", 23.948, "Li+1/OH-1", "Li+1", 7, 1, "OH-1", 43, 1),
                new Electrolyte(34, "Sodium Nitrite", new[] { "sodium nitrite" }, "7632-00-0", "NaNO2", "NaNO₂", 68.995, "Na+1/NO2-1", "Na+1", 1, 1, "NO2-1", 50, 1),
                new Electrolyte(35, "Sodium Thiosulfate", new[] { "sodium thiosulfate" }, "7772-98-7", "Na2S2O3", "Na₂S₂O₃", 158.098, "Na+1/S2O3-2", "Na+1", 1, 2, "S2O3-2", 52, 1),
                new Electrolyte(36, "Aluminium Nitrate", new[] { "aluminium nitrate" }, "13473-90-0", "Al(NO3)3", "Al(NO₃)₃", 212.997, "Al+3/NO3-1", "Al+3", 10, 1, "NO3-1", 44, 3),
                new Electrolyte(37, "Ammonium Bromide", new[] { "ammonium bromide" }, "12124-97-9", "NH4Br", "NH₄Br", 97.943, "H+1_NH3/Br-1", "H+1_NH3", 5, 1, "Br-1", 49, 1),
                new Electrolyte(38, "Ammonium Dihydrogen Phosphate", new[] { "ammonium dihydrogen phosphate" }, "7722-76-1", "NH4H2PO4", "NH₄H₂PO₄", 115.026, "H+1_NH3/H+1(2)_PO4-3", "H+1_NH3", 5, 1, "H+1(2)_PO4-3", 45, 1),
                new Electrolyte(39, "Ammonium Hydrogen Phosphate", new[] { "ammonium hydrogen phosphate" }, "7783-28-0", "(NH4)2HPO4", "(NH₄)₂HPO₄", 132.057, "H+1_NH3/H+1_PO4-3", "H+1_NH3", 5, 2, "H+1_PO4-3", 46, 1),
                new Electrolyte(40, "Ammonium Iodide", new[] { "ammonium iodide" }, "12027-06-4", "NH4I", "NH₄I", 144.944, "H+1_NH3/I-1", "H+1_NH3", 5, 1, "I-1", 63, 1),
                new Electrolyte(41, "Ammonium Perchlorate", new[] { "ammonium perchlorate" }, "7790-98-9", "NH4ClO4", "NH₄ClO₄", 117.49, "H+1_NH3/ClO4-1", "H+1_NH3", 5, 1, "ClO4-1", 64, 1),
                new Electrolyte(42, "Ammonium Thiocyanate", new[] { "ammonium thiocyanate" }, "1762-95-4", "NH4SCN", "NH₄SCN", 76.117, "H+1_NH3/SCN-1", "H+1_NH3", 5, 1, "SCN-1", 67, 1),
                new Electrolyte(43, "Barium Acetate", new[] { "barium acetate" }, "543-80-6", "Ba(CH3COO)2", "Ba(CH₃COO)₂", 255.42, "Ba+2/Acetic-1", "Ba+2", 13, 1, "Acetic-1", 48, 2),
                new Electrolyte(44, "Barium Bromide", new[] { "barium bromide" }, "10553-31-8", "BaBr2", "BaBr₂", 297.138, "Ba+2/Br-1", "Ba+2", 13, 1, "Br-1", 49, 2),
                new Electrolyte(45, "Barium Chloride", new[] { "barium chloride" }, "10361-37-2", "BaCl2", "BaCl₂", 208.236, "Ba+2/Cl-1", "Ba+2", 13, 1, "Cl-1", 39, 2),
                new Electrolyte(46, "Barium Iodide", new[] { "barium iodide" }, "13718-50-8", "BaI2", "BaI₂", 391.14, "Ba+2/I-1", "Ba+2", 13, 1, "I-1", 63, 2),
                new Electrolyte(47, "Barium Perchlorate", new[] { "barium perchlorate" }, "13465-95-7", "Ba(ClO4)2", "Ba(ClO₄)₂", 336.232, "Ba+2/ClO4-1", "Ba+2", 13, 1, "ClO4-1", 64, 2),
                new Electrolyte(48, "Beryllium Chloride", new[] { "beryllium chloride" }, "7787-47-5", "BeCl2", "BeCl₂", 79.9182, "Be+2/Cl-1", "Be+2", 14, 1, "Cl-1", 39, 2),
                new Electrolyte(49, "Cadmium Nitrate", new[] { "cadmium nitrate" }, "10325-94-7", "Cd(NO3)2", "Cd(NO₃)₂", 236.42, "Cd+2/NO3-1", "Cd+2", 15, 1, "NO3-1", 44, 2),
                new Electrolyte(50, "Cadmium Nitrite", new[] { "cadmium nitrite" }, "7790-83-2", "Cd(NO2)2", "Cd(NO₂)₂", 204.42, "Cd+2/NO2-1", "Cd+2", 15, 1, "NO2-1", 50, 2),
                new Electrolyte(51, "Cadmium Perchlorate", new[] { "cadmium perchlorate" }, "13760-37-7", "Cd(ClO4)2", "Cd(ClO₄)₂", 311.312, "Cd+2/ClO4-1", "Cd+2", 15, 1, "ClO4-1", 64, 2),
                new Electrolyte(52, "Calcium Bromide", new[] { "calcium bromide" }, "7789-41-5", "CaBr2", "CaBr₂", 199.888, "Ca+2/Br-1", "Ca+2", 3, 1, "Br-1", 49, 2),
                new Electrolyte(53, "Calcium Iodide", new[] { "calcium iodide" }, "10102-68-8", "CaI2", "CaI₂", 293.89, "Ca+2/I-1", "Ca+2", 3, 1, "I-1", 63, 2),
                new Electrolyte(54, "Calcium Perchlorate", new[] { "calcium perchlorate" }, "13477-36-6", "Ca(ClO4)2", "Ca(ClO₄)₂", 238.982, "Ca+2/ClO4-1", "Ca+2", 3, 1, "ClO4-1", 64, 2),
                new Electrolyte(55, "Cerium Bromide", new[] { "cerium bromide" }, "14457-87-5", "CeBr3", "CeBr₃", 379.832, "Ce+3/Br-1", "Ce+3", 16, 1, "Br-1", 49, 3),
                new Electrolyte(56, "Cerium Chloride", new[] { "cerium chloride" }, "7790-86-5", "CeCl3", "CeCl₃", 246.479, "Ce+3/Cl-1", "Ce+3", 16, 1, "Cl-1", 39, 3),
                new Electrolyte(57, "Cerium Nitrate", new[] { "cerium nitrate" }, "10108-73-3", "Ce(NO3)3", "Ce(NO₃)₃", 326.135, "Ce+3/NO3-1", "Ce+3", 16, 1, "NO3-1", 44, 3),
                new Electrolyte(58, "Cesium Acetate", new[] { "cesium acetate" }, "3396-11-0", "CsCH3COO", "CsCH₃COO", 191.95, "Cs+1/Acetic-1", "Cs+1", 17, 1, "Acetic-1", 48, 1),
                new Electrolyte(59, "Cesium Bromide", new[] { "cesium bromide" }, "7787-69-1", "CsBr", "CsBr", 212.809, "Cs+1/Br-1", "Cs+1", 17, 1, "Br-1", 49, 1),
                new Electrolyte(60, "Cesium Chloride", new[] { "cesium chloride" }, "7647-17-8", "CsCl", "CsCl", 168.358, "Cs+1/Cl-1", "Cs+1", 17, 1, "Cl-1", 39, 1),
                new Electrolyte(61, "Cesium Fluoride", new[] { "cesium fluoride" }, "13400-13-0", "CsF", "CsF", 151.903, "Cs+1/F-1", "Cs+1", 17, 1, "F-1", 51, 1),
                new Electrolyte(62, "Cesium Hydroxide", new[] { "cesium hydroxide" }, "21351-79-1", "CsOH", "CsOH", 149.912, "Cs+1/OH-1", "Cs+1", 17, 1, "OH-1", 43, 1),
                new Electrolyte(63, "Cesium Iodide", new[] { "cesium iodide" }, "7789-17-5", "CsI", "CsI", 259.81, "Cs+1/I-1", "Cs+1", 17, 1, "I-1", 63, 1),
                new Electrolyte(64, "Cesium Nitrate", new[] { "cesium nitrate" }, "7789-18-6", "CsNO3", "CsNO₃", 194.91, "Cs+1/NO3-1", "Cs+1", 17, 1, "NO3-1", 44, 1),
                new Electrolyte(65, "Cesium Nitrite", new[] { "cesium nitrite" }, "13454-83-6", "CsNO2", "CsNO₂", 178.91, "Cs+1/NO2-1", "Cs+1", 17, 1, "NO2-1", 50, 1),
                new Electrolyte(66, "Cesium Sulfate", new[] { "cesium sulfate" }, "10294-54-9", "Cs2SO4", "Cs₂SO₄", 361.868, "Cs+1/SO4-2", "Cs+1", 17, 2, "SO4-2", 40, 1),
                new Electrolyte(67, "Chromium Chloride", new[] { "chromium chloride" }, "10025-73-7", "CrCl3", "CrCl₃", 158.355, "Cr+3/Cl-1", "Cr+3", 18, 1, "Cl-1", 39, 3),
                new Electrolyte(68, "Chromium Nitrate", new[] { "chromium nitrate" }, "13548-38-4", "Cr(NO3)3", "Cr(NO₃)₃", 238.011, "Cr+3/NO3-1", "Cr+3", 18, 1, "NO3-1", 44, 3),
                new Electrolyte(69, "Cobalt(II) Bromide", new[] { "cobalt(ii) bromide" }, "7789-43-7", "CoBr2", "CoBr₂", 218.741, "Co+2/Br-1", "Co+2", 19, 1, "Br-1", 49, 2),
                new Electrolyte(70, "Cobalt(II) Chloride", new[] { "cobalt(ii) chloride" }, "7646-79-9", "CoCl2", "CoCl₂", 129.839, "Co+2/Cl-1", "Co+2", 19, 1, "Cl-1", 39, 2),
                new Electrolyte(71, "Cobalt(II) Iodide", new[] { "cobalt(ii) iodide" }, "15238-00-3", "CoI2", "CoI₂", 312.743, "Co+2/I-1", "Co+2", 19, 1, "I-1", 63, 2),
                new Electrolyte(72, "Cobalt(II) Nitrate", new[] { "cobalt(ii) nitrate" }, "10141-05-6", "Co(NO3)2", "Co(NO₃)₂", 182.943, "Co+2/NO3-1", "Co+2", 19, 1, "NO3-1", 44, 2),
                new Electrolyte(73, "Cobalt(II) Perchlorate", new[] { "cobalt(ii) perchlorate" }, "13455-31-7", "Co(ClO4)2", "Co(ClO₄)₂", 257.835, "Co+2/ClO4-1", "Co+2", 19, 1, "ClO4-1", 64, 2),
                new Electrolyte(74, "Copper(II) Bromide", new[] { "copper(ii) bromide" }, "7789-45-9", "CuBr2", "CuBr₂", 223.354, "Cu+2/Br-1", "Cu+2", 11, 1, "Br-1", 49, 2),
                new Electrolyte(75, "Copper(II) Chloride", new[] { "copper(ii) chloride" }, " 7447-39-4 ", "CuCl2", "CuCl₂", 134.452, "Cu+2/Cl-1", "Cu+2", 11, 1, "Cl-1", 39, 2),
                new Electrolyte(76, "Copper(II) Nitrate", new[] { "copper(ii) nitrate" }, "3251-23-8", "Cu(NO3)2", "Cu(NO₃)₂", 187.556, "Cu+2/NO3-1", "Cu+2", 11, 1, "NO3-1", 44, 2),
                new Electrolyte(77, "Copper(II) Perchlorate", new[] { "copper(ii) perchlorate" }, "13770-18-8", "Cu(ClO4)2", "Cu(ClO₄)₂", 262.448, "Cu+2/ClO4-1", "Cu+2", 11, 1, "ClO4-1", 64, 2),
                new Electrolyte(78, "Europium Bromate", new[] { "europium bromate" }, "62667-63-4", "Eu(BrO3)3", "Eu(BrO₃)₃", 535.666, "Eu+3/BrO3-1", "Eu+3", 20, 1, "BrO3-1", 55, 3),
                new Electrolyte(79, "Europium Bromide", new[] { "europium bromide" }, "13759-88-1", "EuBr3", "EuBr₃", 391.672, "Eu+3/Br-1", "Eu+3", 20, 1, "Br-1", 49, 3),
                new Electrolyte(80, "Europium Chloride", new[] { "europium chloride" }, "10025-76-0", "EuCl3", "EuCl₃", 258.319, "Eu+3/Cl-1", "Eu+3", 20, 1, "Cl-1", 39, 3),
                new Electrolyte(81, "Europium Nitrate", new[] { "europium nitrate" }, "10138-01-9", "Eu(NO3)3", "Eu(NO₃)₃", 337.975, "Eu+3/NO3-1", "Eu+3", 20, 1, "NO3-1", 44, 3),
                new Electrolyte(82, "Gadolinium Bromate", new[] { "gadolinium bromate" }, "28958-27-2", "Gd(BrO3)3", "Gd(BrO₃)₃", 540.956, "Gd+3/BrO3-1", "Gd+3", 21, 1, "BrO3-1", 55, 3),
                new Electrolyte(83, "Gadolinium Bromide", new[] { "gadolinium bromide" }, "13818-75-2", "GdBr3", "GdBr₃", 396.962, "Gd+3/Br-1", "Gd+3", 21, 1, "Br-1", 49, 3),
                new Electrolyte(84, "Gadolinium Chloride", new[] { "gadolinium chloride" }, "10138-52-0", "GdCl3", "GdCl₃", 263.609, "Gd+3/Cl-1", "Gd+3", 21, 1, "Cl-1", 39, 3),
                new Electrolyte(85, "Gadolinium Nitrate", new[] { "gadolinium nitrate" }, "10168-81-7", "Gd(NO3)3", "Gd(NO₃)₃", 343.265, "Gd+3/NO3-1", "Gd+3", 21, 1, "NO3-1", 44, 3),
                new Electrolyte(86, "Gadolinium Perchlorate", new[] { "gadolinium perchlorate" }, "14017-52-8", "Gd(ClO4)3", "Gd(ClO₄)₃", 455.603, "Gd+3/ClO4-1", "Gd+3", 21, 1, "ClO4-1", 64, 3),
                new Electrolyte(87, "Hydrobromic Acid", new[] { "hydrobromic acid" }, "10035-10-6", "HBr", "HBr", 80.9119, "H+1/Br-1", "H+1", 6, 1, "Br-1", 49, 1),
                new Electrolyte(88, "Hydrogen Thiocyanate", new[] { "hydrogen thiocyanate" }, "463-56-9", "HSCN", "HSCN", 59.0859, "H+1/SCN-1", "H+1", 6, 1, "SCN-1", 67, 1),
                new Electrolyte(89, "Hydroiodic Acid", new[] { "hydroiodic acid" }, "10034-85-2", "HI", "HI", 127.9129, "H+1/I-1", "H+1", 6, 1, "I-1", 63, 1),
                new Electrolyte(90, "Lanthanum Bromate", new[] { "lanthanum bromate" }, "28958-23-8", "La(BrO3)3", "La(BrO₃)₃", 522.612, "La+3/BrO3-1", "La+3", 22, 1, "BrO3-1", 55, 3),
                new Electrolyte(91, "Lanthanum Bromide", new[] { "lanthanum bromide" }, "13536-79-3", "LaBr3", "LaBr₃", 378.618, "La+3/Br-1", "La+3", 22, 1, "Br-1", 49, 3),
                new Electrolyte(92, "Lanthanum Chloride", new[] { "lanthanum chloride" }, "10099-58-8", "LaCl3", "LaCl₃", 245.265, "La+3/Cl-1", "La+3", 22, 1, "Cl-1", 39, 3),
                new Electrolyte(93, "Lanthanum Nitrate", new[] { "lanthanum nitrate" }, "10277-43-7", "La(NO3)3", "La(NO₃)₃", 324.921, "La+3/NO3-1", "La+3", 22, 1, "NO3-1", 44, 3),
                new Electrolyte(94, "Lanthanum Perchlorate", new[] { "lanthanum perchlorate" }, "14017-46-0", "La(ClO4)3", "La(ClO₄)₃", 437.259, "La+3/ClO4-1", "La+3", 22, 1, "ClO4-1", 64, 3),
                new Electrolyte(95, "Lead Nitrate", new[] { "lead nitrate" }, "10099-74-8", "Pb(NO3)2", "Pb(NO₃)₂", 331.21, "Pb+2/NO3-1", "Pb+2", 23, 1, "NO3-1", 44, 2),
                new Electrolyte(96, "Lead Perchlorate", new[] { "lead perchlorate" }, "13637-76-8", "Pb(ClO4)2", "Pb(ClO₄)₂", 406.102, "Pb+2/ClO4-1", "Pb+2", 23, 1, "ClO4-1", 64, 2),
                new Electrolyte(97, "Lithium Acetate", new[] { "lithium acetate" }, "546-89-4", "LiCH3COO", "LiCH₃COO", 65.986, "Li+1/Acetic-1", "Li+1", 7, 1, "Acetic-1", 48, 1),
                new Electrolyte(98, "Lithium Bromate", new[] { "lithium bromate" }, "13550-28-2", "LiBrO3", "LiBrO₃", 134.843, "Li+1/BrO3-1", "Li+1", 7, 1, "BrO3-1", 55, 1),
                new Electrolyte(99, "Lithium Chlorate", new[] { "lithium chlorate" }, "13453-71-9", "LiClO3", "LiClO₃", 90.392, "Li+1/ClO3-1", "Li+1", 7, 1, "ClO3-1", 56, 1),
                new Electrolyte(100, "Lithium Iodide", new[] { "lithium iodide" }, "10377-51-2", "LiI", "LiI", 133.846, "Li+1/I-1", "Li+1", 7, 1, "I-1", 63, 1),
                new Electrolyte(101, "Lithium Nitrate", new[] { "lithium nitrate" }, "7790-69-4", "LiNO3", "LiNO₃", 68.946, "Li+1/NO3-1", "Li+1", 7, 1, "NO3-1", 44, 1),
                new Electrolyte(102, "Lithium Nitrite", new[] { "lithium nitrite" }, "13568-33-7", "LiNO2", "LiNO₂", 52.946, "Li+1/NO2-1", "Li+1", 7, 1, "NO2-1", 50, 1),
                new Electrolyte(103, "Lithium Perchlorate", new[] { "lithium perchlorate" }, "7791-03-9", "LiClO4", "LiClO₄", 106.392, "Li+1/ClO4-1", "Li+1", 7, 1, "ClO4-1", 64, 1),
                new Electrolyte(104, "Lithium Sulfate", new[] { "lithium sulfate" }, "10377-48-7", "Li2SO4", "Li₂SO₄", 109.94, "Li+1/SO4-2", "Li+1", 7, 2, "SO4-2", 40, 1),
                new Electrolyte(105, "Magnesium Acetate", new[] { "magnesium acetate" }, "142-72-3", "Mg(CH3COO)2", "Mg(CH₃COO)₂", 142.395, "Mg+2/Acetic-1", "Mg+2", 4, 1, "Acetic-1", 48, 2),
                new Electrolyte(106, "Magnesium Bromide", new[] { "magnesium bromide" }, " 7789-48-2 ", "MgBr2", "MgBr₂", 184.113, "Mg+2/Br-1", "Mg+2", 4, 1, "Br-1", 49, 2),
                new Electrolyte(107, "Magnesium Iodide", new[] { "magnesium iodide" }, "10377-58-9", "MgI2", "MgI₂", 278.115, "Mg+2/I-1", "Mg+2", 4, 1, "I-1", 63, 2),
                new Electrolyte(108, "Magnesium Nitrate", new[] { "magnesium nitrate" }, "10377-60-3", "Mg(NO3)2", "Mg(NO₃)₂", 148.315, "Mg+2/NO3-1", "Mg+2", 4, 1, "NO3-1", 44, 2),
                new Electrolyte(109, "Magnesium Perchlorate", new[] { "magnesium perchlorate" }, "10034-81-8", "Mg(ClO4)2", "Mg(ClO₄)₂", 223.207, "Mg+2/ClO4-1", "Mg+2", 4, 1, "ClO4-1", 64, 2),
                new Electrolyte(110, "Manganese Bromide", new[] { "manganese bromide" }, "13446-03-2", "MnBr2", "MnBr₂", 214.746, "Mn+2/Br-1", "Mn+2", 24, 1, "Br-1", 49, 2),
                new Electrolyte(111, "Manganese Chloride", new[] { "manganese chloride" }, "7773-01-5", "MnCl2", "MnCl₂", 125.844, "Mn+2/Cl-1", "Mn+2", 24, 1, "Cl-1", 39, 2),
                new Electrolyte(112, "Manganese Nitrate", new[] { "manganese nitrate" }, "10377-66-9", "Mn(NO3)2", "Mn(NO₃)₂", 178.948, "Mn+2/NO3-1", "Mn+2", 24, 1, "NO3-1", 44, 2),
                new Electrolyte(113, "Manganese Perchlorate", new[] { "manganese perchlorate" }, "13770-15-5", "Mn(ClO4)2", "Mn(ClO₄)₂", 253.84, "Mn+2/ClO4-1", "Mn+2", 24, 1, "ClO4-1", 64, 2),
                new Electrolyte(114, "Neodymium Bromate", new[] { "neodymium bromate" }, "15162-92-2", "Nd(BrO3)3", "Nd(BrO₃)₃", 527.946, "Nd+3/BrO3-1", "Nd+3", 25, 1, "BrO3-1", 55, 3),
                new Electrolyte(115, "Neodymium Bromide", new[] { "neodymium bromide" }, "13536-80-6", "NdBr3", "NdBr₃", 383.952, "Nd+3/Br-1", "Nd+3", 25, 1, "Br-1", 49, 3),
                new Electrolyte(116, "Neodymium Chloride", new[] { "neodymium chloride" }, "10024-93-8", "NdCl3", "NdCl₃", 250.599, "Nd+3/Cl-1", "Nd+3", 25, 1, "Cl-1", 39, 3),
                new Electrolyte(117, "Neodymium Nitrate", new[] { "neodymium nitrate" }, "10045-95-1", "Nd(NO3)3", "Nd(NO₃)₃", 330.255, "Nd+3/NO3-1", "Nd+3", 25, 1, "NO3-1", 44, 3),
                new Electrolyte(118, "Neodymium Perchlorate", new[] { "neodymium perchlorate" }, "13498-06-1", "Nd(ClO4)3", "Nd(ClO₄)₃", 442.593, "Nd+3/ClO4-1", "Nd+3", 25, 1, "ClO4-1", 64, 3),
                new Electrolyte(119, "Nickel Bromide", new[] { "nickel bromide" }, "13462-88-9", "NiBr2", "NiBr₂", 218.498, "Ni+2/Br-1", "Ni+2", 26, 1, "Br-1", 49, 2),
                new Electrolyte(120, "Nickel Chloride", new[] { "nickel chloride" }, "7718-54-9", "NiCl2", "NiCl₂", 129.596, "Ni+2/Cl-1", "Ni+2", 26, 1, "Cl-1", 39, 2),
                new Electrolyte(121, "Nickel Nitrate", new[] { "nickel nitrate" }, "13138-45-9", "Ni(NO3)2", "Ni(NO₃)₂", 182.7, "Ni+2/NO3-1", "Ni+2", 26, 1, "NO3-1", 44, 2),
                new Electrolyte(122, "Nickel Perchlorate", new[] { "nickel perchlorate" }, "13520-61-1", "Ni(ClO4)2", "Ni(ClO₄)₂", 257.592, "Ni+2/ClO4-1", "Ni+2", 26, 1, "ClO4-1", 64, 2),
                new Electrolyte(123, "Nickel Sulfate", new[] { "nickel sulfate" }, "7786-81-4", "NiSO4", "NiSO₄", 154.748, "Ni+2/SO4-2", "Ni+2", 26, 1, "SO4-2", 40, 1),
                new Electrolyte(124, "Perchloric Acid", new[] { "perchloric acid" }, "7601-90-3", "HClO4", "HClO₄", 100.4589, "H+1/ClO4-1", "H+1", 6, 1, "ClO4-1", 64, 1),
                new Electrolyte(125, "Potassium Acetate", new[] { "potassium acetate" }, "127-08-2", "KCH3COO", "KCH₃COO", 98.143, "K+1/Acetic-1", "K+1", 2, 1, "Acetic-1", 48, 1),
                new Electrolyte(126, "Potassium Bicarbonate", new[] { "potassium bicarbonate" }, "298-14-6", "KHCO3", "KHCO₃", 100.115, "K+1/H+1_CO3-2", "K+1", 2, 1, "H+1_CO3-2", 41, 1),
                new Electrolyte(127, "Potassium Bromate", new[] { "potassium bromate" }, "7758-01-2", "KBrO3", "KBrO₃", 167.0, "K+1/BrO3-1", "K+1", 2, 1, "BrO3-1", 55, 1),
                new Electrolyte(128, "Potassium Bromide", new[] { "potassium bromide" }, "7758-02-3", "KBr", "KBr", 119.002, "K+1/Br-1", "K+1", 2, 1, "Br-1", 49, 1),
                new Electrolyte(129, "Potassium Chlorate", new[] { "potassium chlorate" }, "3811-04-9", "KClO3", "KClO₃", 122.549, "K+1/ClO3-1", "K+1", 2, 1, "ClO3-1", 56, 1),
                new Electrolyte(130, "Potassium Chromate", new[] { "potassium chromate" }, "7789-00-6", "K2CrO4", "K₂CrO₄", 194.19, "K+1/CrO4-2", "K+1", 2, 2, "CrO4-2", 57, 1),
                new Electrolyte(131, "Potassium Dichromate", new[] { "potassium dichromate" }, "7778-50-9", "K2Cr2O7", "K₂Cr₂O₇", 294.184, "K+1/Cr2O7-2", "K+1", 2, 2, "Cr2O7-2", 58, 1),
                new Electrolyte(132, "Potassium Ferricyanide", new[] { "potassium ferricyanide" }, "13746-66-2", "K3Fe(CN)6", "K₃Fe(CN)₆", 329.247, "K+1/Fe+3_CN-1(6)", "K+1", 2, 3, "Fe+3_CN-1(6)", 59, 1),
                new Electrolyte(133, "Potassium Ferrocyanide", new[] { "potassium ferrocyanide" }, "13943-58-3", "K4Fe(CN)6", "K₄Fe(CN)₆", 368.345, "K+1/Fe+2_CN-1(6)", "K+1", 2, 4, "Fe+2_CN-1(6)", 60, 1),
                new Electrolyte(134, "Potassium Fluoride", new[] { "potassium fluoride" }, "7789-23-3", "KF", "KF", 58.096, "K+1/F-1", "K+1", 2, 1, "F-1", 51, 1),
                new Electrolyte(135, "Potassium Formate", new[] { "potassium formate" }, "590-29-4", "KHCOO", "KHCOO", 84.116, "K+1/Formic-1", "K+1", 2, 1, "Formic-1", 61, 1),
                new Electrolyte(136, "Potassium Iodide", new[] { "potassium iodide" }, "7681-11-0", "KI", "KI", 166.003, "K+1/I-1", "K+1", 2, 1, "I-1", 63, 1),
                new Electrolyte(137, "Potassium Nitrite", new[] { "potassium nitrite" }, "7758-09-0", "KNO2", "KNO₂", 85.103, "K+1/NO2-1", "K+1", 2, 1, "NO2-1", 50, 1),
                new Electrolyte(138, "Potassium Perchlorate", new[] { "potassium perchlorate" }, "7778-74-7", "KClO4", "KClO₄", 138.549, "K+1/ClO4-1", "K+1", 2, 1, "ClO4-1", 64, 1),
                new Electrolyte(139, "Potassium Phosphate", new[] { "potassium phosphate" }, "7778-53-2", "K3PO4", "K₃PO₄", 212.265, "K+1/PO4-3", "K+1", 2, 3, "PO4-3", 47, 1),
                new Electrolyte(140, "Potassium Thiocyanate", new[] { "potassium thiocyanate" }, "333-20-0", "KSCN", "KSCN", 97.176, "K+1/SCN-1", "K+1", 2, 1, "SCN-1", 67, 1),
                new Electrolyte(141, "Praseodymium Bromate", new[] { "praseodymium bromate" }, "15162-93-3", "Pr(BrO3)3", "Pr(BrO₃)₃", 524.614, "Pr+3/BrO3-1", "Pr+3", 27, 1, "BrO3-1", 55, 3),
                new Electrolyte(142, "Praseodymium Bromide", new[] { "praseodymium bromide" }, "13536-53-3", "PrBr3", "PrBr₃", 380.62, "Pr+3/Br-1", "Pr+3", 27, 1, "Br-1", 49, 3),
                new Electrolyte(143, "Praseodymium Chloride", new[] { "praseodymium chloride" }, "10361-79-2", "PrCl3", "PrCl₃", 247.267, "Pr+3/Cl-1", "Pr+3", 27, 1, "Cl-1", 39, 3),
                new Electrolyte(144, "Praseodymium Nitrate", new[] { "praseodymium nitrate" }, "15878-77-0", "Pr(NO3)3", "Pr(NO₃)₃", 326.923, "Pr+3/NO3-1", "Pr+3", 27, 1, "NO3-1", 44, 3),
                new Electrolyte(145, "Praseodymium Perchlorate", new[] { "praseodymium perchlorate" }, "13498-07-2", "Pr(ClO4)3", "Pr(ClO₄)₃", 439.261, "Pr+3/ClO4-1", "Pr+3", 27, 1, "ClO4-1", 64, 3),
                new Electrolyte(146, "Rubidium Acetate", new[] { "rubidium acetate" }, "563-67-7", "RbCH3COO", "RbCH₃COO", 144.513, "Rb+1/Acetic-1", "Rb+1", 28, 1, "Acetic-1", 48, 1),
                new Electrolyte(147, "Rubidium Bromide", new[] { "rubidium bromide" }, "7789-39-1", "RbBr", "RbBr", 165.372, "Rb+1/Br-1", "Rb+1", 28, 1, "Br-1", 49, 1),
                new Electrolyte(148, "Rubidium Chloride", new[] { "rubidium chloride" }, "7791-11-9", "RbCl", "RbCl", 120.921, "Rb+1/Cl-1", "Rb+1", 28, 1, "Cl-1", 39, 1),
                new Electrolyte(149, "Rubidium Fluoride", new[] { "rubidium fluoride" }, "13446-74-7", "RbF", "RbF", 104.466, "Rb+1/F-1", "Rb+1", 28, 1, "F-1", 51, 1),
                new Electrolyte(150, "Rubidium Hydroxide", new[] { "rubidium hydroxide" }, "1310-82-3", "RbOH", "RbOH", 102.475, "Rb+1/OH-1", "Rb+1", 28, 1, "OH-1", 43, 1),
                new Electrolyte(151, "Rubidium Iodide", new[] { "rubidium iodide" }, "7790-29-6", "RbI", "RbI", 212.373, "Rb+1/I-1", "Rb+1", 28, 1, "I-1", 63, 1),
                new Electrolyte(152, "Rubidium Nitrate", new[] { "rubidium nitrate" }, "13126-12-0", "RbNO3", "RbNO₃", 147.473, "Rb+1/NO3-1", "Rb+1", 28, 1, "NO3-1", 44, 1),
                new Electrolyte(153, "Rubidium Nitrite", new[] { "rubidium nitrite" }, "13825-25-7", "RbNO2", "RbNO₂", 131.473, "Rb+1/NO2-1", "Rb+1", 28, 1, "NO2-1", 50, 1),
                new Electrolyte(154, "Rubidium Sulfate", new[] { "rubidium sulfate" }, "7488-54-2", "Rb2SO4", "Rb₂SO₄", 266.994, "Rb+1/SO4-2", "Rb+1", 28, 2, "SO4-2", 40, 1),
                new Electrolyte(155, "Samarium Bromate", new[] { "samarium bromate" }, "28958-26-1", "Sm(BrO3)3", "Sm(BrO₃)₃", 534.066, "Sm+3/BrO3-1", "Sm+3", 29, 1, "BrO3-1", 55, 3),
                new Electrolyte(156, "Samarium Bromide", new[] { "samarium bromide" }, "13759-87-0", "SmBr3", "SmBr₃", 390.072, "Sm+3/Br-1", "Sm+3", 29, 1, "Br-1", 49, 3),
                new Electrolyte(157, "Samarium Chloride", new[] { "samarium chloride" }, "13465-55-9", "SmCl3", "SmCl₃", 256.719, "Sm+3/Cl-1", "Sm+3", 29, 1, "Cl-1", 39, 3),
                new Electrolyte(158, "Samarium Nitrate", new[] { "samarium nitrate" }, "10361-83-8", "Sm(NO3)3", "Sm(NO₃)₃", 336.375, "Sm+3/NO3-1", "Sm+3", 29, 1, "NO3-1", 44, 3),
                new Electrolyte(159, "Samarium Perchlorate", new[] { "samarium perchlorate" }, "13569-60-3", "Sm(ClO4)3", "Sm(ClO₄)₃", 448.713, "Sm+3/ClO4-1", "Sm+3", 29, 1, "ClO4-1", 64, 3),
                new Electrolyte(160, "Scandium Bromide", new[] { "scandium bromide" }, "13465-59-3", "ScBr3", "ScBr₃", 284.6679, "Sc+3/Br-1", "Sc+3", 30, 1, "Br-1", 49, 3),
                new Electrolyte(161, "Scandium Chloride", new[] { "scandium chloride" }, "10361-84-9", "ScCl3", "ScCl₃", 151.3149, "Sc+3/Cl-1", "Sc+3", 30, 1, "Cl-1", 39, 3),
                new Electrolyte(162, "Scandium Nitrate", new[] { "scandium nitrate" }, "13465-60-6", "Sc(NO3)3", "Sc(NO₃)₃", 230.9709, "Sc+3/NO3-1", "Sc+3", 30, 1, "NO3-1", 44, 3),
                new Electrolyte(163, "Scandium Perchlorate", new[] { "scandium perchlorate" }, "14066-05-8", "Sc(ClO4)3", "Sc(ClO₄)₃", 343.3089, "Sc+3/ClO4-1", "Sc+3", 30, 1, "ClO4-1", 64, 3),
                new Electrolyte(164, "Silver Nitrate", new[] { "silver nitrate" }, "7761-88-8", "AgNO3", "AgNO₃", 169.873, "Ag+1/NO3-1", "Ag+1", 31, 1, "NO3-1", 44, 1),
                new Electrolyte(165, "Silver Perchlorate", new[] { "silver perchlorate" }, "7783-93-9", "AgClO4", "AgClO₄", 207.319, "Ag+1/ClO4-1", "Ag+1", 31, 1, "ClO4-1", 64, 1),
                new Electrolyte(166, "Sodium Benzoate", new[] { "sodium benzoate" }, "532-32-1", "NaC6H5COO", "NaC₆H₅COO", 144.106, "Na+1/Benzoic-1", "Na+1", 1, 1, "Benzoic-1", 54, 1),
                new Electrolyte(167, "Sodium Bromate", new[] { "sodium bromate" }, "7789-38-0", "NaBrO3", "NaBrO₃", 150.892, "Na+1/BrO3-1", "Na+1", 1, 1, "BrO3-1", 55, 1),
                new Electrolyte(168, "Sodium Bromide", new[] { "sodium bromide" }, "7647-15-6", "NaBr", "NaBr", 102.894, "Na+1/Br-1", "Na+1", 1, 1, "Br-1", 49, 1),
                new Electrolyte(169, "Sodium Chlorate", new[] { "sodium chlorate" }, "7775-09-9", "NaClO3", "NaClO₃", 106.441, "Na+1/ClO3-1", "Na+1", 1, 1, "ClO3-1", 56, 1),
                new Electrolyte(170, "Sodium Chromate", new[] { "sodium chromate" }, "7775-11-3", "Na2CrO4", "Na₂CrO₄", 161.974, "Na+1/CrO4-2", "Na+1", 1, 2, "CrO4-2", 57, 1),
                new Electrolyte(171, "Sodium Fluoride", new[] { "sodium fluoride" }, "7681-49-4", "NaF", "NaF", 41.988, "Na+1/F-1", "Na+1", 1, 1, "F-1", 51, 1),
                new Electrolyte(172, "Sodium Formate", new[] { "sodium formate" }, "141-53-7", "NaHCOO", "NaHCOO", 68.008, "Na+1/Formic-1", "Na+1", 1, 1, "Formic-1", 61, 1),
                new Electrolyte(173, "Sodium Hydrogensuccinate", new[] { "sodium hydrogensuccinate" }, "2922-54-5", "NaHC4H4O4", "NaHC₄H₄O₄", 140.071, "Na+1/H+1_Succinic-2", "Na+1", 1, 1, "H+1_Succinic-2", 62, 1),
                new Electrolyte(174, "Sodium Iodide", new[] { "sodium iodide" }, "7681-82-5", "NaI", "NaI", 149.895, "Na+1/I-1", "Na+1", 1, 1, "I-1", 63, 1),
                new Electrolyte(175, "Sodium Perchlorate", new[] { "sodium perchlorate" }, "7601-89-0", "NaClO4", "NaClO₄", 122.441, "Na+1/ClO4-1", "Na+1", 1, 1, "ClO4-1", 64, 1),
                new Electrolyte(176, "Sodium Phosphate", new[] { "sodium phosphate" }, "7601-54-9", "Na3PO4", "Na₃PO₄", 163.941, "Na+1/PO4-3", "Na+1", 1, 3, "PO4-3", 47, 1),
                new Electrolyte(177, "Sodium Propanoate", new[] { "sodium propanoate" }, "137-40-6", "NaC2H5COO", "NaC₂H₅COO", 96.0615, "Na+1/Propanoic-1", "Na+1", 1, 1, "Propanoic-1", 65, 1),
                new Electrolyte(178, "Sodium Succinate", new[] { "sodium succinate" }, "150-90-3", "Na2C4H4O4", "Na₂C₄H₄O₄", 162.053, "Na+1/Succinic-2", "Na+1", 1, 2, "Succinic-2", 66, 1),
                new Electrolyte(179, "Sodium Sulfite", new[] { "sodium sulfite" }, "7757-83-7", "Na2SO3", "Na₂SO₃", 126.038, "Na+1/SO3-2", "Na+1", 1, 2, "SO3-2", 53, 1),
                new Electrolyte(180, "Sodium Thiocyanate", new[] { "sodium thiocyanate" }, "540-72-7", "NaSCN", "NaSCN", 81.068, "Na+1/SCN-1", "Na+1", 1, 1, "SCN-1", 67, 1),
                new Electrolyte(181, "Sodium Triflate", new[] { "sodium triflate" }, "2926-30-9", "NaCF3SO3", "NaCF₃SO₃", 172.054, "Na+1/CF3SO3-1", "Na+1", 1, 1, "CF3SO3-1", 68, 1),
                new Electrolyte(182, "Strontium Bromide", new[] { "strontium bromide" }, "10476-81-0", "SrBr2", "SrBr₂", 247.428, "Sr+2/Br-1", "Sr+2", 32, 1, "Br-1", 49, 2),
                new Electrolyte(183, "Strontium Chloride", new[] { "strontium chloride" }, "10476-85-4", "SrCl2", "SrCl₂", 158.526, "Sr+2/Cl-1", "Sr+2", 32, 1, "Cl-1", 39, 2),
                new Electrolyte(184, "Strontium Iodide", new[] { "strontium iodide" }, "10476-86-5", "SrI2", "SrI₂", 341.43, "Sr+2/I-1", "Sr+2", 32, 1, "I-1", 63, 2),
                new Electrolyte(185, "Strontium Nitrate", new[] { "strontium nitrate" }, "10042-76-9", "Sr(NO3)2", "Sr(NO₃)₂", 211.63, "Sr+2/NO3-1", "Sr+2", 32, 1, "NO3-1", 44, 2),
                new Electrolyte(186, "Strontium Perchlorate", new[] { "strontium perchlorate" }, "13450-97-0", "Sr(ClO4)2", "Sr(ClO₄)₂", 286.522, "Sr+2/ClO4-1", "Sr+2", 32, 1, "ClO4-1", 64, 2),
                new Electrolyte(187, "Tetrabutylammonium Bromide", new[] { "tetrabutylammonium bromide" }, "1643-19-2", "(C4H9)4NBr", "(TBA)Br", 322.373, "Bu4N+1/Br-1", "Bu4N+1", 33, 1, "Br-1", 49, 1),
                new Electrolyte(188, "Tetrabutylammonium Chloride", new[] { "tetrabutylammonium chloride" }, "1112-67-0", "(C4H9)4NCl", "(TBA)Cl", 277.922, "Bu4N+1/Cl-1", "Bu4N+1", 33, 1, "Cl-1", 39, 1),
                new Electrolyte(189, "Tetrabutylammonium Fluoride", new[] { "tetrabutylammonium fluoride" }, "429-41-4", "(C4H9)4NF", "(TBA)F", 261.467, "Bu4N+1/F-1", "Bu4N+1", 33, 1, "F-1", 51, 1),
                new Electrolyte(190, "Tetraethylammonium Bromide", new[] { "tetraethylammonium bromide" }, "71-91-0", "(C2H5)4NBr", "(TEA)Br", 210.158, "Et4N+1/Br-1", "Et4N+1", 34, 1, "Br-1", 49, 1),
                new Electrolyte(191, "Tetraethylammonium Chloride", new[] { "tetraethylammonium chloride" }, "56-34-8", "(C2H5)4NCl", "(TEA)Cl", 165.707, "Et4N+1/Cl-1", "Et4N+1", 34, 1, "Cl-1", 39, 1),
                new Electrolyte(192, "Tetraethylammonium Fluoride", new[] { "tetraethylammonium fluoride" }, "665-46-3", "(C2H5)4NF", "(TEA)F", 149.252, "Et4N+1/F-1", "Et4N+1", 34, 1, "F-1", 51, 1),
                new Electrolyte(193, "Tetraethylammonium Iodide", new[] { "tetraethylammonium iodide" }, "68-05-3", "(C2H5)4NI", "(TEA)I", 257.159, "Et4N+1/I-1", "Et4N+1", 34, 1, "I-1", 63, 1),
                new Electrolyte(194, "Tetramethylammonium Bromide", new[] { "tetramethylammonium bromide" }, "64-20-0", "(CH3)4NBr", "(TMA)Br", 154.05, "Me4N+1/Br-1", "Me4N+1", 35, 1, "Br-1", 49, 1),
                new Electrolyte(195, "Tetramethylammonium Chloride", new[] { "tetramethylammonium chloride" }, "75-57-0", "(CH3)4NCl", "(TMA)Cl", 109.599, "Me4N+1/Cl-1", "Me4N+1", 35, 1, "Cl-1", 39, 1),
                new Electrolyte(196, "Tetramethylammonium Fluoride", new[] { "tetramethylammonium fluoride" }, "373-68-2", "(CH3)4NF", "(TMA)F", 93.144, "Me4N+1/F-1", "Me4N+1", 35, 1, "F-1", 51, 1),
                new Electrolyte(197, "Tetramethylammonium Nitrate", new[] { "tetramethylammonium nitrate" }, "1941-24-8", "(CH3)4NNO3", "(TMA)NO₃", 136.151, "Me4N+1/NO3-1", "Me4N+1", 35, 1, "NO3-1", 44, 1),
                new Electrolyte(198, "Thallium Acetate", new[] { "thallium acetate" }, "563-68-8", "TlCH3COO", "TlCH₃COO", 263.428, "Tl+1/Acetic-1", "Tl+1", 36, 1, "Acetic-1", 48, 1),
                new Electrolyte(199, "Thallium Nitrite", new[] { "thallium nitrite" }, "13826-63-6", "TlNO2", "TlNO₂", 250.388, "Tl+1/NO2-1", "Tl+1", 36, 1, "NO2-1", 50, 1),
                new Electrolyte(200, "Thallium Perchlorate", new[] { "thallium perchlorate" }, "13453-40-2", "TlClO4", "TlClO₄", 303.834, "Tl+1/ClO4-1", "Tl+1", 36, 1, "ClO4-1", 64, 1),
                new Electrolyte(201, "Uranyl Chloride", new[] { "uranyl chloride" }, "7791-26-6", "UO2Cl2", "UO₂Cl₂", 340.934, "UO2+2/Cl-1", "UO2+2", 37, 1, "Cl-1", 39, 2),
                new Electrolyte(202, "Uranyl Nitrate", new[] { "uranyl nitrate" }, "10102-06-4", "UO2(NO3)2", "UO₂(NO₃)₂", 394.038, "UO2+2/NO3-1", "UO2+2", 37, 1, "NO3-1", 44, 2),
                new Electrolyte(203, "Uranyl Perchlorate", new[] { "uranyl perchlorate" }, "13093-00-0", "UO2(ClO4)2", "UO₂(ClO₄)₂", 468.93, "UO2+2/ClO4-1", "UO2+2", 37, 1, "ClO4-1", 64, 2),
                new Electrolyte(204, "Uranyl Sulfate", new[] { "uranyl sulfate" }, "1314-64-3", "UO2SO4", "UO₂SO₄", 732.172, "UO2+2/SO4-2", "UO2+2", 37, 2, "SO4-2", 40, 2),
                new Electrolyte(205, "Yttrium Bromate", new[] { "yttrium bromate" }, "14017-39-1", "Y(BrO3)3", "Y(BrO₃)₃", 472.6119, "Y+3/BrO3-1", "Y+3", 38, 1, "BrO3-1", 55, 3),
                new Electrolyte(206, "Yttrium Chloride", new[] { "yttrium chloride" }, " 10361-92-9 ", "YCl3", "YCl₃", 195.2649, "Y+3/Cl-1", "Y+3", 38, 1, "Cl-1", 39, 3),
                new Electrolyte(207, "Yttrium Nitrate", new[] { "yttrium nitrate" }, "10361-93-0", "Y(NO3)3", "Y(NO₃)₃", 274.9209, "Y+3/NO3-1", "Y+3", 38, 1, "NO3-1", 44, 3),
                new Electrolyte(208, "Zinc Bromide", new[] { "zinc bromide" }, "7699-45-8", "ZnBr2", "ZnBr₂", 225.198, "Zn+2/Br-1", "Zn+2", 12, 1, "Br-1", 49, 2),
                new Electrolyte(209, "Zinc Nitrate", new[] { "zinc nitrate" }, "7779-88-6", "Zn(NO3)2", "Zn(NO₃)₂", 189.39, "Zn+2/NO3-1", "Zn+2", 12, 1, "NO3-1", 44, 2),
                new Electrolyte(210, "Zinc Perchlorate", new[] { "zinc perchlorate" }, "7790-98-9", "Zn(ClO4)2", "Zn(ClO₄)₂", 264.282, "Zn+2/ClO4-1", "Zn+2", 12, 1, "ClO4-1", 64, 2),
            };
            // This must come after Items is assigned, because it reads Items. OrdinalIgnoreCase
            // compares characters without culture rules, so "SODIUM CHLORIDE" and "sodium
            // chloride" both find entry 1 on every machine. A repeated name throws
            // ArgumentException here and aborts type initialization.
            ByName = Items.ToDictionary(item => item.Name, StringComparer.OrdinalIgnoreCase);
            // The symbol index works the same way. "na+1/cl-1" finds Sodium Chloride. Any new row
            // whose Symbol equals an existing one, ignoring case, would throw during
            // initialization.
            BySymbol = Items.ToDictionary(item => item.Symbol, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Internal, so only this assembly can add entries. In practice that means the table above.
        /// The constructor checks no ranges or formats. It only guards against null references.
        /// </summary>
        internal Electrolyte(
            int id,
            string name,
            IEnumerable<string> synonyms,
            string casRegistryNumber,
            string formula,
            string unicodeSymbol,
            double molarMass,
            string symbol,
            string cationSymbol,
            int cationId,
            int cationCount,
            string anionSymbol,
            int anionId,
            int anionCount
        )
        {
            Id = id;
            // A null name becomes an empty string. ByName would then hold "" as a key, so at most
            // one such entry can exist before ToDictionary throws.
            Name = name ?? string.Empty;
            // A null sequence becomes an empty list. ToArray takes a private copy, so changing the
            // array the caller passed in does not change this entry afterwards.
            Synonyms = (synonyms ?? Array.Empty<string>()).ToArray();
            // Null becomes an empty string, and other text is kept exactly as passed, with no
            // trimming.
            CasRegistryNumber = casRegistryNumber ?? string.Empty;
            Formula = formula ?? string.Empty;
            MolarMass = molarMass;
            // As with Name, a null symbol becomes an empty string, which is still used as a
            // BySymbol key.
            Symbol = symbol ?? string.Empty;
            UnicodeSymbol = unicodeSymbol ?? string.Empty;
            // A null cation symbol becomes empty. Nothing compares it with the cation part of
            // Symbol.
            CationSymbol = cationSymbol ?? string.Empty;
            CationId = cationId;
            // The count is taken as given, so zero or negative values pass through unchecked.
            CationCount = cationCount;
            // A null anion symbol becomes empty. Nothing compares it with the anion part of
            // Symbol.
            AnionSymbol = anionSymbol ?? string.Empty;
            AnionId = anionId;
            // Stored unchecked, like CationCount.
            AnionCount = anionCount;
        }

        /// <summary>
        /// Looks up by Name, ignoring case, and returns null if there is no match, so callers must
        /// check for null. Only Name is searched: Synonyms, Formula and UnicodeSymbol are not.
        /// Passing null throws ArgumentNullException from the dictionary instead of returning null.
        /// </summary>
        public static Electrolyte FromName(string name) =>
            ByName.TryGetValue(name, out Electrolyte e) ? e : null;
        /// <summary>
        /// Looks up by the combined cation/anion symbol, e.g. "K+1/Cl-1" returns Potassium
        /// Chloride. An unknown symbol gives null, and a null argument throws
        /// ArgumentNullException.
        /// </summary>
        public static Electrolyte FromSymbol(string symbol) =>
            BySymbol.TryGetValue(symbol, out Electrolyte e) ? e : null;

        /// <summary>
        /// Returns the display name, so lists and string formatting show e.g. "Sodium Chloride".
        /// FromName can take this text back to the same instance.
        /// </summary>
        public override string ToString() => Name;
    }
}
