/*
 * Plain stand-in for the unavailable native engine (solids), not the real thing.
 *
 * Ideal solubility of each solid-forming feed component (flagged can_form_solid, with a melting
 * point): ln x = -dHfus/R (1/T - 1/Tm) - dVfus (p - p0)/(R T), capped at 1; each solid is pure.
 * The fluid left after precipitation is split into vapour and liquid by the flash's tf_vle_split (flash.c).
 * Solid transitions are found by scanning down in temperature at fixed pressure and naming each
 * change of the (solid, liquid, vapour) region with the matching Baker-May pathway.
 */
#include "engine.h"

/* ------------------------------------------------------------------ solubility */

/* Melting point and enthalpy of fusion of slot i; 0 if it has no melting point. */
static int engb_fusion_data(int i, double *tm, double *dh, double *dv)
{
    const tf_comp *c = &tf_g_feed.c[i];
    *tm = c->prop[TF_CP_TM];
    *dh = c->prop[TF_CP_HFUS];
    *dv = c->prop[TF_CP_VFUS];
    if (!isfinite(*tm) || *tm <= 0.0) return 0;
    if (!isfinite(*dh) || *dh <= 0.0) *dh = 50.0 * (*tm);   /* fallback: dSfus = 50 J/(mol K) */
    if (!isfinite(*dv)) *dv = 0.0;
    return 1;
}

/* Ideal solubility (mole fraction) of slot i at (p, T); NaN without melting data. */
static double engb_xsat(int i, double p, double T)
{
    double tm, dh, dv;
    if (!engb_fusion_data(i, &tm, &dh, &dv)) return TF_NAN;
    double lnx = -dh / TF_RGAS * (1.0 / T - 1.0 / tm) - dv * (p - 0.101325) * 1e6 / (TF_RGAS * T);
    /* Non-ideality from the cubic SFE interaction parameters (vector 2) of the solute's pairs. */
    for (int j = 0; j < tf_g_feed.n; j++) if (j != i) lnx -= 4.0 * tf_g_feed.bip[1][i][j][0];
    return lnx >= 0.0 ? 1.0 : exp(lnx);
}

static int engb_is_former(int i, int wax_only)
{
    double tm, dh, dv;
    if (!tf_g_feed.c[i].can_form_solid || !engb_fusion_data(i, &tm, &dh, &dv)) return 0;
    return !(wax_only && i == tf_water_slot());
}

/*
 * Pure solids that precipitate from the fluid z (amounts per mole of z) at (p, T); s[] per slot.
 * The fluid amount F is the largest root of F = sum(min(z_i, xsat_i F)) over formers plus the rest.
 * Returns the total solid amount.
 */
static double engb_solid_split(double p, double T, const double *z, double *s, int wax_only)
{
    int n = tf_g_feed.n;
    double xs[TF_MAXC], other = 0.0;
    int any = 0;
    for (int i = 0; i < n; i++) {
        s[i] = 0.0;
        xs[i] = engb_is_former(i, wax_only) && z[i] > 0.0 ? engb_xsat(i, p, T) : TF_NAN;
        if (isfinite(xs[i])) any = 1; else other += z[i];
    }
    if (!any) return 0.0;
    double lo = 0.0, hi = 1.0;
    double g1 = other - 1.0;
    for (int i = 0; i < n; i++) if (isfinite(xs[i])) g1 += fmin(z[i], xs[i]);
    if (g1 >= -1e-14) return 0.0;
    for (int it = 0; it < 100; it++) {
        double F = 0.5 * (lo + hi), g = other - F;
        for (int i = 0; i < n; i++) if (isfinite(xs[i])) g += fmin(z[i], xs[i] * F);
        if (g >= 0.0) lo = F; else hi = F;
    }
    double F = lo, S = 0.0;
    for (int i = 0; i < n; i++) {
        if (isfinite(xs[i]) && z[i] > xs[i] * F) {
            s[i] = z[i] - xs[i] * F;
            S += s[i];
        }
    }
    return S;
}

/* Called from tf_hook_after_flash: adds one pure solid phase per precipitating component. */
void engb_solids_after_flash(double p, double T)
{
    int n = tf_g_feed.n;
    double zf[TF_MAXC], s[TF_MAXC], total = 0.0;
    for (int k = 0; k < n; k++) {
        zf[k] = 0.0;
        for (int j = 1; j <= tf_g_state.nph; j++)
            if (tf_g_state.ph[j].type != TF_PHZ_HYDRATE && tf_g_state.ph[j].type != TF_PHZ_SOLID) zf[k] += tf_g_state.ph[j].beta * tf_g_state.ph[j].x[k];
        total += zf[k];
    }
    if (!(total > 0.0)) return;
    for (int k = 0; k < n; k++) zf[k] /= total;
    if (engb_solid_split(p, T, zf, s, 0) <= 1e-12) return;
    /* only as many solids as there is room for phases */
    int room = TF_MAXPH - tf_g_state.nph;
    double r[TF_MAXC];
    for (int k = 0; k < n; k++) {
        r[k] = 0.0;
        if (s[k] > 1e-12 && room > 0) { r[k] = s[k] * total; room--; }
    }
    engb_remove_from_fluid(r);
    for (int k = 0; k < n; k++) {
        if (r[k] <= 0.0) continue;
        tf_phase *ph = tf_state_add_phase();
        if (!ph) break;
        snprintf(ph->name, sizeof(ph->name), "Solid %s", tf_g_feed.c[k].name);
        ph->type = TF_PHZ_SOLID;
        ph->beta = r[k];
        for (int q = 0; q < n; q++) ph->x[q] = q == k ? 1.0 : 0.0;
        tf_solid_phase_props(ph, p, T);   /* also sets flag 3 (solid) from the type */
    }
}

/* ------------------------------------------------------------------ regions */

typedef struct {
    double vap, liq, sol;             /* mole fractions of the total */
    double mvap, mliq, msol;          /* mass fractions of the total */
    double s[TF_MAXC];                /* solid amounts per slot */
} engb_region;

#define ENGB_R_V 1
#define ENGB_R_L 2
#define ENGB_R_S 4

static int engb_region_at(double p, double T, engb_region *r)
{
    int n = tf_g_feed.n;
    double S = engb_solid_split(p, T, tf_g_feed.z, r->s, 0), zf[TF_MAXC], x[TF_MAXC], y[TF_MAXC];
    double F = 1.0 - S, beta = 0.0;
    if (F > 1e-12) {
        for (int k = 0; k < n; k++) zf[k] = (tf_g_feed.z[k] - r->s[k]) / F;
        beta = tf_vle_split(p, T, zf, x, y);
        if (!(beta >= 0.0)) beta = 0.0;
        if (beta > 1.0) beta = 1.0;
    } else {
        F = 0.0;
        for (int k = 0; k < n; k++) x[k] = y[k] = 0.0;
    }
    r->vap = F * beta;
    r->liq = F * (1.0 - beta);
    r->sol = S;
    double mv = 0.0, ml = 0.0, ms = 0.0;
    for (int k = 0; k < n; k++) {
        double mw = tf_comp_mw(k);
        mv += r->vap * y[k] * mw;
        ml += r->liq * x[k] * mw;
        ms += r->s[k] * mw;
    }
    double mt = mv + ml + ms;
    r->mvap = mt > 0.0 ? mv / mt : 0.0;
    r->mliq = mt > 0.0 ? ml / mt : 0.0;
    r->msol = mt > 0.0 ? ms / mt : 0.0;
    const double eps = 1e-9;
    return (r->vap > eps ? ENGB_R_V : 0) | (r->liq > eps ? ENGB_R_L : 0) | (r->sol > eps ? ENGB_R_S : 0);
}

/* Baker-May pathway name of a region change on cooling, NULL if it is none of the 26. */
static const char *engb_pathway(int a, int b, int had_solid)
{
    const int V = ENGB_R_V, L = ENGB_R_L, S = ENGB_R_S;
    if (a == L && b == S) return "Liquid to Solid";
    if (a == V && b == S) return "Vapour to Solid";
    if (a == V && b == (S | V)) return "Vapour to SVE";
    if (a == (V | L) && b == (S | V)) return "VLE to SVE";
    if (a == L && b == (S | L)) return "Liquid to SLE";
    if (a == (S | L) && b == (S | V)) return "SLE (Liquid Retrograde) to SVE";
    if (a == (S | V) && b == (S | L)) return "SVE to SLE";
    if (a == (S | V) && b == (V | L)) return "SVE to VLE";
    if (a == (V | L) && b == L && had_solid) return "VLE to Liquid";
    if (a == (S | L) && b == L) return "SLE (Solid Retrograde) to Liquid";
    if (a == (S | V) && b == L) return "SVE to Liquid";
    if (a == (V | L) && b == (S | V | L)) return "VLE to SLVE";
    if (a == (S | L) && b == (S | V | L)) return "SLE (Liquid Retrograde) to SLVE";
    if (a == (S | V | L) && b == (S | V)) return "SLVE (Liquid Retrograde) to SVE";
    if (a == (S | V | L) && b == (S | L)) return "SLVE to SLE";
    if (a == (S | V) && b == (S | V | L)) return "SVE to SLVE";
    if (a == (S | V | L) && b == L) return "SLVE (Solid Retrograde) to Liquid";
    if (a == (S | V | L) && b == (V | L)) return "SLVE (Solid Retrograde) to VLE";
    return NULL;
}

#define ENGB_MAXTR 64
typedef struct {
    double T, molar[3], mass[3];
    char type[65], solids[257];
} engb_transition;

static engb_transition engb_tr[ENGB_MAXTR];
static int engb_ntr = 0;

void tf_hook_feed_reset(void)
{
    engb_ntr = 0;
}

void tf_find_solid_transitions_c(double *p, int *n, int *alerts, int *stat)
{
    tf_clear_alerts(alerts);
    engb_ntr = 0;
    *n = 0;
    if (tf_g_feed.n <= 0) { *stat = TF_ERR_NOFEED; return; }
    if (!(*p > 0.0) || !isfinite(*p)) { *stat = ENGB_BAD_RANGE; return; }
    double tmax = 0.0, tmin = INFINITY;
    for (int i = 0; i < tf_g_feed.n; i++) {
        double tm, dh, dv;
        if (tf_g_feed.z[i] > 0.0 && engb_is_former(i, 0) && engb_fusion_data(i, &tm, &dh, &dv)) {
            if (tm > tmax) tmax = tm;
            if (tm < tmin) tmin = tm;
        }
    }
    *stat = 0;
    if (tmax <= 0.0) { tf_add_alert(alerts, TF_ALERT_NO_SOLID_FORMER); return; }

    double thi = 1.2 * tmax + 20.0, tlo = fmax(1.0, 0.2 * tmin);
    const int steps = 800;
    engb_region ra, rb;
    int a = engb_region_at(*p, thi, &ra), had_solid = 0, guard = 0;
    double Ta = thi;
    for (int k = 1; k <= steps && engb_ntr < ENGB_MAXTR && guard < 4 * steps; k++, guard++) {
        double Tb = thi - (thi - tlo) * k / steps;
        int b = engb_region_at(*p, Tb, &rb);
        if (b != a) {
            /* bisect the change; the cold end stays in region b */
            double hi = Ta, lo = Tb;
            int bl = b;
            for (int it = 0; it < 50; it++) {
                double mid = 0.5 * (hi + lo);
                int m = engb_region_at(*p, mid, &rb);
                if (m == a) hi = mid; else { lo = mid; bl = m; }
            }
            bl = engb_region_at(*p, lo, &rb);
            const char *name = engb_pathway(a, bl, had_solid);
            if (name) {
                engb_transition *t = &engb_tr[engb_ntr++];
                t->T = 0.5 * (hi + lo);
                t->molar[0] = rb.vap; t->molar[1] = rb.liq; t->molar[2] = rb.sol;
                t->mass[0] = rb.mvap; t->mass[1] = rb.mliq; t->mass[2] = rb.msol;
                snprintf(t->type, sizeof(t->type), "%s", name);
                t->solids[0] = 0;
                for (int i = 0; i < tf_g_feed.n; i++) {
                    if (rb.s[i] <= 1e-12) continue;
                    size_t len = strlen(t->solids);
                    snprintf(t->solids + len, sizeof(t->solids) - len, "%s%s", len ? ", " : "", tf_g_feed.c[i].name);
                }
            }
            if (bl & ENGB_R_S) had_solid = 1;
            /* continue from the cold side of the located change */
            a = bl;
            Ta = lo;
            if (bl != b) { k--; continue; }   /* another change lies between lo and Tb */
        }
        a = b;
        Ta = Tb;
    }
    *n = engb_ntr;
}

void tf_get_solid_transition_info_c(int *idx, double *T, double *molar, double *mass, char *type, char *solids, int *stat)
{
    if (*idx < 1 || *idx > engb_ntr) {
        *stat = ENGB_BAD_TRANSITION;
        tf_put_str(type, 64, "");
        tf_put_str(solids, 256, "");
        return;
    }
    const engb_transition *t = &engb_tr[*idx - 1];
    *T = t->T;
    for (int k = 0; k < 3; k++) { molar[k] = t->molar[k]; mass[k] = t->mass[k]; }
    tf_put_str(type, 64, t->type);
    tf_put_str(solids, 256, t->solids);
    *stat = 0;
}

/* ------------------------------------------------------------------ solubility */

static void engb_solubility(int *idx, double *p, double *T, double *molar, double *mass, int *alerts,
                            tf_progress_curve cb, int *stat)
{
    tf_clear_alerts(alerts);
    int i = *idx - 1, n = tf_g_feed.n;
    if (n <= 0) { *stat = TF_ERR_NOFEED; return; }
    if (i < 0 || i >= n || !isfinite(engb_xsat(i, 1.0, 300.0))) { *stat = ENGB_BAD_SOLUTE; return; }
    if (!(*T > 0.0) || !isfinite(*p)) { *stat = ENGB_BAD_RANGE; return; }
    if (cb && tf_curve_cb(cb, 0, 0, 1, *p, *T)) { *stat = TF_CANCELLED; return; }
    if (cb && tf_curve_cb(cb, 3, 1, 1, *p, *T)) { *stat = TF_CANCELLED; return; }
    double x = engb_xsat(i, *p, *T);
    /* solvent: the other feed components, mole-weighted */
    double zs = 0.0, mws = 0.0;
    for (int k = 0; k < n; k++) if (k != i) { zs += tf_g_feed.z[k]; mws += tf_g_feed.z[k] * tf_comp_mw(k); }
    mws = zs > 0.0 ? mws / zs : tf_comp_mw(i);
    double mi = x * tf_comp_mw(i);
    *molar = x;
    *mass = mi / (mi + (1.0 - x) * mws);
    *stat = 0;
}

void tf_solubility_c(int *idx, double *p, double *T, double *molar, double *mass, int *alerts, int *stat)
{
    engb_solubility(idx, p, T, molar, mass, alerts, NULL, stat);
}

void tf_solubility_progress_c(int *idx, double *p, double *T, double *molar, double *mass, int *alerts,
                              tf_progress_curve cb, int *stat)
{
    engb_solubility(idx, p, T, molar, mass, alerts, cb, stat);
}

/* ------------------------------------------------------------------ freezing propensity */

void tf_freezing_propensity_c(double *p, double *T, int *n, double *v, int *stat)
{
    int nf = tf_g_feed.n;
    if (nf <= 0) { *stat = TF_ERR_NOFEED; return; }
    if (!(*T > 0.0) || !isfinite(*p)) { *stat = ENGB_BAD_RANGE; return; }
    /* z_i / xsat_i: above 1 the component would freeze out of the whole fluid */
    for (int i = 0; i < *n; i++) {
        if (i >= nf) { v[i] = 0.0; continue; }
        double xs = engb_xsat(i, *p, *T);
        v[i] = isfinite(xs) && xs > 0.0 ? tf_g_feed.z[i] / xs : 0.0;
    }
    *stat = 0;
}

/* ------------------------------------------------------------------ precipitation curve */

static void engb_precipitation(double *pmin, double *pmax, double *tmin, double *tmax, int *n, int *wax_only,
                               double *pts, tf_progress_curve cb, int *stat)
{
    int np = *n, nf = tf_g_feed.n;
    if (nf <= 0) { *stat = TF_ERR_NOFEED; return; }
    if (np < 1 || !isfinite(*pmin) || !isfinite(*pmax) || !(*tmin > 0.0) || !(*tmax > 0.0)
        || !isfinite(*tmin) || !isfinite(*tmax)) { *stat = ENGB_BAD_RANGE; return; }
    int any = 0;
    for (int i = 0; i < nf; i++) if (tf_g_feed.z[i] > 0.0 && engb_is_former(i, *wax_only)) any = 1;
    double xh[TF_MAXC], os[TF_MAXC], ol[TF_MAXC], bh = 0.0;
    if (!*wax_only && tf_water_slot() >= 0) any = 1;
    if (!any) { *stat = ENGB_NO_SOLID_FORMER; return; }
    for (int k = 0; k < 4 * np; k++) pts[k] = 0.0;
    if (cb && tf_curve_cb(cb, 0, 0, np, *pmin, *tmin)) { *stat = TF_CANCELLED; return; }
    for (int i = 0; i < np; i++) {
        double f = np == 1 ? 0.0 : i / (double)(np - 1);
        double p = *pmin + (*pmax - *pmin) * f, T = *tmin + (*tmax - *tmin) * f;
        if (cb && tf_curve_cb(cb, 1, i + 1, np, p, T)) { *stat = TF_CANCELLED; return; }
        double z[TF_MAXC], s[TF_MAXC], mol = 0.0, mass = 0.0, mtot = 0.0;
        for (int k = 0; k < nf; k++) z[k] = tf_g_feed.z[k];
        /* hydrate first (unless wax only), then pure solids from the remaining fluid */
        if (!*wax_only && engb_hydrate_split(p, T, z, xh, os, ol, &bh)) {
            for (int k = 0; k < nf; k++) {
                double h = bh * xh[k];
                mol += h;
                mass += h * tf_comp_mw(k);
                z[k] = (z[k] - h) / (1.0 - bh);
            }
        } else bh = 0.0;
        double S = engb_solid_split(p, T, z, s, *wax_only);
        mol += (1.0 - bh) * S;
        for (int k = 0; k < nf; k++) {
            mass += (1.0 - bh) * s[k] * tf_comp_mw(k);
            mtot += tf_g_feed.z[k] * tf_comp_mw(k);
        }
        pts[0 * np + i] = T;
        pts[1 * np + i] = p;
        pts[2 * np + i] = mol;
        pts[3 * np + i] = mtot > 0.0 ? mass / mtot : 0.0;
        if (cb && tf_curve_cb(cb, 2, i + 1, np, p, T)) { *stat = TF_CANCELLED; return; }
    }
    *stat = 0;
}

void tf_get_solid_precipitation_curve_c(double *pmin, double *pmax, double *tmin, double *tmax, int *n, int *wax_only,
                                        double *pts, int *stat)
{
    engb_precipitation(pmin, pmax, tmin, tmax, n, wax_only, pts, NULL, stat);
}

void tf_solid_precipitation_curve_progress_c(double *pmin, double *pmax, double *tmin, double *tmax, int *n, int *wax_only,
                                             double *pts, tf_progress_curve cb, int *stat)
{
    engb_precipitation(pmin, pmax, tmin, tmax, n, wax_only, pts, cb, stat);
}
