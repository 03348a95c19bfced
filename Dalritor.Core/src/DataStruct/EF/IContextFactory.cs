using System.Data.Entity;

namespace Dalritor.Core.DataStruct.EF
{
	/// <summary>
	/// Generic factory for a context of type T with no DbContext constraint.
	/// </summary>
	public interface IContextFactory<T>
	{
		/// <summary>
		/// Creates new instance of db context.
		/// </summary>
		T CreateContext();
	}
}
