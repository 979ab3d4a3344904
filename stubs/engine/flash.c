/*
 * flash.c - plain C stand-in for the unavailable native engine (not the real
 * thing). Simple textbook physics: Wilson K-values damped towards 1 at a
 * convergence pressure, Rachford-Rice split, a Peng-Robinson (or SRK) cubic
 * for densities and departure functions, ideal-gas Cp polynomials,
 * Chapman-Enskog / Wilke-Chang transport, regular-solution thermodynamic
 * factors. Flash types PT, PH, PS, TD, UD, PQ, TQ, bubble/dew T and p, and
 * the phase getters.
 */
#include "engine.h"

#define P0_MPA 0.101325
#define T0_REF 298.15

/* ------------------------------------------------------------ pure */
static double tcv(int i) { return tf_g_feed.c[i].prop[TF_CP_TC]; }
static double pcv(int i) { return tf_g_feed.c[i].prop[TF_CP_PC]; }
static double omv(int i)
{
    double w = tf_g_feed.c[i].prop[TF_CP_OMEGA];
    return isnan(w) ? 0.0 : w;
}

double tf_psat(int i, double T)
{
    if (!(T > 0)) return 0.0;
    return pcv(i) * exp(5.373 * (1.0 + omv(i)) * (1.0 - tcv(i) / T));
}

double tf_cp_ig(int i, double T)
{
    const double *c = tf_g_feed.c[i].cp;
    double v = 0.0, t = 1.0;
    int k;
    if (T < 10.0) T = 10.0;
    for (k = 0; k < 7; k++, t *= T) v += c[k] * t;
    if (v < 2.5 * TF_RGAS) v = 2.5 * TF_RGAS;   /* never below a monatomic gas */
    return v;
}

/* integrals by Simpson's rule (robust to the clamp in tf_cp_ig) */
static double cp_int(int i, double T1, double T2, int over_t)
{
    int k, n = 24;
    double h = (T2 - T1) / n, s = 0.0;
    for (k = 0; k <= n; k++) {
        double T = T1 + k * h, f = tf_cp_ig(i, T) / (over_t ? T : 1.0);
        s += f * ((k == 0 || k == n) ? 1.0 : (k % 2 ? 4.0 : 2.0));
    }
    return s * h / 3.0;
}

double tf_h_ig(int i, double T) { return cp_int(i, T0_REF, T, 0); }
double tf_s_ig(int i, double T) { return cp_int(i, T0_REF, T, 1); }

double tf_hvap(int i, double T)
{
    double tr = T / tcv(i);
    if (tr >= 1.0) return 0.0;
    return 5.373 * (1.0 + omv(i)) * TF_RGAS * tcv(i) * pow((1.0 - tr) / 0.3, 0.38);
}

double tf_vliq(int i, double T)
{
    double tr = fmin(T / tcv(i), 0.99);
    double zra = tf_g_feed.c[i].prop[TF_CP_ZRA];
    if (!(zra > 0.1 && zra < 0.4)) zra = 0.29056 - 0.08775 * omv(i);
    return TF_RGAS * tcv(i) / (pcv(i) * 1e6) * pow(zra, 1.0 + pow(1.0 - tr, 2.0 / 7.0));
}

/* ------------------------------------------------ convergence pressure */
static double conv_pressure(const double *z)
{
    int i, n = tf_g_feed.n;
    double ppc = 0.0, m = 0.0, v = 0.0, s = 0.0;
    for (i = 0; i < n; i++) { ppc += z[i] * pcv(i); m += z[i] * log(tcv(i)); s += z[i]; }
    if (s <= 0) return 1.0;
    ppc /= s;
    m /= s;
    for (i = 0; i < n; i++) v += z[i] * pow(log(tcv(i)) - m, 2.0);
    v /= s;
    return fmin(ppc * exp(2.5 * sqrt(v)), 100.0);
}

static double kij(int i, int j, double T);
#define KIJ_SCALE 4.0

/* sum_i z_i ln(nonideality factor of K_i) = KIJ_SCALE sum_ij z_i z_j kij(T) */
static double kij_mean(const double *z, double T)
{
    int i, j;
    double e = 0.0;
    for (i = 0; i < tf_g_feed.n; i++)
        for (j = 0; j < tf_g_feed.n; j++)
            if (i != j) e += z[i] * z[j] * kij(i, j, T);
    return KIJ_SCALE * e;
}

/* temperature where sum z ln K (undamped) vanishes at pk: the geometric
   mean of the vapour pressures (with the kij factor) equals pk */
static double crit_temperature(const double *z, double pk)
{
    int i, it;
    double num = 0.0, den = 0.0, T = INFINITY;
    for (i = 0; i < tf_g_feed.n; i++) {
        double a = 5.373 * (1.0 + omv(i));
        num += z[i] * a * tcv(i);
        den += z[i] * (log(pcv(i) / pk) + a);
    }
    for (it = 0; it < 30; it++) {
        double d = den + kij_mean(z, isfinite(T) ? T : 298.15);
        double Tn = d > 1e-12 ? num / d : INFINITY;
        if (!isfinite(Tn)) return INFINITY;
        if (fabs(Tn - T) < 1e-10 * Tn) { T = Tn; break; }
        T = Tn;
    }
    return T;
}

static double aw_factor(int i)
{
    if (tf_g_feed.c[i].builtin_id == TF_ID_WATER) {
        double a = tf_g_feed.water_activity;
        return (a > 0 && a <= 1.0) ? a : 1.0;
    }
    return 1.0;
}

/* K-value of component i in a feed of composition z: Wilson vapour-pressure
   ratio times a kij (BIP vector 1) non-ideality factor exp(c sum_j z_j kij),
   damped towards 1 as p approaches the convergence pressure pk */
static double kval(int i, double p, double T, double pk, const double *z)
{
    double f = p < pk ? 1.0 - p / pk : 0.0, e = 0.0;
    double r = aw_factor(i) * tf_psat(i, T) / p;
    int j;
    if (!(r > 0)) r = 1e-300;
    for (j = 0; j < tf_g_feed.n; j++)
        if (j != i) e += z[j] * kij(i, j, T);
    return exp(f * (log(r) + KIJ_SCALE * e));
}

/* split of composition z; returns beta (vapour mole fraction 0..1) and
   sets *dense = 1 when the state is at/above the convergence pressure */
static double split(double p, double T, const double *z, double *x, double *y, int *dense)
{
    int i, n = tf_g_feed.n, it;
    double K[TF_MAXC], pk = conv_pressure(z), s1 = 0.0, s2 = 0.0, lo = 0.0, hi = 1.0, beta;
    *dense = 0;
    if (p >= pk) {
        *dense = 1;
        beta = T >= crit_temperature(z, pk) ? 1.0 : 0.0;
        for (i = 0; i < n; i++) { if (x) x[i] = z[i]; if (y) y[i] = z[i]; }
        return beta;
    }
    for (i = 0; i < n; i++) {
        K[i] = kval(i, p, T, pk, z);
        s1 += z[i] * K[i];
        s2 += z[i] / K[i];
    }
    if (s1 <= 1.0) beta = 0.0;
    else if (s2 <= 1.0) beta = 1.0;
    else {
        for (it = 0; it < 200; it++) {
            double mid = 0.5 * (lo + hi), f = 0.0;
            for (i = 0; i < n; i++) f += z[i] * (K[i] - 1.0) / (1.0 + mid * (K[i] - 1.0));
            if (f > 0) lo = mid; else hi = mid;
            if (hi - lo < 1e-15) break;
        }
        beta = 0.5 * (lo + hi);
    }
    {
        double sx = 0.0, sy = 0.0, xx[TF_MAXC], yy[TF_MAXC];
        for (i = 0; i < n; i++) {
            xx[i] = z[i] / (1.0 + beta * (K[i] - 1.0));
            yy[i] = K[i] * xx[i];
            sx += xx[i];
            sy += yy[i];
        }
        for (i = 0; i < n; i++) {
            if (x) x[i] = sx > 0 ? xx[i] / sx : z[i];
            if (y) y[i] = sy > 0 ? yy[i] / sy : z[i];
        }
    }
    return beta;
}

double tf_vle_split(double p, double T, const double *z, double *x, double *y)
{
    int dense;
    return split(p, T, z, x, y, &dense);
}

/* ------------------------------------------------------------- cubic */
typedef struct {
    double a, b, dadt, A, B, Z, L, d1, d2;
    double ai[TF_MAXC], bi[TF_MAXC], dai[TF_MAXC], sa[TF_MAXC];
} tf_cubic;

static int use_srk(void) { return tf_g_feed.fluid == TF_FLUID_SRK || tf_g_feed.fluid == TF_FLUID_CPASRK; }

static double kij(int i, int j, double T)
{
    const double *v = tf_g_feed.bip[0][i][j];
    double k = v[0] + v[1] * T + v[2] * T * T + (v[3] != 0 ? v[3] / T : 0.0);
    return isfinite(k) ? k : 0.0;
}

/* smallest (liq = 1) or largest real root of the cubic in Z, > B */
static double cubic_root(double c2, double c1, double c0, double B, int liq)
{
    double r[3];
    int nr = 0, k;
    double q = (3.0 * c1 - c2 * c2) / 9.0, rr = (9.0 * c2 * c1 - 27.0 * c0 - 2.0 * c2 * c2 * c2) / 54.0;
    double d = q * q * q + rr * rr;
    if (d > 0) {
        double s = cbrt(rr + sqrt(d)), t = cbrt(rr - sqrt(d));
        r[nr++] = s + t - c2 / 3.0;
    } else {
        double th = acos(fmax(-1.0, fmin(1.0, rr / sqrt(-q * q * q))));
        for (k = 0; k < 3; k++) r[nr++] = 2.0 * sqrt(-q) * cos((th + 2.0 * M_PI * k) / 3.0) - c2 / 3.0;
    }
    {
        double best = NAN;
        for (k = 0; k < nr; k++) {
            if (!(r[k] > B)) continue;
            if (isnan(best) || (liq ? r[k] < best : r[k] > best)) best = r[k];
        }
        if (isnan(best)) best = B * 1.0001 + 1e-9;
        return best;
    }
}

static void cubic_eval(tf_cubic *c, double p, double T, const double *x, int liq)
{
    int i, j, n = tf_g_feed.n, srk = use_srk();
    double oa = srk ? 0.42748 : 0.45724, ob = srk ? 0.08664 : 0.07780, u, w, R = TF_RGAS;
    double pp = p * 1e6;
    if (srk) { c->d1 = 1.0; c->d2 = 0.0; u = 1.0; w = 0.0; }
    else { c->d1 = 1.0 + sqrt(2.0); c->d2 = 1.0 - sqrt(2.0); u = 2.0; w = -1.0; }
    for (i = 0; i < n; i++) {
        double tc = tcv(i), pc = pcv(i) * 1e6, om = omv(i);
        double m = srk ? 0.480 + 1.574 * om - 0.176 * om * om : 0.37464 + 1.54226 * om - 0.26992 * om * om;
        double sq = 1.0 + m * (1.0 - sqrt(T / tc)), dsq = -m / (2.0 * sqrt(T * tc));
        double ac = oa * R * R * tc * tc / pc;
        if (sq < 0.05) { sq = 0.05; dsq = 0.0; }
        c->ai[i] = ac * sq * sq;
        c->dai[i] = ac * 2.0 * sq * dsq;
        c->bi[i] = ob * R * tc / pc;
    }
    c->a = c->b = c->dadt = 0.0;
    for (i = 0; i < n; i++) {
        c->sa[i] = 0.0;
        c->b += x[i] * c->bi[i];
    }
    for (i = 0; i < n; i++)
        for (j = 0; j < n; j++) {
            double k = (i == j) ? 0.0 : kij(i, j, T), g = sqrt(c->ai[i] * c->ai[j]);
            double aij = (1.0 - k) * g;
            double daij = g > 0 ? (1.0 - k) * (c->dai[i] * c->ai[j] + c->ai[i] * c->dai[j]) / (2.0 * g) : 0.0;
            c->a += x[i] * x[j] * aij;
            c->dadt += x[i] * x[j] * daij;
            c->sa[i] += x[j] * aij;
        }
    if (!(c->b > 0)) c->b = 1e-5;
    c->A = c->a * pp / (R * R * T * T);
    c->B = c->b * pp / (R * T);
    {
        double A = c->A, B = c->B;
        double c2 = -(1.0 + B - u * B), c1 = A + w * B * B - u * B - u * B * B, c0 = -(A * B + w * B * B + w * B * B * B);
        c->Z = cubic_root(c2, c1, c0, B, liq);
    }
    c->L = log((c->Z + c->d1 * c->B) / (c->Z + c->d2 * c->B)) / (c->d1 - c->d2);
}

/* Peneloux-type volume shift per component: cubic liquid volume minus the
   Rackett volume at Tr = 0.7 (cached per feed version and model) */
static double vshift[TF_MAXC];
static int vshift_version = -1, vshift_model = -1;

static void cubic_hsv_raw(double p, double T, const double *x, int liq, double *hr, double *sr, double *v, double *z);

static void update_vshift(void)
{
    int i, k, n = tf_g_feed.n;
    if (vshift_version == tf_g_feed.version && vshift_model == tf_g_feed.fluid) return;
    vshift_version = tf_g_feed.version;
    vshift_model = tf_g_feed.fluid;
    for (i = 0; i < n; i++) {
        double xi[TF_MAXC], T = 0.7 * tcv(i), v;
        for (k = 0; k < n; k++) xi[k] = k == i ? 1.0 : 0.0;
        cubic_hsv_raw(tf_psat(i, T) * 1.01, T, xi, 1, NULL, NULL, &v, NULL);
        vshift[i] = isfinite(v) ? v - tf_vliq(i, T) : 0.0;
    }
}

static void cubic_hsv_raw(double p, double T, const double *x, int liq, double *hr, double *sr, double *v, double *z)
{
    tf_cubic c;
    cubic_eval(&c, p, T, x, liq);
    if (hr) *hr = TF_RGAS * T * (c.Z - 1.0) + (T * c.dadt - c.a) / c.b * c.L;
    if (sr) *sr = TF_RGAS * log(c.Z - c.B) + c.dadt / c.b * c.L;
    if (v) *v = c.Z * TF_RGAS * T / (p * 1e6);
    if (z) *z = c.Z;
}

/* residual H (J/mol), S (J/(mol K)), molar volume (m3/mol), Z */
static void cubic_hsv(double p, double T, const double *x, int liq, double *hr, double *sr, double *v, double *z)
{
    double vv, sh = 0.0;
    int i;
    cubic_hsv_raw(p, T, x, liq, hr, sr, &vv, NULL);
    update_vshift();
    for (i = 0; i < tf_g_feed.n; i++) sh += x[i] * vshift[i];
    vv = fmax(vv - sh, 0.3 * vv);
    if (v) *v = vv;
    if (z) *z = p * 1e6 * vv / (TF_RGAS * T);
}

static void cubic_lnphi(double p, double T, const double *x, int liq, double *lnphi)
{
    tf_cubic c;
    int i;
    cubic_eval(&c, p, T, x, liq);
    for (i = 0; i < tf_g_feed.n; i++)
        lnphi[i] = c.bi[i] / c.b * (c.Z - 1.0) - log(c.Z - c.B) -
                   c.A / c.B * (2.0 * c.sa[i] / c.a - c.bi[i] / c.b) * c.L;
}

/* ideal-gas part of H and S of a composition */
static double mix_h_ig(const double *x, double T)
{
    int i;
    double h = 0.0;
    for (i = 0; i < tf_g_feed.n; i++)
        if (x[i] > 0) h += x[i] * tf_h_ig(i, T);
    return h;
}

static double mix_s_ig(const double *x, double p, double T)
{
    int i;
    double s = -TF_RGAS * log(p / P0_MPA);
    for (i = 0; i < tf_g_feed.n; i++)
        if (x[i] > 0) s += x[i] * (tf_s_ig(i, T) - TF_RGAS * log(x[i]));
    return s;
}

static double mix_cp_ig(const double *x, double T)
{
    int i;
    double c = 0.0;
    for (i = 0; i < tf_g_feed.n; i++) c += x[i] * tf_cp_ig(i, T);
    return c;
}

static double mix_mw(const double *x)
{
    int i;
    double m = 0.0;
    for (i = 0; i < tf_g_feed.n; i++) m += x[i] * tf_comp_mw(i);
    return m > 0 ? m : 1.0;
}

void tf_mole_to_mass(const double *x, double *w)
{
    int i;
    double m = mix_mw(x);
    for (i = 0; i < tf_g_feed.n; i++) w[i] = x[i] * tf_comp_mw(i) / m;
}

/* fast H, S, V of a fluid phase */
static void phase_hsv(const double *x, double p, double T, int liq, double *h, double *s, double *v)
{
    double hr, sr;
    cubic_hsv(p, T, x, liq, &hr, &sr, v, NULL);
    if (h) *h = mix_h_ig(x, T) + hr;
    if (s) *s = mix_s_ig(x, p, T) + sr;
}

/* ---------------------------------------------------------- transport */
static double lj_sigma(int i)   /* Angstrom */
{
    double zc = 0.2905 - 0.085 * omv(i), vc = zc * TF_RGAS * tcv(i) / (pcv(i) * 1e6) * 1e6;
    return 0.809 * cbrt(vc);
}

static double lj_eps(int i) { return tcv(i) / 1.2593; }

static double gas_visc_i(int i, double T)
{
    double ts = T / lj_eps(i), s = lj_sigma(i);
    double om = 1.16145 * pow(ts, -0.14874) + 0.52487 * exp(-0.77320 * ts) + 2.16178 * exp(-2.43787 * ts);
    return 26.69e-7 * sqrt(tf_comp_mw(i) * T) / (s * s * om);
}

static double liq_visc_i(int i, double T)
{
    double tb = tf_g_feed.c[i].prop[TF_CP_TB];
    double e;
    if (!(tb > 0)) tb = 0.6 * tcv(i);
    e = 3.0 * (tb / T - 1.0);
    e = fmax(-5.0, fmin(12.0, e));
    return 2.5e-4 * exp(e);
}

static double gas_viscosity(const double *x, double T, double rho)
{
    int i, n = tf_g_feed.n;
    double num = 0.0, den = 0.0, rc = 0.0;
    for (i = 0; i < n; i++) {
        double sm = sqrt(tf_comp_mw(i));
        num += x[i] * gas_visc_i(i, T) * sm;
        den += x[i] * sm;
        rc += x[i] / tf_g_feed.c[i].prop[TF_CP_DC];
    }
    {
        double rr = fmin(rho * rc, 3.0);
        return (den > 0 ? num / den : 1e-5) * (1.0 + 1.5 * rr * rr);
    }
}

static double liq_viscosity(const double *x, double T)
{
    int i;
    double l = 0.0;
    for (i = 0; i < tf_g_feed.n; i++) l += x[i] * log(liq_visc_i(i, T));
    return exp(l);
}

static double liq_cond_i(int i, double T)
{
    double tb = tf_g_feed.c[i].prop[TF_CP_TB], tc = tcv(i);
    double tr = fmin(T / tc, 0.99), tbr = fmin((tb > 0 ? tb : 0.6 * tc) / tc, 0.99);
    return 1.11 / sqrt(tf_comp_mw(i)) * (3.0 + 20.0 * pow(1.0 - tr, 2.0 / 3.0)) /
           (3.0 + 20.0 * pow(1.0 - tbr, 2.0 / 3.0));
}

/* Maxwell-Stefan diffusivity of pair (i,j) in a phase, m2/s */
static double ms_diff(int i, int j, const double *x, double T, double rho, int liq)
{
    if (!liq) {
        double mij = 2.0 / (1.0 / tf_comp_mw(i) + 1.0 / tf_comp_mw(j));
        double sij = 0.5 * (lj_sigma(i) + lj_sigma(j)), ts = T / sqrt(lj_eps(i) * lj_eps(j));
        double om = 1.06036 / pow(ts, 0.15610) + 0.19300 * exp(-0.47635 * ts) +
                    1.03587 * exp(-1.52996 * ts) + 1.76474 * exp(-3.89411 * ts);
        double pbar = rho * TF_RGAS * T / 1e5;
        if (!(pbar > 1e-8)) pbar = 1e-8;
        return 0.00266 * pow(T, 1.5) / (pbar * sqrt(mij) * sij * sij * om) * 1e-4;
    } else {
        int k, pair[2] = {i, j};
        double d[2];
        for (k = 0; k < 2; k++) {
            int a = pair[k], b = pair[1 - k];
            int id = tf_g_feed.c[b].builtin_id;
            double phi = id == TF_ID_WATER ? 2.6 : id == 25 ? 1.9 : id == 26 ? 1.5 : 1.0;
            double zc = 0.2905 - 0.085 * omv(a);
            double vc = zc * TF_RGAS * tcv(a) / (pcv(a) * 1e6) * 1e6;
            double vb = 0.285 * pow(vc, 1.048);
            double mub = 1e3 * liq_visc_i(b, T);
            d[k] = 7.4e-8 * sqrt(phi * tf_comp_mw(b)) * T / (mub * pow(vb, 0.6)) * 1e-4;
        }
        if (i == j) return d[0];
        {
            double xi = x[i], xj = x[j], s = xi + xj;
            if (s <= 0) { xi = xj = 0.5; s = 1.0; }
            xi /= s;
            xj /= s;
            /* Vignes: d[0] = i dilute in j, d[1] = j dilute in i */
            return pow(d[0], xj) * pow(d[1], xi);
        }
    }
}

/* regular-solution ln(gamma) of a liquid */
static void reg_lngamma(const double *x, double T, double *lng)
{
    int i, n = tf_g_feed.n;
    double v[TF_MAXC], d[TF_MAXC], sv = 0.0, db = 0.0;
    for (i = 0; i < n; i++) {
        double Te = fmin(T, 0.7 * tcv(i));
        v[i] = tf_vliq(i, T);
        d[i] = sqrt(fmax(tf_hvap(i, Te) - TF_RGAS * Te, 0.0) / tf_vliq(i, Te));
        sv += x[i] * v[i];
    }
    for (i = 0; i < n; i++) db += (sv > 0 ? x[i] * v[i] / sv : 0.0) * d[i];
    for (i = 0; i < n; i++) {
        double g = v[i] * (d[i] - db) * (d[i] - db) / (TF_RGAS * T);
        lng[i] = fmin(g, 20.0);
    }
}

static void gamma_matrix(const tf_phase *ph, double T, double *G /* n*n row-major */)
{
    int i, j, n = tf_g_feed.n;
    for (i = 0; i < n * n; i++) G[i] = 0.0;
    for (i = 0; i < n; i++) G[i * n + i] = 1.0;
    if (ph->type != TF_PHZ_LIQUID || n < 2) return;
    for (j = 0; j < n - 1; j++) {
        double xp[TF_MAXC], xm[TF_MAXC], gp[TF_MAXC], gm[TF_MAXC], h = 1e-6;
        for (i = 0; i < n; i++) { xp[i] = ph->x[i]; xm[i] = ph->x[i]; }
        xp[j] += h; xp[n - 1] -= h;
        xm[j] -= h; xm[n - 1] += h;
        reg_lngamma(xp, T, gp);
        reg_lngamma(xm, T, gm);
        for (i = 0; i < n - 1; i++) G[i * n + j] += ph->x[i] * (gp[i] - gm[i]) / (2.0 * h);
    }
    {
        /* keep the phase stable: scale the correction so every diagonal stays >= 0.2 */
        double sc = 1.0;
        for (i = 0; i < n - 1; i++)
            if (G[i * n + i] < 0.2) sc = fmin(sc, 0.8 / (1.0 - G[i * n + i]));
        if (sc < 1.0)
            for (i = 0; i < n - 1; i++)
                for (j = 0; j < n - 1; j++) G[i * n + j] = (i == j ? 1.0 : 0.0) + sc * (G[i * n + j] - (i == j ? 1.0 : 0.0));
    }
}

static int solve_lin(int n, double *A, double *B, int m)
{
    /* A (n x n) X = B (n x m), row-major, Gaussian elimination; B overwritten */
    int i, j, k;
    for (k = 0; k < n; k++) {
        int piv = k;
        for (i = k + 1; i < n; i++)
            if (fabs(A[i * n + k]) > fabs(A[piv * n + k])) piv = i;
        if (fabs(A[piv * n + k]) < 1e-300) return 0;
        if (piv != k) {
            for (j = 0; j < n; j++) { double t = A[k * n + j]; A[k * n + j] = A[piv * n + j]; A[piv * n + j] = t; }
            for (j = 0; j < m; j++) { double t = B[k * m + j]; B[k * m + j] = B[piv * m + j]; B[piv * m + j] = t; }
        }
        for (i = 0; i < n; i++) {
            double f;
            if (i == k) continue;
            f = A[i * n + k] / A[k * n + k];
            for (j = 0; j < n; j++) A[i * n + j] -= f * A[k * n + j];
            for (j = 0; j < m; j++) B[i * m + j] -= f * B[k * m + j];
        }
    }
    for (i = 0; i < n; i++)
        for (j = 0; j < m; j++) B[i * m + j] /= A[i * n + i];
    return 1;
}

/* ------------------------------------------------- phase properties */
static int is_liq(const tf_phase *ph) { return ph->type == TF_PHZ_LIQUID; }

static void set_fluid_flags(tf_phase *ph)
{
    int k;
    for (k = 0; k <= TF_NPFLAG; k++) ph->flags[k] = 0;
    ph->flags[TF_PFLAG_FLUID] = 1;
    ph->flags[TF_PFLAG_VAPOUR] = ph->type == TF_PHZ_VAPOUR || ph->type == TF_PHZ_SUPERCRITICAL;
    ph->flags[TF_PFLAG_LIQUID] = ph->type == TF_PHZ_LIQUID;
    ph->flags[TF_PFLAG_PORTION] = 1;
}

void tf_fluid_phase_props(tf_phase *ph, double p, double T)
{
    int i, n = tf_g_feed.n, liq = is_liq(ph);
    double *P = ph->prop, h, s, v, zf, hr, sr, hT1, hT2, vT1, vT2, vp1, vp2, lnphi[TF_MAXC];
    double dT = fmax(1e-4 * T, 1e-3), dp = fmax(1e-5 * p, 1e-9);
    double mw = mix_mw(ph->x), cp, cv, alpha, kappa, rho, rhom, mu, lam, cpig;
    for (i = 1; i <= TF_NPPROP; i++) P[i] = NAN;
    cubic_hsv(p, T, ph->x, liq, &hr, &sr, &v, &zf);
    h = mix_h_ig(ph->x, T) + hr;
    s = mix_s_ig(ph->x, p, T) + sr;
    phase_hsv(ph->x, p, T + dT, liq, &hT1, NULL, &vT1);
    phase_hsv(ph->x, p, T - dT, liq, &hT2, NULL, &vT2);
    phase_hsv(ph->x, p + dp, T, liq, NULL, NULL, &vp1);
    phase_hsv(ph->x, p - dp, T, liq, NULL, NULL, &vp2);
    cp = (hT1 - hT2) / (2.0 * dT);
    cpig = mix_cp_ig(ph->x, T);
    if (!(cp > 0) || !isfinite(cp)) cp = cpig;
    alpha = (vT1 - vT2) / (2.0 * dT) / v;                    /* 1/K */
    kappa = -(vp1 - vp2) / (2.0 * dp * 1e6) / v;             /* 1/Pa */
    if (!(kappa > 0) || !isfinite(kappa)) kappa = 1.0 / (p * 1e6);
    if (!isfinite(alpha)) alpha = 1.0 / T;
    cv = cp - T * v * alpha * alpha / kappa;
    if (!(cv > 0.3 * cp) || !(cv <= cp)) cv = fmax(cp - TF_RGAS, 0.5 * cp);
    rho = 1.0 / v;
    rhom = rho * mw / 1000.0;
    cubic_lnphi(p, T, ph->x, liq, lnphi);
    {
        /* liquid fugacities follow the K-values: phi_L = K * phi_V */
        double z[TF_MAXC], lv[TF_MAXC], pk;
        tf_feed_z(z);
        pk = conv_pressure(z);
        if (liq) cubic_lnphi(p, T, ph->x, 0, lv);
        for (i = 0; i < n; i++) {
            double phi = liq ? kval(i, p, T, pk, z) * exp(fmax(-700.0, fmin(700.0, lv[i]))) : exp(fmax(-700.0, fmin(700.0, lnphi[i])));
            ph->phi[i] = phi;
            ph->fug[i] = ph->x[i] * phi * p;
        }
    }
    if (liq) {
        mu = liq_viscosity(ph->x, T);
        lam = 0.0;
        for (i = 0; i < n; i++) lam += ph->x[i] * liq_cond_i(i, T);
    } else {
        mu = gas_viscosity(ph->x, T, rho);
        lam = mu / (mw / 1000.0) * (cpig - TF_RGAS + 2.25 * TF_RGAS);
    }
    tf_mole_to_mass(ph->x, ph->w);
    P[TF_PP_MW] = mw;
    P[TF_PP_RHO] = rho;
    P[TF_PP_RHOM] = rhom;
    P[TF_PP_P] = p;
    P[TF_PP_T] = T;
    P[TF_PP_S] = s;
    P[TF_PP_H] = h;
    P[TF_PP_U] = h - p * 1e6 * v;
    P[TF_PP_G] = h - T * s;
    P[TF_PP_A] = P[TF_PP_U] - T * s;
    P[TF_PP_Z] = zf;
    P[TF_PP_CP] = cp;
    P[TF_PP_CV] = cv;
    P[TF_PP_W] = sqrt(cp / cv / (kappa * rhom));
    P[TF_PP_JT] = v * (T * alpha - 1.0) / cp * 1e6;
    P[TF_PP_V] = v;
    P[20] = 1.0;
    P[21] = sr;
    P[22] = hr;
    P[23] = hr - T * sr;
    P[24] = kappa * 1e6;
    P[25] = alpha;
    {
        double he = 0.0, dTg = 1e-3 * T, lp[TF_MAXC], lm[TF_MAXC];
        if (liq && n > 1) {
            /* H^E = -R T^2 sum x dln(gamma)/dT */
            reg_lngamma(ph->x, T + dTg, lp);
            reg_lngamma(ph->x, T - dTg, lm);
            for (i = 0; i < n; i++) he += -TF_RGAS * T * T * ph->x[i] * (lp[i] - lm[i]) / (2.0 * dTg);
        }
        P[26] = he / 1000.0;
    }
    P[27] = hr / 1000.0;
    {
        /* physical exergy relative to the ideal gas at 298.15 K, 1 atm */
        double h0 = mix_h_ig(ph->x, T0_REF), s0 = mix_s_ig(ph->x, P0_MPA, T0_REF);
        P[28] = ((h - h0) - T0_REF * (s - s0)) * rho / 1e6;
    }
    P[29] = mu;
    P[30] = lam;
    {
        double ps = 0.0, ks = 0.0, z[TF_MAXC], pk;
        tf_feed_z(z);
        pk = conv_pressure(z);
        for (i = 0; i < n; i++) {
            ps += ph->x[i] * aw_factor(i) * tf_psat(i, T);
            ks += ph->x[i] * kval(i, p, T, pk, z);
        }
        P[34] = ps;
        P[35] = ks;
        P[33] = 0.0;
        if (n == 2) {
            double r = kval(0, p, T, pk, z) / kval(1, p, T, pk, z);
            P[33] = fabs(log(r)) < 1e-3 ? 1.0 : 0.0;
        }
    }
    {
        if (tf_slot_of_builtin(TF_ID_EQH2) >= 0) {
            double r = tf_eqh2_ratio(T);
            P[37] = r / (1.0 + r);
            P[38] = 0.75;
            P[39] = P[37];
            P[40] = 0.0;
            P[41] = 1.0 - P[37];
        } else if (tf_slot_of_builtin(TF_ID_NH2) >= 0 || tf_slot_of_builtin(TF_ID_OH2) >= 0 || tf_slot_of_builtin(TF_ID_PH2) >= 0) {
            double r = tf_eqh2_ratio(T);
            int o = tf_slot_of_builtin(TF_ID_OH2), pp = tf_slot_of_builtin(TF_ID_PH2), nn = tf_slot_of_builtin(TF_ID_NH2);
            double xo = (o >= 0 ? ph->x[o] : 0.0) + (nn >= 0 ? 0.75 * ph->x[nn] : 0.0);
            double xp = (pp >= 0 ? ph->x[pp] : 0.0) + (nn >= 0 ? 0.25 * ph->x[nn] : 0.0);
            P[37] = xo + xp > 0 ? xo / (xo + xp) : 0.75;
            P[38] = P[37];
            P[39] = r / (1.0 + r);
            P[40] = 0.0;
            P[41] = 1.0 - P[37];
        } else {
            P[40] = 0.0;
        }
    }
    set_fluid_flags(ph);
}

void tf_solid_phase_props(tf_phase *ph, double p, double T)
{
    int i, n = tf_g_feed.n, k;
    double *P = ph->prop, h = 0.0, s = 0.0, v = 0.0, cp = 0.0, mw = mix_mw(ph->x);
    for (i = 1; i <= TF_NPPROP; i++) P[i] = NAN;
    for (i = 0; i < n; i++) {
        double x = ph->x[i], hf = tf_g_feed.c[i].prop[TF_CP_HFUS], vf = tf_g_feed.c[i].prop[TF_CP_VFUS];
        double tm = tf_g_feed.c[i].prop[TF_CP_TM];
        double hl, sl, vl, xi[TF_MAXC];
        if (x <= 0) continue;
        for (k = 0; k < n; k++) xi[k] = k == i ? 1.0 : 0.0;
        phase_hsv(xi, p, T, 1, &hl, &sl, &vl);
        if (!(hf > 0)) hf = 0.3 * tf_hvap(i, fmin(T, 0.7 * tcv(i)));
        if (!(tm > 0)) tm = T;
        if (!isfinite(vf)) vf = 0.1 * vl;
        if (ph->type == TF_PHZ_HYDRATE && tf_g_feed.c[i].builtin_id == TF_ID_WATER) { hf = 6010.0; vf = -0.3 * vl; }
        h += x * (hl - hf);
        s += x * (sl - hf / tm);
        v += x * fmax(vl - vf, 0.5 * vl);
        cp += x * 0.8 * tf_cp_ig(i, T) + x * 1.5 * TF_RGAS;
    }
    if (!(v > 0)) v = 1e-5;
    tf_mole_to_mass(ph->x, ph->w);
    {
        double z[TF_MAXC], pk;
        tf_feed_z(z);
        pk = conv_pressure(z);
        for (i = 0; i < n; i++) {
            ph->phi[i] = kval(i, p, T, pk, z);
            ph->fug[i] = ph->x[i] * ph->phi[i] * p;
        }
    }
    P[TF_PP_MW] = mw;
    P[TF_PP_RHO] = 1.0 / v;
    P[TF_PP_RHOM] = mw / 1000.0 / v;
    P[TF_PP_P] = p;
    P[TF_PP_T] = T;
    P[TF_PP_S] = s;
    P[TF_PP_H] = h;
    P[TF_PP_U] = h - p * 1e6 * v;
    P[TF_PP_G] = h - T * s;
    P[TF_PP_A] = P[TF_PP_U] - T * s;
    P[TF_PP_Z] = p * 1e6 * v / (TF_RGAS * T);
    P[TF_PP_CP] = cp;
    P[TF_PP_CV] = 0.98 * cp;
    P[TF_PP_W] = sqrt(1.0 / (1e-10 * P[TF_PP_RHOM]));
    P[TF_PP_JT] = -v / cp * 1e6;
    P[TF_PP_V] = v;
    P[20] = 0.0;
    P[21] = 0.0;
    P[22] = 0.0;
    P[23] = 0.0;
    P[24] = 1e-4;
    P[25] = 1e-4;
    P[26] = 0.0;
    P[27] = 0.0;
    P[28] = 0.0;
    P[29] = 1e10;
    P[30] = 1.0;
    P[33] = 0.0;
    P[34] = 0.0;
    P[35] = 0.0;
    P[40] = 0.0;
    for (k = 0; k <= TF_NPFLAG; k++) ph->flags[k] = 0;
    if (ph->type == TF_PHZ_HYDRATE) ph->flags[TF_PFLAG_HYDRATE] = 1;
    else ph->flags[TF_PFLAG_SOLID] = 1;
}

tf_phase *tf_state_add_phase(void)
{
    tf_phase *ph;
    int i;
    if (tf_g_state.nph >= TF_MAXPH) return NULL;
    ph = &tf_g_state.ph[++tf_g_state.nph];
    memset(ph, 0, sizeof *ph);
    for (i = 0; i <= TF_NPPROP; i++) ph->prop[i] = NAN;
    return ph;
}

void tf_state_finish(void)
{
    tf_state *st = &tf_g_state;
    tf_phase *o = &st->ph[0];
    int k, i, n = tf_g_feed.n;
    double sb = 0.0, mtot = 0.0, vtot = 0.0;
    static const int ext[] = {TF_PP_S, TF_PP_H, TF_PP_U, TF_PP_G, TF_PP_A, TF_PP_CP, TF_PP_CV, 21, 22, 23, 26, 27, 35, 40};
    for (k = 1; k <= st->nph; k++) {
        if (!(st->ph[k].beta >= 0)) st->ph[k].beta = 0.0;
        sb += st->ph[k].beta;
    }
    if (!(sb > 0)) sb = 1.0;
    memset(o, 0, sizeof *o);
    for (i = 0; i <= TF_NPPROP; i++) o->prop[i] = NAN;
    snprintf(o->name, sizeof o->name, "Overall");
    o->type = 0;
    for (k = 1; k <= st->nph; k++) {
        tf_phase *ph = &st->ph[k];
        ph->beta /= sb;
        tf_mole_to_mass(ph->x, ph->w);
        ph->prop[TF_PP_MW] = mix_mw(ph->x);
        mtot += ph->beta * ph->prop[TF_PP_MW];
        vtot += ph->beta * ph->prop[TF_PP_V];
        for (i = 0; i < n; i++) o->x[i] += ph->beta * ph->x[i];
    }
    o->beta = 1.0;
    tf_mole_to_mass(o->x, o->w);
    for (k = 1; k <= st->nph; k++) {
        tf_phase *ph = &st->ph[k];
        ph->prop[TF_PP_MOLE] = ph->beta;
        ph->prop[TF_PP_MASS] = mtot > 0 ? ph->beta * ph->prop[TF_PP_MW] / mtot : ph->beta;
        ph->prop[8] = vtot > 0 ? ph->beta * ph->prop[TF_PP_V] / vtot : ph->beta;
        ph->prop[36] = ph->beta * ph->prop[TF_PP_MW] / 1000.0;
    }
    {
        double *P = o->prop;
        P[TF_PP_MOLE] = 1.0;
        P[TF_PP_MASS] = 1.0;
        P[8] = 1.0;
        P[TF_PP_MW] = mix_mw(o->x);
        P[TF_PP_P] = st->p;
        P[TF_PP_T] = st->T;
        P[TF_PP_V] = vtot;
        P[TF_PP_RHO] = vtot > 0 ? 1.0 / vtot : NAN;
        P[TF_PP_RHOM] = vtot > 0 ? P[TF_PP_MW] / 1000.0 / vtot : NAN;
        P[TF_PP_Z] = st->p * 1e6 * vtot / (TF_RGAS * st->T);
        for (i = 0; i < (int)(sizeof ext / sizeof ext[0]); i++) {
            double s = 0.0;
            for (k = 1; k <= st->nph; k++)
                s += st->ph[k].beta * (isfinite(st->ph[k].prop[ext[i]]) ? st->ph[k].prop[ext[i]] : 0.0);
            P[ext[i]] = s;
        }
        {
            double w = 0.0, mu = 0.0, lam = 0.0, kap = 0.0, al = 0.0, jt = 0.0, ex = 0.0, ps = 0.0;
            for (k = 1; k <= st->nph; k++) {
                tf_phase *ph = &st->ph[k];
                double phiv = vtot > 0 ? ph->beta * ph->prop[TF_PP_V] / vtot : 0.0;
                w += phiv / (isfinite(ph->prop[TF_PP_W]) && ph->prop[TF_PP_W] > 0 ? ph->prop[TF_PP_W] : 1.0);
                mu += phiv * (isfinite(ph->prop[29]) ? ph->prop[29] : 0.0);
                lam += phiv * (isfinite(ph->prop[30]) ? ph->prop[30] : 0.0);
                kap += phiv * (isfinite(ph->prop[24]) ? ph->prop[24] : 0.0);
                al += phiv * (isfinite(ph->prop[25]) ? ph->prop[25] : 0.0);
                jt += ph->beta * (isfinite(ph->prop[18]) ? ph->prop[18] : 0.0);
                ex += phiv * (isfinite(ph->prop[28]) ? ph->prop[28] : 0.0);
                if (isfinite(ph->prop[34]) && ph->prop[34] > ps) ps = ph->prop[34];
            }
            P[TF_PP_W] = w > 0 ? 1.0 / w : NAN;
            P[29] = mu;
            P[30] = lam;
            P[24] = kap;
            P[25] = al;
            P[TF_PP_JT] = jt;
            P[28] = ex;
            P[34] = ps;
            P[20] = st->nph == 1 ? 1.0 : 0.0;
            P[33] = st->nph >= 1 && isfinite(st->ph[1].prop[33]) ? st->ph[1].prop[33] : 0.0;
            for (i = 37; i <= 39; i++) P[i] = st->nph >= 1 ? st->ph[1].prop[i] : NAN;
            P[41] = st->nph >= 1 ? st->ph[1].prop[41] : NAN;
        }
        /* overall fugacity: that of the first fluid phase (equal at equilibrium) */
        for (k = 1; k <= st->nph; k++)
            if (st->ph[k].flags[TF_PFLAG_FLUID]) break;
        if (k > st->nph) k = 1;
        for (i = 0; i < n; i++) {
            o->fug[i] = st->nph >= 1 ? st->ph[k].fug[i] : NAN;
            o->phi[i] = o->x[i] > 0 ? o->fug[i] / (o->x[i] * st->p) : (st->nph >= 1 ? st->ph[k].phi[i] : NAN);
        }
    }
}

/* ---------------------------------------------------------- PT flash */
static void name_phase(tf_phase *ph, int type)
{
    ph->type = type;
    snprintf(ph->name, sizeof ph->name, "%s", type == TF_PHZ_LIQUID ? "Liquid" : "Vapour");
}

/* fluid phases only (no hook); state left unfinished */
static int vle_state(double p, double T)
{
    tf_state *st = &tf_g_state;
    double z[TF_MAXC], x[TF_MAXC], y[TF_MAXC], beta;
    int dense, i, n = tf_g_feed.n;
    if (n <= 0) return TF_ERR_NOFEED;
    if (!(p > 0) || !(T > 0) || !isfinite(p) || !isfinite(T)) return TF_ERR_ARG;
    tf_feed_z(z);
    beta = split(p, T, z, x, y, &dense);
    memset(st, 0, sizeof *st);
    st->p = p;
    st->T = T;
    if (beta <= 0.0 || beta >= 1.0) {
        tf_phase *ph = tf_state_add_phase();
        int type = beta <= 0.0 ? TF_PHZ_LIQUID : (dense ? TF_PHZ_SUPERCRITICAL : TF_PHZ_VAPOUR);
        name_phase(ph, type);
        for (i = 0; i < n; i++) ph->x[i] = z[i];
        ph->beta = 1.0;
        tf_fluid_phase_props(ph, p, T);
    } else {
        tf_phase *v = tf_state_add_phase(), *l = tf_state_add_phase();
        name_phase(v, TF_PHZ_VAPOUR);
        name_phase(l, TF_PHZ_LIQUID);
        for (i = 0; i < n; i++) { v->x[i] = y[i]; l->x[i] = x[i]; }
        v->beta = beta;
        l->beta = 1.0 - beta;
        tf_fluid_phase_props(v, p, T);
        tf_fluid_phase_props(l, p, T);
    }
    return TF_OK;
}

int tf_pt_flash(double p, double T, int *alerts)
{
    int st = vle_state(p, T);
    (void)alerts;
    if (st) { tf_g_state.valid = 0; tf_g_state.nph = 0; return st; }
    tf_hook_after_flash(p, T);
    tf_state_finish();
    tf_g_state.p = p;
    tf_g_state.T = T;
    tf_g_state.valid = 1;
    return TF_OK;
}

/* state with an incipient phase (bubble: vapour of amount 0; dew: liquid) */
static int incipient_state(double p, double T, int bubble)
{
    tf_state *st = &tf_g_state;
    double z[TF_MAXC], K[TF_MAXC], pk, s = 0.0;
    int i, n = tf_g_feed.n;
    tf_phase *v, *l;
    tf_feed_z(z);
    pk = conv_pressure(z);
    memset(st, 0, sizeof *st);
    st->p = p;
    st->T = T;
    v = tf_state_add_phase();
    l = tf_state_add_phase();
    name_phase(v, TF_PHZ_VAPOUR);
    name_phase(l, TF_PHZ_LIQUID);
    for (i = 0; i < n; i++) K[i] = kval(i, p, T, pk, z);
    for (i = 0; i < n; i++) {
        if (bubble) { l->x[i] = z[i]; v->x[i] = K[i] * z[i]; s += v->x[i]; }
        else { v->x[i] = z[i]; l->x[i] = z[i] / K[i]; s += l->x[i]; }
    }
    for (i = 0; i < n; i++) {
        if (bubble) v->x[i] /= s; else l->x[i] /= s;
    }
    v->beta = bubble ? 0.0 : 1.0;
    l->beta = bubble ? 1.0 : 0.0;
    tf_fluid_phase_props(v, p, T);
    tf_fluid_phase_props(l, p, T);
    tf_hook_after_flash(p, T);
    tf_state_finish();
    st->valid = 1;
    return TF_OK;
}

/* ---------------------------------------------- saturation functions */
static double t_low(void)
{
    int i;
    double t = 1e9;
    for (i = 0; i < tf_g_feed.n; i++) t = fmin(t, 0.25 * tcv(i));
    return fmax(t, 2.0);
}
#define T_HIGH 3000.0

/* g = sum z K - 1 (bubble) or sum z / K - 1 (dew) at fixed z */
static double sat_fun(const double *zfix, double p, double T, int bubble)
{
    double z[TF_MAXC], pk, s = 0.0;
    int i;
    if (zfix) memcpy(z, zfix, sizeof(double) * tf_g_feed.n); else tf_feed_z(z);
    pk = conv_pressure(z);
    for (i = 0; i < tf_g_feed.n; i++) {
        double K = kval(i, p, T, pk, z);
        s += bubble ? z[i] * K : z[i] / K;
    }
    return s - 1.0;
}

/* bubble (or dew) temperature at p; NaN if none in [tlo, thi] */
double tf_sat_temperature(const double *z, double p, int bubble, double tlo, double thi)
{
    double a = tlo, b = thi, fa, fb;
    int it;
    if (p >= conv_pressure(z ? z : tf_g_feed.z)) return NAN;
    fa = sat_fun(z, p, a, bubble);
    fb = sat_fun(z, p, b, bubble);
    if (!isfinite(fa) || !isfinite(fb)) return NAN;
    if (bubble ? (fa > 0 || fb < 0) : (fa < 0 || fb > 0)) return NAN;
    for (it = 0; it < 200 && b - a > 1e-10 * b; it++) {
        double m = 0.5 * (a + b), fm = sat_fun(z, p, m, bubble);
        if ((fm < 0) == (fa < 0)) { a = m; fa = fm; } else b = m;
    }
    return 0.5 * (a + b);
}

/* lowest bubble (or dew) pressure at T; NaN if none below pk */
double tf_sat_pressure(const double *zfix, double T, int bubble, double pmin, double pmax)
{
    double z[TF_MAXC], pk, lp0, lp1, prev, fprev;
    int k, nscan = 300, it;
    if (zfix) memcpy(z, zfix, sizeof(double) * tf_g_feed.n); else tf_feed_z(z);
    pk = conv_pressure(z);
    if (pmax > pk * (1.0 - 1e-12)) pmax = pk * (1.0 - 1e-12);
    if (!(pmin > 0)) pmin = 1e-12;
    if (pmin >= pmax) return NAN;
    lp0 = log(pmin);
    lp1 = log(pmax);
    prev = pmin;
    fprev = sat_fun(z, prev, T, bubble);
    for (k = 1; k <= nscan; k++) {
        double s = (double)k / nscan, pc = exp(lp0 + (lp1 - lp0) * (1.0 - (1.0 - s) * (1.0 - s)));
        double fc = sat_fun(z, pc, T, bubble);
        if (fprev == 0.0) return prev;
        if ((fprev > 0) != (fc > 0)) {
            double a = prev, b = pc, fa = fprev;
            for (it = 0; it < 200 && b - a > 1e-12 * b; it++) {
                double m = sqrt(a * b), fm = sat_fun(z, m, T, bubble);
                if ((fm > 0) == (fa > 0)) { a = m; fa = fm; } else b = m;
            }
            return sqrt(a * b);
        }
        prev = pc;
        fprev = fc;
    }
    return NAN;
}

/* critical-point estimate of composition z: T, p (NaN if none) */
void tf_crit_point(const double *z, double *T, double *p)
{
    double pk = conv_pressure(z), t = crit_temperature(z, pk);
    *p = pk;
    *T = isfinite(t) && t > 0 ? t : NAN;
}

double tf_conv_pressure(const double *z) { return conv_pressure(z); }

/* PR density of a fluid phase of composition x (liquid root if liq) */
double tf_fluid_density(const double *x, double p, double T, int liq)
{
    double v;
    cubic_hsv(p, T, x, liq, NULL, NULL, &v, NULL);
    return 1.0 / v;
}

/* ------------------------------------------------- state functions */
typedef struct { double h, s, u, v, beta, qmass; } tf_bulk;

/* overall H, S, U, V and vapour fractions of the full PT flash (hook included) */
static int bulk_eval(double p, double T, tf_bulk *b)
{
    tf_state *st = &tf_g_state;
    int k, r = tf_pt_flash(p, T, NULL);
    double mv = 0.0, mt = 0.0;
    if (r) { b->h = b->s = b->u = b->v = b->beta = b->qmass = NAN; return r; }
    b->h = st->ph[0].prop[TF_PP_H];
    b->s = st->ph[0].prop[TF_PP_S];
    b->v = st->ph[0].prop[TF_PP_V];
    b->u = b->h - p * 1e6 * b->v;
    b->beta = 0.0;
    for (k = 1; k <= st->nph; k++) {
        double m = st->ph[k].beta * st->ph[k].prop[TF_PP_MW];
        mt += m;
        if (st->ph[k].flags[TF_PFLAG_VAPOUR]) { b->beta += st->ph[k].beta; mv += m; }
    }
    b->qmass = mt > 0 ? mv / mt : b->beta;
    return TF_OK;
}

/* solve f(T) = target at fixed p, f increasing in T */
static int solve_T(double p, double target, int which, double *Tout)
{
    double a = t_low(), c = T_HIGH, fa, fc;
    tf_bulk b;
    int it;
#define FVAL(T_, out_) do { bulk_eval(p, (T_), &b); out_ = which == 0 ? b.h : which == 1 ? b.s : b.beta; } while (0)
    FVAL(a, fa);
    FVAL(c, fc);
    if (!(target >= fa && target <= fc)) return TF_ERR_RANGE;
    for (it = 0; it < 100 && c - a > 1e-9 * c; it++) {
        double m = 0.5 * (a + c), fm;
        FVAL(m, fm);
        if (fm < target) a = m; else c = m;
    }
#undef FVAL
    *Tout = 0.5 * (a + c);
    return TF_OK;
}

/* pressure where the molar volume is v at T (v decreasing in p) */
static int solve_p_for_v(double T, double v, double *pout)
{
    double a = log(1e-7), c = log(1e4), fa, fc;
    tf_bulk b;
    int it;
    bulk_eval(exp(a), T, &b); fa = b.v;
    bulk_eval(exp(c), T, &b); fc = b.v;
    if (!(v <= fa && v >= fc)) return TF_ERR_RANGE;
    for (it = 0; it < 100 && c - a > 1e-10; it++) {
        double m = 0.5 * (a + c);
        bulk_eval(exp(m), T, &b);
        if (b.v > v) a = m; else c = m;
    }
    *pout = exp(0.5 * (a + c));
    return TF_OK;
}

static int flash_pq(double p, double q, int basis, double *Tout)
{
    double tb, td, a, c;
    int it;
    tf_bulk b;
    if (!(q >= 0 && q <= 1) || (basis != 1 && basis != 2)) return TF_ERR_ARG;
    tb = tf_sat_temperature(NULL, p, 1, t_low(), T_HIGH);
    td = tf_sat_temperature(NULL, p, 0, t_low(), T_HIGH);
    if (isnan(tb) || isnan(td)) return TF_ERR_RANGE;
    if (q <= 0) { *Tout = tb; return TF_OK; }
    if (q >= 1) { *Tout = td; return TF_OK; }
    a = fmin(tb, td);
    c = fmax(tb, td);
    for (it = 0; it < 200 && c - a > 1e-11 * c; it++) {
        double m = 0.5 * (a + c), f;
        bulk_eval(p, m, &b);
        f = basis == 2 ? b.qmass : b.beta;
        if (f < q) a = m; else c = m;
    }
    *Tout = 0.5 * (a + c);
    return TF_OK;
}

static int flash_tq(double T, double q, int basis, double *pout)
{
    double pb, pd, a, c;
    int it;
    tf_bulk b;
    if (!(q >= 0 && q <= 1) || (basis != 1 && basis != 2)) return TF_ERR_ARG;
    pb = tf_sat_pressure(NULL, T, 1, 1e-12, 1e4);
    pd = tf_sat_pressure(NULL, T, 0, 1e-12, 1e4);
    if (isnan(pb) || isnan(pd)) return TF_ERR_RANGE;
    if (q <= 0) { *pout = pb; return TF_OK; }
    if (q >= 1) { *pout = pd; return TF_OK; }
    a = log(fmin(pb, pd));
    c = log(fmax(pb, pd));
    for (it = 0; it < 200 && c - a > 1e-12; it++) {
        double m = 0.5 * (a + c), f;
        bulk_eval(exp(m), T, &b);
        f = basis == 2 ? b.qmass : b.beta;
        if (f > q) a = m; else c = m;   /* vapour fraction falls with p */
    }
    *pout = exp(0.5 * (a + c));
    return TF_OK;
}

/* ------------------------------------------------------- exports */
static void finish_flash(int st, int *n_phases, int *alerts, int *stat)
{
    tf_clear_alerts(alerts);
    if (st) {
        tf_g_state.valid = 0;
        tf_g_state.nph = 0;
        *n_phases = 0;
    } else
        *n_phases = tf_g_state.nph;
    *stat = st;
}

void tf_flash_c(int *type, double *v1, double *v2, int *n_phases, int *alerts, int *stat)
{
    int st = TF_OK;
    double T, p;
    tf_clear_alerts(alerts);
    if (tf_g_feed.n <= 0) { finish_flash(TF_ERR_NOFEED, n_phases, alerts, stat); return; }
    switch (*type) {
    case 1:
        st = tf_pt_flash(*v1, *v2, alerts);
        break;
    case 2: case 3:
        if (!(*v1 > 0)) { st = TF_ERR_ARG; break; }
        T = tf_sat_temperature(NULL, *v1, *type == 2, t_low(), T_HIGH);
        st = isnan(T) ? TF_ERR_RANGE : incipient_state(*v1, T, *type == 2);
        break;
    case 4: case 5:
        if (!(*v1 > 0)) { st = TF_ERR_ARG; break; }
        p = tf_sat_pressure(NULL, *v1, *type == 4, 1e-12, 1e4);
        st = isnan(p) ? TF_ERR_RANGE : incipient_state(p, *v1, *type == 4);
        break;
    case 6: case 8:
        if (!(*v1 > 0) || !isfinite(*v2)) { st = TF_ERR_ARG; break; }
        st = solve_T(*v1, *v2, *type == 6 ? 0 : 1, &T);
        if (!st) st = tf_pt_flash(*v1, T, alerts);
        break;
    case 7:
        if (!(*v1 > 0) || !(*v2 > 0)) { st = TF_ERR_ARG; break; }
        st = solve_p_for_v(*v1, 1.0 / *v2, &p);
        if (!st) st = tf_pt_flash(p, *v1, alerts);
        break;
    case 9: {
        /* U at fixed density rises with T: scan T for a bracket, then bisect */
        double v = 1.0 / *v2, Ts[41], Us[41], pm, a = NAN, c = NAN;
        tf_bulk b;
        int it, k;
        if (!(*v2 > 0) || !isfinite(*v1)) { st = TF_ERR_ARG; break; }
        for (k = 0; k <= 40; k++) {
            Ts[k] = exp(log(t_low()) + (log(T_HIGH) - log(t_low())) * k / 40.0);
            Us[k] = NAN;
            if (!solve_p_for_v(Ts[k], v, &pm) && !bulk_eval(pm, Ts[k], &b)) Us[k] = b.u;
        }
        for (k = 0; k < 40; k++)
            if (isfinite(Us[k]) && isfinite(Us[k + 1]) && Us[k] <= *v1 && *v1 <= Us[k + 1]) { a = Ts[k]; c = Ts[k + 1]; break; }
        if (isnan(a)) { st = TF_ERR_RANGE; break; }
        for (it = 0; it < 100 && c - a > 1e-9 * c; it++) {
            double m = 0.5 * (a + c);
            if (solve_p_for_v(m, v, &pm) || bulk_eval(pm, m, &b)) { a = m; continue; }
            if (b.u < *v1) a = m; else c = m;
        }
        T = 0.5 * (a + c);
        st = solve_p_for_v(T, v, &p);
        if (!st) st = tf_pt_flash(p, T, alerts);
        break;
    }
    default:
        st = TF_ERR_ARG;
    }
    finish_flash(st, n_phases, alerts, stat);
}

void tf_flash_pq_c(double *p, double *q, int *basis, int *n_phases, int *alerts, int *stat)
{
    double T;
    int st;
    if (tf_g_feed.n <= 0) st = TF_ERR_NOFEED;
    else if (!(*p > 0)) st = TF_ERR_ARG;
    else {
        st = flash_pq(*p, *q, *basis, &T);
        if (!st) st = (*q <= 0 || *q >= 1) ? incipient_state(*p, T, *q <= 0) : tf_pt_flash(*p, T, alerts);
    }
    finish_flash(st, n_phases, alerts, stat);
}

void tf_flash_tq_c(double *T, double *q, int *basis, int *n_phases, int *alerts, int *stat)
{
    double p;
    int st;
    if (tf_g_feed.n <= 0) st = TF_ERR_NOFEED;
    else if (!(*T > 0)) st = TF_ERR_ARG;
    else {
        st = flash_tq(*T, *q, *basis, &p);
        if (!st) st = (*q <= 0 || *q >= 1) ? incipient_state(p, *T, *q <= 0) : tf_pt_flash(p, *T, alerts);
    }
    finish_flash(st, n_phases, alerts, stat);
}

/* ------------------------------------------------------ phase getters */
static tf_phase *phase_at(int k)
{
    if (!tf_g_state.valid || k < 0 || k > tf_g_state.nph) return NULL;
    return &tf_g_state.ph[k];
}

void tf_get_phase_count_c(int *n, int *stat)
{
    *n = tf_g_state.valid ? tf_g_state.nph : 0;
    *stat = TF_OK;
}

void tf_get_phase_property_c(int *idx, int *phase, int *basis, double *v, int *stat)
{
    tf_phase *ph = phase_at(*phase);
    int i = *idx;
    double val;
    *v = NAN;
    if (!ph || i < 1 || i > TF_NPPROP) { *stat = ph ? TF_ERR_ARG : TF_ERR_NOSTATE; return; }
    val = ph->prop[i];
    if (*basis == 2) {
        double kg = ph->prop[TF_PP_MW] / 1000.0;
        switch (i) {
        case 9: case 10: case 11: case 12: case 13: case 15: case 16: case 19:
        case 21: case 22: case 23: case 26: case 27:
            val = kg > 0 ? val / kg : NAN;
            break;
        }
    } else if (*basis != 0 && *basis != 1) { *stat = TF_ERR_ARG; return; }
    *v = val;
    *stat = TF_OK;
}

void tf_get_phase_parameter_c(int *idx, int *phase, int *v, int *stat)
{
    tf_phase *ph = phase_at(*phase);
    *v = 0;
    if (!ph || *idx != 1) { *stat = ph ? TF_ERR_ARG : TF_ERR_NOSTATE; return; }
    *v = ph->type;
    *stat = TF_OK;
}

void tf_get_phase_flag_c(int *idx, int *phase, int *v, int *stat)
{
    tf_phase *ph = phase_at(*phase);
    *v = 0;
    if (!ph || *idx < 1 || *idx > TF_NPFLAG) { *stat = ph ? TF_ERR_ARG : TF_ERR_NOSTATE; return; }
    *v = *phase == 0 ? 0 : ph->flags[*idx];
    *stat = TF_OK;
}

void tf_get_phase_string_c(int *idx, int *phase, char *s, int *stat)
{
    tf_phase *ph = phase_at(*phase);
    if (!ph || *idx != 1) {
        tf_put_str(s, 64, "");
        *stat = ph ? TF_ERR_ARG : TF_ERR_NOSTATE;
        return;
    }
    tf_put_str(s, 64, ph->name);
    *stat = TF_OK;
}

void tf_get_phase_property_vector_c(int *idx, int *n, int *phase, int *basis, double *v, int *stat)
{
    tf_phase *ph = phase_at(*phase);
    const double *src = NULL;
    int i;
    (void)basis;
    for (i = 0; i < *n; i++) v[i] = NAN;
    if (ph) {
        switch (*idx) {
        case 1: src = ph->x; break;
        case 2: src = ph->w; break;
        case 3: src = ph->fug; break;
        case 4: src = ph->phi; break;
        case 5: case 6: case 7: src = ph->hyd[*idx - 5]; break;
        }
    }
    if (!src) { *stat = ph ? TF_ERR_ARG : TF_ERR_NOSTATE; return; }
    for (i = 0; i < *n && i < tf_g_feed.n; i++) v[i] = src[i];
    *stat = TF_OK;
}

void tf_get_phase_property_matrix_c(int *idx, int *nr, int *nc, int *phase, int *basis, double *m, int *stat)
{
    tf_phase *ph = phase_at(*phase);
    int n = tf_g_feed.n, r, c, i, j;
    /* calls are serialised by the host, so static work arrays are safe */
    static double G[TF_MAXC * TF_MAXC], D[TF_MAXC * TF_MAXC], out[TF_MAXC * TF_MAXC];
    (void)basis;
    for (i = 0; i < *nr * *nc; i++) m[i] = 0.0;
    if (!ph || *idx < 1 || *idx > 3) { *stat = ph ? TF_ERR_ARG : TF_ERR_NOSTATE; return; }
    if (*phase == 0 && tf_g_state.nph >= 1) ph = &tf_g_state.ph[1];
    for (i = 0; i < n * n; i++) out[i] = 0.0;
    gamma_matrix(ph, tf_g_state.T, G);
    if (*idx == 1) {
        memcpy(out, G, sizeof(double) * n * n);
    } else if (ph->flags[TF_PFLAG_FLUID]) {
        int liq = is_liq(ph);
        double rho = ph->prop[TF_PP_RHO];
        for (i = 0; i < n; i++)
            for (j = 0; j < n; j++) D[i * n + j] = ms_diff(i, j, ph->x, tf_g_state.T, rho, liq);
        if (*idx == 2) memcpy(out, D, sizeof(double) * n * n);
        else if (n == 1) out[0] = D[0];
        else {
            /* Fick matrix [D] = [B]^-1 [Gamma] on the first n-1 components */
            int q = n - 1;
            static double Bm[TF_MAXC * TF_MAXC], R[TF_MAXC * TF_MAXC];
            for (i = 0; i < q; i++) {
                for (j = 0; j < q; j++) {
                    if (i == j) {
                        double s = ph->x[i] / D[i * n + q];
                        int k;
                        for (k = 0; k < n; k++)
                            if (k != i) s += ph->x[k] / D[i * n + k];
                        Bm[i * q + j] = s;
                    } else
                        Bm[i * q + j] = -ph->x[i] * (1.0 / D[i * n + j] - 1.0 / D[i * n + q]);
                    R[i * q + j] = G[i * n + j];
                }
            }
            if (solve_lin(q, Bm, R, q)) {
                for (i = 0; i < q; i++)
                    for (j = 0; j < q; j++) out[i * n + j] = R[i * q + j];
            } else {
                for (i = 0; i < q; i++) out[i * n + i] = D[i * n + q];
            }
            out[q * n + q] = D[q * n + q];
        }
    }
    for (r = 0; r < *nr; r++)
        for (c = 0; c < *nc; c++)
            if (r < n && c < n) m[c * *nr + r] = out[r * n + c];
    *stat = TF_OK;
}
