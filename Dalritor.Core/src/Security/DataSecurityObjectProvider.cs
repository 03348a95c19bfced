/*
 * Maps every object, whatever it is, to the single SecurityObject.SecurityDataSO.
 */
namespace Dalritor.Core.Security
{
    public class DataSecurityObjectProvider: SecurityObjectProvider
    {
        public override SecurityObject GetSecurityObject(object obj)
        {
            return SecurityObject.SecurityDataSO;
        }
    }
}
