/*
 * Holds the shared state and rules for dialogs that edit one named, typed report entity: its name,
 * chosen type, array flag and a type-data section built by the form factory. Setting Type decides,
 * before the change, whether the name still follows the type caption, and passes that to the
 * AfterTypeSet hook, which derived editors extend. Type and IsArray changes are pushed into the
 * type data. Validate returns null when the input is valid, otherwise a message to show, and the
 * virtual flags drive visibility and enabled state.
 */
using System.Collections.Generic;
using System.Windows;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Exceptions;
using Dalritor.ExpressReport.Gui.Administration.Properties;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{
	public abstract class ReportEntityEditViewModel : ViewModelBase
	{
		private string _name;
		private EntityType _type;
		private bool _isArray;
		public abstract string Title { get; }

		public ObservableList<EntityType> PossibleTypes { get; } = new ObservableList<EntityType>();

		protected ReportEntityEditViewModel(ReportDataCategory dataCategory, HashSet<string> invalidNames, bool isNew,
			IReportWizardFormFactory reportWizardFormFactory,
			IUIApplicationService uiService)
		{
			UiService = uiService;
			IsNew = isNew;
			DataCategory = dataCategory;
			InvalidNames = invalidNames;
			TypeData = reportWizardFormFactory.CreateReportDataTabViewModel();
		}

		public IUIApplicationService UiService { get; }

		public bool IsNew { get; }

		public string Name
		{
			get => _name;
			set
			{
				// Also raises IsOkEnabled, because that value depends on the name.
				SetPropertyValue(ref _name, value, nameof(Name), nameof(IsOkEnabled));
			}
		}

		public HashSet<string> InvalidNames { get; }

		public EntityType Type
		{
			get => _type;
			set
			{
				// Computed before the assignment: true when the name is empty, no type was set
				// yet, or the name still equals the old type's caption. For example, name "Date"
				// with type Date switched to Number may be renamed, while a name the user typed
				// stays.
				var mustUpdateName = string.IsNullOrEmpty(Name) || _type == null || Name == _type.GetCaption();
				SetPropertyValue(ref _type, value, nameof(Type), nameof(IsOkEnabled));
				AfterTypeSet(mustUpdateName);
			}
		}

		public bool IsArray
		{
			get => _isArray;
			set
			{
				SetPropertyValue(ref _isArray, value, nameof(IsArray));
				TypeData?.SetType(Type, IsArray);
			}
		}

		protected virtual void AfterTypeSet(bool mustUpdateName)
		{
			TypeData?.SetType(Type, IsArray);
		}

		public ReportDataTabViewModel TypeData { get; }

		public ReportDataCategory DataCategory { get; }

		/// <summary>
		/// A whitespace-only name still enables OK, and Validate then rejects it.
		/// </summary>
		public virtual bool IsOkEnabled => !string.IsNullOrEmpty(Name);

		public virtual bool IsRibbonVisible => true;

		public virtual Visibility TypeVisibility => Visibility.Visible;

		public virtual Visibility LinkVisibility => Visibility.Collapsed;

		public virtual Visibility IsArrayVisibility => Visibility.Collapsed;

		public virtual Visibility IsSimpleLinkVisibility => Visibility.Collapsed;

		public virtual bool IsNameEnabled => true;

		public virtual bool IsTypeEnabled => true;

		public virtual bool IsArrayEnabled => true;

		public virtual string Validate()
		{
			if (string.IsNullOrWhiteSpace(Name))
				return Resources.ReportEntityEditWindow_NameIsNotSpecified;

			if (InvalidNames != null && InvalidNames.Contains(Name))
				return DuplicateNameMessage;

			return null;
		}

		public virtual string DuplicateNameMessage => Resources.ReportEntityEditWindow_EntityNameIsUsed;

		public abstract bool HasChanges { get; }
	}
}
