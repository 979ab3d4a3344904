/*
 * core.c - plain C stand-in for the unavailable native engine (not the real
 * thing). String/alert helpers, the user feed (components, weights, models,
 * component and binary attributes, water activity) and its JSON export.
 */
#include "engine.h"
#include <ctype.h>

tf_feed tf_g_feed;
tf_state tf_g_state;

/* ------------------------------------------------------------ strings */
void tf_put_str(char *dst, int len, const char *src)
{
    int i = 0;
    if (!dst || len <= 0) return;
    if (src)
        for (; i < len && src[i]; i++) {
            unsigned char c = (unsigned char)src[i];
            dst[i] = (c >= 32 && c < 127) ? (char)c : '?';
        }
    for (; i < len; i++) dst[i] = ' ';
}

void tf_get_str(const char *src, int len, char *out)
{
    int n = 0, i;
    if (src)
        for (i = 0; i < len && src[i]; i++) out[n++] = src[i];
    while (n > 0 && (out[n - 1] == ' ' || out[n - 1] == '\t' || out[n - 1] == '\r' || out[n - 1] == '\n'))
        n--;
    out[n] = 0;
}

int tf_strieq(const char *a, const char *b)
{
    while (*a && *b) {
        if (tolower((unsigned char)*a) != tolower((unsigned char)*b)) return 0;
        a++;
        b++;
    }
    return *a == 0 && *b == 0;
}

/* ------------------------------------------------------------- alerts */
void tf_clear_alerts(int *alerts)
{
    int i;
    if (!alerts) return;
    for (i = 0; i < TF_NALERTS; i++) alerts[i] = 0;
}

void tf_add_alert(int *alerts, int code)
{
    int i;
    if (!alerts) return;
    for (i = 0; i < TF_NALERTS; i++) {
        if (alerts[i] == code) return;
        if (alerts[i] == 0) { alerts[i] = code; return; }
    }
}

int tf_curve_cb(tf_progress_curve cb, int event, int current, int total, double p, double T)
{
    int cancel = 0;
    if (!cb) return 0;
    cb(&event, &current, &total, &p, &T, &cancel);
    return cancel != 0;
}

/* ---------------------------------------------------------------- feed */
double tf_eqh2_ratio(double T)
{
    /* rotational partition functions of H2, theta_rot = 85.3 K */
    double so = 0.0, se = 0.0;
    int J;
    if (!(T > 0)) return 0.0;
    for (J = 0; J < 40; J++) {
        double t = (2.0 * J + 1.0) * exp(-J * (J + 1.0) * 85.3 / T);
        if (J % 2) so += 3.0 * t; else se += t;
    }
    return se > 0 ? so / se : 3.0;
}

static int assoc_sites(int id)
{
    switch (id) {
    case 18: case 27: case 28: case 29: return 4;
    case 25: case 26: return 2;
    default: return 0;
    }
}

static void comp_defaults(tf_comp *c)
{
    int i;
    memset(c, 0, sizeof *c);
    for (i = 0; i <= TF_NCPROP; i++) c->prop[i] = NAN;
    c->param[4] = 4;
    c->param[5] = 1;
}

static void comp_from_builtin(tf_comp *c, int id, int cfs)
{
    const tf_builtin *b = tf_builtin_by_id(id);
    int i;
    comp_defaults(c);
    snprintf(c->name, sizeof c->name, "%s", b->name);
    c->builtin_id = id;
    c->kind = TF_COMP_BUILTIN;
    c->can_form_solid = cfs ? 1 : 0;
    for (i = 1; i <= TF_NCPROP; i++) c->prop[i] = tf_builtin_property(b, i);
    c->param[1] = TF_COMP_BUILTIN;
    c->param[2] = id;
    c->param[3] = assoc_sites(id);
    c->flag[1] = c->can_form_solid;
    c->flag[2] = b->hydrate_former;
    c->flag[3] = assoc_sites(id) > 0;
    c->flag[4] = (id == TF_ID_EQH2 || id == TF_ID_OH2 || id == TF_ID_PH2);
    for (i = 0; i < 4; i++) c->cp[i] = b->cp[i];
}

/* alkane-like ideal-gas Cp scaled by molar mass (per g/mol, from n-hexadecane) */
static void cp_from_mw(tf_comp *c, double mw)
{
    if (!(mw > 0)) mw = 100.0;
    c->cp[0] = -0.0574 * mw;
    c->cp[1] = 6.752e-3 * mw;
    c->cp[2] = -3.770e-6 * mw;
    c->cp[3] = 8.17e-10 * mw;
}

/* fill in critical constants missing from a pseudo/custom component */
static void complete_props(tf_comp *c)
{
    double *p = c->prop;
    double mw = p[TF_CP_MW], sg = p[TF_CP_SG], tb = p[TF_CP_TB];
    if (!(mw > 0)) mw = 100.0;
    p[TF_CP_MW] = p[TF_CP_MW2] = mw;
    if (!(sg > 0)) sg = 1.07 - exp(3.56073 - 2.93886 * pow(mw, 0.1));
    if (!(sg > 0.3)) sg = 0.3;
    p[TF_CP_SG] = sg;
    if (!(tb > 0) && p[TF_CP_TC] > 0 && p[TF_CP_PC] > 0 && !isnan(p[TF_CP_OMEGA]))
        tb = p[TF_CP_TC] / (1.0 - log(0.101325 / p[TF_CP_PC]) / (5.373 * (1.0 + p[TF_CP_OMEGA])));
    if (!(tb > 0)) tb = 1080.0 - exp(6.97996 - 0.01964 * pow(mw, 2.0 / 3.0));
    p[TF_CP_TB] = tb;
    if (!(p[TF_CP_TC] > 0)) p[TF_CP_TC] = 19.06232 * pow(tb, 0.58848) * pow(sg, 0.3596);
    if (!(p[TF_CP_PC] > 0)) p[TF_CP_PC] = 0.1 * 5.53027e7 * pow(tb, -2.3125) * pow(sg, 2.3201);
    if (isnan(p[TF_CP_OMEGA]))
        p[TF_CP_OMEGA] = 3.0 / 7.0 * log10(p[TF_CP_PC] / 0.101325) / (p[TF_CP_TC] / tb - 1.0) - 1.0;
    {
        double zc = 0.2905 - 0.085 * p[TF_CP_OMEGA];
        double vc = zc * TF_RGAS * p[TF_CP_TC] / (p[TF_CP_PC] * 1e6);
        if (!(p[TF_CP_DC] > 0)) p[TF_CP_DC] = 1.0 / vc;
        p[TF_CP_VC] = 1.0 / p[TF_CP_DC];
        p[TF_CP_ZC] = p[TF_CP_PC] * 1e6 * p[TF_CP_VC] / (TF_RGAS * p[TF_CP_TC]);
        p[TF_CP_ZRA] = 0.29056 - 0.08775 * p[TF_CP_OMEGA];
        p[TF_CP_LJEPS] = 0.7915 * p[TF_CP_TC];
        p[TF_CP_LJSIG] = 0.1 * 0.809 * pow(vc * 1e6, 1.0 / 3.0);
        p[TF_CP_VLIQ] = mw / 1000.0 / (sg * 999.0);
        p[TF_CP_DIPOLE] = 0.0;
        p[TF_CP_LHV] = 44.0e3 * mw;   /* ~44 MJ/kg for petroleum fractions */
    }
    if (isnan(p[TF_CP_TM]) && p[TF_CP_TTP] > 0) p[TF_CP_TM] = p[TF_CP_TTP];
    if (isnan(p[TF_CP_TTP]) && p[TF_CP_TM] > 0) p[TF_CP_TTP] = p[TF_CP_TM];
    if (isnan(p[TF_CP_CN])) p[TF_CP_CN] = (mw - 2.016) / 14.027;
    cp_from_mw(c, mw);
}

static int capacity_used(void)
{
    /* equilibrium hydrogen (id 44) is one slot but counts twice against the capacity */
    return tf_g_feed.n + (tf_slot_of_builtin(TF_ID_EQH2) >= 0);
}

static double default_kij(const tf_comp *a, const tf_comp *b)
{
    double va = pow(a->prop[TF_CP_VC] > 0 ? a->prop[TF_CP_VC] : 1e-4, 1.0 / 3.0);
    double vb = pow(b->prop[TF_CP_VC] > 0 ? b->prop[TF_CP_VC] : 1e-4, 1.0 / 3.0);
    int wa = a->builtin_id == TF_ID_WATER, wb = b->builtin_id == TF_ID_WATER;
    if (wa != wb) {
        const tf_comp *o = wa ? b : a;
        if (o->flag[3]) return -0.05;          /* water + alcohol/glycol */
        return 0.45;                           /* water + gas / hydrocarbon */
    }
    return 1.0 - pow(2.0 * sqrt(va * vb) / (va + vb), 3.0);   /* Chueh-Prausnitz */
}

static void feed_changed(void)
{
    int i, j, k, m;
    tf_feed *f = &tf_g_feed;
    /* default BIPs for every pair: vector 1 (cubic VLE) kij, others 0 */
    for (k = 0; k < TF_NBIP; k++)
        for (i = 0; i < f->n; i++)
            for (j = 0; j < f->n; j++)
                for (m = 0; m < 6; m++) f->bip[k][i][j][m] = 0.0;
    for (i = 0; i < f->n; i++)
        for (j = 0; j < f->n; j++)
            if (i != j) {
                double kij = default_kij(&f->c[i], &f->c[j]);
                f->bip[0][i][j][0] = kij;
                f->bip[2][i][j][0] = kij;
            }
    f->have_weights = 0;
    for (i = 0; i < f->n; i++) f->z[i] = f->n ? 1.0 / f->n : 0.0;
    f->version++;
    tf_g_state.valid = 0;
    tf_g_state.nph = 0;
    tf_feed_choose_models();
    tf_hook_feed_reset();
}

/* no initialisation call is ever made: the engine starts with an empty feed at load time */
__attribute__((constructor)) static void tf_engine_load(void)
{
    tf_g_feed.water_activity = 1.0;
    feed_changed();
}

int tf_slot_of_builtin(int id)
{
    int i;
    for (i = 0; i < tf_g_feed.n; i++)
        if (tf_g_feed.c[i].builtin_id == id) return i;
    return -1;
}

int tf_water_slot(void) { return tf_slot_of_builtin(TF_ID_WATER); }

double tf_comp_mw(int i)
{
    double m = tf_g_feed.c[i].prop[TF_CP_MW];
    return (m > 0) ? m : 100.0;
}

void tf_feed_z(double *z)
{
    memcpy(z, tf_g_feed.z, sizeof(double) * tf_g_feed.n);
}

static int feed_has(int id) { return tf_slot_of_builtin(id) >= 0; }

static int all_in(const int *ids, int n)
{
    int i, k;
    for (i = 0; i < tf_g_feed.n; i++) {
        int ok = 0;
        if (tf_g_feed.c[i].kind != TF_COMP_BUILTIN) return 0;
        for (k = 0; k < n; k++)
            if (ids[k] == tf_g_feed.c[i].builtin_id) ok = 1;
        if (!ok) return 0;
    }
    return 1;
}

static int fluid_model_valid(int m)
{
    static const int gerg[] = {1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21};
    static const int lng[] = {1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 47};
    static const int h2gerg[] = {15, 2, 1, 3, 17};
    static const int h2ref[] = {15, 44, 45, 46, 2, 1, 3, 17, 20, 21, 22};
    static const int eoscg[] = {3, 18, 2, 16, 21, 17, 15, 19, 36, 35, 1};
    int n = tf_g_feed.n;
    int h2 = feed_has(15) || feed_has(44) || feed_has(45) || feed_has(46);
    if (n == 0) return m == TF_FLUID_PR78 || m == TF_FLUID_SRK || m == TF_FLUID_PR76 ||
                       m == TF_FLUID_CPASRK || m == TF_FLUID_CPAPR;
    switch (m) {
    case 1: return n == 1 && tf_g_feed.c[0].kind == TF_COMP_BUILTIN;
    case 10: case 19: return all_in(gerg, 21);
    case 11: return all_in(lng, 22) && !feed_has(TF_ID_WATER);
    case 12: return feed_has(15) && n >= 2 && all_in(h2gerg, 5);
    case 13: return h2 && n >= 2 && all_in(h2ref, 11);
    case 14: return all_in(eoscg, 11);
    case 20: case 21: case 29: case 30: case 31: return 1;
    case 22: return h2 || feed_has(20) || feed_has(22);
    }
    return 0;
}

static int transport_model_valid(int m)
{
    switch (m) {
    case -1: case 1: case 2: return 1;
    case 3: return tf_g_feed.n == 1 && tf_g_feed.c[0].kind == TF_COMP_BUILTIN;
    }
    return 0;
}

static void default_models(int *fl, int *so, int *tr, int *hm, int *ht)
{
    *fl = tf_water_slot() >= 0 ? TF_FLUID_CPASRK : TF_FLUID_PR78;
    *so = 1;
    *tr = 2;
    *hm = 1;
    *ht = 3;
}

void tf_feed_choose_models(void)
{
    tf_feed *f = &tf_g_feed;
    int fl, so, tr, hm, ht;
    default_models(&fl, &so, &tr, &hm, &ht);
    f->fluid = (f->req_fluid != 0 && fluid_model_valid(f->req_fluid)) ? f->req_fluid : fl;
    f->solid = f->req_solid > 0 ? f->req_solid : so;
    f->transport = (f->req_transport != 0 && transport_model_valid(f->req_transport)) ? f->req_transport : tr;
    f->hyd_model = f->req_hyd_model > 0 ? f->req_hyd_model : hm;
    f->hyd_type = f->req_hyd_type != 0 ? f->req_hyd_type : ht;
}

/* ------------------------------------------------------ feed exports */
void tf_reset_user_feed_c(int *stat)
{
    int version = tf_g_feed.version;   /* keeps caches keyed on the version stale-free */
    memset(&tf_g_feed, 0, sizeof tf_g_feed);
    memset(&tf_g_state, 0, sizeof tf_g_state);
    tf_g_feed.version = version;
    tf_g_feed.water_activity = 1.0;
    feed_changed();
    *stat = TF_OK;
}

static void drop_kind_from(int kind)
{
    /* remove every slot of this kind and of later kinds (slot order) */
    int i;
    for (i = 0; i < tf_g_feed.n; i++)
        if (tf_g_feed.c[i].kind >= kind) { tf_g_feed.n = i; return; }
}

void tf_set_feed_builtin_comps_c(int *n, int *ids, int *cfs, int *stat)
{
    int i, slots = 0;
    for (i = 0; i < *n; i++) {
        if (!tf_builtin_by_id(ids[i])) { *stat = TF_ERR_NOTFOUND; return; }
        slots += ids[i] == TF_ID_EQH2 ? 2 : 1;
    }
    if (slots > TF_MAXC) { *stat = TF_ERR_SIZE; return; }
    tf_g_feed.n = 0;
    for (i = 0; i < *n; i++)
        comp_from_builtin(&tf_g_feed.c[tf_g_feed.n++], ids[i], cfs ? cfs[i] : 0);
    feed_changed();
    *stat = TF_OK;
}

void tf_set_feed_pseudo_comps_c(int *n, double *props, char *names, char *types, int *stat)
{
    int i, r, np = *n;
    drop_kind_from(TF_COMP_PSEUDO);
    if (np < 0 || capacity_used() + np > TF_MAXC) { *stat = TF_ERR_SIZE; feed_changed(); return; }
    for (i = 0; i < np; i++) {
        tf_comp *c = &tf_g_feed.c[tf_g_feed.n++];
        double *p;
        size_t L;
        comp_defaults(c);
        tf_get_str(names + (size_t)i * 64, 64, c->name);
        tf_get_str(types + (size_t)i * 64, 64, c->solid_type);
        L = strlen(c->name);
        c->kind = TF_COMP_PSEUDO;
        c->can_form_solid = (L > 0 && c->name[L - 1] == '#') || c->solid_type[0] != 0;
        for (r = 0; r < 21; r++) c->pseudo[r] = props[r * np + i];
        p = c->prop;
        p[TF_CP_MW] = c->pseudo[1];
        p[TF_CP_SG] = c->pseudo[2] > 0 ? c->pseudo[2] * 1.001 / 1000.0 : NAN;
        p[TF_CP_TC] = c->pseudo[3];
        p[TF_CP_PC] = c->pseudo[4];
        p[TF_CP_OMEGA] = c->pseudo[5];
        p[TF_CP_DC] = c->pseudo[6];
        p[TF_CP_TB] = c->pseudo[7];
        p[TF_CP_CN] = c->pseudo[8];
        p[TF_CP_TM] = c->pseudo[13];
        p[TF_CP_HFUS] = c->pseudo[14];
        p[TF_CP_CPFUS] = c->pseudo[15];
        p[TF_CP_VFUS] = c->pseudo[16];
        complete_props(c);
        c->param[1] = TF_COMP_PSEUDO;
        c->flag[1] = c->can_form_solid;
    }
    feed_changed();
    *stat = TF_OK;
}

void tf_set_feed_custom_comps_c(int *n, int *len_name_str, char *names, double *props, int *cfs, int *stat)
{
    int i, r, nc = *n, pos = 0, len = *len_name_str;
    drop_kind_from(TF_COMP_CUSTOM);
    if (nc < 0 || capacity_used() + nc > TF_MAXC) { *stat = TF_ERR_SIZE; feed_changed(); return; }
    for (i = 0; i < nc; i++) {
        tf_comp *c = &tf_g_feed.c[tf_g_feed.n++];
        double v[17];
        int k = 0;
        comp_defaults(c);
        while (pos < len && names[pos] != '|') {
            if (k < 64) c->name[k++] = names[pos];
            pos++;
        }
        pos++;
        c->name[k] = 0;
        while (k > 0 && c->name[k - 1] == ' ') c->name[--k] = 0;
        if (!c->name[0]) snprintf(c->name, sizeof c->name, "Custom %d", i + 1);
        for (r = 0; r < 17; r++) v[r] = props[r * nc + i];
        c->kind = TF_COMP_CUSTOM;
        c->can_form_solid = cfs ? (cfs[i] != 0) : 0;
        c->prop[TF_CP_MW] = v[0];
        c->prop[TF_CP_TC] = v[1];
        c->prop[TF_CP_PC] = v[2];
        c->prop[TF_CP_OMEGA] = v[3];
        c->prop[TF_CP_TTP] = v[4];
        c->prop[TF_CP_PTP] = v[5];
        c->prop[TF_CP_HFUS] = v[6];
        c->prop[TF_CP_CPFUS] = v[7];
        c->prop[TF_CP_VFUS] = v[8];
        for (r = 0; r < 8; r++) c->prop[TF_CP_TSS1 + r] = v[9 + r];
        complete_props(c);
        c->param[1] = TF_COMP_CUSTOM;
        c->flag[1] = c->can_form_solid;
    }
    feed_changed();
    *stat = TF_OK;
}

void tf_set_feed_weights_c(int *n, double *w, int *stat)
{
    tf_feed *f = &tf_g_feed;
    int i;
    double s = 0.0;
    if (f->n == 0) { *stat = TF_ERR_NOFEED; return; }
    if (*n != f->n) { *stat = TF_ERR_ARG; return; }
    for (i = 0; i < f->n; i++) {
        if (!(w[i] >= 0) || !isfinite(w[i])) { *stat = TF_ERR_ARG; return; }
        s += w[i];
    }
    if (!(s > 0)) { *stat = TF_ERR_ARG; return; }
    for (i = 0; i < f->n; i++) f->z[i] = w[i] / s;
    f->have_weights = 1;
    f->version++;
    *stat = TF_OK;
}

void tf_set_feed_models_c(int *fl, int *so, int *tr, int *hm, int *ht, int *stat)
{
    tf_feed *f = &tf_g_feed;
    if (*fl != 0 && !fluid_model_valid(*fl)) { *stat = TF_ERR_MODEL; return; }
    if (*tr != 0 && !transport_model_valid(*tr)) { *stat = TF_ERR_MODEL; return; }
    if (*so < 0 || *so > 3 || *hm < 0 || (*hm > 1 && *hm != 5) || *ht < -1 || *ht > 3) { *stat = TF_ERR_ARG; return; }
    f->req_fluid = *fl;
    f->req_solid = *so;
    f->req_transport = *tr;
    f->req_hyd_model = *hm;
    f->req_hyd_type = *ht;
    tf_feed_choose_models();
    f->version++;
    *stat = TF_OK;
}

void tf_get_feed_models_c(int *fl, int *so, int *tr, int *hm, int *ht, int *stat)
{
    tf_feed_choose_models();
    *fl = tf_g_feed.fluid;
    *so = tf_g_feed.solid;
    *tr = tf_g_feed.transport;
    *hm = tf_g_feed.hyd_model;
    *ht = tf_g_feed.hyd_type;
    *stat = TF_OK;
}

void tf_get_default_models_c(int *fl, int *so, int *tr, int *hm, int *ht, int *stat)
{
    default_models(fl, so, tr, hm, ht);
    *stat = TF_OK;
}

void tf_is_valid_feed_fluid_model_c(int *m, int *valid, int *stat)
{
    *valid = fluid_model_valid(*m);
    *stat = TF_OK;
}

void tf_is_valid_feed_transport_model_c(int *m, int *valid, int *stat)
{
    *valid = transport_model_valid(*m);
    *stat = TF_OK;
}

void tf_set_feed_water_activity_c(double *aw, int *stat)
{
    if (*aw < 0) tf_g_feed.water_activity = 1.0;          /* -1 = disregard */
    else if (*aw > 1.0 || !isfinite(*aw)) { *stat = TF_ERR_ARG; return; }
    else tf_g_feed.water_activity = *aw > 0 ? *aw : 1e-6;
    *stat = TF_OK;
}

/* -------------------------------------------- component attributes */
static tf_comp *slot(int comp)
{
    if (comp < 1 || comp > tf_g_feed.n) return NULL;
    return &tf_g_feed.c[comp - 1];
}

void tf_get_component_property_c(int *idx, int *comp, double *v, int *stat)
{
    tf_comp *c = slot(*comp);
    *v = NAN;
    if (!c || *idx < 1 || *idx > TF_NCPROP) { *stat = TF_ERR_ARG; return; }
    *v = c->prop[*idx];
    *stat = TF_OK;
}

void tf_set_component_property_c(int *idx, int *comp, double *v, int *stat)
{
    tf_comp *c = slot(*comp);
    if (!c || *idx < 1 || *idx > TF_NCPROP) { *stat = TF_ERR_ARG; return; }
    if ((*idx == TF_CP_MW || *idx == TF_CP_MW2) && !(*v > 0)) { *stat = TF_ERR_ARG; return; }
    c->prop[*idx] = *v;
    if (*idx == TF_CP_MW || *idx == TF_CP_MW2) c->prop[TF_CP_MW] = c->prop[TF_CP_MW2] = *v;
    if (*idx == TF_CP_DC && *v > 0) c->prop[TF_CP_VC] = 1.0 / *v;
    if (*idx == TF_CP_VC && *v > 0) c->prop[TF_CP_DC] = 1.0 / *v;
    if (*idx == TF_CP_OMEGA) c->prop[TF_CP_ZRA] = 0.29056 - 0.08775 * *v;
    tf_g_feed.version++;
    *stat = TF_OK;
}

void tf_get_component_parameter_c(int *idx, int *comp, int *v, int *stat)
{
    tf_comp *c = slot(*comp);
    *v = 0;
    if (!c || *idx < 1 || *idx > TF_NCPARAM) { *stat = TF_ERR_ARG; return; }
    *v = c->param[*idx];
    *stat = TF_OK;
}

void tf_set_component_parameter_c(int *idx, int *comp, int *v, int *stat)
{
    tf_comp *c = slot(*comp);
    if (!c || *idx < 1 || *idx > TF_NCPARAM) { *stat = TF_ERR_ARG; return; }
    if (*idx == 5 && (*v < 1 || *v > 3)) { *stat = TF_ERR_ARG; return; }
    if (*idx == 4 && (*v < 0 || *v > 7)) { *stat = TF_ERR_ARG; return; }
    if (*idx == 1 || *idx == 2) { *stat = TF_ERR_ARG; return; }   /* read-only */
    c->param[*idx] = *v;
    *stat = TF_OK;
}

void tf_get_component_flag_c(int *idx, int *comp, int *v, int *stat)
{
    tf_comp *c = slot(*comp);
    *v = 0;
    if (!c || *idx < 1 || *idx > TF_NCFLAG) { *stat = TF_ERR_ARG; return; }
    *v = c->flag[*idx];
    *stat = TF_OK;
}

void tf_set_component_flag_c(int *idx, int *comp, int *v, int *stat)
{
    tf_comp *c = slot(*comp);
    if (!c || *idx < 1 || *idx > TF_NCFLAG) { *stat = TF_ERR_ARG; return; }
    c->flag[*idx] = *v ? 1 : 0;
    if (*idx == 1) c->can_form_solid = c->flag[1];
    *stat = TF_OK;
}

void tf_get_component_property_vector_c(int *idx, int *n, int *comp, double *v, int *stat)
{
    tf_comp *c = slot(*comp);
    const double *src = NULL;
    int len = 0, i;
    for (i = 0; i < *n; i++) v[i] = NAN;
    if (c) {
        if (*idx == 1) { src = c->cp; len = 7; }
        else if (*idx == 2) { src = c->vec2; len = 47; }
        else if (*idx == 3) { src = c->vec3; len = 17; }
    }
    if (!src) { *stat = TF_ERR_ARG; return; }
    for (i = 0; i < *n && i < len; i++) v[i] = src[i];
    *stat = TF_OK;
}

void tf_set_component_property_vector_c(int *idx, int *n, int *comp, double *v, int *stat)
{
    tf_comp *c = slot(*comp);
    double *dst = NULL;
    int len = 0, i;
    if (c) {
        if (*idx == 1) { dst = c->cp; len = 7; }
        else if (*idx == 2) { dst = c->vec2; len = 47; }
        else if (*idx == 3) { dst = c->vec3; len = 17; }
    }
    if (!dst || *n < 0 || *n > len) { *stat = TF_ERR_ARG; return; }
    for (i = 0; i < *n; i++)
        if (!isfinite(v[i])) { *stat = TF_ERR_ARG; return; }
    if (*idx == 2)
        for (i = 0; i < 15 && 2 + 3 * i < *n; i++) {
            int t = (int)v[2 + 3 * i];
            if (t < 0 || t > 3) { *stat = TF_ERR_ARG; return; }
        }
    for (i = 0; i < len; i++) dst[i] = i < *n ? v[i] : 0.0;
    if (*idx == 1) c->param[4] = *n;
    *stat = TF_OK;
}

/* ------------------------------------------------ binary attributes */
static int pair_ok(int idx, int c1, int c2)
{
    return idx >= 1 && idx <= TF_NBIP && c1 >= 1 && c2 >= 1 && c1 <= tf_g_feed.n && c2 <= tf_g_feed.n && c1 != c2;
}

void tf_get_binary_property_vector_c(int *idx, int *n, int *c1, int *c2, double *v, int *stat)
{
    int i;
    for (i = 0; i < *n; i++) v[i] = 0.0;
    if (!pair_ok(*idx, *c1, *c2)) { *stat = TF_ERR_ARG; return; }
    for (i = 0; i < *n && i < 6; i++) v[i] = tf_g_feed.bip[*idx - 1][*c1 - 1][*c2 - 1][i];
    *stat = TF_OK;
}

void tf_set_binary_property_vector_c(int *idx, int *n, int *c1, int *c2, double *v, int *stat)
{
    int i;
    if (!pair_ok(*idx, *c1, *c2) || *n < 1) { *stat = TF_ERR_ARG; return; }
    for (i = 0; i < *n && i < 6; i++)
        if (!isfinite(v[i])) { *stat = TF_ERR_ARG; return; }
    if (*n >= 6 && (v[4] < 0 || v[5] < 0 || (v[5] != 0 && v[4] > v[5]))) { *stat = TF_ERR_ARG; return; }
    for (i = 0; i < *n && i < 6; i++) {
        tf_g_feed.bip[*idx - 1][*c1 - 1][*c2 - 1][i] = v[i];
        tf_g_feed.bip[*idx - 1][*c2 - 1][*c1 - 1][i] = v[i];
    }
    *stat = TF_OK;
}

/* -------------------------------------------------------------- JSON */
static void json_str(FILE *fp, const char *s)
{
    fputc('"', fp);
    for (; *s; s++) {
        if (*s == '"' || *s == '\\') fputc('\\', fp);
        if ((unsigned char)*s >= 32) fputc(*s, fp);
    }
    fputc('"', fp);
}

static void json_num(FILE *fp, double v)
{
    if (isfinite(v)) fprintf(fp, "%.10g", v); else fputs("null", fp);
}

static int write_json(const char *file, int with_state)
{
    char path[257];
    FILE *fp;
    int i, k, j;
    tf_feed *f = &tf_g_feed;
    tf_get_str(file, 256, path);
    if (!path[0]) return TF_ERR_IO;
    fp = fopen(path, "w");
    if (!fp) return TF_ERR_IO;
    fprintf(fp, "{\n  \"engine\": \"plain stand-in\",\n  \"models\": {\"fluid\": %d, \"solid\": %d, \"transport\": %d, \"hydrate_model\": %d, \"hydrate_type\": %d},\n",
            f->fluid, f->solid, f->transport, f->hyd_model, f->hyd_type);
    fputs("  \"water_activity\": ", fp);
    json_num(fp, f->water_activity);
    fputs(",\n  \"components\": [\n", fp);
    for (i = 0; i < f->n; i++) {
        const tf_comp *c = &f->c[i];
        fputs("    {\"slot\": ", fp);
        fprintf(fp, "%d, \"name\": ", i + 1);
        json_str(fp, c->name);
        fprintf(fp, ", \"kind\": %d, \"builtin_id\": %d, \"can_form_solid\": %s, \"mole_fraction\": ",
                c->kind, c->builtin_id, c->can_form_solid ? "true" : "false");
        json_num(fp, f->z[i]);
        fputs(", \"properties\": [", fp);
        for (k = 1; k <= TF_NCPROP; k++) {
            json_num(fp, c->prop[k]);
            if (k < TF_NCPROP) fputs(", ", fp);
        }
        fputs("], \"cp\": [", fp);
        for (k = 0; k < 7; k++) {
            json_num(fp, c->cp[k]);
            if (k < 6) fputs(", ", fp);
        }
        fprintf(fp, "]}%s\n", i + 1 < f->n ? "," : "");
    }
    fputs("  ],\n  \"kij\": [", fp);
    for (i = 0; i < f->n; i++) {
        fputs(i ? ", [" : "[", fp);
        for (j = 0; j < f->n; j++) {
            json_num(fp, f->bip[0][i][j][0]);
            if (j + 1 < f->n) fputs(", ", fp);
        }
        fputs("]", fp);
    }
    fputs("]", fp);
    if (with_state) {
        tf_state *s = &tf_g_state;
        fprintf(fp, ",\n  \"state\": {\"valid\": %s, \"pressure_MPa\": ", s->valid ? "true" : "false");
        json_num(fp, s->p);
        fputs(", \"temperature_K\": ", fp);
        json_num(fp, s->T);
        fputs(", \"phases\": [", fp);
        for (k = 1; s->valid && k <= s->nph; k++) {
            fputs(k > 1 ? ", {\"name\": " : "{\"name\": ", fp);
            json_str(fp, s->ph[k].name);
            fputs(", \"fraction\": ", fp);
            json_num(fp, s->ph[k].beta);
            fputs(", \"x\": [", fp);
            for (j = 0; j < f->n; j++) {
                json_num(fp, s->ph[k].x[j]);
                if (j + 1 < f->n) fputs(", ", fp);
            }
            fputs("]}", fp);
        }
        fputs("]}", fp);
    }
    fputs("\n}\n", fp);
    return fclose(fp) == 0 ? TF_OK : TF_ERR_IO;
}

void tf_save_feed_c(char *file, int *stat)
{
    *stat = write_json(file, 0);
}

/* no caller in the library; they write what they can and always answer 0 */
void tf_user_feed_to_json_c(char *file, int *stat)
{
    (void)write_json(file, 0);
    *stat = TF_OK;
}

void tf_user_state_to_json_c(char *file, int *stat)
{
    (void)write_json(file, 1);
    *stat = TF_OK;
}

/* equilibrium ortho:para ratio of hydrogen */
void tf_eqh2_ratio_c(double *T, double *ratio, int *stat)
{
    if (!(*T > 0) || !isfinite(*T)) { *ratio = NAN; *stat = TF_ERR_ARG; return; }
    *ratio = tf_eqh2_ratio(*T);
    *stat = TF_OK;
}
