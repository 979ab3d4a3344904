/*
 * Plain stand-in for the unavailable native engine (pseudocomponents), not the real thing.
 * Estimation uses simple textbook correlations: Riazi-Daubert (1980) Tb, Tc, Pc from MW and SG,
 * Edmister acentric factor, Pitzer-type Zc for the critical density, a Soreide-type SG trend,
 * Won (1986) fusion data, and a PINA split from the SG excess over an n-paraffin trend.
 * Layouts (as Pseudocomponents/Calculator.cs sends them): leading dimension 50, row r of pseudo i at r*50+i.
 */
#include "engine.h"

#define ENGB_PS_LD 50
#define ENGB_PS_ROWS 21

static int engb_has(double v) { return isfinite(v) && v > 0.0; }

/* Specific gravity trend of petroleum cuts (Soreide type). */
static double engb_sg_trend(double mw)
{
    double d = mw - 66.0;
    if (d < 1.0) d = 1.0;
    return 0.2855 + 0.29 * pow(d, 0.13);
}

/* Fusion properties for a solid model id (10, 11, 13, 14); Won (1986) based. */
static void engb_fusion(int model, double mw, double sg, double paraffin, double *tm, double *dh, double *dcp, double *dv)
{
    *tm = 374.5 + 0.02617 * mw - 20172.0 / mw;
    *dh = 0.1426 * mw * (*tm) * 4.184;                           /* cal/mol -> J/mol */
    *dcp = 0.0;
    *dv = 0.1 * (mw / 1000.0) / (sg * 1000.0);                   /* 10 % of the liquid molar volume, m3/mol */
    if (model == 10) *dcp = (0.3033 * mw - 4.635e-4 * mw * (*tm)) * 4.184;
    else if (model == 13) *dh *= paraffin;                       /* only the paraffinic part crystallises */
    else if (model == 14) *dv = 0.0;
}

/* Estimates all 21 rows for one pseudocomponent; returns 0 when MW and CN are both missing. */
static int engb_estimate_one(double frac, double mw, double sg, double cn, int method, int solid, double *col, int ld)
{
    for (int r = 0; r < ENGB_PS_ROWS; r++) col[r * ld] = 0.0;
    col[0] = frac;
    if (method == 5 && engb_has(cn)) { mw = 14.0 * cn - 4.0; sg = NAN; }
    if (!engb_has(mw) && engb_has(cn)) mw = 14.0 * cn - 4.0;
    if (!engb_has(mw)) {
        for (int r = 1; r < ENGB_PS_ROWS; r++) if (r < 9 || r > 12) col[r * ld] = NAN;
        return 0;
    }
    if (!engb_has(cn)) cn = (mw + 4.0) / 14.0;
    if (!engb_has(sg)) sg = engb_sg_trend(mw);

    /* Riazi-Daubert (1980), Tb in degrees Rankine, Pc in psia. */
    double tb_r = pow(mw / (4.5673e-5 * pow(sg, -1.0164)), 1.0 / 2.1962);
    double tc_r = 24.2787 * pow(tb_r, 0.58848) * pow(sg, 0.3596);
    double pc_psia = 3.12281e9 * pow(tb_r, -2.3125) * pow(sg, 2.3201);
    double tb = tb_r / 1.8, tc = tc_r / 1.8, pc = pc_psia * 0.00689475729;
    double omega = 3.0 / 7.0 * log10(pc / 0.101325) / (tc / tb - 1.0) - 1.0;
    double zc = 0.2918 - 0.0928 * omega;
    double dc = pc * 1e6 / (zc * 8.314462618 * tc);

    /* PINA: the SG excess over an n-paraffin trend shifts the cut towards naphthenes and aromatics. */
    double p, i, n, a;
    if (method == 21) { p = i = n = a = 0.25; }
    else {
        double d = (sg - (0.86 - 17.0 / mw)) / 0.25;
        if (d < 0.0) d = 0.0;
        if (d > 1.0) d = 1.0;
        p = 0.6 * (1.0 - d); i = 0.4 * (1.0 - d); n = 0.6 * d; a = 0.4 * d;
    }
    double tm, dh, dcp, dv;
    engb_fusion(solid, mw, sg, p + i, &tm, &dh, &dcp, &dv);

    col[1 * ld] = mw;
    col[2 * ld] = sg * 1000.0 / 1.001;
    col[3 * ld] = tc;
    col[4 * ld] = pc;
    col[5 * ld] = omega;
    col[6 * ld] = dc;
    col[7 * ld] = tb;
    col[8 * ld] = cn;
    col[13 * ld] = tm;
    col[14 * ld] = dh;
    col[15 * ld] = dcp;
    col[16 * ld] = dv;
    col[17 * ld] = p;
    col[18 * ld] = i;
    col[19 * ld] = n;
    col[20 * ld] = a;
    return 1;
}

void tf_estimate_pseudo_c(const double *in, int *npsc, const int *intyp, int *mdlf, double *out, int *stat)
{
    (void)mdlf;
    int np = *npsc;
    if (np > ENGB_PS_LD) np = ENGB_PS_LD;
    for (int k = 0; k < ENGB_PS_ROWS * ENGB_PS_LD; k++) out[k] = 0.0;
    *stat = 0;
    for (int c = 0; c < np; c++) {
        double frac = in[0 * ENGB_PS_LD + c], mw = in[1 * ENGB_PS_LD + c];
        double sg = in[2 * ENGB_PS_LD + c] * 1.001 / 1000.0, cn = in[4 * ENGB_PS_LD + c];
        if (!engb_estimate_one(frac, mw, sg, cn, intyp[c], intyp[*npsc + c], out + c, ENGB_PS_LD))
            *stat = ENGB_PS_BAD_INPUT;
    }
}

void tf_pseudo_lump_c(const double *in, int *npsc, int *npsfin, int *nh, int *mdlf, int *sldtyp,
                      double *out, double *cnint, double *mwint, int *stat)
{
    (void)nh; (void)mdlf;
    int np = *npsc, ld = ENGB_PS_LD;
    if (np > ENGB_PS_LD) np = ENGB_PS_LD;
    for (int k = 0; k < ENGB_PS_ROWS * ENGB_PS_LD; k++) out[k] = 0.0;
    for (int c = 0; c < *npsc; c++) { cnint[c] = 0.0; mwint[c] = c < np ? in[1 * ld + c] : 0.0; }
    *stat = 0;
    if (np <= 0) return;

    /* Carbon number of each input (estimated from MW when missing), then order by it. */
    int order[ENGB_PS_LD];
    double cn[ENGB_PS_LD];
    for (int c = 0; c < np; c++) {
        order[c] = c;
        cn[c] = engb_has(in[8 * ld + c]) ? in[8 * ld + c] : (in[1 * ld + c] + 4.0) / 14.0;
        if (!isfinite(cn[c])) cn[c] = 0.0;
    }
    for (int a = 1; a < np; a++)
        for (int b = a; b > 0 && cn[order[b]] < cn[order[b - 1]]; b--) { int t = order[b]; order[b] = order[b - 1]; order[b - 1] = t; }

    int nl = *npsfin;
    if (nl > np) nl = np;
    if (nl < 1) nl = 1;

    /* Contiguous ranges of nearly equal size in carbon-number order. */
    for (int l = 0; l < nl; l++) {
        int first = l * np / nl, last = (l + 1) * np / nl;   /* [first, last) */
        double z = 0.0, w[ENGB_PS_LD];
        for (int k = first; k < last; k++) z += in[order[k]] > 0.0 ? in[order[k]] : 0.0;
        for (int k = first; k < last; k++) {
            double f = in[order[k]] > 0.0 ? in[order[k]] : 0.0;
            w[k] = z > 0.0 ? f / z : 1.0 / (last - first);
        }
        double *col = out + l;
        col[0] = z;
        int avg_rows[] = { 1, 3, 4, 5, 7, 8, 17, 18, 19, 20 };
        for (size_t r = 0; r < sizeof(avg_rows) / sizeof(avg_rows[0]); r++) {
            double s = 0.0;
            for (int k = first; k < last; k++) s += w[k] * in[avg_rows[r] * ld + order[k]];
            col[avg_rows[r] * ld] = s;
        }
        /* SG from additive volumes; critical density from additive critical volumes. */
        double mass = 0.0, vol = 0.0, vc = 0.0;
        for (int k = first; k < last; k++) {
            int c = order[k];
            double mw = in[1 * ld + c], sg = in[2 * ld + c] * 1.001 / 1000.0, dc = in[6 * ld + c];
            mass += w[k] * mw;
            vol += w[k] * mw / sg;
            vc += w[k] / dc;
        }
        double sg = mass / vol;
        col[2 * ld] = sg * 1000.0 / 1.001;
        col[6 * ld] = 1.0 / vc;
        double tm, dh, dcp, dv;
        engb_fusion(*sldtyp, col[1 * ld], sg, col[17 * ld] + col[18 * ld], &tm, &dh, &dcp, &dv);
        col[13 * ld] = tm;
        col[14 * ld] = dh;
        col[15 * ld] = dcp;
        col[16 * ld] = dv;
        /* Lump label: the lowest carbon number of the range, at least 1, so it is never zero. */
        double lo = floor(cn[order[first]] + 0.5);
        if (lo < 1.0) lo = 1.0;
        if (l > 0 && lo <= cnint[l - 1]) lo = cnint[l - 1] + 1.0;
        cnint[l] = lo;
    }
}
