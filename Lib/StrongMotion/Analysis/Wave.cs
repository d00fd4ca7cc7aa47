using System;
using System.Collections.Generic;

namespace StrongMotion.Analysis
{
    // signal processing of waveforms: acceleration in cm/s/s, dt in s, frequency in Hz
    public static class Wave
    {
        public enum Sequence { Geo, Con }

        // JMA instrumental seismic intensity from three components
        public static double JMASeismicIntensity(double dt, List<double[]> acc)
        {
            // Every component needs the first one's length: a shorter one throws in the sum loop,
            // a longer one is cut to n.
            int n = acc[0].Length;
            double[] sum = new double[n];
            foreach (double[] a in acc)
            {
                double[] fa = FilterFreq(dt, a, f =>
                {
                    // Zero frequency gets zero gain, which removes the mean and avoids dividing by
                    // f.
                    if (f == 0) { return (0, 0); }
                    // Gain is sqrt(1/f) times the high cut 1/sqrt(hc) in y = f / 10 and the low
                    // cut lc at 0.5 Hz.
                    double y = f / 10, y2 = y * y;
                    double hc = 1 + y2 * (0.694 + y2 * (0.241 + y2 * (0.0557 + y2 * (0.009664 + y2 * (0.00134 + y2 * 0.000155)))));
                    double lc = Math.Sqrt(1 - Math.Exp(-Math.Pow(f / 0.5, 3)));
                    // Real gain, so the filter shifts no phase.
                    return (Math.Sqrt(1 / f) * lc / Math.Sqrt(hc), 0);
                });
                // Sum of squares: the squared length of the three-component vector at each sample.
                for (int i = 0; i < n; i++) { sum[i] += fa[i] * fa[i]; }
            }
            // level exceeded for 0.3 s in all
            Array.Sort(sum);
            // Samples in 0.3 s, at least 1 and at most n; e.g. dt 0.01 gives 30. After the
            // ascending sort, sum[n - count] is the highest level reached by at least count
            // samples.
            int count = Math.Min(Math.Max((int)Math.Round(0.3 / dt), 1), n);
            double level = Math.Sqrt(sum[n - count]);
            // E.g. a level of 100 cm/s/s gives 2 * 2 + 0.94 = 4.94.
            return 2 * Math.Log10(level) + 0.94;
        }

        // Butterworth band pass filter (zero phase, in frequency domain), in place
        public static void BandPassFilter(double dt, int order, double lowCut, double highCut, double[] data)
        {
            // Product of low cut and high cut gains; a cut of 0 or less turns that side off.
            double[] ret = FilterFreq(dt, data, f => (Butterworth(f, lowCut, order, true) * Butterworth(f, highCut, order, false), 0));
            Array.Copy(ret, data, data.Length);
        }

        // band-limited resampling to data.Length * newFreq / oldFreq samples
        public static double[] ReSampling(int oldFreq, int newFreq, double[] data)
        {
            int n = data.Length;
            // long keeps n * newFreq from overflowing int; e.g. 1000 samples from 100 to 200 Hz
            // give 2000.
            int m = (int)((long)n * newFreq / oldFreq);
            double[] xr = (double[])data.Clone(), xi = new double[n];
            double[] yr = new double[m], yi = new double[m];
            Fft(xr, xi, -1);
            // Only bins both lengths can hold are copied: upsampling pads with zeros, downsampling
            // drops the upper bins.
            int l = Math.Min(n, m);
            for (int k = 0; k <= l / 2; k++)
            {
                // For even l, bin l / 2 goes to both sides at half weight, so together they keep
                // its full weight.
                double w = 2 * k == l ? 0.5 : 1;   // the Nyquist bin of the shorter one is shared
                yr[k] += w * xr[k];
                yi[k] += w * xi[k];
                if (k > 0)
                {
                    yr[m - k] += w * xr[n - k];
                    yi[m - k] += w * xi[n - k];
                }
            }
            Fft(yr, yi, 1);
            // Divided by n, not m, since the forward sum scaled by n; e.g. a constant c stays c.
            for (int i = 0; i < m; i++) { yr[i] /= n; }
            return yr;
        }

        // integration in frequency domain with a Butterworth low cut: {velocity, displacement}
        public static List<double[]> IntegrationFft(double dt, int order, double lowCutFreq, double[] acc)
        {
            double[] vel = FilterFreq(dt, acc, f =>
            {
                // f = 0 gets zero gain, removing the mean and avoiding division by zero.
                if (f == 0) { return (0, 0); }
                double w = 2 * Math.PI * f;
                // Integration is division by i w, i.e. multiplication by -i / w, hence a purely
                // imaginary gain.
                return (0, -Butterworth(f, lowCutFreq, order, true) / w);
            });
            double[] disp = FilterFreq(dt, acc, f =>
            {
                if (f == 0) { return (0, 0); }
                double w = 2 * Math.PI * f;
                // Double integration is division by (i w)^2 = -w^2, a real negative gain.
                return (-Butterworth(f, lowCutFreq, order, true) / (w * w), 0);
            });
            return new List<double[]> { vel, disp };
        }

        // integration by SDOF oscillators: {velocity, displacement}
        public static List<double[]> IntegrationSdof(double dt, double[] acc, double velFreq, double velDamp, double dispFreq, double dispDamp)
        {
            // Only relative displacement [0] of each oscillator is used.
            double[] vel = Sdof(dt, velFreq, velDamp, acc)[0];
            double[] disp = Sdof(dt, dispFreq, dispDamp, acc)[0];
            // E.g. velFreq 0.1 Hz and velDamp 0.7 give about -0.88.
            double fact = -2 * velDamp * 2 * Math.PI * velFreq;
            for (int i = 0; i < acc.Length; i++)
            {
                vel[i] *= fact;
                disp[i] = -disp[i];
            }
            return new List<double[]> { vel, disp };
        }

        // Nigam's method: exact step-by-step integration of the piecewise-linear acceleration by the oscillator of
        // lowCutFreq with h = 1/sqrt(2), whose minus relative motion is the ground motion under a 2nd order Butterworth low cut
        public static List<double[]> IntegrationLatice(double dt, double[] acc, double lowCutFreq)
        {
            double[][] res = Sdof(dt, lowCutFreq, Math.Sqrt(0.5), acc);
            for (int i = 0; i < acc.Length; i++)
            {
                res[0][i] = -res[0][i];
                res[1][i] = -res[1][i];
            }
            // Swapped so the list is {velocity, displacement}: Sdof gives displacement first.
            return new List<double[]> { res[1], res[0] };
        }

        // trapezoidal integration with baseline correction of the target (0: velocity, 1: displacement)
        public static List<double[]> IntegrationTrapezoid(double dt, double[] acc, int target, int order)
        {
            int n = acc.Length;
            double[] vel = Integrate(dt, acc);
            double[] disp = Integrate(dt, vel);
            // Any target other than 0 is treated as displacement; only the target is fitted.
            double[] c = FitPolynomial(dt, target == 0 ? vel : disp, order);
            for (int i = 0; i < n; i++)
            {
                double t = i * dt, p = 0, dp = 0;
                // Horner's rule: one pass gives the polynomial p at t and its derivative dp.
                for (int j = order; j >= 0; j--)
                {
                    dp = dp * t + p;
                    p = p * t + c[j];
                }
                if (target == 0) { vel[i] -= p; }
                else
                {
                    disp[i] -= p;
                    // Removing p from displacement means removing its derivative from velocity,
                    // keeping the two consistent.
                    vel[i] -= dp;
                }
            }
            // For a velocity target, displacement is integrated again from the corrected velocity.
            if (target == 0) { disp = Integrate(dt, vel); }
            return new List<double[]> { vel, disp };
        }

        // central difference (one-sided at both ends)
        public static double[] Differentiation(double dt, double[] data)
        {
            int n = data.Length;
            double[] ret = new double[n];
            for (int i = 0; i < n; i++)
            {
                // Inner points use central differences over 2 dt, the ends one step; n = 1 gives 0
                // / 0 = NaN.
                int i0 = Math.Max(i - 1, 0), i1 = Math.Min(i + 1, n - 1);
                ret[i] = (data[i1] - data[i0]) / ((i1 - i0) * dt);
            }
            return ret;
        }

        // cumulative integral of acc^2
        public static double[] HusidFunction(double dt, double[] acc, bool normalizes)
        {
            int n = acc.Length;
            double[] sq = new double[n];
            for (int i = 0; i < n; i++) { sq[i] = acc[i] * acc[i]; }
            double[] ret = Integrate(dt, sq);
            // Only a positive total is normalized to end at 1, so all-zero data stays zero instead
            // of NaN.
            if (normalizes && ret[n - 1] > 0)
            {
                double last = ret[n - 1];
                for (int i = 0; i < n; i++) { ret[i] /= last; }
            }
            return ret;
        }

        // rotation in place: x turns to (azimuth of x) - angle, y is 90 degrees clockwise from x
        public static void WaveRotation(double angle, double[] x, double[] y)
        {
            double c = Math.Cos(angle * Math.PI / 180), s = Math.Sin(angle * Math.PI / 180);
            for (int i = 0; i < x.Length; i++)
            {
                // Old x[i] is kept because y needs it after x[i] is overwritten.
                double xi = x[i];
                x[i] = xi * c - y[i] * s;
                y[i] = xi * s + y[i] * c;
            }
        }

        // n values from lower to upper with a geometric or constant step
        public static double[] NumberSequence(int n, double lower, double upper, Sequence seq)
        {
            double[] ret = new double[n];
            for (int i = 0; i < n; i++)
            {
                // r runs 0 to 1; n = 1 gives only lower.
                double r = n > 1 ? (double)i / (n - 1) : 0;
                // E.g. n 3 from 1 to 100 gives Geo 1, 10, 100 and Con 1, 50.5, 100. Geo needs
                // lower and upper nonzero with the same sign, or Pow gives NaN.
                ret[i] = seq == Sequence.Geo ? lower * Math.Pow(upper / lower, r) : lower + (upper - lower) * r;
            }
            return ret;
        }

        // {real, imaginary, amplitude, phase (deg), power, autocorrelation}, data.Length / 2 values each
        public static List<double[]> FourierSpectrum(double dt, double parzenWidth, double[] data)
        {
            int n = data.Length, half = n / 2;
            // Bin k is at k * df; e.g. 4096 samples at 0.01 s give about 0.0244 Hz.
            double df = 1 / (n * dt);
            double[] re = (double[])data.Clone(), im = new double[n];
            Fft(re, im, -1);
            double[] fr = new double[half], fi = new double[half], amp = new double[half], ph = new double[half], pw = new double[half];
            for (int k = 0; k < half; k++)
            {
                // Times dt approximates the continuous Fourier transform.
                fr[k] = re[k] * dt;
                fi[k] = im[k] * dt;
                amp[k] = Math.Sqrt(fr[k] * fr[k] + fi[k] * fi[k]);
                ph[k] = Math.Atan2(fi[k], fr[k]) * 180 / Math.PI;
                pw[k] = 2 * amp[k] * amp[k] * df;   // one-sided power spectral density
            }
            // autocorrelation (1/n) sum x(i) x(i+k) from |X|^2
            double[] cr = new double[n], ci = new double[n];
            // The unscaled inverse of |X|^2 is n times the circular sum, hence the division by
            // n^2.
            for (int k = 0; k < n; k++) { cr[k] = re[k] * re[k] + im[k] * im[k]; }
            Fft(cr, ci, 1);
            double[] cor = new double[half];
            for (int k = 0; k < half; k++) { cor[k] = cr[k] / ((double)n * n); }
            // Amplitude and power are smoothed; real, imaginary and phase are not.
            return new List<double[]> { fr, fi, Parzen(df, parzenWidth, amp), ph, Parzen(df, parzenWidth, pw), cor };
        }

        // {Sd, Sv, Sa}: maxima of relative displacement, relative velocity and absolute acceleration
        public static List<double[]> ResponseSpectrum(double dt, double damping, double[] periods, double[] acc)
        {
            var ret = new List<double[]> { new double[periods.Length], new double[periods.Length], new double[periods.Length] };
            for (int p = 0; p < periods.Length; p++)
            {
                // Periods must be nonzero; period T gives frequency 1 / T.
                double[][] res = Sdof(dt, 1 / periods[p], damping, acc);
                for (int j = 0; j < 3; j++)
                {
                    foreach (double v in res[j]) { ret[j][p] = Math.Max(ret[j][p], Math.Abs(v)); }
                }
            }
            return ret;
        }

        // energy equivalent velocity sqrt(2E), E: input energy per unit mass at the end of the record
        public static double[] EnergySpectrum(double dt, double damping, double[] periods, double[] acc)
        {
            double[] ret = new double[periods.Length];
            for (int p = 0; p < periods.Length; p++)
            {
                double[] vel = Sdof(dt, 1 / periods[p], damping, acc)[1];
                double e = 0;
                // Trapezoidal sum of -acc * v dt; e.g. E = 50 cm2/s2 gives sqrt(100) = 10 cm/s.
                for (int i = 1; i < acc.Length; i++) { e -= (acc[i - 1] * vel[i - 1] + acc[i] * vel[i]) * dt / 2; }
                // A negative total gives 0 instead of the NaN of Sqrt.
                ret[p] = Math.Sqrt(Math.Max(2 * e, 0));
            }
            return ret;
        }

        // {Sd, Sv, Sa} of the horizontal vector
        public static List<double[]> ResponseSpectrum2d(double dt, double damping, double[] periods, double[] accX, double[] accY)
        {
            var ret = new List<double[]> { new double[periods.Length], new double[periods.Length], new double[periods.Length] };
            for (int p = 0; p < periods.Length; p++)
            {
                double[][] rx = Sdof(dt, 1 / periods[p], damping, accX);
                double[][] ry = Sdof(dt, 1 / periods[p], damping, accY);
                for (int j = 0; j < 3; j++)
                {
                    for (int i = 0; i < accX.Length; i++)
                    {
                        // Peak of the vector length at one instant, not a combination of separate
                        // peaks; accY must be at least as long as accX.
                        ret[j][p] = Math.Max(ret[j][p], Math.Sqrt(rx[j][i] * rx[j][i] + ry[j][i] * ry[j][i]));
                    }
                }
            }
            return ret;
        }

        // {ratio Y/X amplitude, phase (deg), real, imaginary, cross spectrum amplitude, coherence, cross correlation}
        // ratio from the smoothed cross and auto spectra: H = Sxy / Sxx
        public static List<double[]> RelationSpectrum(double df, double parzenWidth, double[] xRe, double[] xIm, double[] yRe, double[] yIm)
        {
            // Inputs are half spectra, so the full length is twice theirs.
            int half = xRe.Length, n = 2 * half;
            double[] sxx = new double[half], syy = new double[half], cre = new double[half], cim = new double[half];
            for (int k = 0; k < half; k++)
            {
                sxx[k] = xRe[k] * xRe[k] + xIm[k] * xIm[k];
                syy[k] = yRe[k] * yRe[k] + yIm[k] * yIm[k];
                cre[k] = xRe[k] * yRe[k] + xIm[k] * yIm[k];   // conj(X) Y
                cim[k] = xRe[k] * yIm[k] - xIm[k] * yRe[k];
            }
            // cross correlation (1/n) sum x(i) y(i+k) from conj(X) Y
            double[] rr = new double[n], ri = new double[n];
            // Conjugate-symmetric spectrum so the inverse is real; bin half stays zero.
            for (int k = 0; k < half; k++)
            {
                rr[k] = cre[k];
                ri[k] = cim[k];
                if (k > 0)
                {
                    rr[n - k] = cre[k];
                    ri[n - k] = -cim[k];
                }
            }
            Fft(rr, ri, 1);
            double[] sx = Parzen(df, parzenWidth, sxx), sy = Parzen(df, parzenWidth, syy);
            double[] sr = Parzen(df, parzenWidth, cre), si = Parzen(df, parzenWidth, cim);
            double[] amp = new double[half], ph = new double[half], hr = new double[half], hi = new double[half];
            double[] cross = new double[half], coh = new double[half], cor = new double[half];
            for (int k = 0; k < half; k++)
            {
                // A zero smoothed Sxx gives infinity or NaN.
                hr[k] = sr[k] / sx[k];
                hi[k] = si[k] / sx[k];
                amp[k] = Math.Sqrt(hr[k] * hr[k] + hi[k] * hi[k]);
                ph[k] = Math.Atan2(hi[k], hr[k]) * 180 / Math.PI;
                double c2 = sr[k] * sr[k] + si[k] * si[k];
                // 2 * df makes it one-sided, as in FourierSpectrum.
                cross[k] = 2 * df * Math.Sqrt(c2);
                coh[k] = c2 / (sx[k] * sy[k]);
                // Each spectrum carries a dt factor; times df^2 = 1 / (n dt)^2 this gives (1/n)
                // sum x(i) y(i+k).
                cor[k] = rr[k] * df * df;
            }
            return new List<double[]> { amp, ph, hr, hi, cross, coh, cor };
        }

        //-------------------------------------------------------------
        // private helpers
        //-------------------------------------------------------------

        // gain of a Butterworth low cut (high pass) or high cut (low pass) filter at fc; none when fc <= 0
        private static double Butterworth(double f, double fc, int order, bool lowCut)
        {
            if (fc <= 0) { return 1; }
            // Gain at fc is 1/sqrt(2) for any order; a low cut at f = 0 gives gain 0.
            double r = lowCut ? fc / f : f / fc;
            return 1 / Math.Sqrt(1 + Math.Pow(r, 2 * order));
        }

        // multiplies the spectrum of data (zero-padded to a power of two of at least twice its length) by h(f)
        // and returns the first data.Length values of the inverse
        private static double[] FilterFreq(double dt, double[] data, Func<double, (double Re, double Im)> h)
        {
            int n = data.Length, nf = 1;
            // At least 2n keeps the circular wrap of the filter off the returned samples; e.g. n
            // 3000 gives nf 8192.
            while (nf < 2 * n) { nf <<= 1; }
            double[] re = new double[nf], im = new double[nf];
            Array.Copy(data, re, n);
            Fft(re, im, -1);
            double df = 1 / (nf * dt);
            // h sees only bins 0 to nf / 2; the upper half gets the conjugate gain, so the result
            // stays real.
            for (int k = 0; k <= nf / 2; k++)
            {
                var g = h(k * df);
                double r = re[k], i = im[k];
                re[k] = r * g.Re - i * g.Im;
                im[k] = r * g.Im + i * g.Re;
                if (k > 0 && k < nf / 2)   // negative frequency: conjugate gain
                {
                    r = re[nf - k];
                    i = im[nf - k];
                    re[nf - k] = r * g.Re + i * g.Im;
                    im[nf - k] = i * g.Re - r * g.Im;
                }
            }
            Fft(re, im, 1);
            double[] ret = new double[n];
            // The inverse is unscaled, hence the division by nf.
            for (int i = 0; i < n; i++) { ret[i] = re[i] / nf; }
            return ret;
        }

        // discrete Fourier transform in place (unscaled), sign -1 forward, +1 inverse; any length (Bluestein unless a power of two)
        private static void Fft(double[] re, double[] im, int sign)
        {
            int n = re.Length;
            // Powers of two, and lengths 0 and 1, go straight to Radix2.
            if ((n & (n - 1)) == 0)
            {
                Radix2(re, im, sign);
                return;
            }
            int m = 1;
            // m at least 2n - 1 makes the circular convolution equal the linear one; e.g. n 1000
            // gives m 2048.
            while (m < 2 * n - 1) { m <<= 1; }
            double[] wr = new double[n], wi = new double[n];
            double[] ar = new double[m], ai = new double[m], br = new double[m], bi = new double[m];
            for (int k = 0; k < n; k++)
            {
                // k * k mod 2n in long keeps the chirp angle small and exact for large k.
                double ang = sign * Math.PI * ((long)k * k % (2 * n)) / n;
                wr[k] = Math.Cos(ang);
                wi[k] = Math.Sin(ang);
                ar[k] = re[k] * wr[k] - im[k] * wi[k];
                ai[k] = re[k] * wi[k] + im[k] * wr[k];
                br[k] = wr[k];
                bi[k] = -wi[k];
                if (k > 0)
                {
                    // The chirp is mirrored at the end for the negative lags of the convolution.
                    br[m - k] = wr[k];
                    bi[m - k] = -wi[k];
                }
            }
            Radix2(ar, ai, -1);
            Radix2(br, bi, -1);
            for (int k = 0; k < m; k++)
            {
                double r = ar[k] * br[k] - ai[k] * bi[k];
                ai[k] = ar[k] * bi[k] + ai[k] * br[k];
                ar[k] = r;
            }
            Radix2(ar, ai, 1);
            for (int k = 0; k < n; k++)
            {
                re[k] = (ar[k] * wr[k] - ai[k] * wi[k]) / m;
                im[k] = (ar[k] * wi[k] + ai[k] * wr[k]) / m;
            }
        }

        // radix-2 FFT in place, length a power of two
        private static void Radix2(double[] re, double[] im, int sign)
        {
            int n = re.Length;
            // Bit-reversal order; swapping only when i < j swaps each pair once.
            for (int i = 1, j = 0; i < n; i++)
            {
                int bit = n >> 1;
                for (; (j & bit) != 0; bit >>= 1) { j ^= bit; }
                j ^= bit;
                if (i < j)
                {
                    double t = re[i]; re[i] = re[j]; re[j] = t;
                    t = im[i]; im[i] = im[j]; im[j] = t;
                }
            }
            for (int len = 2; len <= n; len <<= 1)
            {
                double ang = sign * 2 * Math.PI / len;
                for (int i = 0; i < n; i += len)
                {
                    for (int k = 0; k < len / 2; k++)
                    {
                        double cr = Math.Cos(ang * k), ci = Math.Sin(ang * k);
                        int a = i + k, b = a + len / 2;
                        double tr = re[b] * cr - im[b] * ci, ti = re[b] * ci + im[b] * cr;
                        re[b] = re[a] - tr;
                        im[b] = im[a] - ti;
                        re[a] += tr;
                        im[a] += ti;
                    }
                }
            }
        }

        // smoothing by the Parzen window of band width b (Hz): W(f) = (sin(x)/x)^4, x = pi u f / 2, u = 280 / (151 b)
        private static double[] Parzen(double df, double b, double[] s)
        {
            if (b <= 0) { return s; }
            // E.g. b 0.1 Hz gives u about 18.5 s.
            double u = 280 / (151 * b);
            // lw bins reach f = 2 / u, the window's first zero.
            int lw = (int)(2 / (u * df));
            double[] w = new double[lw + 1];
            w[0] = 1;
            for (int j = 1; j <= lw; j++)
            {
                double x = Math.PI * u * j * df / 2;
                w[j] = Math.Pow(Math.Sin(x) / x, 4);
            }
            int n = s.Length;
            double[] ret = new double[n];
            for (int k = 0; k < n; k++)
            {
                double sum = 0, ws = 0;
                for (int j = -lw; j <= lw; j++)
                {
                    // Bins past n are dropped and the weights renormalized by ws.
                    int i = Math.Abs(k + j);   // mirrored at zero frequency
                    if (i >= n) { continue; }
                    sum += w[Math.Abs(j)] * s[i];
                    ws += w[Math.Abs(j)];
                }
                // ws is at least w[0] = 1, so this never divides by zero.
                ret[k] = sum / ws;
            }
            return ret;
        }

        // relative displacement, relative velocity and absolute acceleration of the oscillator (freq in Hz, damping h)
        // under the ground acceleration acc: exact recurrence for piecewise-linear acc (Nigam and Jennings)
        private static double[][] Sdof(double dt, double freq, double h, double[] acc)
        {
            double w = 2 * Math.PI * freq, w2 = w * w;
            // transition matrix exp(A dt), A = [[0, 1], [-w^2, -2hw]], from exp(-hw dt) exp((A + hw) dt), (A + hw)^2 = (h^2 - 1) w^2
            double q = (h * h - 1) * w2, c, s;
            // q < 0 when h < 1, q > 0 when h > 1; h = 1 takes the limits c = 1, s = dt.
            if (q < 0)
            {
                double wd = Math.Sqrt(-q);
                c = Math.Cos(wd * dt);
                s = Math.Sin(wd * dt) / wd;
            }
            else if (q > 0)
            {
                double wd = Math.Sqrt(q);
                c = Math.Cosh(wd * dt);
                s = Math.Sinh(wd * dt) / wd;
            }
            else
            {
                c = 1;
                s = dt;
            }
            double e = Math.Exp(-h * w * dt);
            double f11 = e * (c + h * w * s), f12 = e * s, f21 = -e * s * w2, f22 = e * (c - h * w * s);
            // second columns of P0 = A^-1 (F - I) and P1 = P0 + A^-1 (P0 / dt - F), A^-1 = [[-2h/w, -1/w^2], [1, 0]]
            double p01 = -2 * h / w * f12 - (f22 - 1) / w2, p02 = f12;
            double q1 = p01 / dt - f12, q2 = p02 / dt - f22;
            double p11 = p01 - 2 * h / w * q1 - q2 / w2, p12 = p02 + q1;
            int n = acc.Length;
            double[] x = new double[n], v = new double[n], a = new double[n];
            // Starts at rest: x, v and a are 0 at i = 0.
            for (int i = 1; i < n; i++)
            {
                x[i] = f11 * x[i - 1] + f12 * v[i - 1] - (p01 - p11) * acc[i - 1] - p11 * acc[i];
                v[i] = f21 * x[i - 1] + f22 * v[i - 1] - (p02 - p12) * acc[i - 1] - p12 * acc[i];
                // From the equation of motion: absolute acceleration is -2 h w v - w^2 x.
                a[i] = -2 * h * w * v[i] - w2 * x[i];
            }
            return new double[][] { x, v, a };
        }

        // cumulative trapezoidal integral from zero
        private static double[] Integrate(double dt, double[] data)
        {
            double[] ret = new double[data.Length];
            for (int i = 1; i < data.Length; i++) { ret[i] = ret[i - 1] + (data[i - 1] + data[i]) * dt / 2; }
            return ret;
        }

        // least-squares polynomial coefficients c[0] + c[1] t + ... of that order fitted to data (t = i dt)
        private static double[] FitPolynomial(double dt, double[] data, int order)
        {
            int m = order + 1, n = data.Length;
            double tmax = (n - 1) * dt;
            // Time scaled to [0, 1] keeps the powers near 1 and the equations better conditioned.
            double[,] g = new double[m, m + 1];   // normal equations in scaled time t / tmax
            for (int i = 0; i < n; i++)
            {
                // n = 1 gives tmax 0, so every sample sits at r = 0.
                double r = tmax > 0 ? i * dt / tmax : 0;
                double[] pw = new double[2 * m];
                pw[0] = 1;
                for (int j = 1; j < 2 * m; j++) { pw[j] = pw[j - 1] * r; }
                for (int j = 0; j < m; j++)
                {
                    for (int k = 0; k < m; k++) { g[j, k] += pw[j + k]; }
                    g[j, m] += pw[j] * data[i];
                }
            }
            // Gauss-Jordan elimination with partial pivoting
            for (int j = 0; j < m; j++)
            {
                int p = j;
                for (int k = j + 1; k < m; k++) { if (Math.Abs(g[k, j]) > Math.Abs(g[p, j])) { p = k; } }
                for (int k = 0; k <= m; k++) { double t = g[j, k]; g[j, k] = g[p, k]; g[p, k] = t; }
                for (int k = 0; k < m; k++)
                {
                    if (k == j) { continue; }
                    double f = g[k, j] / g[j, j];
                    for (int l = j; l <= m; l++) { g[k, l] -= f * g[j, l]; }
                }
            }
            double[] c = new double[m];
            // Undoes the scaling: c'j (t / tmax)^j = cj t^j, so cj = c'j / tmax^j.
            for (int j = 0; j < m; j++) { c[j] = g[j, m] / g[j, j] / Math.Pow(tmax > 0 ? tmax : 1, j); }
            return c;
        }
    }
}
