/*
 * Holds a count of pixels for each intensity level, plus a total.
 */
namespace GammaFitting
{
    public struct ImHistogram
    {
        public int TotalPixels;
        public int[] pHistArray;
        public ImHistogram(int nLevel)
        {
            TotalPixels = 0;
            // C# zero-fills the new array, one bin per level.
            pHistArray = new int[nLevel];
        }
    };
}
