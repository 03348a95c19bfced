/*
 * Fills in server, database and Windows authentication on a SQL import source whose configuration
 * service is a plain mock, and expects a provider back without any user name.
 */
using Dalritor.Core.Common.Interfaces;
using Dalritor.Wpf.Controls.ImportExport.Wpf;
using Moq;
using Xunit;

namespace Dalritor.Tests.WpfAdministration
{
    /// <summary>
    /// The SQL import source, with no saved connection string.
    /// </summary>
    public class ImportSourceSqlDataProviderViewModelTests
    {
        [Fact]
        public void WindowsAuthenticationWithoutUserNameGivesAProvider()
        {
            // A loose Moq mock returns default values for every member it is asked about.
            var viewModel = new ImportSourceSqlDataProviderViewModel(new Mock<IConfigurationService>().Object)
            {
                Server = "server",
                Database = "Dalritor",
                IsWindowsAuthentication = true
            };

            Assert.NotNull(viewModel.GetDataProvider());
        }
    }
}
