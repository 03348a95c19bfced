/*
 * Registers file, hash and icon services, binding the SHA-256 hash provider under a name that the
 * file table's constructor asks for.
 */
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Files;
using Dalritor.Core.DataStruct.Icons;
using StructureMap;
namespace Dalritor.Core
{
	public class FileRegistry : Registry
	{
		public FileRegistry()
		{
			For<IHashProvider>().Use<HashProviderSha256Managed>().Named("SHA256");
			// The string must match the Named call above, or this binding will not find that
			// instance.
			For<IFileTable>().Use<FileTable>().Ctor<IHashProvider>().IsNamedInstance("SHA256");

			For<IFileStorage>().Use<FileStorage>().Singleton();

			For<IEntityIconTable>().Use<EntityIconTable>().Singleton();
		}
	}
}
