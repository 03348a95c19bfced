/*
 * Compares two Version values on only their leading parts by rebuilding each from the first
 * fieldCount components and calling Version.CompareTo. A null version sorts before any non-null
 * one, and two nulls are equal.
 */
using System;

namespace Dalritor.Core.Extensions
{
    public static class VersionExtension
    {
        /// <summary>
        /// Сравнивает версии до fieldCount включительно.
        /// </summary>
        /// <param name="fieldCount">Минимум 0 и максимум 4.</param>
        public static int CompareTo(this Version thisVersion, Version version, int fieldCount)
        {
            if (thisVersion == null && version == null)
            {
                return 0;
            }
            if (thisVersion == null)
            {
                return -1;
            }
            if (version == null)
            {
                return 1;
            }

            Version v1;
            Version v2;
            switch (fieldCount)
            {
                case 0:
                    // With no fields compared, any two non-null versions compare equal.
                    v1 = new Version();
                    v2 = new Version();
                    break;

                case 1:
                    // Minor is set to 0 on both, so only Major decides: 1.9 against 1.2 gives 0.
                    v1 = new Version(thisVersion.Major, 0);
                    v2 = new Version(version.Major, 0);
                    break;

                case 2:
                    v1 = new Version(thisVersion.Major, thisVersion.Minor);
                    v2 = new Version(version.Major, version.Minor);
                    break;

                case 3:
                    // Both versions need a defined Build here: for a two-part version Build is -1,
                    // and the Version constructor rejects negative parts with
                    // ArgumentOutOfRangeException.
                    v1 = new Version(thisVersion.Major, thisVersion.Minor, thisVersion.Build);
                    v2 = new Version(version.Major, version.Minor, version.Build);
                    break;

                case 4:
                    // The full compare counts an undefined part as lower than zero, so 1.2 sorts
                    // before 1.2.0.
                    v1 = thisVersion;
                    v2 = version;
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(fieldCount), fieldCount, "Параметр fieldCount должен иметь значение от 0 до 4");
            }

            return v1.CompareTo(v2);
        }
    }
}
