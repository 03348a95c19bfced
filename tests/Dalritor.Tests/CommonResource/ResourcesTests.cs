/*
 * Checks that every public static string property of the Dalritor.Common.Resource Resources class
 * returns a non-null text, and that more than 3000 such properties exist.
 */
using System.Linq;
using System.Reflection;
using Dalritor.Common.Resource.Properties;
using Xunit;

namespace Dalritor.Tests.CommonResource
{
    public class ResourcesTests
    {
        [Fact]
        public void EveryStringPropertyIsFoundInTheResx()
        {
            var properties = typeof(Resources)
                .GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(property => property.PropertyType == typeof(string))
                .ToList();

            var missing = properties
                .Where(property => property.GetValue(null) == null)
                .Select(property => property.Name)
                .ToList();

            // The count guards against the reflection query matching nothing, in which case the
            // empty-list check below would pass vacuously.
            Assert.True(properties.Count > 3000);
            Assert.Empty(missing);
        }
    }
}
