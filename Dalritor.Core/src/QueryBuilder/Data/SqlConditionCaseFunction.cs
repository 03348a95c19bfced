/*
 * Models a searched CASE whose Body maps each condition to its result, with an optional Else.
 * Write hands the node to the writer and adds parentheses when SurroundWithBrackets is set.
 * Optimize first optimizes every branch result and Else in place. It then folds any branch result
 * or Else that is itself an IF, condition-case or switch-case into one new case. That new case is
 * returned when at least one such node was folded, otherwise this instance.
 */
using System;
using System.Collections.Generic;

namespace Dalritor.Core.QueryBuilder.Data
{
    using Interfaces;

    public class SqlConditionCaseFunction : SqlCaseFunction
    {
        /// <summary>
        /// Keys are condition objects, and Dictionary.Add throws ArgumentException when a key
        /// already present is added again.
        /// </summary>
        public Dictionary<SqlConditionBase, SqlStatement> Body { get; set; }

        /// <summary>
        /// When null, no default result exists and Optimize skips it.
        /// </summary>
        public SqlStatement Else { get; set; }

        public SqlConditionCaseFunction()
        {
            Body = new Dictionary<SqlConditionBase, SqlStatement>();
        }

        public override string Write(ISqlWriter sqlWriter)
            => SurroundWithBrackets ? ("(" + sqlWriter.Write(this) + ")") : sqlWriter.Write(this);

        /// <summary>
        /// В случае вложенности нескольких кейсов друг в друга вернет один объединённый. 
        /// </summary>
        /// <returns></returns>
        public override SqlStatement Optimize()
        {
            // Optimized results go into a fresh dictionary instead of being reassigned inside Body
            // while Body is being enumerated; the keys stay the same objects.
            Dictionary<SqlConditionBase, SqlStatement> optimizedBody = new Dictionary<SqlConditionBase, SqlStatement>();
            foreach (var body in Body)
                optimizedBody.Add(body.Key, body.Value.Optimize());
            Body = optimizedBody;

            if (Else != null)
                Else = Else.Optimize();

            // Only InvertMeaning and FormatForCondition carry over to the merged case.
            SqlConditionCaseFunction newCase = new SqlConditionCaseFunction()
            {
                InvertMeaning = InvertMeaning,
                FormatForCondition = FormatForCondition
            };

            bool replaced = false;
            foreach (var body in Body)
            {
                SqlStatement statement = body.Value;
                SqlConditionBase condition = body.Key;

                // Example: WHEN A THEN (IF B THEN x ELSE y) becomes WHEN (A AND B) THEN x,
                // followed by WHEN A THEN y.
                if (statement is SqlIfFunction)
                {
                    SqlIfFunction nested = statement as SqlIfFunction;
                    // An IF inside a branch becomes "outer AND inner" for Then; its Else (NULL when
                    // it has none) keeps the outer condition alone, placed after so that it only
                    // applies when the inner condition fails.
                    newCase.Body.Add(new SqlConditionGroup(condition).And(nested.Condition), nested.Then);
                    newCase.Body.Add(condition, nested.Else ?? new SqlConstant(null));
                    replaced = true;
                }
                else if (statement is SqlConditionCaseFunction)
                {
                    SqlConditionCaseFunction nested = statement as SqlConditionCaseFunction;
                    foreach (var item in nested.Body)
                        newCase.Body.Add(new SqlConditionGroup(condition).And(item.Key), item.Value);
                    newCase.Body.Add(condition, nested.Else ?? new SqlConstant(null));
                    replaced = true;
                }
                else if (statement is SqlSwitchCaseFunction)
                {
                    SqlSwitchCaseFunction nested = statement as SqlSwitchCaseFunction;
                    foreach (var item in nested.Body)
                        newCase.Body.Add(new SqlConditionGroup(condition).
                            And(SqlCondition.Equals(item.Key, nested.Switch)), item.Value);
                    // A switch has no Else, so an unmatched key yields NULL instead of reaching later branches.
                    newCase.Body.Add(condition, new SqlConstant(null));
                    replaced = true;
                }
                else
                    newCase.Body.Add(condition, statement);
            }

            // Else goes in without wrapping, since it is reached only after every branch condition
            // has failed. An IF Else adds its condition as a new branch and hands its own Else on.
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
            // When nothing was folded, this is returned, but its Body and Else already hold the
            // optimized results from above.
            return replaced ? newCase : (SqlStatement)this;
        }
    }
}
