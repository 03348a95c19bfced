/*
 * Models an IF with a condition, a Then result and an optional Else. Optimize optimizes all three
 * in place. When Then or Else is itself an IF, condition-case or switch-case, it flattens them
 * into one SqlConditionCaseFunction; otherwise it returns this instance. CanReturnNull reports
 * whether the expression may yield NULL.
 */
using Dalritor.Core.QueryBuilder.Interfaces;
using System;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlIfFunction : SqlStatement
    {
        public SqlConditionBase Condition { get; set; }
        public SqlStatement Then { get; set; }
        public SqlStatement Else { get; set; }

        #region Constructors
        public SqlIfFunction()
        {

        }

        public SqlIfFunction(SqlConditionBase condition, SqlStatement then)
        {
            Condition = condition;
            Then = then;
        }
        #endregion


        public override string Write(ISqlWriter sqlWriter) => SurroundWithBrackets
            ? ("(" + sqlWriter.Write(this) + ")")
            : sqlWriter.Write(this);

        /// <summary>
        /// Condition and Then must be set; a null one throws NullReferenceException here.
        /// </summary>
        public override SqlStatement Optimize()
        {
            SqlStatement conditionStatement = Condition.Optimize();
            // An optimized condition may come back as a non-condition statement, so it is wrapped
            // in SqlCustomCondition to keep the Condition type.
            Condition = conditionStatement as SqlConditionBase ?? new SqlCustomCondition { InnerStatement = conditionStatement };

            Then = Then.Optimize();
            if (Else != null)
                Else = Else.Optimize();

            SqlConditionCaseFunction newCase = new SqlConditionCaseFunction();
            bool replaced = false;
            // Example: IF A THEN (IF B THEN x ELSE y) ELSE z becomes WHEN (A AND B) THEN x, WHEN A
            // THEN y, ELSE z.
            if (Then is SqlIfFunction)
            {
                SqlIfFunction nested = Then as SqlIfFunction;
                // A nested IF in Then becomes "Condition AND inner" mapped to the inner Then; the
                // inner Else (NULL when it has none) maps to Condition alone, listed after it.
                newCase.Body.Add(new SqlConditionGroup(Condition).And(nested.Condition), nested.Then);
                newCase.Body.Add(Condition, nested.Else ?? new SqlConstant(null));
                replaced = true;
            }
            else if (Then is SqlConditionCaseFunction)
            {
                SqlConditionCaseFunction nested = Then as SqlConditionCaseFunction;
                foreach (var item in nested.Body)
                    newCase.Body.Add(new SqlConditionGroup(Condition).And(item.Key), item.Value);
                newCase.Body.Add(Condition, nested.Else ?? new SqlConstant(null));
                replaced = true;
            }
            else if (Then is SqlSwitchCaseFunction)
            {
                SqlSwitchCaseFunction nested = Then as SqlSwitchCaseFunction;
                foreach (var item in nested.Body)
                    newCase.Body.Add(new SqlConditionGroup(Condition).And(SqlCondition.Equals(item.Key, nested.Switch)), item.Value);
                // A switch has no Else, so an unmatched key yields NULL instead of reaching Else.
                newCase.Body.Add(Condition, new SqlConstant(null));
                replaced = true;
            }
            else
                newCase.Body.Add(Condition, Then);

            // Else is tested only after Condition, so its nested conditions go in unwrapped. For
            // example, ELSE (IF C THEN u ELSE v) adds WHEN C THEN u and makes v the new Else.
            if (Else != null)
            {
                if (Else is SqlIfFunction)
                {
                    SqlIfFunction nested = Else as SqlIfFunction;
                    newCase.Body.Add(nested.Condition, nested.Then);
                    newCase.Else = nested.Else;
                    replaced = true;
                }
                else if (Else is SqlConditionCaseFunction)
                {
                    SqlConditionCaseFunction nested = Else as SqlConditionCaseFunction;
                    foreach (var item in nested.Body)
                        newCase.Body.Add(item.Key, item.Value);
                    newCase.Else = nested.Else;
                    replaced = true;
                }
                else if (Else is SqlSwitchCaseFunction)
                {
                    // Each switch key becomes a branch that compares the key with Switch; the
                    // merged Else stays unset.
                    SqlSwitchCaseFunction nested = Else as SqlSwitchCaseFunction;
                    foreach (var item in nested.Body)
                        newCase.Body.Add(SqlCondition.Equals(item.Key, nested.Switch), item.Value);
                    replaced = true;
                }
                else
                    newCase.Else = Else;
            }

            // The new case is returned only when some nesting was folded; otherwise this instance
            // is returned, already optimized in place.
            return replaced ? newCase : (SqlStatement)this;
        }

        public override bool CanReturnNull()
        {
            // Without Else a false condition gives NULL, so a missing Else counts as nullable;
            // Then must be set.
            return Then.CanReturnNull() || (Else == null) || Else.CanReturnNull();
        }
    }
}
