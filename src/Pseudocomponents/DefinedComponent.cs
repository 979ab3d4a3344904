using System.Collections.Generic;

namespace ThermoFAST.Pseudocomponents
{
    public class DefinedComponent
    {
        /// <summary>
        /// Gets the element with the defined identifier
        /// </summary>
        /// <param name="id">The id of the element being searched</param>
        /// <returns>The element with the corresponding Id</returns>
        public static DefinedComponent FromId(string id)
        {
            // The match is exact and case-sensitive under the default string comparer. An unknown
            // id returns null rather than throwing, but a null id throws from ContainsKey.
            if (IdLookup.ContainsKey(id))
            {
                return IdLookup[id];
            }
            return null;
        }
        /// <summary>
        /// Gets the element with the corresponding name
        /// </summary>
        /// <param name="name">The name of the element being searched</param>
        /// <returns>The element with the corresponding name</returns>
        public static DefinedComponent FromName(string name)
        {
            // The match is exact and case-sensitive, so "n-hexane" will not find "n-Hexane". An
            // unknown name returns null, and a null name throws.
            if (NameLookup.ContainsKey(name))
            {
                return NameLookup[name];
            }
            return null;
        }

        /// <summary>
        /// Identifier of the defined component
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Name of the defined component
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Every instance registers itself in both lookups as it is built. A second component with
        /// the same Id or Name makes Dictionary.Add throw while the type initializes, and the whole
        /// class then becomes unusable.
        /// </summary>
        private DefinedComponent(string _id, string _name)
        {
            Id = _id;
            Name = _name;
            IdLookup.Add(Id, this);
            NameLookup.Add(Name, this);
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// These two dictionaries must stay declared above the component fields. Static
        /// initializers run in textual order, so if they were moved below, the constructor would
        /// run while they are still null.
        /// </summary>
        private static readonly Dictionary<string, DefinedComponent> IdLookup = new Dictionary<string, DefinedComponent>();
        private static readonly Dictionary<string, DefinedComponent> NameLookup = new Dictionary<string, DefinedComponent>();

        /// <summary>
        /// Defined n-Hexane component
        /// </summary>
        public static readonly DefinedComponent C6Paraffin = new DefinedComponent("C6P", "n-Hexane");
        /// <summary>
        /// Defined 2-Methylpentane component
        /// </summary>
        public static readonly DefinedComponent C6IsoParaffin = new DefinedComponent("C6I", "2-Methylpentane");
        /// <summary>
        /// Defined Cyclopentane component
        /// </summary>
        public static readonly DefinedComponent C6Naphthene = new DefinedComponent("C6N", "Cyclopentane");

        /// <summary>
        /// Defined n-Heptane component
        /// </summary>
        public static readonly DefinedComponent C7Paraffin = new DefinedComponent("C7P", "n-Heptane");
        /// <summary>
        /// Defined 2-Methylhexane component
        /// </summary>
        public static readonly DefinedComponent C7IsoParaffin = new DefinedComponent("C7I", "2-Methylhexane");
        /// <summary>
        /// Defined Cyclohexane component
        /// </summary>
        public static readonly DefinedComponent C7Naphthene = new DefinedComponent("C7N", "Cyclohexane");
        /// <summary>
        /// Defined Benzene component
        /// </summary>
        public static readonly DefinedComponent C7Aromatic = new DefinedComponent("C7A", "Benzene");

        /// <summary>
        /// Defined n-Octane component
        /// </summary>
        public static readonly DefinedComponent C8Paraffin = new DefinedComponent("C8P", "n-Octane");
        /// <summary>
        /// Defined 2-Methylheptane component
        /// </summary>
        public static readonly DefinedComponent C8IsoParaffin = new DefinedComponent("C8I", "2-Methylheptane");
        /// <summary>
        /// Defined cis-1,3-Dimethylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C8Naphthene = new DefinedComponent("C8N", "cis-1,3-Dimethylcyclohexane");
        /// <summary>
        /// Defined Toluene component
        /// </summary>
        public static readonly DefinedComponent C8Aromatic = new DefinedComponent("C8A", "Toluene");

        /// <summary>
        /// Defined n-Nonane component
        /// </summary>
        public static readonly DefinedComponent C9Paraffin = new DefinedComponent("C9P", "n-Nonane");
        /// <summary>
        /// Defined 3-Methyloctane component
        /// </summary>
        public static readonly DefinedComponent C9IsoParaffin = new DefinedComponent("C9I", "3-Methyloctane");
        /// <summary>
        /// Defined 1,1,2-Trimethylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C9Naphthene = new DefinedComponent("C9N", "1,1,2-Trimethylcyclohexane");
        /// <summary>
        /// Defined p-Xylene component
        /// </summary>
        public static readonly DefinedComponent C9Aromatic = new DefinedComponent("C9A", "p-Xylene");

        /// <summary>
        /// Defined n-Decane component
        /// </summary>
        public static readonly DefinedComponent C10Paraffin = new DefinedComponent("C10P", "n-Decane");
        /// <summary>
        /// Defined 2,3-Dimethyloctane component
        /// </summary>
        public static readonly DefinedComponent C10IsoParaffin = new DefinedComponent("C10I", "2,3-Dimethyloctane");
        /// <summary>
        /// Defined Isobutylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C10Naphthene = new DefinedComponent("C10N", "Isobutylcyclohexane");
        /// <summary>
        /// Defined 1,2,3,5-Tetramethylbenzene component
        /// </summary>
        public static readonly DefinedComponent C10Aromatic = new DefinedComponent("C10A", "1,2,3,5-Tetramethylbenzene");

        /// <summary>
        /// Defined Undecane component
        /// </summary>
        public static readonly DefinedComponent C11Paraffin = new DefinedComponent("C11P", "Undecane");
        /// <summary>
        /// Defined 3-Ethylnonane component
        /// </summary>
        public static readonly DefinedComponent C11IsoParrafin = new DefinedComponent("C11I", "3-Ethylnonane");
        /// <summary>
        /// Defined Pentylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C11Naphthene = new DefinedComponent("C11N", "Pentylcyclohexane");
        /// <summary>
        /// Defined 1-Ethyl-2-propylbenzene component
        /// </summary>
        public static readonly DefinedComponent C11Aromatic = new DefinedComponent("C11A", "1-Ethyl-2-propylbenzene");

        /// <summary>
        /// Defined Dodecane component
        /// </summary>
        public static readonly DefinedComponent C12Paraffin = new DefinedComponent("C12P", "Dodecane");
        /// <summary>
        /// Defined 2,2,3,3-Tetramethyloctane component
        /// </summary>
        public static readonly DefinedComponent C12IsoParaffin = new DefinedComponent("C12I", "2,2,3,3-Tetramethyloctane");
        /// <summary>
        /// Defined Heptylcyclopentane component
        /// </summary>
        public static readonly DefinedComponent C12Naphthene = new DefinedComponent("C12N", "Heptylcyclopentane");
        /// <summary>
        /// Defined Cyclohexylbenzene component
        /// </summary>
        public static readonly DefinedComponent C12Aromatic = new DefinedComponent("C12A", "Cyclohexylbenzene");

        /// <summary>
        /// Defined Tridecane component
        /// </summary>
        public static readonly DefinedComponent C13Paraffin = new DefinedComponent("C13P", "Tridecane");
        /// <summary>
        /// Defined 2-Methyldodecane component
        /// </summary>
        public static readonly DefinedComponent C13IsoParaffin = new DefinedComponent("C13I", "2-Methyldodecane");
        /// <summary>
        /// Defined Heptylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C13Naphthene = new DefinedComponent("C13N", "Heptylcyclohexane");
        /// <summary>
        /// Defined Heptylbenzene component
        /// </summary>
        public static readonly DefinedComponent C13Aromatic = new DefinedComponent("C13A", "Heptylbenzene");

        /// <summary>
        /// Defined Tetradecane component
        /// </summary>
        public static readonly DefinedComponent C14Paraffin = new DefinedComponent("C14P", "Tetradecane");
        /// <summary>
        /// Defined 2,3-Dimethyldodecane component
        /// </summary>
        public static readonly DefinedComponent C14IsoParaffin = new DefinedComponent("C14I", "2,3-Dimethyldodecane");
        /// <summary>
        /// Defined Octylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C14Naphthene = new DefinedComponent("C14N", "Octylcyclohexane");
        /// <summary>
        /// Defined Octylbenzene component
        /// </summary>
        public static readonly DefinedComponent C14Aromatic = new DefinedComponent("C14A", "Octylbenzene");

        /// <summary>
        /// Defined n-Pentadecane component
        /// </summary>
        public static readonly DefinedComponent C15Paraffin = new DefinedComponent("C15P", "Pentadecane");
        /// <summary>
        /// Defined n-Hexadecane component
        /// </summary>
        public static readonly DefinedComponent C16Paraffin = new DefinedComponent("C16P", "Hexadecane");
        /// <summary>
        /// Defined n-Heptadecane component
        /// </summary>
        public static readonly DefinedComponent C17Paraffin = new DefinedComponent("C17P", "Heptadecane");
        /// <summary>
        /// Defined n-Octadecane component
        /// </summary>
        public static readonly DefinedComponent C18Paraffin = new DefinedComponent("C18P", "Octadecane");
        /// <summary>
        /// Defined n-Nonadecane component
        /// </summary>
        public static readonly DefinedComponent C19Paraffin = new DefinedComponent("C19P", "Nonadecane");
        /// <summary>
        /// Defined n-Eicosane component
        /// </summary>
        public static readonly DefinedComponent C20Paraffin = new DefinedComponent("C20P", "Eicosane");
        /// <summary>
        /// Defined n-Heneicosane component
        /// </summary>
        public static readonly DefinedComponent C21Paraffin = new DefinedComponent("C21P", "Heneicosane");
        /// <summary>
        /// Defined n-Docosane component
        /// </summary>
        public static readonly DefinedComponent C22Paraffin = new DefinedComponent("C22P", "Docosane");
        /// <summary>
        /// Defined n-Tricosane component
        /// </summary>
        public static readonly DefinedComponent C23Paraffin = new DefinedComponent("C23P", "Tricosane");
        /// <summary>
        /// Defined n-Tetracosane component
        /// </summary>
        public static readonly DefinedComponent C24Paraffin = new DefinedComponent("C24P", "Tetracosane");
        /// <summary>
        /// Defined n-Pentacosane component
        /// </summary>
        public static readonly DefinedComponent C25Paraffin = new DefinedComponent("C25P", "Pentacosane");
        /// <summary>
        /// Defined n-Hexacosane component
        /// </summary>
        public static readonly DefinedComponent C26Paraffin = new DefinedComponent("C26P", "Hexacosane");
        /// <summary>
        /// Defined n-Heptacosane component
        /// </summary>
        public static readonly DefinedComponent C27Paraffin = new DefinedComponent("C27P", "Heptacosane");
        /// <summary>
        /// Defined n-Octacosane component
        /// </summary>
        public static readonly DefinedComponent C28Paraffin = new DefinedComponent("C28P", "Octacosane");
        /// <summary>
        /// Defined n-Nonacosane component
        /// </summary>
        public static readonly DefinedComponent C29Paraffin = new DefinedComponent("C29P", "Nonacosane");
        /// <summary>
        /// Defined n-Triacontane component
        /// </summary>
        public static readonly DefinedComponent C30Paraffin = new DefinedComponent("C30P", "Triacontane");
        /// <summary>
        /// Defined n-Hentriacontane component
        /// </summary>
        public static readonly DefinedComponent C31Paraffin = new DefinedComponent("C31P", "Hentriacontane");
        /// <summary>
        /// Defined n-Dotriacontane component
        /// </summary>
        public static readonly DefinedComponent C32Paraffin = new DefinedComponent("C32P", "Dotriacontane");
        /// <summary>
        /// Defined n-Tritriacontane component
        /// </summary>
        public static readonly DefinedComponent C33Paraffin = new DefinedComponent("C33P", "Tritriacontane");
        /// <summary>
        /// Defined n-Tetratriacontane component
        /// </summary>
        public static readonly DefinedComponent C34Paraffin = new DefinedComponent("C34P", "Tetratriacontane");
        /// <summary>
        /// Defined n-Pentatriacontane component
        /// </summary>
        public static readonly DefinedComponent C35Paraffin = new DefinedComponent("C35P", "Pentatriacontane");
        /// <summary>
        /// Defined n-Hexatriacontane component
        /// </summary>
        public static readonly DefinedComponent C36Paraffin = new DefinedComponent("C36P", "Hexatriacontane");
        /// <summary>
        /// Defined n-Heptatriacontane component
        /// </summary>
        public static readonly DefinedComponent C37Paraffin = new DefinedComponent("C37P", "Heptatriacontane");
        /// <summary>
        /// Defined n-Octatriacontane component
        /// </summary>
        public static readonly DefinedComponent C38Paraffin = new DefinedComponent("C38P", "Octatriacontane");
        /// <summary>
        /// Defined n-Nonatriacontane component
        /// </summary>
        public static readonly DefinedComponent C39Paraffin = new DefinedComponent("C39P", "Nonatriacontane");
        /// <summary>
        /// Defined n-Tetracontane component
        /// </summary>
        public static readonly DefinedComponent C40Paraffin = new DefinedComponent("C40P", "Tetracontane");

        /// <summary>
        /// Defined Nonylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C15Naphthene = new DefinedComponent("C15N", "Nonylcyclohexane");
        /// <summary>
        /// Defined Decylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C16Naphthene = new DefinedComponent("C16N", "Decylcyclohexane");
        /// <summary>
        /// Defined Undecylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C17Naphthene = new DefinedComponent("C17N", "Undecylcyclohexane");
        /// <summary>
        /// Defined Dodecylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C18Naphthene = new DefinedComponent("C18N", "Dodecylcyclohexane");
        /// <summary>
        /// Defined Tridecylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C19Naphthene = new DefinedComponent("C19N", "Tridecylcyclohexane");
        /// <summary>
        /// Defined Tetradecylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C20Naphthene = new DefinedComponent("C20N", "Tetradecylcyclohexane");
        /// <summary>
        /// Defined Pentadecylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C21Naphthene = new DefinedComponent("C21N", "Pentadecylcyclohexane");
        /// <summary>
        /// Defined Hexadecylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C22Naphthene = new DefinedComponent("C22N", "Hexadecylcyclohexane");
        /// <summary>
        /// Defined Heptadecylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C23Naphthene = new DefinedComponent("C23N", "Heptadecylcyclohexane");
        /// <summary>
        /// Defined Octadecylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C24Naphthene = new DefinedComponent("C24N", "Octadecylcyclohexane");
        /// <summary>
        /// Defined Nonadecylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C25Naphthene = new DefinedComponent("C25N", "Nonadecylcyclohexane");
        /// <summary>
        /// Defined Eicosylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C26Naphthene = new DefinedComponent("C26N", "Eicosylcyclohexane");
        /// <summary>
        /// Defined Heneicosylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C27Naphthene = new DefinedComponent("C27N", "Heneicosylcyclohexane");
        /// <summary>
        /// Defined Docosylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C28Naphthene = new DefinedComponent("C28N", "Docosylcyclohexane");
        /// <summary>
        /// Defined Tricosylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C29Naphthene = new DefinedComponent("C29N", "Tricosylcyclohexane");
        /// <summary>
        /// Defined Tetracosylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C30Naphthene = new DefinedComponent("C30N", "Tetracosylcyclohexane");
        /// <summary>
        /// Defined Pentacosylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C31Naphthene = new DefinedComponent("C31N", "Pentacosylcyclohexane");
        /// <summary>
        /// Defined Hexacosylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C32Naphthene = new DefinedComponent("C32N", "Hexacosylcyclohexane");
        /// <summary>
        /// Defined Heptacosylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C33Naphthene = new DefinedComponent("C33N", "Heptacosylcyclohexane");
        /// <summary>
        /// Defined Octacosylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C34Naphthene = new DefinedComponent("C34N", "Octacosylcyclohexane");
        /// <summary>
        /// Defined Nonacosylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C35Naphthene = new DefinedComponent("C35N", "Nonacosylcyclohexane");
        /// <summary>
        /// Defined Triacontylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C36Naphthene = new DefinedComponent("C36N", "Triacontylcyclohexane");
        /// <summary>
        /// Defined Hentriacontylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C37Naphthene = new DefinedComponent("C37N", "Hentriacontylcyclohexane");
        /// <summary>
        /// Defined Dotriacontylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C38Naphthene = new DefinedComponent("C38N", "Dotriacontylcyclohexane");
        /// <summary>
        /// Defined Tritriacontylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C39Naphthene = new DefinedComponent("C39N", "Tritriacontylcyclohexane");
        /// <summary>
        /// Defined Tetratriacontylcyclohexane component
        /// </summary>
        public static readonly DefinedComponent C40Naphthene = new DefinedComponent("C40N", "Tetratriacontylcyclohexane");

        /// <summary>
        /// Defined Nonylbenzene component
        /// </summary>
        public static readonly DefinedComponent C15Aromatic = new DefinedComponent("C15A", "Nonylbenzene");
        /// <summary>
        /// Defined Decylbenzene component
        /// </summary>
        public static readonly DefinedComponent C16Aromatic = new DefinedComponent("C16A", "Decylbenzene");
        /// <summary>
        /// Defined Undecylbenzene component
        /// </summary>
        public static readonly DefinedComponent C17Aromatic = new DefinedComponent("C17A", "Undecylbenzene");
        /// <summary>
        /// Defined Dodecylbenzene component
        /// </summary>
        public static readonly DefinedComponent C18Aromatic = new DefinedComponent("C18A", "Dodecylbenzene");
        /// <summary>
        /// Defined Tridecylbenzene component
        /// </summary>
        public static readonly DefinedComponent C19Aromatic = new DefinedComponent("C19A", "Tridecylbenzene");
        /// <summary>
        /// Defined Tetradecylbenzene component
        /// </summary>
        public static readonly DefinedComponent C20Aromatic = new DefinedComponent("C20A", "Tetradecylbenzene");
        /// <summary>
        /// Defined Pentadecylbenzene component
        /// </summary>
        public static readonly DefinedComponent C21Aromatic = new DefinedComponent("C21A", "Pentadecylbenzene");
        /// <summary>
        /// Defined Hexadecylbenzene component
        /// </summary>
        public static readonly DefinedComponent C22Aromatic = new DefinedComponent("C22A", "Hexadecylbenzene");
        /// <summary>
        /// Defined Heptadecylbenzene component
        /// </summary>
        public static readonly DefinedComponent C23Aromatic = new DefinedComponent("C23A", "Heptadecylbenzene");
        /// <summary>
        /// Defined Octadecylbenzene component
        /// </summary>
        public static readonly DefinedComponent C24Aromatic = new DefinedComponent("C24A", "Octadecylbenzene");
        /// <summary>
        /// Defined Nonadecylbenzene component
        /// </summary>
        public static readonly DefinedComponent C25Aromatic = new DefinedComponent("C25A", "Nonadecylbenzene");
        /// <summary>
        /// Defined Eicosylbenzene component
        /// </summary>
        public static readonly DefinedComponent C26Aromatic = new DefinedComponent("C26A", "Eicosylbenzene");
        /// <summary>
        /// Defined Heneicosylbenzene component
        /// </summary>
        public static readonly DefinedComponent C27Aromatic = new DefinedComponent("C27A", "Heneicosylbenzene");
        /// <summary>
        /// Defined Docosylbenzene component
        /// </summary>
        public static readonly DefinedComponent C28Aromatic = new DefinedComponent("C28A", "Docosylbenzene");
        /// <summary>
        /// Defined Tricosylbenzene component
        /// </summary>
        public static readonly DefinedComponent C29Aromatic = new DefinedComponent("C29A", "Tricosylbenzene");
        /// <summary>
        /// Defined Tetracosylbenzene component
        /// </summary>
        public static readonly DefinedComponent C30Aromatic = new DefinedComponent("C30A", "Tetracosylbenzene");
        /// <summary>
        /// Defined Pentacosylbenzene component
        /// </summary>
        public static readonly DefinedComponent C31Aromatic = new DefinedComponent("C31A", "Pentacosylbenzene");
        /// <summary>
        /// Defined Hexacosylbenzene component
        /// </summary>
        public static readonly DefinedComponent C32Aromatic = new DefinedComponent("C32A", "Hexacosylbenzene");
        /// <summary>
        /// Defined Heptacosylbenzene component
        /// </summary>
        public static readonly DefinedComponent C33Aromatic = new DefinedComponent("C33A", "Heptacosylbenzene");
        /// <summary>
        /// Defined Octacosylbenzene component
        /// </summary>
        public static readonly DefinedComponent C34Aromatic = new DefinedComponent("C34A", "Octacosylbenzene");
        /// <summary>
        /// Defined Nonacosylbenzene component
        /// </summary>
        public static readonly DefinedComponent C35Aromatic = new DefinedComponent("C35A", "Nonacosylbenzene");
        /// <summary>
        /// Defined Triacontylbenzene component
        /// </summary>
        public static readonly DefinedComponent C36Aromatic = new DefinedComponent("C36A", "Triacontylbenzene");
        /// <summary>
        /// Defined Hentriacontylbenzene component
        /// </summary>
        public static readonly DefinedComponent C37Aromatic = new DefinedComponent("C37A", "Hentriacontylbenzene");
        /// <summary>
        /// Defined Dotriacontylbenzene component
        /// </summary>
        public static readonly DefinedComponent C38Aromatic = new DefinedComponent("C38A", "Dotriacontylbenzene");
        /// <summary>
        /// Defined Tritriacontylbenzene component
        /// </summary>
        public static readonly DefinedComponent C39Aromatic = new DefinedComponent("C39A", "Tritriacontylbenzene");
        /// <summary>
        /// Defined Tetratriacontylbenzene component
        /// </summary>
        public static readonly DefinedComponent C40Aromatic = new DefinedComponent("C40A", "Tetratriacontylbenzene");
    }
}
