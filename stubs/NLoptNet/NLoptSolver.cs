// Stand-in for the NLoptNet package (a .NET wrapper of the NLopt optimisation library), which is
// not served here. A small wrapper of only the members the program calls, over NLopt itself:
// libnlopt.so.0 (Debian package libnlopt0).
using System;
using System.Runtime.InteropServices;

namespace NLoptNet
{
    /// <summary>
    /// NLopt's own numbers for its algorithms.
    /// </summary>
    public enum NLoptAlgorithm
    {
        GN_CRS2_LM = 19
    }

    /// <summary>
    /// One NLopt problem of n variables, stopped at a relative change of relTol in x or after
    /// maxEval evaluations.
    /// </summary>
    public class NLoptSolver : IDisposable
    {
        private const string Library = "libnlopt.so.0";

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate double NLoptFunc(uint n, IntPtr x, IntPtr gradient, IntPtr data);

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr nlopt_create(NLoptAlgorithm algorithm, uint n);

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
        private static extern void nlopt_destroy(IntPtr opt);

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
        private static extern int nlopt_set_xtol_rel(IntPtr opt, double tol);

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
        private static extern int nlopt_set_maxeval(IntPtr opt, int maxEval);

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
        private static extern int nlopt_set_lower_bounds(IntPtr opt, double[] bounds);

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
        private static extern int nlopt_set_upper_bounds(IntPtr opt, double[] bounds);

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
        private static extern int nlopt_set_min_objective(IntPtr opt, NLoptFunc f, IntPtr data);

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
        private static extern int nlopt_optimize(IntPtr opt, [In, Out] double[] x, out double minf);

        private IntPtr m_Opt;
        // NLopt keeps only the function pointer, so the delegate is held here while it may call.
        private NLoptFunc m_Objective;

        public NLoptSolver(NLoptAlgorithm algorithm, uint n, double relTol, int maxEval)
        {
            m_Opt = nlopt_create(algorithm, n);
            nlopt_set_xtol_rel(m_Opt, relTol);
            nlopt_set_maxeval(m_Opt, maxEval);
        }

        public void SetLowerBounds(params double[] bounds)
        {
            nlopt_set_lower_bounds(m_Opt, bounds);
        }

        public void SetUpperBounds(params double[] bounds)
        {
            nlopt_set_upper_bounds(m_Opt, bounds);
        }

        public void SetMinObjective(Func<double[], double> objective)
        {
            m_Objective = (n, x, gradient, data) =>
            {
                double[] values = new double[n];
                Marshal.Copy(x, values, 0, (int)n);
                return objective(values);
            };
            nlopt_set_min_objective(m_Opt, m_Objective, IntPtr.Zero);
        }

        /// <summary>
        /// Minimises from x, leaving the best point found in x; minf is that point's value, or
        /// null when NLopt fails.
        /// </summary>
        public void Optimize(double[] x, out double? minf)
        {
            double value;
            minf = nlopt_optimize(m_Opt, x, out value) < 0 ? (double?)null : value;
        }

        public void Dispose()
        {
            if (m_Opt != IntPtr.Zero)
            {
                nlopt_destroy(m_Opt);
                m_Opt = IntPtr.Zero;
            }
        }
    }
}
