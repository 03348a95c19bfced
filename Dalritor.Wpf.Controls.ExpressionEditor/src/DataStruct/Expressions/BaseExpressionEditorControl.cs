using System.Drawing;
using System.Windows.Forms;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Controls.Interfaces;

namespace Dalritor.Wpf.Controls.DataStruct.Expressions
{
	/// <summary>
	/// Управление редактора выражений.
	/// </summary>
	public class BaseExpressionEditorControl : ContextableControl
	{
		#region Доступ к элементам управления

		private readonly IFormManager _formManager;

		#endregion

		/// <summary>
		/// Конструктор.
		/// </summary>
		public BaseExpressionEditorControl(IUIApplicationService uiApplicationService, IFormManager formManager)
			: base(uiApplicationService)
		{
			_formManager = formManager;
		}

		/// <summary>
		/// Возвращает выражение.
		/// </summary>
		/// <returns>Выражение.</returns>
		public virtual Expression GetExpression()
		{
			// Derived editors must override this; the base call always throws
			// InvalidOperationException, so an editor that skips the override fails on first use.
			throw new System.InvalidOperationException("Abstract method call.");
		}

		/// <summary>
		/// Устанавливает выражение.
		/// </summary>
		/// <param name="value">Выражение.</param>
		public virtual void SetExpression(Expression value)
		{
            throw new System.InvalidOperationException("Abstract method call.");
		}

		/// <summary>
		/// Заголовок.
		/// </summary>
		public virtual string Caption
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// Изменение состояния кнопки текущего редактора.
		/// </summary>
		/// <param name="isChecked">Признак того, что текущая кнопка была нажата.</param>
		public virtual void OnCheckedButtonStateChanged(bool isChecked)
		{
            // Also throws unless overridden, so every editor must react to its toggle button even
            // when it has nothing to do.
            throw new System.InvalidOperationException("Abstract method call.");
        }

        /// <summary>
        /// Расположение формы.
        /// </summary>
        private System.Drawing.Point? FormLocation
	    {
	        get;
	        set;
	    }

        /// <summary>
        /// Возвращает стартовый позицию превью формы.
        /// </summary>
        /// <returns>Стартовый позиция превью формы.</returns>
        public override System.Drawing.Point? GetStartPosition()
	    {
	        // Null until something assigns FormLocation, and nothing in this class assigns it, so
	        // the base class always reports no stored start position.
	        return FormLocation;
	    }

        /// <summary>
        /// Показать диалоговое окно.
        /// </summary>
        public DalritorDialogResult ShowDialog(string caption = null)
	    {
	        // A null caption falls back to Caption, whose base value is an empty string; an empty
	        // caption passed explicitly is kept as given.
	        var result = _formManager.ShowDialog(this, caption ?? Caption);
	        return result.ConvertToDalritorDialogResult();
	    }
    }
}
