namespace Dalritor.Core.Helpers
{
    public static class ArrayUtils
    {
        /// <summary>
        /// Converts the 16 bytes of a GUID between the .NET order (first three groups little-endian)
        /// and the plain big-endian order: bytes 0-3, 4-5 and 6-7 are reversed in place. Applying it
        /// twice gives the original array.
        /// </summary>
        public static void SwapArrayElements(byte[] array)
        {
            Reverse(array, 0, 4);
            Reverse(array, 4, 2);
            Reverse(array, 6, 2);
        }

        private static void Reverse(byte[] array, int start, int length)
        {
            for (int left = start, right = start + length - 1; left < right; left++, right--)
            {
                var value = array[left];
                array[left] = array[right];
                array[right] = value;
            }
        }
    }
}
