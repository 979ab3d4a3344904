/*
 * Plain stand-in for the unavailable native engine (ions), not the real thing.
 * Ion and electrolyte ids, symbols and stoichiometry are those of src/Electrolyte/Electrolyte.cs
 * (the table of catalogue.c, tf_electrolyte_by_id). Activity model: Davies-type extended Debye-Hueckel
 * at 298.15 K (natural-log form); the osmotic coefficient is its Gibbs-Duhem partner,
 * ln aw = -phi * Mw * sum(m) and G^ex = R T sum(m_i (1 - phi + ln gamma_i)) per kg of water.
 */
#include "engine.h"
#include <strings.h>

static const double engb_A = 1.1744;          /* Debye-Hueckel A (ln basis) at 298.15 K, (kg/mol)^0.5 */
static const double engb_Mw = 0.018015268;    /* kg/mol water */
static const double engb_RT = 8.314462618 * 298.15;

/* Charge of a symbol: sum over '_' parts of z * n, where a part ends in +z or -z and may carry (n). */
static int engb_symbol_charge(const char *sym)
{
    int total = 0;
    const char *p = sym;
    while (*p) {
        const char *end = strchr(p, '_');
        size_t len = end ? (size_t)(end - p) : strlen(p);
        char part[64];
        if (len >= sizeof(part)) len = sizeof(part) - 1;
        memcpy(part, p, len);
        part[len] = 0;
        int rep = 1;
        char *paren = strchr(part, '(');
        if (paren) { rep = atoi(paren + 1); *paren = 0; }
        size_t l = strlen(part);
        size_t k = l;
        while (k > 0 && part[k - 1] >= '0' && part[k - 1] <= '9') k--;
        if (k > 0 && k < l && (part[k - 1] == '+' || part[k - 1] == '-')) {
            int z = atoi(part + k);
            total += rep * (part[k - 1] == '+' ? z : -z);
        }
        if (!end) break;
        p = end + 1;
    }
    return total;
}

/* Charge of ion id 1..68 from the electrolyte rows; 0 when the id is unknown. */
static int engb_ion_charge(int id)
{
    for (int i = 1; i <= tf_electrolyte_count(); i++) {
        const tf_electrolyte *e = tf_electrolyte_by_id(i);
        if (!e) continue;
        if (e->cation_id == id) return engb_symbol_charge(e->cation);
        if (e->anion_id == id) return engb_symbol_charge(e->anion);
    }
    return 0;
}

/* Davies function: ln gamma_i = -z_i^2 A f(I). */
static double engb_davies_f(double I)
{
    double s = sqrt(I);
    return s / (1.0 + s) - 0.3 * I;
}

/* (phi - 1) * sum(m) from the Gibbs-Duhem integral of the Davies expression. */
static double engb_osmotic_excess(double I)
{
    double s = sqrt(I);
    return -2.0 * engb_A * (I * s / (1.0 + s) - I + 2.0 * s - 2.0 * log(1.0 + s) - 0.15 * I * I);
}

/* Fills the point properties for up to three ions with molalities m[] and charges z[]. */
static void engb_ion_point(int nion, const double *m, const int *z, double I,
                           double *lng, double *phi, double *aw, double *gex)
{
    double sum_m = 0.0;
    for (int k = 0; k < nion; k++) sum_m += m[k];
    double f = engb_davies_f(I);
    for (int k = 0; k < nion; k++) lng[k] = -(double)(z[k] * z[k]) * engb_A * f;
    *phi = sum_m > 0.0 ? 1.0 + engb_osmotic_excess(I) / sum_m : 1.0;
    *aw = exp(-(*phi) * engb_Mw * sum_m);
    double g = 0.0;
    for (int k = 0; k < nion; k++) g += m[k] * (1.0 - *phi + lng[k]);
    *gex = engb_RT * g;
}

static int engb_gcd(int a, int b)
{
    a = abs(a); b = abs(b);
    while (b) { int t = a % b; a = b; b = t; }
    return a;
}

/* Mean ln gamma of the salt made of ions with charges za, zb (stoichiometry from the charges). */
static double engb_mean_lng(int za, int zb, double lnga, double lngb)
{
    int g = engb_gcd(za, zb);
    double na = abs(zb) / g, nb = abs(za) / g;
    return (na * lnga + nb * lngb) / (na + nb);
}

/* Checks the I range and the point count. */
static int engb_grid_ok(const double *imin, const double *imax, const int *n)
{
    return *n >= 1 && isfinite(*imin) && isfinite(*imax) && *imin >= 0.0 && *imax >= 0.0;
}

/* Ionic strength of point k on a linear grid (n = 1 gives imin). */
static double engb_grid(double imin, double imax, int n, int k)
{
    return n == 1 ? imin : imin + (imax - imin) * k / (double)(n - 1);
}

/* I carried per mol of an ion of charge z balanced by counter-ions of charge zc. */
static double engb_ion_factor(int z, int zc)
{
    return 0.5 * abs(z) * (abs(z) + abs(zc));
}

static void engb_pair(int z1, int z2, double imin, double imax, int n, double iv[], double m1[], double m2[],
                      double lns1[], double lns2[], double lng[], double phi[], double aw[], double gex[])
{
    for (int k = 0; k < n; k++) {
        double I = engb_grid(imin, imax, n, k);
        double m[2], l[2];
        int z[2] = { z1, z2 };
        m[0] = I / engb_ion_factor(z1, z2);
        m[1] = m[0] * abs(z1) / abs(z2);
        engb_ion_point(2, m, z, I, l, &phi[k], &aw[k], &gex[k]);
        iv[k] = I; m1[k] = m[0]; m2[k] = m[1];
        lns1[k] = l[0]; lns2[k] = l[1];
        lng[k] = engb_mean_lng(z1, z2, l[0], l[1]);
    }
}

/* Shared ion 1 (charge z1) with ions 2 and 3 (charges z2, z3); frac = share of I carried by ion 2 and its balancing ion 1. */
static void engb_trio(int z1, int z2, int z3, double frac, double imin, double imax, int n,
                      double iv[], double m1[], double m2[], double m3[], double lns1[], double lns2[], double lns3[],
                      double lng1[], double lng2[], double phi[], double aw[], double gex[])
{
    for (int k = 0; k < n; k++) {
        double I = engb_grid(imin, imax, n, k);
        double m[3], l[3];
        int z[3] = { z1, z2, z3 };
        m[1] = frac * I / engb_ion_factor(z2, z1);
        m[2] = (1.0 - frac) * I / engb_ion_factor(z3, z1);
        m[0] = (abs(z2) * m[1] + abs(z3) * m[2]) / abs(z1);
        engb_ion_point(3, m, z, I, l, &phi[k], &aw[k], &gex[k]);
        iv[k] = I; m1[k] = m[0]; m2[k] = m[1]; m3[k] = m[2];
        lns1[k] = l[0]; lns2[k] = l[1]; lns3[k] = l[2];
        lng1[k] = engb_mean_lng(z1, z2, l[0], l[1]);
        lng2[k] = engb_mean_lng(z1, z3, l[0], l[2]);
    }
}

void tf_ion_pair_curve_c(int *cation, int *anion, double *imin, double *imax, int *n,
                         double iv[], double m1[], double m2[], double lns1[], double lns2[], double lng[],
                         double phi[], double aw[], double gex[], int *stat)
{
    int zc = engb_ion_charge(*cation), za = engb_ion_charge(*anion);
    if (zc == 0 || za == 0) { *stat = ENGB_ION_BAD_ID; return; }
    if (zc < 0 || za > 0) { *stat = ENGB_ION_BAD_SIGN; return; }
    if (!engb_grid_ok(imin, imax, n)) { *stat = ENGB_ION_BAD_INPUT; return; }
    engb_pair(zc, za, *imin, *imax, *n, iv, m1, m2, lns1, lns2, lng, phi, aw, gex);
    *stat = 0;
}

void tf_ion_pair_electrolyte_curve_c(int *electrolyte, double *imin, double *imax, int *n,
                                     double iv[], double m1[], double m2[], double lns1[], double lns2[], double lng[],
                                     double phi[], double aw[], double gex[], int *stat)
{
    const tf_electrolyte *e = tf_electrolyte_by_id(*electrolyte);
    if (!e) { *stat = ENGB_ION_BAD_ID; return; }
    int zc = engb_symbol_charge(e->cation), za = engb_symbol_charge(e->anion);
    if (zc <= 0 || za >= 0 || zc * e->cation_count + za * e->anion_count != 0) { *stat = ENGB_ION_BAD_SIGN; return; }
    if (!engb_grid_ok(imin, imax, n)) { *stat = ENGB_ION_BAD_INPUT; return; }
    double nc = e->cation_count, na = e->anion_count;
    double unit_i = 0.5 * (nc * zc * zc + na * za * za);
    for (int k = 0; k < *n; k++) {
        double I = engb_grid(*imin, *imax, *n, k);
        double ms = I / unit_i, m[2] = { nc * ms, na * ms }, l[2];
        int z[2] = { zc, za };
        engb_ion_point(2, m, z, I, l, &phi[k], &aw[k], &gex[k]);
        iv[k] = I; m1[k] = m[0]; m2[k] = m[1];
        lns1[k] = l[0]; lns2[k] = l[1];
        lng[k] = (nc * l[0] + na * l[1]) / (nc + na);
    }
    *stat = 0;
}

void tf_ion_trio_curve_c(int *ion1, int *ion2, int *ion3, double *frac, double *imin, double *imax, int *n,
                         double iv[], double m1[], double m2[], double m3[], double lns1[], double lns2[], double lns3[],
                         double lng1[], double lng2[], double phi[], double aw[], double gex[], int *stat)
{
    int z1 = engb_ion_charge(*ion1), z2 = engb_ion_charge(*ion2), z3 = engb_ion_charge(*ion3);
    if (z1 == 0 || z2 == 0 || z3 == 0) { *stat = ENGB_ION_BAD_ID; return; }
    if ((z2 > 0) != (z3 > 0) || (z1 > 0) == (z2 > 0)) { *stat = ENGB_ION_BAD_SIGN; return; }
    if (!engb_grid_ok(imin, imax, n) || !(*frac >= 0.0 && *frac <= 1.0)) { *stat = ENGB_ION_BAD_INPUT; return; }
    engb_trio(z1, z2, z3, *frac, *imin, *imax, *n, iv, m1, m2, m3, lns1, lns2, lns3, lng1, lng2, phi, aw, gex);
    *stat = 0;
}

void tf_ion_trio_two_electrolytes_curve_c(int *e1, int *e2, double *frac, double *imin, double *imax, int *n,
                                          double iv[], double m1[], double m2[], double m3[],
                                          double lns1[], double lns2[], double lns3[], double lng1[], double lng2[],
                                          double phi[], double aw[], double gex[], int *stat)
{
    const tf_electrolyte *a = tf_electrolyte_by_id(*e1), *b = tf_electrolyte_by_id(*e2);
    if (!a || !b) { *stat = ENGB_ION_BAD_ID; return; }
    const char *s1, *s2, *s3;
    if (a->cation_id == b->cation_id) { s1 = a->cation; s2 = a->anion; s3 = b->anion; }
    else if (a->anion_id == b->anion_id) { s1 = a->anion; s2 = a->cation; s3 = b->cation; }
    else { *stat = ENGB_ION_NO_COMMON; return; }
    if (!engb_grid_ok(imin, imax, n) || !(*frac >= 0.0 && *frac <= 1.0)) { *stat = ENGB_ION_BAD_INPUT; return; }
    int z1 = engb_symbol_charge(s1), z2 = engb_symbol_charge(s2), z3 = engb_symbol_charge(s3);
    if (z1 == 0 || (z1 > 0) == (z2 > 0) || (z2 > 0) != (z3 > 0)) { *stat = ENGB_ION_BAD_SIGN; return; }
    /* With electroneutral rows the share of I of each electrolyte fixes the molalities as for the ion trio. */
    engb_trio(z1, z2, z3, *frac, *imin, *imax, *n, iv, m1, m2, m3, lns1, lns2, lns3, lng1, lng2, phi, aw, gex);
    *stat = 0;
}

/* Used by the hydrate part: water activity of a salt solution at molality m (mol salt / kg water). */
int engb_salt_water_activity(const char *name, double molality, double *aw)
{
    for (int i = 1; i <= tf_electrolyte_count(); i++) {
        const tf_electrolyte *e = tf_electrolyte_by_id(i);
        if (!e || (strcasecmp(e->name, name) != 0 && strcasecmp(e->formula, name) != 0)) continue;
        int zc = engb_symbol_charge(e->cation), za = engb_symbol_charge(e->anion);
        double m[2] = { e->cation_count * molality, e->anion_count * molality }, l[2], phi, g;
        int z[2] = { zc, za };
        double I = 0.5 * (m[0] * zc * zc + m[1] * za * za);
        engb_ion_point(2, m, z, I, l, &phi, aw, &g);
        return 1;
    }
    return 0;
}

/* Molar mass (g/mol) of a salt by name or formula, 0 when unknown. */
double engb_salt_molar_mass(const char *name)
{
    for (int i = 1; i <= tf_electrolyte_count(); i++) {
        const tf_electrolyte *e = tf_electrolyte_by_id(i);
        if (e && (strcasecmp(e->name, name) == 0 || strcasecmp(e->formula, name) == 0)) return e->mw;
    }
    return 0.0;
}
