/*
 * Builds a fixed catalogue of 26 solid phase transition pathways, each created once as a static
 * instance carrying its table number, display name, description, two flags and a minimum component
 * count. The private constructor registers every instance in two static dictionaries, so FromName
 * and FromId can map a name string or a pathway number back to the shared instance, returning null
 * when nothing matches. Registration happens during static initialization, so the lookup
 * dictionaries must be created before the first pathway and Items must come after the last one.
 * Transition uses FromName to resolve the type string it receives, and TransitionTable drops rows
 * whose name does not resolve.
 */
using System.Collections.Generic;

namespace ThermoFAST.Solid {
    /// <Summary>
    /// This class maps the phase transition table given in the following references:
    /// 
    ///  P. W. Baker and I.-W. May.Calculation of the solid - liquid - vapour locus in multicomponent systems.P. R. Soc.A:Math.Phys., 445(1922) : 343–357, 1994.
    ///  
    /// This reference considers several solid retrograde transitions that were not outlined in the article by Baker & May
    /// and also rectifies several of the transition types that hard coded in the original table.
    /// </Summary>
    public class BakerMayPathway
    {
        /// <summary>
        /// Pathway number from the classification table, 1 to 26; it is the key in IdLookup, and
        /// the order of Items follows it.
        /// </summary>
        public int Id               { get; set; }
        /// <summary>
        /// Pathways 1 to 6, 16 and 17 are created with this flag set; every other pathway has it
        /// cleared.
        /// </summary>
        public bool CanBeHset       { get; set; }
        /// <summary>
        /// Set for pathway 5, for 7 to 15 and for 18 to 26. Pathway 5 is the only one with both
        /// flags set, and no pathway has both cleared.
        /// </summary>
        public bool CanBeBelowHset  { get; set; }
        /// <summary>
        /// 1 for pathways 1 and 2, 2 for pathways 3 to 15 and 3 for pathways 16 to 26.
        /// </summary>
        public int MinimumComponentCount {get; set;}
        /// <summary>
        /// Exact key used by FromName and the text returned by ToString. It often differs from the
        /// static property name, e.g. SveToSleSlve is registered as "SVE to SLE".
        /// </summary>
        public string Name          { get;set;}
        /// <summary>
        /// Explanatory text for the pathway; the retrograde behaviour that many descriptions
        /// mention is explained once in RetrogradeBehaviourDescription.
        /// </summary>
        public string Description   { get; set; }

        /// <summary>
        /// Matches the whole string case-sensitively with the default string comparer, so "vle to
        /// sve" or "VLE to SVE " with a trailing space returns null rather than VleToSve. A null
        /// name makes ContainsKey throw ArgumentNullException instead of returning null.
        /// TransitionTable rewrites "SVLE" to "SLVE" before this lookup because every registered
        /// name uses the SLVE spelling.
        /// </summary>
        public static BakerMayPathway FromName(string name){
            if (NameLookup.ContainsKey(name)){
                return NameLookup[name];
            }
            // Unknown names return null rather than throwing; Transition stores that null in Type,
            // and TransitionTable then skips the row.
            return null;
        }

        /// <summary>
        /// Valid ids are 1 to 26; 0, negatives and 27 or above return null. For example FromId(4)
        /// returns VleToSve.
        /// </summary>
        public static BakerMayPathway FromId(int id){
            if (IdLookup.ContainsKey(id)){
                return IdLookup[id];
            }
            return null;
        }

        /// <summary>
        /// Returning Name means string formatting and any display of a pathway object show its
        /// table name rather than the type name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Get-only instance property with an initializer, so every pathway carries the same text
        /// and it is read through any instance rather than statically.
        /// </summary>
        public string RetrogradeBehaviourDescription { get; } = "Retrograde behaviour is a common term used throughout the different transitions and refers to a decrease in the amount of a given phase with decreasing temperature, in contrast to normal behaviour, where the amount of that phase would otherwise increase as the temperature is lowered. This is conceptually similar to retrograde condensation1. For example, the normal behaviour of a solid-liquid system is to increase the amount of solid as the temperature decreases; however, in mixtures a retrograde behaviour can be found where the amount of solid present decreases as the temperature is lowered. As a conceptual example, consider a mixture at equilibrium with vapour, liquid and solid phases initially present. Upon cooling, as components in the vapour phase begin to liquefy there could be more solvent (or liquid) to help re-dissolve the solute back into solution, thus producing retrograde behaviour of the solid. Solid retrograde behaviour is also possible in the absence of a vapour phase. Consider the isobaric cooling of a solid-liquid system where the normal behaviour of forming additional solid would cause the remaining liquid to become excessively volatile for the system pressure. Increasing the amount of solid with cooling (i.e. normal behaviour) would then require a more extreme type of retrograde behaviour, namely the formation of a vapour phase with a reduction in temperature. Such a system would likely be unstable as the remaining, richer liquid could re-dissolve the solid, and then the heavy liquid could absorb some of the vapour phase. Rather than allow the formation of a vapour phase upon a reduction in temperature, the solid phase instead redissolves in such systems, exhibiting solid retrograde behaviour.";

        /// <summary>
        /// Private, so the 26 static pathways below are the only instances. Registering with
        /// Dictionary.Add means a repeated name or id throws during static initialization, which
        /// leaves the whole type unusable; each new pathway therefore needs a fresh id and a unique
        /// name.
        /// </summary>
        private BakerMayPathway(int id, string name, string description, bool canBeHset, bool canBeBelowHset,  int minimumComponentCount){
            Id                  = id;
            Name                = name;
            Description         = description;
            CanBeHset           = canBeHset;
            CanBeBelowHset      = canBeBelowHset;
            MinimumComponentCount = minimumComponentCount;
            NameLookup.Add(Name, this);
            // The name key is added first, so if that Add throws on a duplicate, nothing reaches
            // IdLookup for this instance.
            IdLookup.Add(Id, this);
        }
        
        /// <summary>
        /// Static initializers run in textual order, so these two dictionaries must stay above the
        /// pathway declarations. If they were moved below them, the constructor would call Add on
        /// null and the type would fail to initialize.
        /// </summary>
        private static readonly Dictionary<string, BakerMayPathway> NameLookup = new Dictionary<string, BakerMayPathway>();
        /// <summary>
        /// Keyed by Id and filled by the same constructor call as NameLookup, so both hold the same
        /// 26 instances.
        /// </summary>
        private static readonly Dictionary<int, BakerMayPathway> IdLookup = new Dictionary<int, BakerMayPathway>();

        //-------------------------------------------------------------------------
        // All available pathways taken from the table given by the following article:
        //
        //  P. W. Baker and I.-W. May.Calculation of the solid - liquid - vapour locus in multicomponent systems.P. R. Soc.A:Math.Phys., 445(1922) : 343–357, 1994.
        //--------------------------------------------------------------------------
        public static BakerMayPathway LiquidToSolid { get; } = new BakerMayPathway(1, "Liquid to Solid", "The liquid to solid transition is the most common for pure components as the solidification point usually occurs at a temperature below the fluid’s saturation temperature for a given pressure, as shown by pathway #1 in the Baker-May classification table*. This transition creates a solid-liquid equilibrium boundary line. Alternatively, this transition can occur at a binary system’s eutectic point, where the composition produces the mixture’s lowest melting temperature at a given pressure.", true, false, 1);
        /// <summary>
        /// Arguments follow constructor order: id, name, description, CanBeHset, CanBeBelowHset and
        /// minimum component count. Each id equals the pathway number quoted in its description.
        /// </summary>
        public static BakerMayPathway VapourToSolid { get; } = new BakerMayPathway(2, "Vapour to Solid", "The vapour to solid transition occurs in components that undergo sublimation as shown by pathway #2 in the Baker-May classification table*, where the component’s saturation temperature would otherwise be below its melting point as seen in the low pressure region for carbon dioxide. This phase transition creates a solid-vapour equilibrium boundary.",true, false, 1);
        public static BakerMayPathway VapourToSve  { get; } = new BakerMayPathway(3, "Vapour to SVE", "Transition between a vapour and solid-vapour region as shown by pathway #3 in the Baker-May classification table*. This phase transition occurs when the solute's volatility is significantly different to that of the solvent. A vapour-liquid equilibrium region might often appear upon cooling instead of a solid-vapour equilibrium region. In some systems, however, the condensed phase contains compounds that are sufficiently heavy to solidify rather than form a liquid at this temperature.",true, false, 2);
        public static BakerMayPathway VleToSve    { get; } = new BakerMayPathway(4, "VLE to SVE", "Transition from a vapour-liquid equilibrium region to a solid-vapour equilibrium region through a solid-liquid-vapour equilibrium boundary: see pathway #4 in the Baker-May classification table*. Upon cooling, a heavy solute compound in the liquid phase is able to solidify. Upon precipitation the remaining liquid phase solvent is sufficiently volatile that it flashes into a single vapour phase.",true, false, 2);
        /// <summary>
        /// The only pathway created with both CanBeHset and CanBeBelowHset set.
        /// </summary>
        public static BakerMayPathway LiquidToSle { get; } = new BakerMayPathway(5, "Liquid to SLE", "Transition from a single-phase liquid region to a solid-liquid equilibrium region: see pathway #5 in the Baker-May classification table*. This is one of the most common types of transition involving a solid phase and, when it is the highest solid equilibrium temperature, it is also known as the liquidus point. This transition can also occur at lower temperatures: for example, upon cooling a solid-vapour equilibrium region may go through a dew-point transition, with the resulting liquid phase able to completely re-dissolve the solid solute. Further cooling at constant pressure may then force the system through a bubble point, producing a single liquid phase, after which further reductions in temperature would eventually result in the formation of a solid-liquid equilibrium condition.",true, true,  2);
        public static BakerMayPathway LiquidToSleLiquidRetrograde { get; } = new BakerMayPathway(6, "Liquid to SLE (Liquid Retrograde)", "Transition from a single-phase liquid region to a solid-liquid equilibrium region, within which further reductions in temperature produce a liquid phase with increasing volatility: see pathway #6 in the Baker-May classification table*.",true, false, 2);
        /// <summary>
        /// The property name ends in SveSlve, but the registered Name is "SLE (Liquid Retrograde)
        /// to SVE", and FromName only matches the latter.
        /// </summary>
        public static BakerMayPathway SleLiquidRetrogradeToSveSlve { get; } = new BakerMayPathway(7, "SLE (Liquid Retrograde) to SVE", "Transition from a solid-liquid equilibrium region to a solid-vapour equilibrium region through a solid-liquid-vapour equilibrium boundary: see pathway #7 in the Baker-May classification table*. The liquid in the SLE region exhibits retrograde behaviour, as does the vapour in the SVE region, with the amount of solid present decreasing with decreasing temperature.",false, true,   2);
        public static BakerMayPathway SveToSleSlve { get; } = new BakerMayPathway(8, "SVE to SLE", "Transition from a solid-vapour equilibrium region to a solid-liquid equilibrium region through a solid-liquid-vapour equilibrium boundary: see pathway #8 in the Baker-May classification table*. Possible transition when the gaseous solvent reaches its bubble point upon cooling at constant pressure and condenses into directly to a liquid.",false, true, 2);
        public static BakerMayPathway SveToSleSolidRetrograde { get; } = new BakerMayPathway(9, "SVE to SLE (Solid Retrograde)", "Transition between a solid-vapour and a solid-liquid region through the creation of a solid-liquid-vapour boundary line: see pathway #9 in the Baker-May classification table*. The solid phase in the SLE region exhibits retrograde behaviour at temperature below the SLVE line.",false, true, 2);
        /// <summary>
        /// Pathways 10 and 11, as their descriptions state, change only whether a region's
        /// behaviour is retrograde or normal, without a change in which phases are present.
        /// </summary>
        public static BakerMayPathway SleSolidRetrogradeToSleNormal { get; } = new BakerMayPathway(10, "SLE (Solid Retrograde) to SLE (Normal)", "A retrograde-only transition in which a solid-liquid equilibrium region where the behaviour of the solid is initially retrograde (decreasing amount with decreasing temperature) changes to normal behaviour (increasing amount of solid with decreasing temperature). See pathway #10 in the Baker-May classification table*.",false, true, 2);
        public static BakerMayPathway SveToSveSolidRetrograde { get; } = new BakerMayPathway(11, "SVE to SVE (Solid Retrograde)", "A retrograde-only transition in which a solid-vapour region exhibiting normal behaviour (increasing amount of solid with decreasing temperature) converts to retrograde behaviour (decreasing amount with decreasing temperature). See pathway #11 in the Baker-May classification table*.",false, true,  2);
        public static BakerMayPathway SveToVleSlve { get; } = new BakerMayPathway(12, "SVE to VLE", "Transition from a solid-vapour equilibrium region to a vapour-liquid equilibrium region creating an SLVE boundary line: see pathway #12 in the Baker-May classification table*. The solid in the SVE region will exhibit retrograde behaviour (decreasing amount of solid with decreasing temperature) until all the solid is redissolved.",false, true,  2);
        /// <summary>
        /// Although no solid appears or disappears here, the pathway is registered like any other,
        /// so FromName and FromId resolve it.
        /// </summary>
        public static BakerMayPathway VleToLiquid { get; } = new BakerMayPathway(13, "VLE to Liquid", "The boundary between the vapour-liquid and liquid region. This non-solid phase transition is included because it can occur at a lower temperature than the highest solid equilibrium temperature: see pathway #13 in the Baker-May classification table*. It corresponds to a vapour-liquid bubble point that occurs after the initial solid had been redissolved at a higher temperature following liquefaction of the solvent.",false, true,   2);
        public static BakerMayPathway SleSolidRetrogradeToLiquid { get; } = new BakerMayPathway(14, "SLE (Solid Retrograde) to Liquid", "Transition from a solid-liquid equilibrium region to a liquid phase only region as shown by pathway #14 in the Baker-May classification table*. The solid in the SLE region undergoes retrograde behaviour (decreasing amount of solid with decreasing temperature) until all the solid is redissolved.",false, true,  2);
        public static BakerMayPathway SveToLiquid { get; } = new BakerMayPathway(15, "SVE to Liquid", "Transition from a solid-vapour equilibrium region to a liquid phase only region as shown by pathway #15 in the Baker-May classification table*. The solid in the SVE region undergoes retrograde behaviour (decreasing amount of solid with decreasing temperature) until all the solid is redissolved. One reason that a VLE region does not occur before the appearance of a single liquid phase could be the most volatile component in the solvent reaches its pure saturation temperature, which prevents a co-existing vapour phase from being established.",false, true, 2);
        /// <summary>
        /// Pathways 16 to 26 require at least three components; 16 and 17 are the only ones among
        /// them created with CanBeHset set.
        /// </summary>
        public static BakerMayPathway VleToSlveLiquidRetrograde { get; } = new BakerMayPathway(16, "VLE to SLVE (Liquid Retrograde)", "Transition from a vapour-liquid equilibrium region to a solid-liquid-vapour equilibrium region: see pathway #16 in the Baker-May classification table*. The liquid in the SLVE phase exhibits retrograde behaviour (decreasing amount of solid with decreasing temperature).",true, false,  3);
        public static BakerMayPathway VleToSlve { get; } = new BakerMayPathway(17, "VLE to SLVE", "Transition from a vapour-liquid equilibrium region to a solid-liquid-vapour equilibrium region: see pathway #17 in the Baker-May classification table*. This phase transition can occur in multi-component mixtures when the solute’s pure melting temperature is located at within or near the mixture’s vapour-liquid region.",true, false, 3);
        public static BakerMayPathway SleLiquidRetrogradeToSlve { get; } = new BakerMayPathway(18, "SLE (Liquid Retrograde) to SLVE", "Transition from a solid-liquid equilibrium region to a solid-liquid-vapour equilibrium region: see pathway #18 in the Baker-May classification table*. The liquid in the SLE phase exhibits retrograde behaviour (decreasing amount of solid with decreasing temperature).",false, true, 3);
        public static BakerMayPathway SleLiquidRetrogradeToSlveLiquidRetrograde { get; } = new BakerMayPathway(19, "SLE (Liquid Retrograde) to SLVE (Liquid Retrograde)", "Transition from a solid-liquid equilibrium region to a solid-liquid-vapour equilibrium region: see pathway #19 in the Baker-May classification table*. Both regions exhibit liquid retrograde behaviour (decreasing amount of solid with decreasing temperature) until (ultimately) all the liquid flashes into the vapour phase.",false, true, 3);
        public static BakerMayPathway SlveLiquidRetrogradeToSve { get; } = new BakerMayPathway(20, "SLVE (Liquid Retrograde) to SVE", "Transition from a solid-liquid-vapour equilibrium region to a solid-vapour equilibrium region: see pathway #20 in the Baker-May classification table*. The liquid in the SLVE region exhibits liquid retrograde behaviour (decreasing amount of solid with decreasing temperature) until all the liquid flashes into the vapour phase.",false, true, 3);
        public static BakerMayPathway SlveToSleSolidRetrograde { get; } = new BakerMayPathway(21, "SLVE to SLE (Solid Retrograde)", "Transition from a solid-liquid equilibrium region to a solid-liquid-vapour equilibrium region through a solid-liquid-vapour equilibrium boundary: see pathway #21 in the Baker-May classification table*. The liquid in the SLE region exhibits liquid retrograde behaviour (decreasing amount of solid with decreasing temperature) at lower temperatures.",false, true, 3);
        public static BakerMayPathway SlveToSle { get; } = new BakerMayPathway(22, "SLVE to SLE", "Transition from a vapour-liquid-solid equilibrium region to a solid-liquid equilibrium region as indicated by pathway #22 in the Baker-May classification table*.",false, true, 3);
        public static BakerMayPathway SveToSlve { get; } = new BakerMayPathway(23, "SVE to SLVE", "Transition from a solid-vapour equilibrium region to a solid-liquid-vapour equilibrium region, as indicated by pathway #23 in the Baker-May classification table*.",false, true, 3);
        public static BakerMayPathway SveToSlveSolidRetrograde { get; } = new BakerMayPathway(24, "SVE to SLVE (Solid Retrograde)", "Transition from a solid-vapour equilibrium region to solid-liquid-vapour equilibrium region: see pathway #24 in the Baker-May classification table*. The solid in the SLVE region exhibits retrograde behaviour (decreasing amount of solid with decreasing temperature).",false, true, 3);
        public static BakerMayPathway SlveSolidRetrogradeToLiquid { get; } = new BakerMayPathway(25, "SLVE (Solid Retrograde) to Liquid", "Transition from a solid-liquid-vapour equilibrium region to a liquid phase only region: see pathway #25 in the Baker-May classification table*. The solid in the SLVE region exhibits retrograde behaviour (decreasing amount of solid with decreasing temperature). A possible reason that two phases disappear simultaneously rather than creating a VLE region is that the most volatile component in the solvent reaches its pure saturation temperature which prevents a co-existing vapour phase from forming.",false, true, 3);
        /// <summary>
        /// Last registered pathway; FromId returns null for any id above 26.
        /// </summary>
        public static BakerMayPathway SlveSolidRetrogradeToVle { get; } = new BakerMayPathway(26, "SLVE (Solid Retrograde) to VLE", "Transition from a solid-liquid-vapour equilibrium region to a vapour-liquid equilibrium region: see pathway #26 in the Baker-May classification table. The solid in the SLVE region exhibits retrograde behaviour (decreasing amount of solid with decreasing temperature).",false, true, 3);

        /// <summary>
        /// Lists all 26 pathways in id order, so Items[n - 1] has Id n. It is initialized after
        /// every pathway property because a static initializer placed above them would read null
        /// and put nulls into the list.
        /// </summary>
        public static List<BakerMayPathway> Items { get; } = new List<BakerMayPathway>
        {
            LiquidToSolid, VapourToSolid, VapourToSve, VleToSve, LiquidToSle,
            LiquidToSleLiquidRetrograde, SleLiquidRetrogradeToSveSlve, SveToSleSlve, SveToSleSolidRetrograde, SleSolidRetrogradeToSleNormal,
            SveToSveSolidRetrograde, SveToVleSlve, VleToLiquid, SleSolidRetrogradeToLiquid, SveToLiquid, 
            VleToSlveLiquidRetrograde, VleToSlve, SleLiquidRetrogradeToSlve, SleLiquidRetrogradeToSlveLiquidRetrograde, SlveLiquidRetrogradeToSve,
            SlveToSleSolidRetrograde, SlveToSle, SveToSlve, SveToSlveSolidRetrograde, SlveSolidRetrogradeToLiquid,
            SlveSolidRetrogradeToVle
        };
    }
}
