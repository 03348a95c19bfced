/*
 * Turns an entity-property expression, a dotted path such as A.B.C, into an SQL statement for the
 * calculation-to-SQL pipeline. Format checks the path, and PrepareTypes splits it into groups that
 * fill the parallel lists of a per-call EntityPropertyFormatterContext. GetSqlForArray or GetSql
 * then walks those groups in order and produces a column reference, a stored-procedure parameter,
 * a function call, a subquery, or left joins on model views. Each step reads and rewrites the
 * context's current query, alias tree, current alias and column prefix, so the steps must run in
 * path order. Generated parameters and recursive calls go into lists owned by the shared
 * CalculationFormatterContext, and GetSafeStringValue wraps the final statement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.StructureProvider;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Schema;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter
{
    /// <summary>
    /// Format still checks the expression type at run time and reports isCorrect false for anything
    /// that is not an EntityPropertyExpression.
    /// </summary>
    [EntityFilterExpression(typeof(EntityPropertyExpression))]
    class EntityPropertyFormatter : ISqlCalculationFormatter
    {
        #region ISqlCalculationFormatter Members

        /// <summary>
        /// Builds a short alias by joining the upper-cased first character of each non-empty
        /// underscore-separated part, so "order_line_item" gives "OLI" and "_x_" gives "X". A name
        /// with no underscore, such as "Tags", is returned whole.
        /// </summary>
        private static string AliasShotener(string systemName)
        {
            if (systemName.Contains("_"))
            {
                // Consecutive or edge underscores yield empty parts, and the Length filter skips
                // them so that indexing [0] cannot fail.
                var shortStrings = systemName.Split('_');
                return String.Join("",
                    from p in shortStrings
                    where p.Length > 0
                    select p.ToUpper()[0]);
            }
            else 
                return systemName;
        }
        
        /// <summary>
        /// Holds the mutable state for one Format call and wraps the shared context. PropertyNames
        /// and Properties get one entry per group of path segments, and DeclaringTypes and
        /// ReflectedTypes are taken from the first property of each group, so index i refers to the
        /// same group in all four lists.
        /// </summary>
        private class EntityPropertyFormatterContext
        {
            public CalculationFormatterContext Context { get; set; }
            
            public bool ConvertToString { get; set; }
            /// <summary>
            /// The dotted path being resolved. When a string result is requested, Format may
            /// already have extended it with presentation properties.
            /// </summary>
            public String FieldName { get; set; }
            /// <summary>
            /// Each entry is a group: the embedded segments joined by dots, ending with one
            /// non-embedded segment. "Address.City" is one entry when Address is embedded.
            /// </summary>
            public List<string> PropertyNames { get; set; }
            public List<EntityType> DeclaringTypes { get; set; }
            public List<EntityType> ReflectedTypes { get; set; }
            /// <summary>
            /// Holds the last, non-embedded property of each group, parallel to PropertyNames.
            /// </summary>
            public List<IRuntimePropertyInfo> Properties { get; set; }
            /// <summary>
            /// Starts as the shared SelectQuery. The GetNew... methods replace it with the subquery
            /// they build, and Format returns that subquery when there is no outer query.
            /// </summary>
            public SqlSelectQuery CurrentSelectQuery { get; set; }

            public bool UseViews
            { get { return Context.UseViews; } }

            public List<IRuntimePropertyInfo> ProvidingProperties
            { get { return Context.ProvidingProperties; } }

            public ISqlAdapter Adapter
            { get { return Context.Adapter; } }

            public IStructureProvider StructureProvider
            { get { return Context.StructureProvider; } }

            public SqlSelectQuery SelectQuery
            {
                get { return Context.SelectQuery; }
            }

            public EntityType FunctionType
            {
                get { return Context.FunctionType; }
            }

            public EntityType MainType
            {
                get { return Context.MainType; }
            }

            /// <summary>
            /// Starts as the outer alias and becomes "apq" or "iqt&lt;i&gt;" once a new subquery is
            /// started.
            /// </summary>
            public string MainAlias { get; set; }

            public List<SqlStoredProcedureParameter> AllGeneratedParameters
            {
                get { return Context.AllGeneratedParameters; }
            }
            
            /// <summary>
            /// Starts from the shared context. GetSql clears it after the first segment, and
            /// GetNewSqlQueryForSubProperty and GetSqlForArray also clear it, so only the first
            /// segment is prefixed.
            /// </summary>
            public string ColumnPrefix { get; set; }

            
            /// <summary>
            /// Column form of the prefix with '#' turned into '.', and empty when there is no
            /// prefix. For example "A#B" gives "A.B".
            /// </summary>
            public string PropertiesPrefix
            {
                get { return (ColumnPrefix?.Replace("#", ".") ?? ""); }
            }
            
            /// <summary>
            /// Parameter form of the prefix with '.' turned into '#', so "A.B" gives "A#B". It is
            /// empty when there is no prefix.
            /// </summary>
            public string ParametersPrefix
            {
                get { return (ColumnPrefix?.Replace(".", "#") ?? ""); }
            }

           


            public List<SqlFunctionRecursiveCall> RecursiveFunctions
            {
                get { return Context.RecursiveFunctions;}
            }
            /// <summary>
            /// Root of the alias structure tree that records which views are already joined. The
            /// GetNew... methods replace it with a fresh root for their subquery.
            /// </summary>
            public BaseQueryStructureElement Aliases { get; set; }
            public SqlStatement UidParameter
            {
                get { return Context.UidParameter; }
            }

            /// <summary>
            /// Passes the group's path prefix, which is the name with the property name removed.
            /// For example "Address.City" with property City gives "Address.".
            /// </summary>
            public bool IsPropertyCalculatedInAnyClass(int i) =>
                PropertyHelper.IsPropertyCalculatedInAnyClass(Properties[i], DeclaringTypes[i].Name,
                    PropertyNames[i].Replace(Properties[i].Name, ""));

            public bool UseFunctions
            {
                get { return Context.UseFunctions; }
            }

            /// <summary>
            /// Alias of the most recently reached table. New joins are made relative to it, and
            /// function arguments are read as columns from it.
            /// </summary>
            public string CurrentAlias { get; set; }

            /// <summary>
            /// Forwarded to the structure provider when a calculated value is inlined.
            /// </summary>
            public bool UseSavedValues { get; set; }
        }

        /// <summary>
        /// Returns null with isCorrect false for a wrong expression type, an empty or malformed
        /// path, a failed calculated-property setup, an embedded final property, or an array
        /// followed by sub-properties. Otherwise it returns the wrapped SQL, and resultType gives
        /// the CLR type of the value.
        /// </summary>
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            resultType = null;
            isCorrect = true;
            var propertyExpression = expression as EntityPropertyExpression;

            if (propertyExpression == null)
            {
                isCorrect = false;
                return null;
            }

            string filterProperty = propertyExpression.FieldName;
            // A bare "." and any path starting with ".." name no property, so both are rejected
            // before any lookup.
            if (filterProperty == ".")
            {
                isCorrect = false;
                return null;
            }

            if (filterProperty.StartsWith(".."))
            {
                isCorrect = false;
                return null;
            }

            // Worked out before the path is extended below. The result type is string when
            // converting, Guid for a property named UID, and the property's system type otherwise.
            resultType = convertToString ? typeof (string) :
                EntityTypeExtension.GetProperty(context.MainType, filterProperty).Name == "UID" ? 
                typeof (Guid) : EntityTypeExtension.GetProperty(context.MainType, filterProperty).PropertyType.SystemType;

            // In string mode, a reference-typed end of the path is followed to the presentation
            // property of its type, and this repeats while that property is also a reference. For
            // example, a path ending in a customer reference ends at the customer type's
            // presentation property.
            while (EntityTypeExtension.GetProperty(context.MainType, filterProperty).PropertyType.IsReferenceType &&
                convertToString)
            {
                filterProperty += ("." + EntityTypeHelper.GetPresentationProperty(EntityTypeExtension.GetProperty(context.MainType, filterProperty).PropertyType).Name);
            }

            // Both MainAlias and CurrentAlias start from the root of the alias tree when one
            // exists, and fall back to the shared MainAlias otherwise.
            var localContext = new EntityPropertyFormatterContext
            {
                Context = context,
                ConvertToString = convertToString,
                DeclaringTypes = new List<EntityType>(),
                FieldName = filterProperty,
                Properties = new List<IRuntimePropertyInfo>(),
                PropertyNames = new List<string>(),
                ReflectedTypes = new List<EntityType>(),
                CurrentSelectQuery = context.SelectQuery,
                Aliases = context.Aliases,
                MainAlias = context.Aliases?.Alias ?? context.MainAlias,
                ColumnPrefix = context.ColumnPrefix,
                CurrentAlias = context.Aliases?.Alias ?? context.MainAlias,
                UseSavedValues = context.UseSavedValues,
            };

            var currentEntityType = context.MainType;

            // PrepareTypes returns true on failure and has already cleared isCorrect by then.
            if (PrepareTypes(ref isCorrect, currentEntityType, localContext))
                return null;

            // The count is tested first, so Last is never called on an empty list. An empty list
            // means no segment was recorded.
            if (localContext.PropertyNames.Count == 0 || localContext.Properties.Last().IsEmbeddedProperty())
            {
                isCorrect = false;
                return null;
            }

            SqlStatement result;

            // An array property is only accepted as the whole path. Sub-properties reached through
            // an array are rejected.
            if (localContext.Properties[0].IsArrayTypeProperty())
            {
                if (localContext.Properties.Count > 1)
                {
                    isCorrect = false;
                    return null;
                }

                result = GetSqlForArray(localContext);
            }
            else
            {
                result = GetSql(localContext);
            }

            // With an outer query, the expression itself is returned for embedding. Without one,
            // any subquery that the walk built is returned whole instead of its column reference.
            // Only a plain parameter or function call reaches the last return.
            if (context.SelectQuery != null)
            {
                return GetSafeStringValue(result, convertToString, localContext.Properties.Last());
            }
            if (localContext.CurrentSelectQuery != null)
            {
                return GetSafeStringValue(localContext.CurrentSelectQuery, convertToString, localContext.Properties.Last());
            }
            return GetSafeStringValue(result, convertToString, localContext.Properties.Last());

        }

        /// <summary>
        /// Resolves a single array-valued property, either as a function call when it is calculated
        /// or as a query over the array link table.
        /// </summary>
        private SqlStatement GetSqlForArray(EntityPropertyFormatterContext context)
        {
            SqlStatement result = null;
            var arrayFieldPropertyName = context.PropertyNames[0];
            bool isPropertyCalculatedInAnyClass = context.IsPropertyCalculatedInAnyClass(0);
            // The property is looked up again on the declaring type of the path property, and its
            // declaring type and element type come from that definition.
            var property = EntityTypeExtension.GetProperty(EntityTypeExtension.GetProperty(context.MainType, arrayFieldPropertyName).DeclaringType, context.Properties[0].Name);
            var declaringType = property.DeclaringType;
            var arrayType = property.GetArrayElementType();

            // Link-table name built from the property, declaring type and element type, for
            // example "Array_Tags_Article_Tag" for Tags on Article holding Tag.
            string arrayTableName = "Array_" + arrayFieldPropertyName + "_" + declaringType.Name + "_" + arrayType.Name;

            BaseQueryStructureElement aliases = context.Aliases;
            // With an alias tree, this gives the tree alias, the short name and the child count
            // plus one, for example "m" and "Tags" with two children give "mTags3". Without a tree
            // it gives "a_Tags".
            var currentArrayAlias = (aliases != null ? aliases.Alias : "a_") + AliasShotener(arrayFieldPropertyName) +
                (aliases != null ? (aliases.ChildElements.Count() + 1).ToString(): "");

            if (context.CurrentSelectQuery == null)
            {
                if (isPropertyCalculatedInAnyClass)
                {
                    result = CreateCallFunction(context, null);
                }
                else
                {
                    result = GetArrayPropertySqlQuery(context, currentArrayAlias, arrayType, arrayTableName, declaringType);
                }
            }
            else
            {
                if (isPropertyCalculatedInAnyClass)
                {
                    // Joins the reflected type's view and moves CurrentAlias onto it. The returned
                    // column is dropped, but the function arguments built next are read from that
                    // alias.
                    GetAdditionalSqlQueryForAdditionalPropertiesQuery(context, null, arrayFieldPropertyName, 0, ref aliases);
                    if (context.UseFunctions)
                    {
                        result = CreateCallFunction(context, null);
                    }
                    else
                    {
                        result = InsertCalculatedValueIntoSqlQuery(context, null, 0, ref aliases);
                    }
                }
                else
                    result = GetArrayPropertySqlQuery(context, currentArrayAlias, arrayType, arrayTableName, declaringType);
            }

            // Clears the prefix so that nothing using this context afterwards applies it again.
            context.ColumnPrefix = null;
            return result;
        }

        /// <summary>
        /// Builds SELECT alias.UID FROM model.v&lt;Element&gt; (with "_Persistent" appended when
        /// views are off) joined to dalritor.&lt;link table&gt; on alias.UID = &lt;Element&gt;_Id2,
        /// filtered by UidParameter = &lt;Declaring&gt;_Id1. The result is the UIDs of the elements
        /// linked to the current entity.
        /// </summary>
        private static SqlStatement GetArrayPropertySqlQuery(EntityPropertyFormatterContext context, string tableAlias,
            EntityType arrayType, string arrayTableName, EntityType declaringType)
        {
            var selectQuery = new SqlSelectQuery {
                Columns = {
                    new SqlAliasableObject(tableAlias, "UID")
                },
                From = new SqlFromClause {
                    Tables = new SqlFromTableList {
                        new SqlFromTable {
                            Table = new SqlAliasableObject("model", "v" + arrayType.Name + (context.UseViews ? "" : "_Persistent"), tableAlias),
                            Join = new SqlJoin {
                                Table = new SqlAliasableObject("dalritor", arrayTableName),
                                Predicate = new SqlCondition {
                                    OperandA = new SqlAliasableObject(tableAlias, "UID"),
                                    Operator = SqlRelationOperators.Equal,
                                    OperandB = new SqlAliasableObject("dalritor",
                                        arrayTableName, arrayType.Name + "_Id2")
                                }
                            }
                        }
                    }
                },
                Condition = new SqlCondition {
                    OperandA = context.UidParameter,
                    Operator = SqlRelationOperators.Equal,
                    OperandB = new SqlAliasableObject("dalritor",
                       arrayTableName, declaringType.Name + "_Id1")
                }
            };
            return selectQuery;
        }

        /// <summary>
        /// Walks the groups in order. functionType is the type against which group i is looked up;
        /// it starts at FunctionType and moves to each group's data type. Each group is handled by
        /// one of three cases: a new subquery when there is no current query, joins into the
        /// current query when there is one, and a function call or an inlined calculated value for
        /// calculated properties.
        /// </summary>
        private SqlStatement GetSql(EntityPropertyFormatterContext context)
        {
            SqlStatement result = null;
            EntityType functionType = context.FunctionType;
            var aliases = context.Aliases;

            for (int i = 0; i < context.PropertyNames.Count; i++)
            {
                var propertyName = context.PropertyNames[i];
                var isPropertyCalculatedInAnyClass = context.IsPropertyCalculatedInAnyClass(i);

                if (i == 0)
                {

                   // A first group not found on FunctionType is read from the main type's view,
                   // either through a new "apq" subquery matched on UidParameter or through a UID
                   // join into the current query.
                   if (functionType.GetProperty(propertyName) == null)
                    {
                        if (context.CurrentSelectQuery == null)
                        {
                            if (context.UseViews)
                            {
                                result = GetNewSqlQueryForAdditionalPropertiesQuery(context, propertyName, ref aliases);
                                // With views on, this case throws ArgumentException once the
                                // subquery is built. Format does not catch it, so it reaches the
                                // caller.
                                throw new ArgumentException("Incorrect Filter");
                            }
                            else if (isPropertyCalculatedInAnyClass)
                            {
                                // The subquery is built only for its effect on CurrentSelectQuery
                                // and the aliases. The function call is then made the subquery's
                                // only column.
                                GetNewSqlQueryForAdditionalPropertiesQuery(context, propertyName, ref aliases);
                                result = InsertFunctionCallIntoQuery(context, i);
                            }
                            else
                                result = GetNewSqlQueryForAdditionalPropertiesQuery(context, propertyName, ref aliases);
                        }
                        else
                        {
                            if (context.UseViews)
                            {
                                result = GetAdditionalSqlQueryForAdditionalPropertiesQuery(context, result, propertyName, i, ref aliases);
                                throw new ArgumentException("Incorrect Filter");
                            }
                            else if (isPropertyCalculatedInAnyClass)
                            {
                                GetAdditionalSqlQueryForAdditionalPropertiesQuery(context, result, propertyName, i, ref aliases);
                                if (context.UseFunctions)
                                {
                                    result = InsertFunctionCallIntoQuery(context, i);
                                }
                                else
                                    result = InsertCalculatedValueIntoSqlQuery(context, result, i, ref aliases);
                            }
                            else
                                result = GetAdditionalSqlQueryForAdditionalPropertiesQuery(context, result, propertyName, i, ref aliases);
                        }

                        // The next group is looked up on the data type of this property as defined
                        // on the main type.
                        functionType = context.MainType.GetProperty(propertyName).GetDataType();
                    }
                    else
                    {
                        if (context.CurrentSelectQuery == null)
                        {
                            if (context.UseViews)
                            {
                                // With views on, the property is read directly from the main alias
                                // as a prefixed column.
                                result = new SqlAliasableObject(context.MainAlias, context.PropertiesPrefix + propertyName);
                            }
                            else if (isPropertyCalculatedInAnyClass)
                            {
                                result = CreateCallFunction(context, result);
                            }
                            else
                            {
                                // Without views or an outer query, a plain first property becomes
                                // a parameter, for example prefix "X." and name "Address.City"
                                // give "X#Address#City". Registering it in AllGeneratedParameters
                                // lets the caller supply the value.
                                result =
                                    new SqlStoredProcedureParameter(context.ParametersPrefix +
                                        context.PropertyNames[0].Replace(".", "#"));
                                context.AllGeneratedParameters.Add((SqlStoredProcedureParameter)result);
                            }

                        }
                        else
                        {
                            if (context.UseViews)
                                result = new SqlAliasableObject(context.MainAlias, context.PropertiesPrefix + propertyName);
                            else if (isPropertyCalculatedInAnyClass)
                            {
                                if (context.UseFunctions)
                                {
                                    result = CreateCallFunction(context, result);
                                }
                                else
                                {
                                    result = InsertCalculatedValueIntoSqlQuery(context, result, i, ref aliases);
                                }
                            }
                            else
                                result = new SqlAliasableObject(context.MainAlias, context.PropertiesPrefix + propertyName);
                        }
                        functionType = context.MainType.GetProperty(propertyName).GetDataType();
                    }

                    // Later groups are resolved against joined or subquery aliases, where the
                    // outer column prefix no longer applies.
                    context.ColumnPrefix = null;
                }
                else
                {


                    // For groups after the first, a miss on functionType means the property is
                    // read through the reflected type's view rather than as a sub-property of the
                    // previous group's table.
                    if (functionType.GetProperty(propertyName) == null)
                    {
                        if (context.CurrentSelectQuery == null)
                        {
                            if (context.UseViews)
                            {
                                // For example, for "Customer.Name" with views off, group 0 gives
                                // @Customer and here: SELECT iqt1.Name FROM model.v<reflected
                                // type>_Persistent iqt1 WHERE iqt1.UID = @Customer.
                                result = GetNewSqlQueryForSubProperty(context, result, i, propertyName, ref aliases);
                            }
                            else if (isPropertyCalculatedInAnyClass)
                            {
                                GetNewSqlQueryForSubProperty(context, result, i, propertyName, ref aliases);
                                result = InsertFunctionCallIntoQuery(context, i);
                            }
                            else
                                result = GetNewSqlQueryForSubProperty(context, result, i, propertyName, ref aliases);
                        }
                        else
                        {
                            if (context.UseViews)
                            {
                                result = GetAdditionalSqlQueryForAdditionalPropertiesQuery(context, result, propertyName,
                                    i, ref aliases);
                            }
                            else if (isPropertyCalculatedInAnyClass)
                            {
                                // The join is added first so that CurrentAlias points at the new
                                // view before the function call or the inlined value reads columns
                                // from it.
                                GetAdditionalSqlQueryForAdditionalPropertiesQuery(context, result, propertyName, i, ref aliases);

                                if (context.UseFunctions)
                                {
                                    result = InsertFunctionCallIntoQuery(context, i);
                                }
                                else
                                    result = InsertCalculatedValueIntoSqlQuery(context, result, i, ref aliases);
                            }
                            else
                                result = GetAdditionalSqlQueryForAdditionalPropertiesQuery(context, result, propertyName,
                                i, ref aliases);
                        }
                    }
                    else
                    {
                        if (context.CurrentSelectQuery == null)
                        {
                            if (context.UseViews)
                            {
                                result = GetNewSqlQueryForSubProperty(context, result, i, propertyName, ref aliases);
                            }
                            else if (isPropertyCalculatedInAnyClass)
                            {
                                GetNewSqlQueryForSubProperty(context, result, i, propertyName, ref aliases);
                                result = InsertFunctionCallIntoQuery(context, i);
                            }
                            else
                                result = GetNewSqlQueryForSubProperty(context, result, i, propertyName, ref aliases);
                        }
                        else
                        {
                            if (context.UseViews)
                            {
                                // A group found on functionType is reached by joining from the
                                // previous group's reference value, keyed by that previous
                                // property.
                                result = GetAdditionalSqlQueryForSubProperty(context, result, propertyName, i, ref aliases);
                            }
                            else if (isPropertyCalculatedInAnyClass)
                            {
                                GetAdditionalSqlQueryForSubProperty(context, result, propertyName, i, ref aliases);
                                if (context.UseFunctions)
                                {
                                    result = InsertFunctionCallIntoQuery(context, i);
                                }

                                else
                                    result = InsertCalculatedValueIntoSqlQuery(context, result, i, ref aliases);
                            }
                            else
                            {
                                result = GetAdditionalSqlQueryForSubProperty(context, result, propertyName, i, ref aliases);
                            }
                        }

                    }
                    // Falls back to the recorded property when functionType does not declare the
                    // name, so the next group can still be resolved.
                    functionType = (functionType.GetProperty(propertyName) ?? context.Properties[i]).GetDataType();
                }
            }
            return result;
        }

        /// <summary>
        /// Inlines the SQL of a calculated property through the structure provider. It falls back
        /// to a function call when that property is already being provided higher up or the
        /// recursion depth has reached 4, which allows depths 0 to 3 to inline.
        /// </summary>
        private SqlStatement InsertCalculatedValueIntoSqlQuery(EntityPropertyFormatterContext context, SqlStatement result, int i, ref BaseQueryStructureElement currentStructure)
        {
            if (context.ProvidingProperties.All(p => !Equals(p, context.Properties[i])) && context.Context.CurrentRecursionDepth < 4)
            {
                // The property is marked as in progress for the duration of the provider call, so
                // nested resolutions of the same property take the function-call path. It is
                // removed afterwards so that sibling paths can inline it again.
                context.ProvidingProperties.Add(context.Properties[i]);
                // For group 0, the type name is the declaring type when both the reflected and
                // declaring types inherit FunctionType, FunctionType when only the reflected type
                // does, and the reflected type otherwise. Later groups always use the reflected
                // type.
                result = context.StructureProvider.ProvideCalculatedPropertyForView(
                    context.Properties[i],
                    i == 0 ? context.ReflectedTypes[i].InheritsFrom(context.FunctionType) ?
                        context.DeclaringTypes[i].InheritsFrom(context.FunctionType) ?
                        context.DeclaringTypes[i].Name : context.FunctionType.Name : context.ReflectedTypes[i].Name : context.ReflectedTypes[i].Name,
                    context.PropertyNames[i].Replace(context.Properties[i].Name, ""),
                    context.CurrentSelectQuery,
                    context.CurrentAlias, currentStructure, context.ProvidingProperties, false, context.UseSavedValues, context.Context.ColumnPrefix ?? "");

                context.ProvidingProperties.Remove(context.Properties[i]);
                return result;
            }

            return InsertFunctionCallIntoQuery(context, i);
        }

        /// <summary>
        /// Calls the generated SQL function
        /// "model.Dalritor_&lt;DeclaringTypes[0]&gt;_&lt;PropertyNames[0]&gt;", for example
        /// Dalritor_Order_Total. This method always uses group 0.
        /// </summary>
        private SqlStatement CreateCallFunction(EntityPropertyFormatterContext context, SqlStatement result)
        {
            var sqlFunctionName = $"Dalritor_{context.DeclaringTypes[0].Name}_{context.PropertyNames[0]}";
            // If a property with the same name is already being provided for this reflected type
            // or one of its bases, the function is currently being defined. A recursive-call
            // placeholder is then recorded instead of reading Adapter.Functions, and it takes its
            // arguments from CurrentAlias.
            if (!context.ProvidingProperties.Any(p => p.Name == context.Properties[0].Name && p.ReflectedType.GetChildTypesAndSelf().Contains(context.Properties[0].ReflectedType)))
            {
                // The adapter's function table must already contain the definition under its
                // schema-qualified name.
                var functionDefinition = context.Adapter.Functions["model." + sqlFunctionName];
                var paramList = new ExtendableList<SqlStatement>();
                PrepareFunctionParameters(context, functionDefinition, paramList);

                result = new SqlFunctionCall
                {
                    Name = sqlFunctionName,
                    Scheme = "model",
                    Parameters = paramList
                };
            }
            else
            {
                var functionCall = new SqlFunctionRecursiveCall
                {
                    Name = sqlFunctionName,
                    Scheme = "model",
                    ParametersPrefix = new SqlAliasableObject(context.CurrentAlias)
                };
                context.RecursiveFunctions.Add(functionCall);
                result = functionCall;
            }
       
            return result;
        }


        /// <summary>
        /// Like CreateCallFunction, but it names the function after ReflectedTypes[i] and group i.
        /// When there is no outer query, the call replaces every column of the current subquery so
        /// that the subquery returns the computed value.
        /// </summary>
        private SqlStatement InsertFunctionCallIntoQuery(EntityPropertyFormatterContext context, int i)
        {
            var sqlQuery = context.CurrentSelectQuery;

            var sqlFunctionName = $"Dalritor_{context.ReflectedTypes[i].Name}_{context.PropertyNames[i]}";

            if (!context.ProvidingProperties.Any(p => p.Name == context.Properties[i].Name && p.ReflectedType.GetChildTypesAndSelf().Contains(context.Properties[i].ReflectedType)))
            {
                var functionDefinition = context.Adapter.Functions["model." + sqlFunctionName];
                ExtendableList<SqlStatement> parameterList = new ExtendableList<SqlStatement>();
                PrepareFunctionParameters(context, functionDefinition, parameterList);

                var sqlFunction = new SqlFunctionCall
                {
                    Name = sqlFunctionName,
                    Scheme = "model",
                    Parameters = parameterList
                };

                if (context.SelectQuery == null)
                {
                    context.CurrentSelectQuery.Columns.Clear();
                    sqlQuery.Columns.Add(sqlFunction);
                }

                return sqlFunction;
            }
            else
            {
                var functionCall = new SqlFunctionRecursiveCall
                {
                    Name = sqlFunctionName,
                    Scheme = "model",
                    ParametersPrefix = new SqlAliasableObject(context.CurrentAlias)
                };
                context.RecursiveFunctions.Add(functionCall);
                if (context.SelectQuery == null)
                {
                    context.CurrentSelectQuery.Columns.Clear();
                    sqlQuery.Columns.Add(functionCall);
                }
                return functionCall;
            }
        }

        /// <summary>
        /// Adds one argument per declared parameter, in declaration order. With a current alias,
        /// each argument is a column alias.&lt;prefix + name&gt; with '#' turned into '.'. Without
        /// one, each argument is a stored-procedure parameter that is also added to
        /// AllGeneratedParameters.
        /// </summary>
        private void PrepareFunctionParameters(EntityPropertyFormatterContext context, SqlFunction functionDefinition, ExtendableList<SqlStatement> parameterList)
        {
            foreach (var param in functionDefinition.Parameters)
            {
                if (!string.IsNullOrEmpty(context.CurrentAlias))
                {
                    parameterList.Add(new SqlAliasableObject(context.CurrentAlias, context.PropertiesPrefix + (param.Name.Replace("#", "."))));
                }
                else if (param.Name == "UID" || param.Name == "EntityTypeName" || param.Name == "EntityTypeId")
                {
                    var p = new SqlStoredProcedureParameter { Name = param.Name };
                    context.AllGeneratedParameters.Add(p);
                    parameterList.Add(p);
                }
                else
                {
                    var p = new SqlStoredProcedureParameter { Name = context.ParametersPrefix + param.Name };
                    context.AllGeneratedParameters.Add(p);
                    parameterList.Add(p);
                }
            }
        }

        /// <summary>
        /// Starts a new subquery over the reflected type's view, aliased iqt&lt;i&gt;, that selects
        /// the property where UID matches the previous result. It then makes that subquery current,
        /// gives it a fresh alias tree and clears the prefix. It returns a column reference, but
        /// Format returns the subquery itself when there is no outer query.
        /// </summary>
        private SqlStatement GetNewSqlQueryForSubProperty(EntityPropertyFormatterContext context, SqlStatement result, int i,
            string propertyName, ref BaseQueryStructureElement currentStructure)
        {
            var newQuery = new SqlSelectQuery
            {
                Columns = new List<SqlStatement>
                {
                    new SqlAliasableObject("iqt" + i, context.PropertiesPrefix + propertyName)
                },
                Condition = new SqlCondition {
                    OperandA = new SqlAliasableObject("iqt" + i, "UID").Actual,
                    OperandB = SqlWriterHelper.SurroundWithBracket(result),
                    Operator = (result is SqlStoredProcedureParameter || result is SqlFunctionCall || result is SqlAliasableObject || result is SqlConstant || result is SqlSelectQuery && (result as SqlSelectQuery).Top == 1) ? 
                        SqlRelationOperators.Equal : SqlRelationOperators.In
                },
                From = new SqlFromClause
                {
                    Tables = new SqlFromTableList()
                    {
                        new SqlFromTable(new SqlAliasableObject("model", "v" + context.ReflectedTypes[i].Name + (context.UseViews ? "" : "_Persistent"), "iqt" + i))
                    }
                }
            };

            result = newQuery;
            context.CurrentSelectQuery = (SqlSelectQuery) result;

            // The alias tree is replaced rather than extended, so joins made afterwards start from
            // this subquery's table.
            context.Aliases = new RootQueryStructureElement(context.ReflectedTypes[i])
            {
                Alias = "iqt" + i
            };
            context.MainAlias = "iqt" + i;
            context.CurrentAlias = "iqt" + i;
            context.ColumnPrefix = null;
            currentStructure = context.Aliases;
            result = new SqlAliasableObject("iqt" + i, context.PropertiesPrefix + propertyName);
            return result;
        }

        /// <summary>
        /// Reaches group i's reflected type by a left join on the same UID as the current alias,
        /// reusing an existing child of that type if there is one. For example, current "apq", type
        /// "Special_Order" and no children give the alias "apq_SO1".
        /// </summary>
        private static SqlStatement GetAdditionalSqlQueryForAdditionalPropertiesQuery(EntityPropertyFormatterContext context, SqlStatement result,
            string propertyName, int i, ref BaseQueryStructureElement currentStructure)
        {
            // Matching on element kind and type means a repeated lookup reuses one join instead of
            // adding duplicates.
            var nextStructure = currentStructure.ChildElements.FirstOrDefault(ce => ce is TypeQueryStructureElement && ce.Type == context.ReflectedTypes[i]);

            string newAlias;

            if (nextStructure == null)
            {
                newAlias = currentStructure.Alias + "_" + AliasShotener(context.ReflectedTypes[i].Name) + (currentStructure.ChildElements.Count() + 1);
                SqlJoin join = new SqlJoin
                {
                    Table = new SqlAliasableObject("model", "v" + context.ReflectedTypes[i].Name + (!context.UseViews ? "_Persistent" : ""), newAlias),
                    JoinType = SqlJoinTypes.Left,
                    Predicate = SqlCondition.Equals(new SqlAliasableObject(newAlias, "UID"),
                        new SqlAliasableObject(context.CurrentAlias, "UID"))
                };

                // The join is attached to the first table of the current query's FROM clause, so
                // that query must already have one.
                context.CurrentSelectQuery.From.Tables[0].JoinWith(join);

                nextStructure = new TypeQueryStructureElement(context.ReflectedTypes[i]) {Alias = newAlias};
                currentStructure.AddChildElement(nextStructure);

                currentStructure = nextStructure;

            }
            else
            {
                newAlias = nextStructure.Alias;
                currentStructure = nextStructure;
            }

            context.CurrentAlias = newAlias;

            // Without an outer query, the subquery's column list is reduced to this one column so
            // that it returns only the latest value.
            if (context.SelectQuery == null)
            {
                context.CurrentSelectQuery.Columns.Clear();
                context.CurrentSelectQuery.Columns.Add(new SqlAliasableObject(newAlias, propertyName));
            }
            result = new SqlAliasableObject(newAlias, propertyName);

            return result;
        }

        /// <summary>
        /// Follows the previous group's reference property into group i's reflected view with a
        /// left join. The existing child element for that property is reused, so each reference is
        /// joined once per structure.
        /// </summary>
        private static SqlStatement GetAdditionalSqlQueryForSubProperty(EntityPropertyFormatterContext context, SqlStatement result,
            string propertyName, int i, ref BaseQueryStructureElement currentStructure)
        {
 
            var property = context.Properties[i - 1];

            var nextStructure = currentStructure.ChildElements.FirstOrDefault(ce => ce is PropertyQueryStructureElement && Equals((ce as PropertyQueryStructureElement).Property, property));

            string newAlias;

            if (nextStructure == null)
            {
                var curAlias = currentStructure.Alias;
                var pName = context.PropertyNames[i - 1];
                // With no previous result, the reference column is read from the current
                // structure's alias under the previous group's name.
                var lastResult = result ?? new SqlAliasableObject(curAlias, pName);

                // For example, alias "apq", property "Customer" and no children give
                // "apq_Customer1".
                newAlias = currentStructure.Alias + "_" + AliasShotener(property.Name) + (currentStructure.ChildElements.Count() + 1);
                SqlJoin join = new SqlJoin
                {
                    Table = new SqlAliasableObject("model", "v" + context.ReflectedTypes[i].Name + (!context.UseViews ? "_Persistent" : ""), newAlias),
                    JoinType = SqlJoinTypes.Left,
                    Predicate = new SqlCondition {
                        OperandA = new SqlAliasableObject(newAlias, "UID"),
                        OperandB = SqlWriterHelper.SurroundWithBracket(lastResult),
                        Operator = (lastResult is SqlStoredProcedureParameter ||
                            lastResult is SqlFunctionCall ||
                            lastResult is SqlAliasableObject ||
                            lastResult is SqlConstant ||
                            lastResult is SqlSelectQuery && 
                            (lastResult as SqlSelectQuery).Top == 1) ? 
                            SqlRelationOperators.Equal :
                            SqlRelationOperators.In
                    }
                };

                context.CurrentSelectQuery.From.Tables[0].JoinWith(join);

                nextStructure = new PropertyQueryStructureElement(property) { Alias = newAlias };
                currentStructure.AddChildElement(nextStructure);
                currentStructure = nextStructure;
            }
            else
            {
                newAlias = nextStructure.Alias;
                currentStructure = nextStructure;
            }

            context.CurrentAlias = newAlias;

            if (context.SelectQuery == null)
            {
                context.CurrentSelectQuery.Columns.Clear();
                context.CurrentSelectQuery.Columns.Add(new SqlAliasableObject(newAlias, propertyName));
            }
            result = new SqlAliasableObject(newAlias, propertyName);
            return result;
        }

        /// <summary>
        /// Starts a subquery SELECT apq.&lt;prefix + property&gt; FROM model.v&lt;MainType&gt; apq
        /// WHERE apq.UID = UidParameter, with "_Persistent" appended when views are off. It makes
        /// this subquery current and rests the alias tree on it. Unlike the sub-property version,
        /// it leaves ColumnPrefix unchanged.
        /// </summary>
        private SqlStatement GetNewSqlQueryForAdditionalPropertiesQuery(EntityPropertyFormatterContext context, string propertyName,
            ref BaseQueryStructureElement currentStructure)
        {

            var newQuery = new SqlSelectQuery
            {
                Columns = new List<SqlStatement>
                {
                    new SqlAliasableObject("apq", context.PropertiesPrefix + propertyName)
                },
                From = new SqlFromClause
                {
                    Tables = new SqlFromTableList
                    {
                        new SqlFromTable(new SqlAliasableObject("model", "v" + context.MainType.Name + (!context.UseViews ? "_Persistent" : ""), "apq"))
                    }
                },
                Condition = new SqlCondition(new SqlAliasableObject("apq", "UID"), SqlRelationOperators.Equal,
                    context.UidParameter
                )
            };
            
            SqlStatement result = newQuery;
            context.CurrentSelectQuery = (SqlSelectQuery) result;

            context.Aliases = new TypeQueryStructureElement(context.MainType) {Alias = "apq"};
            context.MainAlias = "apq";
            context.CurrentAlias = "apq";
            currentStructure = context.Aliases;

            return new SqlAliasableObject("apq", context.PropertiesPrefix + propertyName);
        }

        /// <summary>
        /// Splits the path on '.' and groups embedded segments with the next non-embedded one. For
        /// example, "Address.City.Name" with Address embedded gives the groups "Address.City" and
        /// "Name". Returns true on failure after clearing isCorrect, and false on success.
        /// </summary>
        private bool PrepareTypes(ref bool isCorrect, EntityType currentEntityType, EntityPropertyFormatterContext localContext)
        {
            var fieldNameSplitted = localContext.FieldName.Split('.');
            var currentPropName = "";
            foreach (var f in fieldNameSplitted)
            {
                // Each segment is looked up on the data type of the previous segment, starting
                // from the main type.
                var currentProperty = currentEntityType.GetProperty(f, true);
                if (string.IsNullOrEmpty(currentPropName))
                {
                    // Properties declared on a root type are attributed to the most derived
                    // non-root type in the chain. This keeps generated function names such as
                    // Dalritor_<Type>_<Prop> pointing at a concrete type.
                    if (DataStructConstants.RootTypeNames.Contains(currentProperty.DeclaringType.Name))
                    {
                        EntityType declaringType =
                            currentEntityType.GetBaseTypesAndSelf(true).Last(cP => !DataStructConstants.RootTypeNames.Contains(cP.Name));
                        localContext.DeclaringTypes.Add(declaringType);
                    }
                    else
                    {
                        localContext.DeclaringTypes.Add(currentProperty.DeclaringType);
                    }

                    // The declaring and reflected types are recorded only for the first segment of
                    // a group, which keeps these lists aligned with PropertyNames.
                    localContext.ReflectedTypes.Add(currentProperty.ReflectedType);
                    currentPropName = currentProperty.Name;
                }
                else
                    currentPropName += "." + currentProperty.Name;
                currentEntityType = currentProperty.GetDataType();
                if (!currentProperty.IsEmbeddedProperty())
                {
                    localContext.PropertyNames.Add(currentPropName);
                    localContext.Properties.Add(currentProperty);

                    // Without views, a calculated property that is not already being provided must
                    // have its function information prepared now, before any SQL references it.
                    if (!localContext.Context.UseViews && PropertyHelper.IsPropertyCalculatedInAnyClass(currentProperty, localContext.DeclaringTypes.Last().Name,
                        localContext.PropertyNames.Last().Replace(currentProperty.Name, "")) &&
                        localContext.Context.ProvidingProperties.All(p => !(p.Name == currentProperty.Name && p.ReflectedType.GetChildTypesAndSelf().Contains(currentProperty.ReflectedType))))
                    {
                        EntityType declaringType;
                        if (DataStructConstants.RootTypeNames.Contains(currentProperty.DeclaringType.Name))
                        {
                            // The same root-type rule as above, applied to the base chain of the
                            // reflected type.
                            declaringType = currentProperty.ReflectedType.GetBaseTypesAndSelf(true).Last(cP => !DataStructConstants.RootTypeNames.Contains(cP.Name));
                        }
                        else
                        {
                            declaringType = currentProperty.DeclaringType;
                        }
                        if (!localContext.StructureProvider.ProvideCalculatedPropertyInfo(
                            declaringType.GetProperty(currentProperty.Name), localContext.Context.CreateMethods,
                            localContext.DeclaringTypes.Last().Name,
                            localContext.PropertyNames.Last().Replace(currentProperty.Name, ""), false, null, declaringType))
                        {
                            isCorrect = false;
                            return true;
                        }
                    }
                    // Clearing the name makes the next segment start a new group.
                    currentPropName = "";
                }
            }
            return false;
        }

        /// <summary>
        /// Every return is bracketed. In string mode, the value is cast to nvarchar(50) where
        /// needed and a null is replaced with an empty string constant.
        /// </summary>
        private SqlStatement GetSafeStringValue(SqlStatement sql, bool convertToString, IRuntimePropertyInfo finalProperty)
        {
            if (convertToString)
            {
                // A DateTime shown without its time is first cast to date, so the text carries the
                // date only.
                if (finalProperty.OfType<DateTime>() && !finalProperty.GetShowDateTime())
                {
                    var cast = new SqlCastFunction
                    {
                        SqlObject = sql.SurroundWithBracket(),
                        Type = "date"
                    };
                    var isNull = new SqlIsNullFunction(new SqlCastFunction
                    {
                        SqlObject = cast.SurroundWithBracket(),
                        Type = "nvarchar(50)"
                    }, new SqlConstant(""));
                    return isNull.SurroundWithBracket();
                }
                
                // DateTime values with the time shown and numeric values are cast to text
                // directly.
                if(finalProperty.OfType<decimal>() || finalProperty.OfType<DateTime>() || finalProperty.OfType<double>() || finalProperty.OfType<int>())
                    return new SqlIsNullFunction(new SqlCastFunction
                    {
                        SqlObject = sql.SurroundWithBracket(),
                        Type = "nvarchar(50)"
                    },
                    new SqlConstant("")).SurroundWithBracket();
                // UID properties are cast to text in the same way.
                if (finalProperty.Name == "UID")
                    return new SqlIsNullFunction(new SqlCastFunction
                    {
                        SqlObject = sql.SurroundWithBracket(),
                        Type = "nvarchar(50)"
                    },
                    new SqlConstant("")).SurroundWithBracket();
                // Any other string-mode value is only null-replaced, with no cast.
                return new SqlIsNullFunction(sql.SurroundWithBracket(),
                    new SqlConstant("")).SurroundWithBracket();
            }
            return sql.SurroundWithBracket();
        }

        #endregion
    }
}
