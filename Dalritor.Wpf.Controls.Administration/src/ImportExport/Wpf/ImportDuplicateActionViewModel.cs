/*
 * Holds the message and the Add option shown by the duplicate-row dialog, and the action the user
 * picks. The action starts as Ignore, so closing the window without pressing a button leaves
 * Ignore.
 */
using System.Windows;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.ImportExport.Import;

namespace Dalritor.Wpf.Controls.ImportExport.Wpf
{
	internal class ImportDuplicateActionViewModel : ViewModelBase
	{
		private bool _isApplyForOther;

		public ImportDuplicateActionViewModel(string message, bool allowAdd)
		{
			Message = message;
			AllowAdd = allowAdd;
			DuplicateActionType = DuplicateActionType.Ignore;
		}

		public string Message { get; }

		public bool AllowAdd { get; }

		/// <summary>
		/// This raises change notification so the window can bind to it, unlike
		/// DuplicateActionType.
		/// </summary>
		public bool IsApplyForOther
		{
			get { return _isApplyForOther; }
			set { SetPropertyValue(ref _isApplyForOther, value, nameof(IsApplyForOther)); }
		}

		public DuplicateActionType DuplicateActionType { get; set; }
	}
}
