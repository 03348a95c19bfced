/*
 * Keeps the registered editor page descriptions in an in-memory list in the order they were added.
 * Duplicates are kept.
 */
using System.Collections.Generic;
using Dalritor.Wpf.Controls.TypeEditors;

namespace Dalritor.Wpf.Controls.TypeEditors
{
	public class EntityTypeEditorService : IEntityTypeEditorService
	{
		private readonly List<IEntityTypeEditorPage> _pages = new List<IEntityTypeEditorPage>();

		public void RegisterEntityTypeEditorPage(IEntityTypeEditorPage page)
		{
			_pages.Add(page);
		}

		public IEnumerable<IEntityTypeEditorPage> GetEntityTypeEditorPages()
		{
			// Returns the live list, so pages registered later also show up through an enumerable
			// obtained earlier.
			return _pages;
		}
	}
}
