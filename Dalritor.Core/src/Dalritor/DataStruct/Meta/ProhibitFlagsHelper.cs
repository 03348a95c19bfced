/*
 * Extension check that every bit of a non-empty ProhibitFlags mask is set; testing None throws
 * ArgumentOutOfRangeException.
 */
using System;

namespace Dalritor.DataStruct.Meta
{
    public static class ProhibitFlagsHelper
    {
        public static bool IsSet(this ProhibitFlags flags, ProhibitFlags flagsToTest)
        {
            if (flagsToTest == ProhibitFlags.None)
            {
                throw new ArgumentOutOfRangeException();
            }

            return (flags & flagsToTest) == flagsToTest;
        }
    }
}
