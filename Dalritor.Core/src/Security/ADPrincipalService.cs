/*
 * Looks up Active Directory accounts and checks domain passwords for logins written as
 * DOMAIN\account. GetDomainUsers reads the current domain's NetBIOS name through GetNetBIOSName
 * and turns each matching account into a UserInfo. GetUserPrincipal and Authenticate split the
 * login with GetShortDomainName and GetSamAccountName, open a context for the short domain name
 * and search by sAMAccountName. Authenticate reports a missing account by throwing and a wrong
 * password by returning false.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using System.Security.Authentication;
using Dalritor.Core.Common;
using NLog;

namespace Dalritor.Core.Security
{
    public class ADPrincipalService : IADPrincipalService
    {
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Group UID given to every UserInfo that GetDomainUsers builds.
        /// </summary>
        public const string DOMAIN_USERS_GROUP_UID = "10000000-0000-0000-0000-000000000001";




        private const string DOMAIN_SEPARATOR = @"\";

        /// <summary>
        /// Reads configurationNamingContext from the domain's RootDSE, then searches one level
        /// under CN=Partitions for the crossRef whose dnsRoot equals the DNS domain name and which
        /// has a netBIOSName. It returns that short name, or null when FindOne finds nothing.
        /// </summary>
        private string GetNetBIOSName(string domainName)
        {
            var property = @"netBIOSName";
            var entry = new DirectoryEntry($@"LDAP://{domainName}/RootDSE");
            var configurationNamingContext = entry.Properties["configurationNamingContext"][0].ToString();

            using (var searcher = new DirectorySearcher(new DirectoryEntry($@"LDAP://cn=Partitions,{configurationNamingContext}")))
            {
                searcher.SearchScope = SearchScope.OneLevel;
                searcher.PropertiesToLoad.Add(property);
                searcher.Filter = $@"(&(objectcategory=Crossref)(dnsRoot={domainName})({property}=*))";
                var result = searcher.FindOne();
                return result?.Properties[property][0].ToString();
            }
        }

        private static UserPrincipal CreateUserTemplate(PrincipalContext context, bool onlyEnabled)
        {
            var template = new UserPrincipal(context);
            if (onlyEnabled)
            {
                // In query-by-example only set properties filter the search, so leaving Enabled
                // unset also returns disabled accounts.
                template.Enabled = true;
            }
            return template;
        }



        public IEnumerable<UserInfo> GetDomainUsers(bool onlyEnabled = true)
        {
            var domain = Domain.GetCurrentDomain();
            // If no NetBIOS name is found this is null, and each login below becomes a backslash
            // followed by the account name.
            var netBIOSName = GetNetBIOSName(domain.Name);
            var result = new List<UserInfo>();
           
            using (var context = new PrincipalContext(ContextType.Domain, domain.Name))
            using (var principalSearcher = new PrincipalSearcher(CreateUserTemplate(context, onlyEnabled)))
            {

                // AddRange enumerates FindAll inside the using blocks, so every result is read
                // before the context and searcher are disposed. Each call gives every user a new
                // random UID, so one account gets a different UID on each call.
                result.AddRange(principalSearcher.FindAll()
                                                   .Select(findItem => new UserInfo(UniqueIdentifierGuid.FromNullableGuid(Guid.NewGuid()),
                                                                                    $@"{netBIOSName}\{findItem.SamAccountName}",
                                                                                    findItem.Name,
                                                                                    UniqueIdentifierGuid.FromString(DOMAIN_USERS_GROUP_UID),
                                                                                    null, null, false, null, null, true, true, false)
                                                   {
                                                       Email = ((UserPrincipal) findItem).EmailAddress
                                                   }));
            }

            return result;
        }

        public UserPrincipal GetUserPrincipal(string downLevelLogonName)
        {
            using (var context = new PrincipalContext(ContextType.Domain, GetShortDomainName(downLevelLogonName)))
            using (var principalSearcher = new PrincipalSearcher(new UserPrincipal(context) { SamAccountName = GetSamAccountName(downLevelLogonName) }))
            {
                // Returns the first account with that sAMAccountName, or null when none matches.
                return (UserPrincipal)principalSearcher.FindOne();
            }
        }

        public bool Authenticate(string username, string password)
        {
            var domainName = GetShortDomainName(username);

            using (var context = new PrincipalContext(ContextType.Domain, domainName))
            using (
                var principalSearcher = new PrincipalSearcher(
                    new UserPrincipal(context)
                    {
                        SamAccountName = GetSamAccountName(username)
                    }))
            {
                var user = (UserPrincipal)principalSearcher.FindOne();
                // An unknown account throws instead of returning false, so callers can tell it
                // apart from a wrong password.
                if (user == null)
                {
                    throw new AuthenticationException($"Не найден пользователь {username} в домене {domainName}.");
                }

                try
                {
                    return context.ValidateCredentials(user.UserPrincipalName, password);
                }
                catch (Exception ex)
                {
                    // Any failure of the directory call is logged, then rethrown as
                    // AuthenticationException with the original as its inner exception.
                    _logger.Error(ex);
                    throw new AuthenticationException("При попытке проверить доменного пользователя произошла ошибка. Обратитесь к Администратору.", ex);
                }
            }
        }

        private string GetShortDomainName(string downLevelLogonName)
        {
            return downLevelLogonName.Substring(0, downLevelLogonName.IndexOf(DOMAIN_SEPARATOR, StringComparison.Ordinal));
        }

        private string GetSamAccountName(string downLevelLogonName)
        {
            return downLevelLogonName.Substring(downLevelLogonName.IndexOf(DOMAIN_SEPARATOR, StringComparison.Ordinal) + DOMAIN_SEPARATOR.Length);
        }
    }
}
