/*
 * envelope.c - plain C stand-in for the unavailable native engine (not the
 * real thing). Phase envelopes traced from the flash's own K-values
 * (bubble/dew lines closing at a crude critical point), solid-fluid lines
 * from ideal solubility and Clapeyron melting/sublimation, and the P-T,
 * T-x and P-x phase maps with progress callbacks.
 */
#include "engine.h"

#define NSOLMAX TF_MAXC

/* -------------------------------------------------- solid formers */
typedef struct {
    int slot;
    double ttp, ptp, hfus, dv, hsub;
} tf_former;

static int formers(tf_former *f)
{
    int i, k = 0;
    for (i = 0; i < tf_g_feed.n; i++) {
        const tf_comp *c = &tf_g_feed.c[i];
        double ttp = c->prop[TF_CP_TTP], hf = c->prop[TF_CP_HFUS], ptp = c->prop[TF_CP_PTP], dv = c->prop[TF_CP_VFUS];
        if (!c->can_form_solid) continue;
        if (!(ttp > 0)) ttp = c->prop[TF_CP_TM];
        if (!(ttp > 0) || !(hf > 0)) continue;
        if (!(ptp > 0)) ptp = tf_psat(i, ttp);
        if (!isfinite(dv) || dv == 0) dv = 0.1 * tf_vliq(i, ttp);
        f[k].slot = i;
        f[k].ttp = ttp;
        f[k].ptp = ptp;
        f[k].hfus = hf;
        f[k].dv = dv;
        f[k].hsub = hf + tf_hvap(i, ttp);
        k++;
    }
    return k;
}

/* freezing temperature of former f from a liquid where its mole fraction is x */
static double freeze_T(const tf_former *f, double x, double p)
{
    double tm = f->ttp * exp(f->dv * (p - f->ptp) * 1e6 / f->hfus), inv;
    if (!(x > 0)) return NAN;
    if (x > 1) x = 1;
    inv = 1.0 / tm - TF_RGAS * log(x) / f->hfus;
    return inv > 0 ? 1.0 / inv : NAN;
}

/* frost temperature of former f from a vapour where its partial pressure is x p */
static double frost_T(const tf_former *f, double x, double p)
{
    double inv;
    if (!(x > 0) || !(p > 0)) return NAN;
    inv = 1.0 / f->ttp - TF_RGAS / f->hsub * log(x * p / f->ptp);
    return inv > 0 ? 1.0 / inv : NAN;
}

/* solid line of composition z at p: melting (sub = 0) or sublimation (sub = 1);
   returns T and the slot of the solid, NaN if none */
static double solid_line(const tf_former *f, int nf, const double *z, double p, int sub, int *slot)
{
    int k;
    double best = NAN;
    *slot = -1;
    for (k = 0; k < nf; k++) {
        double x = z[f[k].slot], T;
        if (!(x > 0)) continue;
        if (sub ? (x * p >= f[k].ptp) : (x * p < f[k].ptp)) continue;
        T = sub ? frost_T(&f[k], x, p) : freeze_T(&f[k], x, p);
        if (isfinite(T) && (isnan(best) || T > best)) { best = T; *slot = f[k].slot; }
    }
    return best;
}

static double tlow_feed(void)
{
    int i;
    double t = 1e9;
    for (i = 0; i < tf_g_feed.n; i++) t = fmin(t, 0.25 * tf_g_feed.c[i].prop[TF_CP_TC]);
    return fmax(t, 2.0);
}

/* ------------------------------------------------------ VLE envelope */
static double grid_p(double plo, double phi, int k, int n)
{
    double s = n > 1 ? (double)k / (n - 1) : 1.0;
    return exp(log(plo) + (log(phi) - log(plo)) * (1.0 - (1.0 - s) * (1.0 - s)));
}

void tf_phase_env_vle_c(double *tmin, double *tmax, double *pmin, double *pmax, int *nmax,
                        double *bub, double *dew, double *crit, int *n_bub, int *n_dew, int *alerts, int *stat)
{
    int nm = *nmax, npts, k, nb = 0, nd = 0, i;
    double z[TF_MAXC], pk, tc, pc, plo, tlo, thi;
    tf_clear_alerts(alerts);
    *n_bub = *n_dew = 0;
    crit[0] = crit[1] = crit[2] = NAN;
    if (tf_g_feed.n <= 0) { *stat = TF_ERR_NOFEED; return; }
    if (nm < 1 || !(*tmax > *tmin) || !(*pmax > *pmin)) { *stat = TF_ERR_ARG; return; }
    for (i = 0; i < 3 * nm; i++) bub[i] = dew[i] = NAN;
    for (i = 0; i < tf_g_feed.n; i++) z[i] = tf_g_feed.z[i];
    pk = tf_conv_pressure(z);
    tf_crit_point(z, &tc, &pc);
    plo = fmax(*pmin, 1e-8);
    tlo = fmax(*tmin, tlow_feed());
    thi = fmin(*tmax, 3000.0);
    npts = nm - 1 < 400 ? nm - 1 : 400;
    if (npts >= 1 && plo < pk) {
        double phi = fmin(*pmax, pk * (1.0 - 1e-6));
        for (k = 0; k < npts; k++) {
            double p = grid_p(plo, phi, k, npts), T;
            T = tf_sat_temperature(z, p, 1, tlo, thi);
            if (isfinite(T) && nb < nm) {
                bub[nb] = T; bub[nm + nb] = p; bub[2 * nm + nb] = tf_fluid_density(z, p, T, 1); nb++;
            }
            T = tf_sat_temperature(z, p, 0, tlo, thi);
            if (isfinite(T) && nd < nm) {
                dew[nd] = T; dew[nm + nd] = p; dew[2 * nm + nd] = tf_fluid_density(z, p, T, 0); nd++;
            }
        }
    }
    if (isfinite(tc) && tc >= *tmin && tc <= *tmax && pc >= *pmin && pc <= *pmax) {
        double rho = 0.5 * (tf_fluid_density(z, pc, tc, 1) + tf_fluid_density(z, pc, tc, 0));
        crit[0] = tc;
        crit[1] = pc;
        crit[2] = rho;
        if (nb > 0 && nb < nm) { bub[nb] = tc; bub[nm + nb] = pc; bub[2 * nm + nb] = rho; nb++; }
        if (nd > 0 && nd < nm) { dew[nd] = tc; dew[nm + nd] = pc; dew[2 * nm + nd] = rho; nd++; }
    } else
        tf_add_alert(alerts, TF_ALERT_NO_CRITICAL);
    *n_bub = nb;
    *n_dew = nd;
    *stat = TF_OK;
}

/* --------------------------------------------------- SFE envelope */
void tf_phase_env_sfe_c(double *pmin, double *pmax, int *nmax, double *melt, double *subl,
                        int *melt_solid, int *subl_solid, int *n_melt, int *n_subl, int *alerts, int *stat)
{
    tf_former f[NSOLMAX];
    int nf, nm = *nmax, npts, k, a = 0, b = 0, i;
    double z[TF_MAXC], plo, phi;
    tf_clear_alerts(alerts);
    *n_melt = *n_subl = 0;
    if (tf_g_feed.n <= 0) { *stat = TF_ERR_NOFEED; return; }
    if (nm < 1 || !(*pmax > *pmin)) { *stat = TF_ERR_ARG; return; }
    for (i = 0; i < 3 * nm; i++) melt[i] = subl[i] = NAN;
    for (i = 0; i < nm; i++) melt_solid[i] = subl_solid[i] = 0;
    nf = formers(f);
    if (nf == 0) { tf_add_alert(alerts, TF_ALERT_NO_SOLID_FORMER); *stat = TF_OK; return; }
    for (i = 0; i < tf_g_feed.n; i++) z[i] = tf_g_feed.z[i];
    plo = fmax(*pmin, 1e-8);
    phi = *pmax;
    npts = nm < 400 ? nm : 400;
    for (k = 0; k < npts; k++) {
        double s = npts > 1 ? (double)k / (npts - 1) : 0.0, p = exp(log(plo) + (log(phi) - log(plo)) * s), T;
        int slot;
        T = solid_line(f, nf, z, p, 0, &slot);
        if (isfinite(T) && a < nm) {
            melt[a] = T; melt[nm + a] = p; melt[2 * nm + a] = tf_fluid_density(z, p, T, 1);
            melt_solid[a] = slot + 1; a++;
        }
        T = solid_line(f, nf, z, p, 1, &slot);
        if (isfinite(T) && b < nm) {
            subl[b] = T; subl[nm + b] = p; subl[2 * nm + b] = tf_fluid_density(z, p, T, 0);
            subl_solid[b] = slot + 1; b++;
        }
    }
    *n_melt = a;
    *n_subl = b;
    *stat = TF_OK;
}

/* ------------------------------------------------------- phase maps */
typedef struct {
    int kind;                 /* 0 full P-T, 1 T-x at p, 2 P-x at T */
    double fixed, lo, hi;     /* p or T; range of the second coordinate */
    double tmin, tmax, pmin, pmax;
    int nx, ny, nmaxp, nmaxb;
    double *pts;
    char *types;
    int *counts;
    int nb, neval;
    tf_progress_env cb;
} tf_map;

static int map_cb(tf_map *m, int event, int current, int total, int boundary, int boundaries, const char *label)
{
    char lab[64];
    int cancel = 0, ev = m->neval;
    if (!m->cb) return 0;
    tf_put_str(lab, 64, label ? label : "");
    m->cb(&event, &current, &total, &boundary, &boundaries, lab, &ev, &cancel);
    return cancel != 0;
}

/* store one boundary from arrays of (c0, c1); returns 1 if cancelled */
static int map_add(tf_map *m, const char *label, const double *c0, const double *c1, int np)
{
    int b, i, k = 0;
    if (np <= 0 || m->nb >= m->nmaxb) return 0;
    b = m->nb;
    if (map_cb(m, 5, b + 1, m->nmaxb, b + 1, b + 1, label)) return 1;
    if (map_cb(m, 4, 1, 1, b + 1, b + 1, label)) return 1;
    for (i = 0; i < np && k < m->nmaxp; i++) {
        if (!isfinite(c0[i]) || !isfinite(c1[i])) continue;
        m->pts[(b * 2 + 0) * m->nmaxp + k] = c0[i];
        m->pts[(b * 2 + 1) * m->nmaxp + k] = c1[i];
        k++;
    }
    if (k == 0) return 0;
    m->counts[b] = k;
    tf_put_str(m->types + (size_t)b * 64, 64, label);
    m->nb++;
    return map_cb(m, 7, m->nb, m->nb, b + 1, m->nb, label);
}

static void comp2(double x, double *z)
{
    int i;
    for (i = 0; i < tf_g_feed.n; i++) z[i] = 0.0;
    z[0] = x;
    if (tf_g_feed.n > 1) z[1] = 1.0 - x;
}

/* sampling grid: counts phases at every node, calls back per node */
static int map_sample(tf_map *m)
{
    int i, j, total = m->nx * m->ny, k = 0, edges = 0, prev_row[130], cur;
    double z[TF_MAXC];
    for (i = 0; i < m->nx; i++) {
        for (j = 0; j < m->ny; j++) {
            double u = m->nx > 1 ? (double)i / (m->nx - 1) : 0.0, v = m->ny > 1 ? (double)j / (m->ny - 1) : 0.0;
            double T, p, beta;
            if (m->kind == 0) {
                T = m->tmin + (m->tmax - m->tmin) * u;
                p = exp(log(m->pmin) + (log(m->pmax) - log(m->pmin)) * v);
                tf_feed_z(z);
            } else {
                comp2(u, z);
                if (m->kind == 1) { p = m->fixed; T = m->lo + (m->hi - m->lo) * v; }
                else { T = m->fixed; p = exp(log(m->lo) + (log(m->hi) - log(m->lo)) * v); }
            }
            beta = tf_vle_split(p, T, z, NULL, NULL);
            cur = (beta > 0 && beta < 1) ? 2 : 1;
            if (j < 130) {
                if (i > 0 && prev_row[j] != cur) edges++;
                prev_row[j] = cur;
            }
            m->neval++;
            if (map_cb(m, 1, ++k, total, 0, 0, "")) return 1;
        }
        if (map_cb(m, 2, i + 1, m->nx, 0, edges, "")) return 1;
    }
    return 0;
}

static int map_run(tf_map *m)
{
    double *c0 = malloc(sizeof(double) * 4000), *c1 = malloc(sizeof(double) * 4000);
    double z[TF_MAXC];
    tf_former f[NSOLMAX];
    int nf = formers(f), k, np = m->nmaxp < 2000 ? m->nmaxp : 2000, q, cancelled = 0, planned;
    if (!c0 || !c1) { free(c0); free(c1); return TF_ERR_SIZE; }
    if (np < 2) np = 2;
    if (map_sample(m)) { cancelled = 1; goto done; }
    planned = 2 + nf;
    if (map_cb(m, 3, planned, planned, 0, planned, "")) { cancelled = 1; goto done; }
    if (m->kind == 0) {
        double pk, tc, pc, plo = fmax(m->pmin, 1e-8), phi;
        for (k = 0; k < tf_g_feed.n; k++) z[k] = tf_g_feed.z[k];
        pk = tf_conv_pressure(z);
        tf_crit_point(z, &tc, &pc);
        phi = fmin(m->pmax, pk * (1.0 - 1e-6));
        for (q = 0; q < 2; q++) {
            int n = 0;
            if (plo < phi)
                for (k = 0; k < np - 1; k++) {
                    double p = grid_p(plo, phi, k, np - 1), T = tf_sat_temperature(z, p, q == 0, m->tmin, m->tmax);
                    if (isfinite(T)) { c0[n] = T; c1[n] = p; n++; }
                }
            if (n > 0 && isfinite(tc) && tc >= m->tmin && tc <= m->tmax && pc <= m->pmax) { c0[n] = tc; c1[n] = pc; n++; }
            if (map_add(m, q == 0 ? "Bubble Point (VLE)" : "Dew Point (VLE)", c0, c1, n)) { cancelled = 1; goto done; }
        }
        for (q = 0; q < nf; q++) {
            char lab[80];
            int s, n = 0, sub;
            for (sub = 0; sub < 2; sub++) {
                n = 0;
                for (k = 0; k < np; k++) {
                    double p = exp(log(plo) + (log(m->pmax) - log(plo)) * (double)k / (np - 1)), T;
                    T = solid_line(&f[q], 1, z, p, sub, &s);
                    if (isfinite(T) && T >= m->tmin && T <= m->tmax) { c0[n] = T; c1[n] = p; n++; }
                }
                snprintf(lab, sizeof lab, "%s (%s) %s", sub ? "Sublimation" : "Melting", sub ? "SVE" : "SLE",
                         tf_g_feed.c[f[q].slot].name);
                lab[63] = 0;
                if (map_add(m, lab, c0, c1, n)) { cancelled = 1; goto done; }
            }
        }
    } else {
        for (q = 0; q < 2; q++) {
            int n = 0;
            for (k = 0; k < np; k++) {
                double x = (double)k / (np - 1), v;
                comp2(x, z);
                if (m->kind == 1) v = tf_sat_temperature(z, m->fixed, q == 0, m->lo, m->hi);
                else v = tf_sat_pressure(z, m->fixed, q == 0, m->lo, m->hi);
                m->neval++;
                if (isfinite(v)) { c0[n] = x; c1[n] = v; n++; }
            }
            if (map_add(m, q == 0 ? "Bubble Point (VLE)" : "Dew Point (VLE)", c0, c1, n)) { cancelled = 1; goto done; }
        }
        if (m->kind == 1)
            for (q = 0; q < nf; q++) {
                char lab[80];
                int n = 0, s;
                for (k = 0; k < np; k++) {
                    double x = (double)k / (np - 1), T;
                    comp2(x, z);
                    T = solid_line(&f[q], 1, z, m->fixed, 0, &s);
                    if (isfinite(T) && T >= m->lo && T <= m->hi) { c0[n] = x; c1[n] = T; n++; }
                }
                snprintf(lab, sizeof lab, "Liquidus (SLE) %s", tf_g_feed.c[f[q].slot].name);
                lab[63] = 0;
                if (map_add(m, lab, c0, c1, n)) { cancelled = 1; goto done; }
            }
    }
    if (map_cb(m, 8, m->nb, m->nb, m->nb, m->nb, "")) cancelled = 1;
done:
    free(c0);
    free(c1);
    return cancelled ? TF_CANCELLED : (m->nb > 0 ? TF_OK : TF_ERR_RANGE);
}

static void map_init(tf_map *m, int nmaxp, int nmaxb, double *pts, char *types, int *counts, tf_progress_env cb)
{
    int i;
    memset(m, 0, sizeof *m);
    m->nmaxp = nmaxp;
    m->nmaxb = nmaxb;
    m->pts = pts;
    m->types = types;
    m->counts = counts;
    m->cb = cb;
    for (i = 0; i < nmaxb * 2 * nmaxp; i++) pts[i] = 0.0;
    for (i = 0; i < nmaxb; i++) counts[i] = 0;
    tf_put_str(types, nmaxb * 64, "");
}

static void map_full(double *tmin, double *tmax, double *pmin, double *pmax, int *nt, int *np,
                     int *nmaxp, int *nmaxb, double *pts, char *types, int *counts, int *nb, int *neval,
                     int *alerts, tf_progress_env cb, int *stat)
{
    tf_map m;
    tf_clear_alerts(alerts);
    *nb = 0;
    *neval = 0;
    if (*nmaxp < 1 || *nmaxb < 1) { *stat = TF_ERR_ARG; return; }
    map_init(&m, *nmaxp, *nmaxb, pts, types, counts, cb);
    if (tf_g_feed.n <= 0) { *stat = TF_ERR_NOFEED; return; }
    if (!(*tmax > *tmin) || !(*tmin > 0) || !(*pmax > *pmin) || !(*pmin > 0) || *nt < 2 || *np < 2) { *stat = TF_ERR_ARG; return; }
    m.kind = 0;
    m.tmin = *tmin; m.tmax = *tmax; m.pmin = *pmin; m.pmax = *pmax;
    m.nx = *nt; m.ny = *np;
    *stat = map_run(&m);
    *nb = *stat == TF_CANCELLED ? 0 : m.nb;
    *neval = m.neval;
}

static void map_comp(int kind, double *fixed, double *lo, double *hi, int *nz, int *ny,
                     int *nmaxp, int *nmaxb, double *pts, char *types, int *counts, int *nb, int *neval,
                     int *alerts, tf_progress_env cb, int *stat)
{
    tf_map m;
    tf_clear_alerts(alerts);
    *nb = 0;
    *neval = 0;
    if (*nmaxp < 1 || *nmaxb < 1) { *stat = TF_ERR_ARG; return; }
    map_init(&m, *nmaxp, *nmaxb, pts, types, counts, cb);
    if (tf_g_feed.n <= 0) { *stat = TF_ERR_NOFEED; return; }
    if (tf_g_feed.n != 2 || !(*hi > *lo) || !(*lo > 0) || !(*fixed > 0) || *nz < 2 || *ny < 2) { *stat = TF_ERR_ARG; return; }
    m.kind = kind;
    m.fixed = *fixed; m.lo = *lo; m.hi = *hi;
    m.nx = *nz; m.ny = *ny;
    *stat = map_run(&m);
    *nb = *stat == TF_CANCELLED ? 0 : m.nb;
    *neval = m.neval;
}

void tf_phase_env_full_c(double *tmin, double *tmax, double *pmin, double *pmax, int *nt, int *np,
                         double *tolt, double *tolp, int *nmaxp, int *nmaxb, double *pts, char *types,
                         int *counts, int *nb, int *neval, int *alerts, int *stat)
{
    (void)tolt; (void)tolp;
    map_full(tmin, tmax, pmin, pmax, nt, np, nmaxp, nmaxb, pts, types, counts, nb, neval, alerts, NULL, stat);
}

void tf_phase_env_full_progress_c(double *tmin, double *tmax, double *pmin, double *pmax, int *nt, int *np,
                                  double *tolt, double *tolp, int *nmaxp, int *nmaxb, double *pts, char *types,
                                  int *counts, int *nb, int *neval, int *alerts, tf_progress_env cb, int *stat)
{
    (void)tolt; (void)tolp;
    map_full(tmin, tmax, pmin, pmax, nt, np, nmaxp, nmaxb, pts, types, counts, nb, neval, alerts, cb, stat);
}

void tf_phase_env_t_composition_c(double *p, double *tmin, double *tmax, int *nz, int *nt, double *tolz,
                                  double *tolt, int *nmaxp, int *nmaxb, double *pts, char *types, int *counts,
                                  int *nb, int *neval, int *alerts, int *stat)
{
    (void)tolz; (void)tolt;
    map_comp(1, p, tmin, tmax, nz, nt, nmaxp, nmaxb, pts, types, counts, nb, neval, alerts, NULL, stat);
}

void tf_phase_env_t_composition_progress_c(double *p, double *tmin, double *tmax, int *nz, int *nt, double *tolz,
                                           double *tolt, int *nmaxp, int *nmaxb, double *pts, char *types, int *counts,
                                           int *nb, int *neval, int *alerts, tf_progress_env cb, int *stat)
{
    (void)tolz; (void)tolt;
    map_comp(1, p, tmin, tmax, nz, nt, nmaxp, nmaxb, pts, types, counts, nb, neval, alerts, cb, stat);
}

void tf_phase_env_p_composition_c(double *T, double *pmin, double *pmax, int *nz, int *np, double *tolz,
                                  double *tolp, int *nmaxp, int *nmaxb, double *pts, char *types, int *counts,
                                  int *nb, int *neval, int *alerts, int *stat)
{
    (void)tolz; (void)tolp;
    map_comp(2, T, pmin, pmax, nz, np, nmaxp, nmaxb, pts, types, counts, nb, neval, alerts, NULL, stat);
}

void tf_phase_env_p_composition_progress_c(double *T, double *pmin, double *pmax, int *nz, int *np, double *tolz,
                                           double *tolp, int *nmaxp, int *nmaxb, double *pts, char *types, int *counts,
                                           int *nb, int *neval, int *alerts, tf_progress_env cb, int *stat)
{
    (void)tolz; (void)tolp;
    map_comp(2, T, pmin, pmax, nz, np, nmaxp, nmaxb, pts, types, counts, nb, neval, alerts, cb, stat);
}
