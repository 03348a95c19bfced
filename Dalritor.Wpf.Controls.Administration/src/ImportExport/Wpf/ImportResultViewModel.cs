/*
 * An immutable summary of one import run, holding the counts of total, added, updated and ignored
 * rows plus the failed rows as strings.
 */
using System.Collections.Generic;
using Dalritor.Core.Common.Collections;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.ImportExport.Wpf
{
	internal class ImportResultViewModel : ViewModelBase
	{
		public ImportResultViewModel(int total, int added, int updated, int ignored, List<string> failed)
		{
			Total = total;
			Added = added;
			Updated = updated;
			Ignored = ignored;
			// The failed count comes from the list's length, so failed must not be null.
			Failed = failed.Count;
			FailedRows = new ObservableList<string>(failed);
		}

		public int Total { get; }

		public int Added { get; }

		public int Updated { get; }

		public int Ignored { get; }

		public int Failed { get; }

		public ObservableList<string> FailedRows { get; }
	}
}
