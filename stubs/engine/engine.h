/*
 * engine.h - plain C stand-in for the unavailable native thermodynamic engine
 * (Subroutine.DllName). NOT the real engine: simple textbook models
 * (Wilson K-values, Rachford-Rice, ideal gas + Watson/Rackett liquid) so
 * that the C# library can run. Shared state and helpers of core.c,
 * catalogue.c, flash.c, envelope.c, hydrate.c (hydrates), solid.c (solids),
 * pseudo.c (pseudocomponents) and ions.c (ions).
 *
 * Conventions (those of the C# callers in src/Dll): strings are space padded, no NUL;
 * stat 0 ok, 1 only for "cancelled", errors >= 2; alerts int[16];
 * pressures MPa, temperatures K; feed slots 1-based in the API, 0-based
 * inside the arrays below; phase 0 = overall mixture.
 */
#ifndef TF_ENGINE_H
#define TF_ENGINE_H

#include <math.h>
#include <string.h>
#include <stdio.h>
#include <stdlib.h>

/* Everything declared here is internal to the stand-in: only the tf_*_c
   entry points (defined in the .c files, not declared here) are exported. */
#pragma GCC visibility push(hidden)

/* ---------------------------------------------------------------- sizes */
#define TF_MAXC      50   /* feed slots (TF_N_COMPS_MAX) */
#define TF_MAXPH      6   /* phases of one flash state (1..TF_MAXPH) */
#define TF_NCPROP    32   /* component properties 1..32 */
#define TF_NCPARAM    5   /* component parameters 1..5 */
#define TF_NCFLAG     4   /* component flags 1..4 */
#define TF_NPPROP    41   /* phase properties 1..41 */
#define TF_NPFLAG     7   /* phase flags 1..7 */
#define TF_NBIP       9   /* binary vectors 1..9 */
#define TF_NALERTS   16

/* ---------------------------------------------------------- status codes */
#define TF_OK              0
#define TF_CANCELLED       1   /* only after a callback set *cancel */
#define TF_ERR_ARG         2   /* invalid argument or index */
#define TF_ERR_NOFEED      3   /* no feed components / weights */
#define TF_ERR_NOTFOUND    4   /* unknown name, id or key */
#define TF_ERR_RANGE       6   /* value out of range / no solution in range */
#define TF_ERR_MODEL       7   /* model not valid for this feed */
#define TF_ERR_IO          8   /* file could not be written */
#define TF_ERR_NOSTATE     9   /* no flash state / phase index out of range */
#define TF_ERR_SIZE       10   /* too many components or buffer too small */
/* hydrate, solid, pseudocomponent and ion codes (texts in tf_hydrate_solid_pseudo_ion_status_message, hydrate.c) */
#define ENGB_NO_WATER        20
#define ENGB_NO_FORMER       21
#define ENGB_NO_HYDRATE_LINE 22
#define ENGB_BAD_INHIBITOR   23
#define ENGB_BAD_CONC        24
#define ENGB_NO_SOLID_FORMER 25
#define ENGB_BAD_TRANSITION  26
#define ENGB_BAD_SOLUTE      27
#define ENGB_BAD_RANGE       28
#define ENGB_PS_BAD_INPUT    29   /* a pseudocomponent with neither MW nor carbon number */
#define ENGB_ION_BAD_ID      30   /* unknown ion or electrolyte id */
#define ENGB_ION_BAD_SIGN    31   /* ions of the wrong or same sign */
#define ENGB_ION_NO_COMMON   32   /* two electrolytes without a common ion */
#define ENGB_ION_BAD_INPUT   33   /* ionic strength, fraction or point count out of range */
#define ENGB_HYDRATE_OFF     34

/* alerts (warnings) */
#define TF_ALERT_NO_CRITICAL        71203 /* envelope without critical point */
#define TF_ALERT_NO_SOLID_FORMER    71205 /* no solid-forming component */

/* ------------------------------------------------------------- ids */
#define TF_COMP_BUILTIN 1
#define TF_COMP_PSEUDO  2
#define TF_COMP_CUSTOM  3

#define TF_ID_WATER   18
#define TF_ID_NH2     15
#define TF_ID_EQH2    44   /* one slot; counts twice against the capacity */
#define TF_ID_OH2     45
#define TF_ID_PH2     46

/* phase types (parameter 1) */
#define TF_PHZ_LIQUID 1
#define TF_PHZ_VAPOUR 2
#define TF_PHZ_SOLID  3
#define TF_PHZ_HYDRATE 4
#define TF_PHZ_SUPERCRITICAL 5

/* phase flags (1-based) */
#define TF_PFLAG_FLUID   1
#define TF_PFLAG_VAPOUR  2
#define TF_PFLAG_SOLID   3
#define TF_PFLAG_HYDRATE 4
#define TF_PFLAG_PORTION 5   /* has thermodynamic-factor matrix / Dll.Id.HasThermodynamicFactors */
#define TF_PFLAG_TERNARY 6   /* a third liquid phase; these flashes form at most one liquid, so never set */
#define TF_PFLAG_LIQUID  7   /* Dll.Id.IsLiquid */

/* component properties (1-based, as in src/PureFluid/ComponentProperty.cs) */
#define TF_CP_TC     1
#define TF_CP_PC     2
#define TF_CP_DC     3
#define TF_CP_OMEGA  4
#define TF_CP_MW     5
#define TF_CP_MW2    6
#define TF_CP_TTP    7
#define TF_CP_PTP    8
#define TF_CP_TB     9
#define TF_CP_TM    10
#define TF_CP_LHV   11
#define TF_CP_HFUS  12
#define TF_CP_CPFUS 13
#define TF_CP_VFUS  14
#define TF_CP_LJEPS 15
#define TF_CP_LJSIG 16
#define TF_CP_ZRA   17   /* Rackett compressibility */
#define TF_CP_TSS1  18   /* 18..25: (T, dH) x 4 solid-solid transitions */
#define TF_CP_VC    26   /* critical volume m3/mol */
#define TF_CP_ZC    27
#define TF_CP_DIPOLE 28  /* debye */
#define TF_CP_SG    29   /* specific gravity 60F/60F */
#define TF_CP_CN    30   /* carbon number */
#define TF_CP_VLIQ  32   /* liquid molar volume at 298 K, m3/mol */

/* phase properties (1-based, as in src/Dll/PhaseProperty.cs) */
#define TF_PP_MOLE   1
#define TF_PP_MASS   2
#define TF_PP_MW     3
#define TF_PP_RHO    4
#define TF_PP_RHOM   5
#define TF_PP_P      6
#define TF_PP_T      7
#define TF_PP_S      9
#define TF_PP_H     10
#define TF_PP_U     11
#define TF_PP_G     12
#define TF_PP_A     13
#define TF_PP_Z     14
#define TF_PP_CP    15
#define TF_PP_CV    16
#define TF_PP_W     17
#define TF_PP_JT    18
#define TF_PP_V     19

/* fluid model ids (src/Models/FluidModel.cs) */
#define TF_FLUID_PR78 20
#define TF_FLUID_SRK 21
#define TF_FLUID_PR76 29
#define TF_FLUID_CPAPR 30
#define TF_FLUID_CPASRK 31

#define TF_RGAS 8.314462618

/* --------------------------------------------------------- catalogue */
typedef struct {
    int id;
    const char *name;       /* exact catalogue name */
    const char *formula;
    const char *cas;
    const char *synonyms;   /* '|' separated */
    const char *iupac;
    const char *smiles;
    double mw;              /* g/mol */
    double tc, pc, omega;   /* K, MPa, - */
    double tb, tm;          /* K */
    double ttp, ptp;        /* K, MPa */
    double hfus;            /* J/mol */
    double zra;             /* Rackett Z */
    double dipole;          /* debye */
    double cp[4];           /* ideal-gas Cp = a + bT + cT^2 + dT^3, J/(mol K) */
    int solid_former;       /* 1 if it may form a (wax/ice) solid in mixtures */
    int hydrate_former;     /* 1 = member of set 5 */
} tf_builtin;

const tf_builtin *tf_builtin_by_id(int id);      /* NULL if unknown */
int tf_builtin_id_by_name(const char *name);     /* name or synonym, case-insensitive; 0 if unknown */
/* property idx (TF_CP_* numbering) of a built-in entry; NaN if unknown */
double tf_builtin_property(const tf_builtin *b, int idx);

/* electrolytes of src/Electrolyte/Electrolyte.cs, ids 1..210 */
typedef struct {
    int id;
    const char *name;          /* e.g. "Sodium Chloride" */
    const char *cas;
    const char *formula;       /* ASCII, e.g. "CaCl2" */
    double mw;                 /* g/mol */
    const char *cation;        /* symbol, e.g. "Ca+2" */
    int cation_id, cation_count;
    const char *anion;         /* symbol, e.g. "Cl-1" */
    int anion_id, anion_count;
} tf_electrolyte;
const tf_electrolyte *tf_electrolyte_by_id(int id);   /* NULL if unknown */
const char *tf_electrolyte_name(int id);              /* NULL if unknown */
int tf_electrolyte_count(void);                       /* 210 */
/* ids of built-in set 8 (hydrate inhibitors) and electrolyte set 2 (inhibitor salts) */
int tf_set_members(int comp_type, int set_id, const int **ids); /* returns count, -1 if unknown */

/* ------------------------------------------------------------- feed */
typedef struct {
    char name[65];          /* NUL-terminated copy, trimmed */
    int builtin_id;         /* 0 unless built-in */
    int kind;               /* TF_COMP_* */
    int can_form_solid;
    double prop[TF_NCPROP + 1];   /* 1-based, TF_CP_*; NaN if unknown */
    int param[TF_NCPARAM + 1];    /* 1-based; 4 = Cp terms, 5 = Cp model */
    int flag[TF_NCFLAG + 1];      /* 1-based */
    double cp[7];                 /* vector 1: Cp = sum cp[k] T^k, J/(mol K) */
    double vec2[47];              /* vector 2 */
    double vec3[17];              /* vector 3 */
    double pseudo[21];            /* rows of Pseudocomponent.DllPropertyArray if kind pseudo */
    char solid_type[65];          /* pseudo solid-model name */
} tf_comp;

typedef struct {
    int n;                        /* slots in use */
    tf_comp c[TF_MAXC];
    double z[TF_MAXC];            /* normalised mole fractions */
    int have_weights;
    int req_fluid, req_solid, req_transport, req_hyd_model, req_hyd_type; /* as sent (0 = auto) */
    int fluid, solid, transport, hyd_model, hyd_type;  /* concrete models */
    double water_activity;        /* default 1 */
    double bip[TF_NBIP][TF_MAXC][TF_MAXC][6];  /* [C0,CT,CT2,CInvT,Tmin,Tmax], symmetric */
    int version;                  /* incremented on every feed change */
} tf_feed;

extern tf_feed tf_g_feed;

/* slot (0-based) of the first component with this builtin id, -1 if none */
int tf_slot_of_builtin(int id);
/* 0-based slot of water, -1 if none */
int tf_water_slot(void);
/* molar mass of a 0-based slot, g/mol (>0) */
double tf_comp_mw(int i);
/* copies the feed mole fractions; z has tf_g_feed.n entries */
void tf_feed_z(double *z);
/* ortho:para equilibrium ratio of hydrogen at T */
double tf_eqh2_ratio(double T);
/* re-derive concrete models after a feed change */
void tf_feed_choose_models(void);

/* ---------------------------------------------------- pure properties */
double tf_psat(int i, double T);                      /* MPa, Lee-Kesler; extrapolated above Tc */
double tf_cp_ig(int i, double T);                     /* J/(mol K) */
double tf_h_ig(int i, double T);                      /* J/mol, ref 298.15 K */
double tf_s_ig(int i, double T);                      /* J/(mol K) at 0.1 MPa, ref 298.15 K */
double tf_hvap(int i, double T);                      /* J/mol, Watson; 0 above Tc */
double tf_vliq(int i, double T);                      /* m3/mol, Rackett */

/* ------------------------------------------------------- flash state */
typedef struct {
    char name[65];                 /* NUL-terminated, e.g. "Vapour", "Liquid" */
    int type;                      /* TF_PHZ_* */
    int flags[TF_NPFLAG + 1];      /* 1-based */
    double beta;                   /* mole amount fraction of the total */
    double x[TF_MAXC];             /* mole fractions (vector 1) */
    double w[TF_MAXC];             /* mass fractions (vector 2) */
    double fug[TF_MAXC];           /* fugacity MPa (vector 3) */
    double phi[TF_MAXC];           /* fugacity coefficient (vector 4) */
    double hyd[3][TF_MAXC];        /* vectors 5,6,7: hydration number, small/large cage occupancy */
    double prop[TF_NPPROP + 1];    /* 1-based, basis 1 (per mol) */
} tf_phase;

typedef struct {
    int valid;
    double p, T;
    int nph;                       /* phases 1..nph */
    tf_phase ph[TF_MAXPH + 1];     /* ph[0] = overall */
} tf_state;

extern tf_state tf_g_state;

/* PT flash of the current feed into tf_g_state (calls tf_hook_after_flash
   after the VLE split and then recomputes the overall phase).
   alerts may be NULL. Returns stat. */
int tf_pt_flash(double p, double T, int *alerts);
/* VLE split only: vapour fraction and phase compositions (no state change).
   Returns beta (0..1); x,y may be NULL. */
double tf_vle_split(double p, double T, const double *z, double *x, double *y);
/* saturation lines of composition z (NULL = feed at T), same K-values as
   the flash: bubble (bubble=1) or dew temperature at p within [tlo,thi],
   lowest bubble/dew pressure at T within [pmin,pmax]; NaN if none */
double tf_sat_temperature(const double *z, double p, int bubble, double tlo, double thi);
double tf_sat_pressure(const double *z, double T, int bubble, double pmin, double pmax);
/* convergence pressure (MPa) and critical-point estimate of composition z */
double tf_conv_pressure(const double *z);
void tf_crit_point(const double *z, double *T, double *p);
/* cubic-EOS molar density (mol/m3) of a fluid of composition x (liquid root if liq) */
double tf_fluid_density(const double *x, double p, double T, int liq);
/* fill the derived properties of a fluid phase (type liquid/vapour) from
   ph->x at (p,T): mass fr., MW, density, H, S, Cp, fugacities, ... */
void tf_fluid_phase_props(tf_phase *ph, double p, double T);
/* fill the properties of a solid or hydrate phase (type 3/4) from ph->x at
   (p,T): liquid-like volume, enthalpy/entropy lowered by the enthalpy of
   fusion (water: ice), no transport; sets flags Solid/Hydrate by type */
void tf_solid_phase_props(tf_phase *ph, double p, double T);
/* append an empty phase (returns NULL when full); caller sets name, type,
   flags, beta, x[], prop[] and then calls tf_state_finish() */
tf_phase *tf_state_add_phase(void);
/* normalise phase amounts, compute mass fractions / mass amounts / MW of
   every phase and rebuild the overall phase 0 */
void tf_state_finish(void);
/* mass fractions from mole fractions of the feed slots */
void tf_mole_to_mass(const double *x, double *w);

/* hook (hydrate.c): called by tf_pt_flash after the VLE split (tf_g_state
   holds the fluid phases, not yet finished); adds hydrate/solid phases and
   rescales the fluid phase amounts */
void tf_hook_after_flash(double p_MPa, double T_K);
/* hook (solid.c): called on every feed change */
void tf_hook_feed_reset(void);
/* status texts of the hydrate, solid, pseudocomponent and ion codes (20..34); NULL if unknown */
const char *tf_hydrate_solid_pseudo_ion_status_message(int code);

/* ------------------------------------------- hydrates, solids, ions */
int engb_salt_water_activity(const char *name, double molality, double *aw);  /* ions.c */
double engb_salt_molar_mass(const char *name);                                /* ions.c */
int engb_hydrate_structure(void);                                             /* hydrate.c */
double engb_hydrate_temperature(double p);
int engb_hydrate_split(double p, double T, const double *z, double *xh, double *occ_s, double *occ_l, double *beta);
void engb_remove_from_fluid(const double *r);
void engb_solids_after_flash(double p, double T);                             /* solid.c */

/* ------------------------------------------------------------ strings */
/* space-pad src into a len-byte field (no NUL, ASCII only) */
void tf_put_str(char *dst, int len, const char *src);
/* copy a len-byte input field into out[len+1], trim trailing blanks/NULs */
void tf_get_str(const char *src, int len, char *out);
int tf_strieq(const char *a, const char *b);

/* ------------------------------------------------------------- alerts */
void tf_clear_alerts(int *alerts);            /* zero all 16 (NULL ok) */
void tf_add_alert(int *alerts, int code);     /* first free entry, no duplicates */

/* ---------------------------------------------------------- callbacks */
typedef void (*tf_progress_curve)(int *event, int *current, int *total,
                                  double *p_MPa, double *T_K, int *cancel);
typedef void (*tf_progress_env)(int *event, int *current, int *total,
                                int *boundary, int *boundaries, char *label,
                                int *evaluations, int *cancel);
/* call a curve callback (NULL ok); returns 1 if cancel was set */
int tf_curve_cb(tf_progress_curve cb, int event, int current, int total,
                double p, double T);

#define TF_NAN (nan(""))

#pragma GCC visibility pop

#endif
