using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Properties;

namespace Dalritor.Wpf.Controls.EditorForm.DesignViewModels
{
	/// <summary>
	/// Design-time settings shared by groups and items of an edit form: the visibility and
	/// read-only formulas and the computed label, and the search for types and properties used by
	/// these formulas.
	/// </summary>
	public abstract class BaseLayoutDesignViewModel : ViewModelBase
	{
		private readonly HashSet<string> _setProperties = new HashSet<string>();
		private string _isVisible;
		private string _isReadOnly;
		private bool _useExpressionLabel;
		private string _expressionLabel;

		/// <summary>
		/// The defaults are the formulas in force while IsReadOnly and IsVisible are not set.
		/// </summary>
		protected BaseLayoutDesignViewModel(string defaultReadOnly, string defaultIsVisible)
		{
			DefaultIsReadonly = defaultReadOnly;
			DefaultIsVisible = defaultIsVisible;
		}

		/// <summary>
		/// Visibility formula in force while IsVisible is not set, e.g. the one of the edited property.
		/// </summary>
		[Browsable(false)]
		public string DefaultIsVisible { get; set; }

		/// <summary>
		/// Read-only formula in force while IsReadOnly is not set.
		/// </summary>
		[Browsable(false)]
		public string DefaultIsReadonly { get; set; }

		[Category("Поведение")]
		[LocalizedDisplayName(typeof(Resources), nameof(Resources.BaseLayout_IsVisible_DisplayName))]
		public string IsVisible
		{
			get => IsSet(nameof(IsVisible)) ? _isVisible : DefaultIsVisible;
			set
			{
				_setProperties.Add(nameof(IsVisible));
				_isVisible = value;
				OnPropertyChanged(nameof(IsVisible));
			}
		}

		[Category("Поведение")]
		[LocalizedDisplayName(typeof(Resources), nameof(Resources.BaseLayout_IsReadOnly_DisplayName))]
		public string IsReadOnly
		{
			get => IsSet(nameof(IsReadOnly)) ? _isReadOnly : DefaultIsReadonly;
			set
			{
				_setProperties.Add(nameof(IsReadOnly));
				_isReadOnly = value;
				OnPropertyChanged(nameof(IsReadOnly));
			}
		}

		/// <summary>
		/// IsVisible follows DefaultIsVisible again.
		/// </summary>
		public void ClearIsVisible()
		{
			_setProperties.Remove(nameof(IsVisible));
			_isVisible = null;
			OnPropertyChanged(nameof(IsVisible));
		}

		/// <summary>
		/// IsReadOnly follows DefaultIsReadonly again.
		/// </summary>
		public void ClearReadOnly()
		{
			_setProperties.Remove(nameof(IsReadOnly));
			_isReadOnly = null;
			OnPropertyChanged(nameof(IsReadOnly));
		}

		[Category("Отображение")]
		[DisplayName("Вычисляемая метка")]
		public bool UseExpressionLabel
		{
			get => _useExpressionLabel;
			set
			{
				if (SetPropertyValue(ref _useExpressionLabel, value, nameof(UseExpressionLabel)))
				{
					OnUseExpressionLabelChanged();
				}
			}
		}

		[Category("Отображение")]
		[LocalizedDisplayName(typeof(Resources), nameof(Resources.BaseLayout_ExpressionLabel_DisplayName))]
		public string ExpressionLabel
		{
			get => _expressionLabel;
			set
			{
				_setProperties.Add(nameof(ExpressionLabel));
				SetPropertyValue(ref _expressionLabel, value, nameof(ExpressionLabel));
			}
		}

		/// <summary>
		/// Whether the property was assigned, as opposed to still holding its default.
		/// </summary>
		public bool IsSet(string propertyName)
		{
			return _setProperties.Contains(propertyName);
		}

		/// <summary>
		/// Called after UseExpressionLabel changed, for the texts that depend on it.
		/// </summary>
		public virtual void OnUseExpressionLabelChanged()
		{
		}

		/// <summary>
		/// Null when none of the formulas uses the type, else one line per formula that does.
		/// </summary>
		public virtual string GetUsedType(EntityType type, EntityType formType, IExpressionParsing expressionParsing, IEntityManager entityManager)
		{
			var context = new EntityTypeContext(formType);
			return GetUsages(expressionParsing,
				expression => expression.GetUsedTypes(context, entityManager).Contains(type));
		}

		/// <summary>
		/// Null when none of the formulas uses the property, else one line per formula that does.
		/// </summary>
		public virtual string GetUsedProperty(IRuntimePropertyInfo property, EntityType formType, IExpressionParsing expressionParsing, IEntityManager entityManager)
		{
			var context = new EntityTypeContext(formType);
			return GetUsages(expressionParsing,
				expression => expression.GetUsedProperties(context, entityManager).Keys
					.Any(it => it.Name == property.Name && it.DeclaringType == property.DeclaringType));
		}

		public abstract string GetUsedListViewSettings(ListViewSettings listViewSettings);

		private string GetUsages(IExpressionParsing expressionParsing, Func<Expression, bool> uses)
		{
			var formulas = new List<Tuple<string, string>>
			{
				Tuple.Create(IsVisible, "Формула видимости"),
				Tuple.Create(IsReadOnly, "Формула редактируемости")
			};
			if (UseExpressionLabel)
			{
				formulas.Add(Tuple.Create(ExpressionLabel, "Формула для вычисляемой метки"));
			}

			var lines = new List<string>();
			foreach (var formula in formulas.Where(it => !string.IsNullOrEmpty(it.Item1)))
			{
				var expression = expressionParsing.Parse(formula.Item1);
				if (expression != null && uses(expression))
				{
					lines.Add("\t\t\t" + formula.Item2);
				}
			}
			return lines.Any() ? string.Join(Environment.NewLine, lines) : null;
		}
	}
}
