/*
 * Abstract base for one-argument functions that map a date to another date through EvaluateDate;
 * visitors are dispatched at this base type.
 */
using Dalritor.Core.Expressions;

using DateTime = System.DateTime;
namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
	public abstract class DateTimeBaseDateOfIntervalFunction : DateTimeOneParamFunction
	{
		/// <summary>
		/// Pure date-to-date mapping that each concrete subclass implements.
		/// </summary>
		public abstract DateTime EvaluateDate(DateTime date);

		protected DateTimeBaseDateOfIntervalFunction(Expression argument)
			: this(new[] { argument }) { }

		protected DateTimeBaseDateOfIntervalFunction(params Expression[] arguments)
			: base(arguments) { }

		public override T Accept<T>(IVisitor<T> visitor)
			=> visitor.Visit(this);
	}
}
