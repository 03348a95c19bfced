/*
 * A WPF UserControl base for entity type editor pages that implements the page content interface
 * with virtual members. UpdateModel and EndEdit do nothing, and HasChanges stays false unless
 * overridden.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using DevExpress.Xpf.Ribbon;
using Dalritor.Core.DataStruct;

namespace Dalritor.Wpf.Controls.TypeEditors
{
	public class BaseEntityTypeEditorPage: UserControl, IEntityTypeEditorPageContent
	{
		public virtual bool SaveChanges(out IEnumerable<ValidationModelResult> errors, IEnumerable<string> tags, DateTime now)
		{
			throw new NotImplementedException();
		}

		public virtual bool HasChanges { get; }

		public virtual void UpdateModel()
		{
		}
		
		public virtual RibbonPage GetRibbonPage()
		{
			throw new NotImplementedException();
		}

		public virtual void EndEdit()
		{
		}
	}
}
