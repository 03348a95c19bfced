using System.Configuration;
using Dalritor.Core;
using Dalritor.Core.Common.UI;
using Dalritor.Core.Configuration;
using Dalritor.Core.Cryptography;
using Dalritor.Core.QueryBuilder.SQLServer;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.Configuration;
using Dalritor.Wpf.Controls.Properties;
using StructureMap;
using Xunit;

namespace Dalritor.Tests.WpfControls
{
    public class ConfigurationViewModelTests
    {
        [Fact]
        public void ConnectionSavedWithAPasswordOpensInTheSettingsFormWithThatPassword()
        {
            // LocalSettings encrypts the password as it saves the connection string to the user settings.
            var saved = new LocalSettings();
            try
            {
                saved.LastConnectionStringDecrypted = "Data Source=srv;Initial Catalog=db;User ID=user;Password=secret";

                // As Main and App.Connect join them; the LocalSettings built here decrypts what was saved.
                // No connection string is predefined (the program's App.config clears machine.config's).
                var registry = new Registry();
                registry.IncludeRegistry<CoreRegistry>();
                registry.For<ISettings>().Use<LocalSettings>().Singleton();
                registry.IncludeRegistry<SqlServerQueryBuilderRegister>();
                registry.For<IADPrincipalService>().Use<IADPrincipalService>("no Active Directory under Mono", context => null);
                registry.For<IConnectionSettings>().Use(new ConnectionSettings(new ConnectionStringSettingsCollection()));
                using (var container = new Container(registry))
                using (var nested = container.GetNestedContainer())
                {
                    nested.Configure(e => e.For<IConfigurationForm>(null).Use<ConfigurationViewModel>());
                    var form = (ConfigurationViewModel)nested.GetInstance<IConfigurationForm>();
                    Assert.Equal("user", form.Login);
                    Assert.Equal("secret", CryptographyUtility.StringDecrypt(form.PasswordEncrypted));

                    // A password that StringDecrypt cannot read (FormatException) reads as empty, which
                    // Validate refuses before it tries the server.
                    form.PasswordEncrypted = "QUJDREVGR0g=";
                    string message;
                    Assert.False(form.Validate(out message));
                    Assert.StartsWith(Resources.LoginForm_EmptyPassword, message);
                }
            }
            finally
            {
                saved.Reload();
            }
        }
    }
}
