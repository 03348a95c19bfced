namespace Dalritor.Core.Helpers
{
    public static class EquatableHelper
    {
        /// <summary>
        /// Null-safe equality: two nulls are equal, a null and a value are not.
        /// </summary>
        public static bool Equals<T>(T first, T second)
        {
            if (ReferenceEquals(first, null))
            {
                return ReferenceEquals(second, null);
            }
            return first.Equals(second);
        }
    }
}
