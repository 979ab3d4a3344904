/*
 * Plain stand-in for the unavailable native engine (hydrates and inhibitor water activity),
 * not the real thing.
 *
 * Hydrate line: per hydrate former ln p[MPa] = a + b/T (two-point fits to pure-gas hydrate data),
 * mixed over the water-free feed as 1/p = sum(y_i / p_i(T)); the water activity aw shifts it as
 * 1/T = 1/T0 - c ln aw. Structure sII when propane or isobutane is present, else sI (unless the
 * hydrate type model forces 1 or 2). Cage occupancies are Langmuir-like in the former fugacities.
 * The texts of the hydrate, solid, pseudocomponent and ion status codes (engine.h) are here.
 */
#include "engine.h"
#include <strings.h>

const char *tf_hydrate_solid_pseudo_ion_status_message(int code)
{
    switch (code) {
    case ENGB_NO_WATER: return "The feed contains no water, so no hydrate can form.";
    case ENGB_NO_FORMER: return "The feed contains no hydrate former.";
    case ENGB_NO_HYDRATE_LINE: return "No hydrate equilibrium point was found in the searched range.";
    case ENGB_BAD_INHIBITOR: return "Unknown hydrate inhibitor or salt name.";
    case ENGB_BAD_CONC: return "Invalid inhibitor concentration or concentration unit.";
    case ENGB_NO_SOLID_FORMER: return "The feed contains no solid-forming component with melting data.";
    case ENGB_BAD_TRANSITION: return "Solid transition index out of range.";
    case ENGB_BAD_SOLUTE: return "The solute is not a feed component with melting data.";
    case ENGB_BAD_RANGE: return "Invalid range, point count or temperature.";
    case ENGB_PS_BAD_INPUT: return "A pseudocomponent has neither a molar mass nor a carbon number.";
    case ENGB_ION_BAD_ID: return "Unknown ion or electrolyte id.";
    case ENGB_ION_BAD_SIGN: return "The ions have inconsistent charges (same sign or not balanced).";
    case ENGB_ION_NO_COMMON: return "The two electrolytes share no ion.";
    case ENGB_ION_BAD_INPUT: return "Ionic strength, fraction or point count out of range.";
    case ENGB_HYDRATE_OFF: return "Hydrate formation is switched off by the hydrate type model.";
    default: return NULL;
    }
}

/* ------------------------------------------------------------------ hydrate line */

typedef struct { double a, b; int large_only, sII_former; } engb_former;

static int engb_name_is(const char *name, const char *a, const char *b, const char *c)
{
    return (a && tf_strieq(name, a)) || (b && tf_strieq(name, b)) || (c && tf_strieq(name, c));
}

/* Hydrate line parameters of feed slot i; 0 if the component forms no hydrate. */
static int engb_former_of(int i, engb_former *f)
{
    const tf_comp *c = &tf_g_feed.c[i];
    const tf_builtin *b = c->kind == TF_COMP_BUILTIN ? tf_builtin_by_id(c->builtin_id) : NULL;
    if (!b || !b->hydrate_former) return 0;
    const char *n = b->name;
    f->large_only = 0;
    f->sII_former = 0;
    if (engb_name_is(n, "Methane", NULL, NULL)) { f->a = 31.58; f->b = -8364.0; }
    else if (engb_name_is(n, "Ethane", NULL, NULL)) { f->a = 37.26; f->b = -10351.0; f->large_only = 1; }
    else if (engb_name_is(n, "Propane", NULL, NULL)) { f->a = 59.35; f->b = -16695.0; f->large_only = 1; f->sII_former = 1; }
    else if (engb_name_is(n, "Isobutane", "i-Butane", "2-Methylpropane")) { f->a = 62.50; f->b = -17674.0; f->large_only = 1; f->sII_former = 1; }
    else if (engb_name_is(n, "n-Butane", "Butane", NULL)) { f->a = 64.70; f->b = -17674.0; f->large_only = 1; }
    else if (engb_name_is(n, "Carbon Dioxide", "CO2", NULL)) { f->a = 36.80; f->b = -9990.0; }
    else if (engb_name_is(n, "Hydrogen Sulfide", "Hydrogen Sulphide", "H2S")) { f->a = 30.17; f->b = -8870.0; }
    else if (engb_name_is(n, "Nitrogen", NULL, NULL)) { f->a = 32.48; f->b = -8115.0; }
    else if (b->id == TF_ID_NH2 || b->id == TF_ID_EQH2 || b->id == TF_ID_OH2 || b->id == TF_ID_PH2) { f->a = 35.92; f->b = -8364.0; }
    else { f->a = 31.58; f->b = -8364.0; }   /* other formers: methane-like */
    return 1;
}

/* As engb_former_of, less the sII-only formers when the hydrate type model forces sI. */
static int engb_active_former(int i, engb_former *f)
{
    return engb_former_of(i, f) && !(f->sII_former && tf_g_feed.hyd_type == 1);
}

/* Pure-former hydrate pressure at T, MPa. */
static double engb_former_p(const engb_former *f, double T)
{
    return exp(f->a + f->b / T);
}

/* Water-free feed composition; returns 0 unless water and a former are both present. */
static int engb_hydrate_feed(const double *z, double *y, int *have_water, int *have_former)
{
    int w = tf_water_slot(), n = tf_g_feed.n;
    double s = 0.0;
    *have_water = w >= 0 && z[w] > 0.0;
    *have_former = 0;
    for (int i = 0; i < n; i++) {
        engb_former f;
        y[i] = i == w ? 0.0 : z[i];
        s += y[i];
        if (y[i] > 0.0 && engb_active_former(i, &f)) *have_former = 1;
    }
    if (s > 0.0) for (int i = 0; i < n; i++) y[i] /= s;
    return *have_water && *have_former;
}

int engb_hydrate_structure(void)
{
    int ht = tf_g_feed.hyd_type;
    if (ht == 1 || ht == 2) return ht;
    for (int i = 0; i < tf_g_feed.n; i++) {
        engb_former f;
        if (tf_g_feed.z[i] > 0.0 && engb_former_of(i, &f) && f.sII_former) return 2;
    }
    return 1;
}

static double engb_aw(void)
{
    double aw = tf_g_feed.water_activity;
    return (isfinite(aw) && aw > 0.0 && aw <= 1.0) ? aw : 1.0;
}

/* Shift constant c = n R / dH of the structure. */
static double engb_shift_c(void)
{
    return engb_hydrate_structure() == 2 ? 1.1e-3 : 9.0e-4;
}

/* Mixture hydrate pressure (no inhibitor) at T0, MPa; NaN if no former. */
static double engb_mix_p0(const double *y, double T0)
{
    double s = 0.0;
    for (int i = 0; i < tf_g_feed.n; i++) {
        engb_former f;
        if (y[i] > 0.0 && engb_active_former(i, &f)) s += y[i] / engb_former_p(&f, T0);
    }
    return s > 0.0 ? 1.0 / s : TF_NAN;
}

/* Hydrate pressure at T with the water activity applied, MPa (NaN if none). */
static double engb_hydrate_pressure_z(const double *z, double T)
{
    double y[TF_MAXC];
    int hw, hf;
    if (!engb_hydrate_feed(z, y, &hw, &hf) || !(T > 0.0)) return TF_NAN;
    double inv0 = 1.0 / T + engb_shift_c() * log(engb_aw());
    if (!(inv0 > 0.0)) return TF_NAN;
    return engb_mix_p0(y, 1.0 / inv0);
}

/* Hydrate temperature at p with the water activity applied, K (NaN if none in 50..500 K). */
static double engb_hydrate_temperature_z(const double *z, double p)
{
    double y[TF_MAXC];
    int hw, hf;
    if (!engb_hydrate_feed(z, y, &hw, &hf) || !(p > 0.0) || !isfinite(p)) return TF_NAN;
    double lo = 50.0, hi = 500.0;
    if (engb_mix_p0(y, lo) > p || engb_mix_p0(y, hi) < p) return TF_NAN;
    for (int it = 0; it < 200 && hi - lo > 1e-11; it++) {
        double mid = 0.5 * (lo + hi);
        if (engb_mix_p0(y, mid) < p) lo = mid; else hi = mid;
    }
    double T0 = 0.5 * (lo + hi);
    return 1.0 / (1.0 / T0 - engb_shift_c() * log(engb_aw()));
}

double engb_hydrate_temperature(double p)
{
    return engb_hydrate_temperature_z(tf_g_feed.z, p);
}

/* ------------------------------------------------------------------ hydrate phase */

/*
 * Hydrate that forms from the fluid z at (p, T): mole fractions xh, occupancies and the amount
 * beta (fraction of the total moles). Returns 0 when no hydrate forms.
 */
int engb_hydrate_split(double p, double T, const double *z, double *xh, double *occ_s, double *occ_l, double *beta)
{
    int n = tf_g_feed.n, w = tf_water_slot();
    double y[TF_MAXC];
    int hw, hf;
    *beta = 0.0;
    if (tf_g_feed.hyd_type == -1 || !engb_hydrate_feed(z, y, &hw, &hf)) return 0;
    double Th = engb_hydrate_temperature_z(z, p);
    if (!(T < Th)) return 0;

    int s2 = engb_hydrate_structure() == 2;
    double nw = s2 ? 136.0 : 46.0, ns = s2 ? 16.0 : 2.0, nl = s2 ? 8.0 : 6.0;
    double sum_s = 0.0, sum_l = 0.0, cs[TF_MAXC], cl[TF_MAXC];
    for (int i = 0; i < n; i++) {
        engb_former f;
        cs[i] = cl[i] = 0.0;
        occ_s[i] = occ_l[i] = 0.0;
        if (y[i] > 0.0 && engb_active_former(i, &f)) {
            double fug = y[i] * p, pi = engb_former_p(&f, T);
            cl[i] = 9.0 / pi * fug;
            cs[i] = f.large_only ? 0.0 : 3.0 / pi * fug;
            sum_s += cs[i];
            sum_l += cl[i];
        }
    }
    double guests = 0.0;
    for (int i = 0; i < n; i++) {
        occ_s[i] = cs[i] / (1.0 + sum_s);
        occ_l[i] = cl[i] / (1.0 + sum_l);
        guests += ns * occ_s[i] + nl * occ_l[i];
    }
    if (!(guests > 0.0)) return 0;
    double tot = nw + guests, bmax = INFINITY;
    for (int i = 0; i < n; i++) {
        xh[i] = i == w ? nw / tot : (ns * occ_s[i] + nl * occ_l[i]) / tot;
        if (xh[i] > 0.0 && z[i] / xh[i] < bmax) bmax = z[i] / xh[i];
    }
    /* Half of the limiting reagent at the line, all of it 5 K below. */
    double s = 0.5 + (Th - T) / 10.0;
    if (s > 1.0) s = 1.0;
    *beta = s * bmax;
    return *beta > 0.0;
}

static int engb_is_fluid_phase(const tf_phase *ph)
{
    return ph->type != TF_PHZ_HYDRATE && ph->type != TF_PHZ_SOLID;
}

/* Removes r[k] moles of each slot from the fluid phases of tf_g_state, in proportion to their content. */
void engb_remove_from_fluid(const double *r)
{
    int n = tf_g_feed.n;
    double have[TF_MAXC];
    for (int k = 0; k < n; k++) {
        have[k] = 0.0;
        for (int j = 1; j <= tf_g_state.nph; j++)
            if (engb_is_fluid_phase(&tf_g_state.ph[j])) have[k] += tf_g_state.ph[j].beta * tf_g_state.ph[j].x[k];
    }
    for (int j = 1; j <= tf_g_state.nph; j++) {
        tf_phase *ph = &tf_g_state.ph[j];
        double a[TF_MAXC], b = 0.0;
        if (!engb_is_fluid_phase(ph)) continue;
        for (int k = 0; k < n; k++) {
            double f = have[k] > 0.0 ? 1.0 - r[k] / have[k] : 1.0;
            if (f < 0.0) f = 0.0;
            a[k] = ph->beta * ph->x[k] * f;
            b += a[k];
        }
        ph->beta = b;
        if (b > 0.0) for (int k = 0; k < n; k++) ph->x[k] = a[k] / b;
    }
    /* Drop emptied phases, keeping the order of the others. */
    int m = 0;
    for (int j = 1; j <= tf_g_state.nph; j++) {
        if (!engb_is_fluid_phase(&tf_g_state.ph[j]) || tf_g_state.ph[j].beta > 1e-12) {
            m++;
            if (m != j) tf_g_state.ph[m] = tf_g_state.ph[j];
        }
    }
    tf_g_state.nph = m;
    for (int j = 1; j <= tf_g_state.nph; j++)
        if (engb_is_fluid_phase(&tf_g_state.ph[j])) tf_fluid_phase_props(&tf_g_state.ph[j], tf_g_state.p, tf_g_state.T);
}

/* Overall fluid composition of the current state (phases 1..nph); returns its total amount. */
static double engb_fluid_total(double *z)
{
    double t = 0.0;
    for (int k = 0; k < tf_g_feed.n; k++) {
        z[k] = 0.0;
        for (int j = 1; j <= tf_g_state.nph; j++)
            if (engb_is_fluid_phase(&tf_g_state.ph[j])) z[k] += tf_g_state.ph[j].beta * tf_g_state.ph[j].x[k];
        t += z[k];
    }
    return t;
}

void tf_hook_after_flash(double p, double T)
{
    int n = tf_g_feed.n;
    double zf[TF_MAXC], xh[TF_MAXC], os[TF_MAXC], ol[TF_MAXC], beta;
    double total = engb_fluid_total(zf);
    if (total > 0.0 && tf_g_state.nph < TF_MAXPH) {
        double zn[TF_MAXC];
        for (int k = 0; k < n; k++) zn[k] = zf[k] / total;
        if (engb_hydrate_split(p, T, zn, xh, os, ol, &beta)) {
            double r[TF_MAXC];
            beta *= total;
            for (int k = 0; k < n; k++) r[k] = beta * xh[k];
            engb_remove_from_fluid(r);
            tf_phase *h = tf_state_add_phase();
            if (h) {
                int s2 = engb_hydrate_structure() == 2;
                double nw = s2 ? 136.0 : 46.0, guests = 0.0;
                int w = tf_water_slot();
                for (int k = 0; k < n; k++) if (k != w) guests += (s2 ? 16.0 : 2.0) * os[k] + (s2 ? 8.0 : 6.0) * ol[k];
                snprintf(h->name, sizeof(h->name), "%s", s2 ? "Hydrate sII" : "Hydrate sI");
                h->type = TF_PHZ_HYDRATE;
                h->beta = beta;
                for (int k = 0; k < n; k++) {
                    h->x[k] = xh[k];
                    h->hyd[0][k] = (os[k] > 0.0 || ol[k] > 0.0) ? nw / guests : 0.0;
                    h->hyd[1][k] = os[k];
                    h->hyd[2][k] = ol[k];
                }
                tf_solid_phase_props(h, p, T);   /* also sets flag 4 (hydrate) from the type */
            }
        }
    }
    engb_solids_after_flash(p, T);
}

/* ------------------------------------------------------------------ entry points */

static int engb_hydrate_check(void)
{
    double y[TF_MAXC];
    int hw, hf;
    if (tf_g_feed.n <= 0) return TF_ERR_NOFEED;
    engb_hydrate_feed(tf_g_feed.z, y, &hw, &hf);
    if (!hw) return ENGB_NO_WATER;
    if (!hf) return ENGB_NO_FORMER;
    if (tf_g_feed.hyd_type == -1) return ENGB_HYDRATE_OFF;
    return 0;
}

void tf_find_hydrate_formation_temperature_c(double *p, double *t_below, double *t_above, int *hyd_type, int *alerts, int *stat)
{
    tf_clear_alerts(alerts);
    if ((*stat = engb_hydrate_check()) != 0) return;
    double T = engb_hydrate_temperature(*p);
    if (!isfinite(T)) { *stat = ENGB_NO_HYDRATE_LINE; return; }
    *t_below = T - 0.05;
    *t_above = T + 0.05;
    *hyd_type = engb_hydrate_structure();
}

void tf_find_hydrate_formation_pressure_c(double *T, double *p_below, double *p_above, int *hyd_type, int *alerts, int *stat)
{
    tf_clear_alerts(alerts);
    if ((*stat = engb_hydrate_check()) != 0) return;
    double p = engb_hydrate_pressure_z(tf_g_feed.z, *T);
    if (!isfinite(p) || p <= 0.0 || p > 1e4) { *stat = ENGB_NO_HYDRATE_LINE; return; }
    *p_below = p * (1.0 - 1e-3);
    *p_above = p * (1.0 + 1e-3);
    *hyd_type = engb_hydrate_structure();
}

static void engb_hydrate_curve(double *pmin, double *pmax, int *n, double *pv, double *tv, tf_progress_curve cb, int *stat)
{
    if ((*stat = engb_hydrate_check()) != 0) return;
    if (*n < 1 || !(*pmin > 0.0) || !isfinite(*pmax) || !(*pmax > 0.0)) { *stat = ENGB_BAD_RANGE; return; }
    if (cb && tf_curve_cb(cb, 0, 0, *n, *pmin, TF_NAN)) { *stat = TF_CANCELLED; return; }
    for (int i = 0; i < *n; i++) {
        double p = *n == 1 ? *pmin : *pmin + (*pmax - *pmin) * i / (double)(*n - 1);
        if (cb && tf_curve_cb(cb, 1, i + 1, *n, p, TF_NAN)) { *stat = TF_CANCELLED; return; }
        double T = engb_hydrate_temperature(p);
        if (!isfinite(T)) { *stat = ENGB_NO_HYDRATE_LINE; return; }
        pv[i] = p;
        tv[i] = T;
        if (cb && tf_curve_cb(cb, 2, i + 1, *n, p, T)) { *stat = TF_CANCELLED; return; }
    }
}

void tf_find_hydrate_equilibrium_curve_c(double *pmin, double *pmax, int *n, double *pv, double *tv, int *stat)
{
    engb_hydrate_curve(pmin, pmax, n, pv, tv, NULL, stat);
}

void tf_hydrate_equilibrium_curve_progress_c(double *pmin, double *pmax, int *n, double *pv, double *tv, tf_progress_curve cb, int *stat)
{
    engb_hydrate_curve(pmin, pmax, n, pv, tv, cb, stat);
}

/* ------------------------------------------------------------------ inhibitors */

typedef struct { const char *name, *alt1, *alt2; double mw, margules; } engb_inhibitor;

/* Molecular inhibitors: molar mass g/mol, one-constant Margules A for water. */
static const engb_inhibitor engb_inhibitors[] = {
    { "Methanol", "MeOH", NULL, 32.042, 0.3 },
    { "Ethanol", "EtOH", NULL, 46.069, 0.6 },
    { "Monoethylene Glycol", "Ethylene Glycol", "MEG", 62.068, -0.4 },
    { "Diethylene Glycol", "DEG", NULL, 106.12, -0.6 },
    { "Triethylene Glycol", "TEG", NULL, 150.17, -0.8 },
    { "Glycerol", "Glycerine", NULL, 92.094, -0.5 },
};

static const engb_inhibitor *engb_find_inhibitor(const char *name, engb_inhibitor *tmp)
{
    for (size_t i = 0; i < sizeof(engb_inhibitors) / sizeof(engb_inhibitors[0]); i++) {
        const engb_inhibitor *h = &engb_inhibitors[i];
        if (engb_name_is(name, h->name, h->alt1, h->alt2)) return h;
    }
    /* any other member of built-in set 8, treated as an ideal solution */
    int id = tf_builtin_id_by_name(name);
    const int *ids = NULL;
    int m = tf_set_members(TF_COMP_BUILTIN, 8, &ids);
    for (int k = 0; id > 0 && k < m; k++) {
        if (ids[k] == id) {
            const tf_builtin *b = tf_builtin_by_id(id);
            tmp->name = b->name; tmp->alt1 = tmp->alt2 = NULL;
            tmp->mw = b->mw; tmp->margules = 0.0;
            return tmp;
        }
    }
    return NULL;
}

void tf_water_activity_c(const char *name_in, double *conc, int *units, double *aw, int *stat)
{
    char name[65];
    engb_inhibitor tmp;
    tf_get_str(name_in, 64, name);
    const engb_inhibitor *h = engb_find_inhibitor(name, &tmp);
    double salt_mw = h ? 0.0 : engb_salt_molar_mass(name);
    if (!h && salt_mw <= 0.0) { *stat = ENGB_BAD_INHIBITOR; return; }
    double mw = h ? h->mw : salt_mw, c = conc[0];
    if (!isfinite(c) || c < 0.0) { *stat = ENGB_BAD_CONC; return; }

    /* everything is converted to molality, mol per kg water */
    double m;
    if (*units == 1) m = c;
    else if (*units == 4) {
        if (c >= 1.0) { *stat = ENGB_BAD_CONC; return; }
        m = c / (mw / 1000.0) / (1.0 - c);
    } else { *stat = ENGB_BAD_CONC; return; }

    if (h) {
        double x = m * 0.018015268 / (1.0 + m * 0.018015268);
        *aw = (1.0 - x) * exp(h->margules * x * x);
    } else {
        engb_salt_water_activity(name, m, aw);
    }
    *stat = 0;
}
