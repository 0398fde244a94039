using System;
using System.Collections.Generic;

namespace GammaFitting
{
    /// <summary>
    /// Natural cubic spline through a list of knots.
    /// </summary>
    public static class CubicSpline
    {
        /// <summary>
        /// Fits x(t) and y(t) through the knots, t being the cumulative chord length, and samples
        /// both at nOutputPoints evenly spaced values of t.
        /// </summary>
        public static void FitGeometric(float[] x, float[] y, int nOutputPoints, out float[] xs, out float[] ys)
        {
            // Repeated knots add no length and are dropped.
            List<float> kx = new List<float>(), ky = new List<float>(), kt = new List<float>();
            for (int i = 0; i < x.Length; i++)
            {
                float step = i == 0 ? 0 : (float)Math.Sqrt((x[i] - kx[kx.Count - 1]) * (x[i] - kx[kx.Count - 1]) + (y[i] - ky[ky.Count - 1]) * (y[i] - ky[ky.Count - 1]));
                if (i == 0 || step > 0)
                {
                    kt.Add(i == 0 ? 0 : kt[kt.Count - 1] + step);
                    kx.Add(x[i]);
                    ky.Add(y[i]);
                }
            }
            xs = new float[nOutputPoints];
            ys = new float[nOutputPoints];
            float[] mx = SecondDerivatives(kt, kx), my = SecondDerivatives(kt, ky);
            float total = kt[kt.Count - 1];
            for (int n = 0; n < nOutputPoints; n++)
            {
                float t = nOutputPoints > 1 ? total * n / (nOutputPoints - 1) : 0;
                xs[n] = Evaluate(kt, kx, mx, t);
                ys[n] = Evaluate(kt, ky, my, t);
            }
        }

        /// <summary>
        /// Second derivatives at the knots of the natural spline (zero at both ends).
        /// </summary>
        private static float[] SecondDerivatives(List<float> t, List<float> v)
        {
            int n = t.Count;
            float[] m = new float[n], c = new float[n], d = new float[n];
            for (int i = 1; i < n - 1; i++)
            {
                float h0 = t[i] - t[i - 1], h1 = t[i + 1] - t[i];
                float a = h0, b = 2 * (h0 + h1), r = 6 * ((v[i + 1] - v[i]) / h1 - (v[i] - v[i - 1]) / h0);
                float div = b - a * c[i - 1];
                c[i] = h1 / div;
                d[i] = (r - a * d[i - 1]) / div;
            }
            for (int i = n - 2; i > 0; i--)
            {
                m[i] = d[i] - c[i] * m[i + 1];
            }
            return m;
        }

        private static float Evaluate(List<float> t, List<float> v, float[] m, float at)
        {
            if (t.Count == 1)
            {
                return v[0];
            }
            int i = 0;
            while (i < t.Count - 2 && at > t[i + 1])
            {
                i++;
            }
            float h = t[i + 1] - t[i], a = (t[i + 1] - at) / h, b = (at - t[i]) / h;
            return a * v[i] + b * v[i + 1] + ((a * a * a - a) * m[i] + (b * b * b - b) * m[i + 1]) * h * h / 6;
        }
    }

    /// <summary>
    /// Power-law (gamma) curve through the origin on the 0..255 scale.
    /// </summary>
    public static class ExponentialFit
    {
        /// <summary>
        /// Fits y = 255 * (x / 255) ^ g by least squares in log space over the knots above zero,
        /// and samples it at up to 256 evenly spaced x from 0 to 255.
        /// </summary>
        public static void ExpFit(float[] x, float[] y, int nOutputPoints, out float[] xs, out float[] ys)
        {
            double sumXY = 0, sumXX = 0;
            for (int i = 0; i < x.Length; i++)
            {
                if (x[i] > 0 && y[i] > 0 && x[i] < 255)
                {
                    double lx = Math.Log(x[i] / 255.0), ly = Math.Log(y[i] / 255.0);
                    sumXY += lx * ly;
                    sumXX += lx * lx;
                }
            }
            double gamma = sumXX > 0 ? sumXY / sumXX : 1;
            int count = Math.Min(nOutputPoints, 256);
            xs = new float[count];
            ys = new float[count];
            for (int n = 0; n < count; n++)
            {
                xs[n] = count > 1 ? 255f * n / (count - 1) : 0;
                ys[n] = (float)(255 * Math.Pow(xs[n] / 255.0, gamma));
            }
        }
    }
}
