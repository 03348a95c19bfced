/*
 * Models a value-switch CASE in which Switch is compared for equality with each constant key in
 * Body. Optimize first optimizes Switch and every branch, then tries to flatten nested conditional
 * branches into one SqlConditionCaseFunction whose conditions combine Switch = key with the inner
 * conditions. The flattened node is returned only if at least one branch was an If, condition-case
 * or switch-case node; otherwise this object is kept with its optimized parts. Write casts to
 * SqlConditionBase to bind to the writer's overload for that type.
 */
using System.Collections.Generic;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlSwitchCaseFunction : SqlCaseFunction
    {
        public Dictionary<SqlConstant, SqlStatement> Body { get; set; }
        public SqlStatement Switch { get; set; }
        

        public SqlSwitchCaseFunction()
        {
            Body = new Dictionary<SqlConstant, SqlStatement>();
        }

        public override string Write(ISqlWriter sqlWriter)
        {
            return SurroundWithBrackets 
                ? "(" + sqlWriter.Write((SqlConditionBase) this) + ")"
                : sqlWriter.Write((SqlConditionBase) this);
        }



        public override SqlStatement Optimize()
        {
            Switch = Switch.Optimize();
            // The optimized branches go into a new dictionary because values cannot be reassigned
            // while Body is being enumerated. Keys are reused unchanged.
            var newBody = new Dictionary<SqlConstant, SqlStatement>();

            foreach (var b in Body)
            {
                newBody.Add(b.Key, b.Value.Optimize());
            }
            Body = newBody;

            // Copying InvertMeaning and FormatForCondition lets the flattened node carry the same
            // flags as this switch.
            var casefun = new SqlConditionCaseFunction {InvertMeaning = InvertMeaning, FormatForCondition = FormatForCondition};
            var opti = false;
            
            foreach (var current in Body)
            {
                var st = current.Value;
                var cons = current.Key;

                if (st is SqlIfFunction)
                {
                    var castedFuntion = st as SqlIfFunction;
                    // An If branch under key k becomes (If condition) AND Switch = k mapped to
                    // Then. For key 1 and If(x > 0, 'a', 'b'), the arms are (x > 0 AND Switch = 1)
                    // to 'a' and Switch = 1 to 'b'.
                    casefun.Body.Add(new SqlConditionGroup(castedFuntion.Condition).And(SqlCondition.Equals(Switch, cons)), castedFuntion.Then);
                    if (castedFuntion.Else != null)
                    {
                        // The Else arm uses the plain key match and is added after the combined
                        // arm.
                        casefun.Body.Add(SqlCondition.Equals(Switch, cons), castedFuntion.Else);
                    }
                    opti = true;
                }
                else if (st is SqlConditionCaseFunction)
                {
                    var castedFuntion = st as SqlConditionCaseFunction;

                    // Each inner arm becomes Switch = k AND its own condition, keeping its value.
                    foreach (var b in castedFuntion.Body)
                    {
                        casefun.Body.Add(
                            SqlCondition.Equals(Switch, cons).And(b.Key),
                            b.Value
                        );
                    }

                    // The inner Else maps to the plain Switch = k condition and is added after
                    // that branch's combined arms.
                    if (castedFuntion.Else != null)
                    {
                        casefun.Body.Add(SqlCondition.Equals(Switch, cons), castedFuntion.Else);
                    }

                    opti = true;
                }
                else if (st is SqlSwitchCaseFunction)
                {
                    // Branches were already optimized above, so a nested switch that reaches this
                    // point had nothing flattenable in its own Body.
                    var castedFuntion = st as SqlSwitchCaseFunction;

                    foreach (var b in castedFuntion.Body)
                    {
                        // Each inner entry becomes Switch = k AND innerKey = innerSwitch, keeping
                        // its value.
                        casefun.Body.Add(
                            SqlCondition.Equals(Switch, cons).And(SqlCondition.Equals(b.Key, castedFuntion.Switch)),
                            b.Value
                        );
                    }

                    opti = true;
                }
                else
                {
                    // A plain branch maps to Switch = k unchanged. It is only used if some other
                    // branch set opti.
                    casefun.Body.Add(SqlCondition.Equals(Switch, cons), st);
                }
            }
            
            // When nothing was flattened, casefun is discarded and the original node is returned
            // with its already-optimized Switch and Body.
            return opti ? casefun : (SqlStatement) this;
        }
    }
}
