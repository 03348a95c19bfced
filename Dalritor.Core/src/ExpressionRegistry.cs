/*
 * Registers the expression services with StructureMap: the lexer factory and the parser are
 * transient, so each resolution gets a new instance, while the validator, parsing, SQL
 * translation, evaluator and converter are singletons.
 */
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.Expressions;

using StructureMap;

namespace Dalritor.Core
{
	public class ExpressionRegistry : Registry
	{
		public ExpressionRegistry()
		{
			For<IDalritorLexerFactory>().Use<DalritorLexerFactory>().Transient();
			For<IDalritorExpressionParser>().Use<DalritorExpressionParser>().Transient();
			// Singletons are created once per container, so any state they hold is shared by all
			// consumers.
			For<IExpressionValidator>().Use<ExpressionValidator>().Singleton();
			For<IExpressionParsing>().Use<ExpressionParsing>().Singleton();
			For<ICalculationToSql>().Use<CalculationToSql>().Singleton();
			For<IExpressionEvaluator>().Use<ExpressionEvaluator>().Singleton();
			For<IExpressionConverter>().Use<ExpressionConverter>().Singleton();
		}
	}
}
