using System;

namespace ThermoFAST.Dll
{
    /// <summary>
    /// Integer codes exchanged with the native engine. Each value must equal the engine's own code,
    /// so entries must not be renumbered.
    /// </summary>
    public static class Enum
    {
        public const int TF_ATTR_TYP_PROPERTY = 1;
        public const int TF_ATTR_TYP_PARAMETER = 2;
        public const int TF_ATTR_TYP_FLAG = 3;
        public const int TF_ATTR_TYP_STRING = 4;
        public const int TF_ATTR_TYP_PROPERTY_VECTOR = 5;
        public const int TF_ATTR_TYP_PARAMETER_VECTOR = 6;
        public const int TF_ATTR_TYP_FLAG_VECTOR = 7;
        public const int TF_ATTR_TYP_PROPERTY_MATRIX = 8;
        public const int TF_ATTR_TYP_PARAMETER_MATRIX = 9;
        public const int TF_ATTR_TYP_FLAG_MATRIX = 10;
        public const int TF_BASIS_TYP_TOTAL = 0;
        public const int TF_BASIS_TYP_MOLAR = 1;
        public const int TF_BASIS_TYP_MASS = 2;
        /// <summary>
        /// The values 0 to 2 select automatic or cubic rule sets, and 10 to 12 select
        /// user-specified ones. BipType uses the same numbers, so both must change together.
        /// </summary>
        public const int TF_BIP_TYP_AUTO = 0;
        public const int TF_BIP_TYP_VLE = 1;
        public const int TF_BIP_TYP_SFE = 2;
        public const int TF_BIP_TYP_USR_AUTO = 10;
        public const int TF_BIP_TYP_USR_VLE = 11;
        public const int TF_BIP_TYP_USR_HLM = 12;
        public const int TF_CLIENT_TYPE_DEFAULT = 0;
        public const int TF_CLIENT_TYPE_WOLFRAM = 1;
        public const int TF_CLIENT_TYPE_CAPE_OPEN = 2;
        /// <summary>
        /// These match the FlashType values one for one. Calculator casts FlashType.PT to int for
        /// the flash call, so the two lists must stay identical.
        /// </summary>
        public const int TF_FLASH_TYP_PT = 1;
        public const int TF_FLASH_TYP_BBL_T = 2;
        public const int TF_FLASH_TYP_DEW_T = 3;
        public const int TF_FLASH_TYP_BBL_P = 4;
        public const int TF_FLASH_TYP_DEW_P = 5;
        public const int TF_FLASH_TYP_PH = 6;
        public const int TF_FLASH_TYP_TD = 7;
        /// <summary>
        /// The fluid model codes are not contiguous, so a model cannot be found by counting through
        /// a range.
        /// </summary>
        public const int TF_MDL_FLD_REF = 1;
        public const int TF_MDL_FLD_GERG = 10;
        public const int TF_MDL_FLD_EOS_LNG = 11;
        public const int TF_MDL_FLD_H2_GERG = 12;
        public const int TF_MDL_FLD_H2_REF = 13;
        public const int TF_MDL_FLD_EOS_CG = 14;
        public const int TF_MDL_FLD_GERG_FAST = 19;
        public const int TF_MDL_FLD_PR78 = 20;
        public const int TF_MDL_FLD_SRK = 21;
        public const int TF_MDL_FLD_QC_PR = 22;
        public const int TF_MDL_FLD_VDW = 28;
        public const int TF_MDL_FLD_PR76 = 29;
        public const int TF_MDL_FLD_CPA_PR = 30;
        public const int TF_MDL_FLD_CPA_SRK = 31;
        public const int TF_FLD_MDL_TYP_NONE = 0;
        public const int TF_FLD_MDL_TYP_CUBIC = 1;
        public const int TF_FLD_MDL_TYP_QCC = 2;
        public const int TF_FLD_MDL_TYP_CPA = 3;
        public const int TF_FLD_MDL_TYP_HLM = 4;
        public const int TF_MDL_HYD_FRM_SI = 1;
        public const int TF_MDL_HYD_FRM_SII = 2;
        public const int TF_MDL_HYD_FRM_BOTH = 3;
        public const int TF_MDL_HYD_KONTOGEORGIS = 1;
        public const int TF_MDL_HYD_KUMARI = 2;
        public const int TF_MDL_HYD_HIELSCHER = 3;
        public const int TF_MDL_HYD_MAHABADIAN = 4;
        public const int TF_MDL_HYD_ZHU = 5;
        public const int TF_HYD_TYP_SI = 1;
        public const int TF_HYD_TYP_SII = 2;
        public const int TF_HYD_TYP_SH = 3;
        /// <summary>
        /// -1 and 0 sit below every model code defined here, which all start at 1, so they cannot
        /// be mistaken for a real model.
        /// </summary>
        public const int TF_MDL_NONE = -1;
        public const int TF_MDL_AUTO = 0;
        public const int TF_PHZ_HINT_AUTO = 0;
        public const int TF_PHZ_HINT_VAP = 1;
        public const int TF_PHZ_HINT_LIQ = 2;
        public const int TF_PHZ_HINT_VAP_MAX = 3;
        public const int TF_PHZ_HINT_LIQ_MIN = 4;
        /// <summary>
        /// Phase type codes start at 1, so 0 does not name a phase.
        /// </summary>
        public const int TF_PHZ_TYP_LIQUID = 1;
        public const int TF_PHZ_TYP_VAPOUR = 2;
        public const int TF_PHZ_TYP_SOLID = 3;
        public const int TF_PHZ_TYP_HYDRATE = 4;
        public const int TF_PHZ_TYP_SCF = 5;
        public const int TF_MDL_SLD_CLASSICAL = 1;
        public const int TF_MDL_SLD_HELMHOLTZ = 2;
        public const int TF_MDL_SLD_POYNTING = 3;
        public const int TF_MDL_TRANSPORT_RES = 1;
        public const int TF_MDL_TRANSPORT_ECS = 2;
        public const int TF_MDL_TRANSPORT_REF = 3;
    }

    /// <summary>Type of binary interaction parameters</summary>
    public enum BipType
    {
        ///<summary>Automatically choose implementation based on fluid model combination</summary>
        Automatic = 0,
        ///<summary>Use combining rule + BIPs for mixture-dependent alpha (vapour-liquid equilibrium)</summary>
        CubicVle = 1,
        ///<summary>Use combining rule + BIPs for solute-dependent alpha (solid-fluid equilibrium)</summary>
        CubicSfe = 2,
        ///<summary>Use user specified rule set with BIPs</summary>
        UserSpecified = 10,
        ///<summary>Use cubic with single BIP set</summary>
        UserCubicSingleSet = 11,
        ///<summary>Use a Helmholtz mixing model with BIPs</summary>
        UserHelmholtz = 12,
    }

    /// <summary>Type of flash to perform</summary>
    public enum FlashType
    {
        ///<summary>TP Flash</summary>
        PT = 1,
        ///<summary>Flash at a bubble line on a T-H or T-S diagram</summary>
        BubbleT = 2,
        ///<summary>Flash at a dew line on a T-H or T-S diagram</summary>
        DewT = 3,
        ///<summary>Flash at a bubble line on a P-H or P-S diagram</summary>
        BubbleP = 4,
        ///<summary>Flash at a dew line on a P-H or P-S diagram</summary>
        DewP = 5,
        ///<summary>Flash for a constant pressure and enthalpy</summary>
        PH = 6,
        ///<summary>Flash for a constant temperature and density</summary>
        TD = 7,
    }
}
