/*
 * Gathers the commands of all registered providers and serves them as one sequence, while acting
 * itself as a provider whose owner is the empty string. The full list is built on first request
 * and cached until another provider is added. The per-module query is evaluated fresh on every
 * call.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Wpf.Controls.AppCommands
{
		public class AppCommandService : IAppCommandService, IAppCommandProvider
		{
				public IEnumerable<IAppCommand> GetCommands()
				{
						if (_cachedCommands == null)
						{
								_cachedCommands = _providers.SelectMany(pr => pr.GetCommands()).ToList();
						}

						return _cachedCommands;
				}

        public string Owner => "";

        public IEnumerable<IAppCommand> GetCommands(string moduleName)
				{
						return _providers.Where(pr => pr.Owner == moduleName).SelectMany(pr => pr.GetCommands());
				}

				public void AddProvider(IAppCommandProvider provider)
				{
						_providers.Add(provider);
						_cachedCommands = null;
				}

				private readonly List<IAppCommandProvider> _providers = new List<IAppCommandProvider>();
				private IEnumerable<IAppCommand> _cachedCommands;
		}
}
