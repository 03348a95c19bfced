/*
 * Builds SQL views for entity types and additional arrays through the SQL adapter. The full
 * calculated view selects every column of the type's persistent view and adds one column per
 * calculated property. Each property is either a call to a stored function named with the dalritor
 * prefix and the type name, or plain SQL from ProvideCalculatedPropertyForView. Without
 * useFunctions, each function is first tried as plain SQL in a temporary view, and only the ones
 * that fail stay as calls. If the final view cannot be created, the method logs and calls itself
 * once with useFunctions set, putting every property in as a function call.
 */
namespace Dalritor.Core.DataStruct.StructureProvider
{
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Linq;
    using Dalritor.Common.Resource.Properties;
    using CustomModel;
    using Extensions;
    using Helpers;
    using NLog;
    using Core.QueryBuilder;
    using Core.QueryBuilder.Data;
    using Core.QueryBuilder.Interfaces;
    using Core.QueryBuilder.Schema;
    /// <summary>
    /// Базовый класс реализации <see cref="IStructureProvider"/>
    /// </summary>
    public abstract partial class BaseStructureProvider : IStructureProvider
    {
        /// <summary>
        /// Генератор представления с полным расчётом свойств для типа объектов
        /// </summary>
        /// <param name="type">Тип объектов</param>
        /// <param name="useFunctions">Флаг создания  представления с полным расчётом свойств с использованием UDF</param>
        private void ProvideViewForEntityTypeFullCalculated(EntityType type, bool useFunctions = false)
        {
            // The name prefix selects this type's functions, and the rest of each name is a
            // property path. For type Order, a function ending in "Order_Total" maps to property
            // "Total".
            var functions = GetSqlAdapter().Functions.Select(pair => pair.Value).Where(func => func.Name.StartsWith(DALRITOR_PREFIX + type.Name + "_")).ToList();

            // Holds the functions whose plain SQL form created successfully; these are inlined in
            // the final view instead of being called.
            var futileFunctions = new List<SqlFunction>();

            if (useFunctions == false)
            {
                // Check which functions can be replaced with plain SQL in a temporary view
                foreach (var func in functions)
                {
                    // The test view from the previous function is dropped, so that CreateView with
                    // the same name does not collide with it.
                    var oldView = GetSqlAdapter().Views.Select(pair => pair.Value).FirstOrDefault(v => v.Name == ("v" + type.Name + "_FullCalcTemp"));

                    if (oldView != null)
                    {
                        GetSqlAdapter().RemoveView(oldView);
                    }

                    // The query is rebuilt for each function, so each test view holds only this
                    // one property and one bad expression does not make another fail.
                    var subQuery = new SqlSelectQuery { From = new SqlFromClause(new SqlFromTable(new SqlAliasableObject(new[] { REGULAR_SCHEMA, "v" + type.Name + PERSISTENT_POSTFIX }, "t"))) };
                    var query = new RootQueryStructureElement(type) { Alias= "t" };

                    // The rest of the function name after the "DALRITOR_PREFIX + type name + '_'"
                    // prefix is read as the property path of the type.
                    var funcPropertyName = func.Name.Substring((DALRITOR_PREFIX + type.Name + "_").Length);

                    // Names that do not resolve to a property, and array properties, are skipped
                    // here and in the final loop, so they get no column at all.
                    if (type.GetProperty(funcPropertyName) != null && !type.GetProperty(funcPropertyName).IsArrayTypeProperty())
                    {
                        // The parent path is every segment but the last. "Customer.Address.City"
                        // gives "Customer.Address", and "Total" gives an empty string because of
                        // Take(0).
                        var parentPath = string.Join(".", funcPropertyName.Split(new [] { "."}, System.StringSplitOptions.RemoveEmptyEntries).Take(funcPropertyName.Split(new[] { "." }, System.StringSplitOptions.RemoveEmptyEntries).Count() - 1));

                        if (string.IsNullOrEmpty(parentPath) == false)
                        {
                            parentPath = parentPath + ".";
                        }

                        var property = type.GetProperty(funcPropertyName);

                        // The plain SQL expression for this single property is built into
                        // subQuery, whose FROM alias "t" matches the root element.
                        ProvideCalculatedPropertyForView(
                            property, type.Name, parentPath, subQuery, "t", query, new List<IRuntimePropertyInfo> { property }, true);

                        try
                        {
                            // Creating the view is the test itself: if the server accepts the
                            // plain SQL, the function is marked as replaceable.
                            GetSqlAdapter().CreateView(new SqlView { Name = "v" + type.Name + "_FullCalcTemp", Scheme = REGULAR_SCHEMA }, subQuery);

                            futileFunctions.Add(func);
                        }
                        catch (SqlException)
                        {
                            // A failure is only logged, and the function stays out of
                            // futileFunctions, so it remains a function call in the final view.
                            Logger.Error(Resources.ProvideStructureMessage_EntityPropertyFunctionNotConvertedToPlainSQL, property.GetCaption(), type.GetCaption());
                        }
                        catch (StorageException)
                        {
                            Logger.Error(Resources.ProvideStructureMessage_EntityPropertyFunctionNotConvertedToPlainSQL, property.GetCaption(), type.GetCaption());
                        }
                    }
                }

                // The last test view is dropped after the loop, so no temporary view stays behind.
                var oldTempView = GetSqlAdapter().Views.Select(pair => pair.Value).FirstOrDefault(v => v.Name == ("v" + type.Name + "_FullCalcTemp"));
                if (oldTempView != null)
                {
                    GetSqlAdapter().RemoveView(oldTempView);
                }
            }

            if (useFunctions)
            {
                Logger.Warn(Resources.ProvideStructureMessage_IneffectiveViewCreating, type.GetCaption());
            }

            //Remove old view
            var oldFullCalcView = GetSqlAdapter().Views.Select(pair => pair.Value).FirstOrDefault(v => v.Name == ("v" + type.Name + FULL_CALC_POSTFIX));
            // This return also throws away the plain SQL test results gathered above.
            if (oldFullCalcView != null && oldFullCalcView.Scheme != REGULAR_SCHEMA) // do not replace a view outside the regular schema
            {
                return;
            }

            var sqlQuery = new SqlSelectQuery();
            // t.* carries all persistent columns, and the calculated columns are appended after
            // them.
            sqlQuery.Columns.Add(new SqlAliasableObject(new[] { "t", "*" }));
            sqlQuery.From = new SqlFromClause(new SqlFromTable(new SqlAliasableObject(new[] { REGULAR_SCHEMA, "v" + type.Name + PERSISTENT_POSTFIX }, "t")));

            var structureElement = new RootQueryStructureElement(type) { Alias = "t" };

            foreach (var func in functions)
            {
                var funcPropertyName = func.Name.Substring((DALRITOR_PREFIX + type.Name + "_").Length);

                if (type.GetProperty(funcPropertyName) != null && !type.GetProperty(funcPropertyName).IsArrayTypeProperty())
                {
                    // With useFunctions every property becomes a call. Otherwise only the
                    // functions that failed the plain SQL test do.
                    if (useFunctions || !futileFunctions.Contains(func))
                    {
                        // A parameter named EntityTypeId is bound to t.EntityTypeId. Any other
                        // parameter name has "#" turned into "." to name a column of t. The column
                        // alias is the property path.
                        sqlQuery.Columns.Add(new SqlAliasableObject(new SqlFunctionCall
                        {
                            Scheme = func.Scheme,
                            Name = func.Name,
                            Parameters = new ExtendableList<SqlStatement>(func.Parameters.Select(p => p.Name == "EntityTypeId"
                                                                                                          ? new SqlAliasableObject(new[] { "t", "EntityTypeId" })
                                                                                                          : new SqlAliasableObject(new[] { "t", p.Name.Replace("#", ".") }))),
                        }, func.Name.Substring((DALRITOR_PREFIX + type.Name + "_").Length)));
                    }
                    else
                    {
                        var parentPath = string.Join(".", funcPropertyName.Split(new [] { "."}, System.StringSplitOptions.RemoveEmptyEntries).Take(funcPropertyName.Split(new[] { "." }, System.StringSplitOptions.RemoveEmptyEntries).Count() - 1));

                        if (string.IsNullOrEmpty(parentPath) == false)
                        {
                            parentPath = parentPath + ".";
                        }

                        var property = type.GetProperty(funcPropertyName);

                        ProvideCalculatedPropertyForView(
                            property, type.Name, parentPath, sqlQuery, "t", structureElement, new List<IRuntimePropertyInfo> { property }, true);
                    }
                }
            }

            // The old view is dropped only after the whole query is built, right before the new
            // view is created.
            if (oldFullCalcView != null)
            {
                GetSqlAdapter().RemoveView(oldFullCalcView);
            }

            try
            {
                GetSqlAdapter().CreateView(

                    new SqlView { Name = "v" + type.Name + FULL_CALC_POSTFIX, Scheme = REGULAR_SCHEMA },

                    sqlQuery
                    );
            }
            catch (SqlException)
            {
                // On the second pass the error is rethrown, so the method recurses at most one
                // level deep.
                if (useFunctions)
                {
                    throw;
                }

                Logger.Error(Resources.ProvideStructureMessage_UnableToCreateCalculatedViewWithRecursion, type.GetCaption(), true);

                // By this point the old full calculated view has already been removed, so the
                // retry recreates it with calls only.
                ProvideViewForEntityTypeFullCalculated(type, true);
            }
            catch (StorageException)
            {
                if (useFunctions)
                {
                    throw;
                }

                Logger.Error(Resources.ProvideStructureMessage_UnableToCreateCalculatedViewWithRecursion, type.GetCaption(), true);

                ProvideViewForEntityTypeFullCalculated(type, true);
            }
        }

        /// <summary>
        /// Генератор представлений для дополнительных массивов
        /// </summary>
        /// <param name="arrayProp">Дополнительное свойство типа массив</param>
        /// <param name="columnPrefix">Префикс имени колонок в курируемых таблицах при создании представления</param>
        private void ProvideViewForAdditionalArray(IRuntimePropertyInfo arrayProp, string columnPrefix)
        {
            // The view name is "v", then the declaring type name, "_", the column prefix and the
            // property name.
            var oldView = GetSqlAdapter().Views.Select(pair => pair.Value).FirstOrDefault(v => v.Name == ("v" + arrayProp.DeclaringType.Name + "_" + columnPrefix + arrayProp.Name));
            // If the view exists outside the dalritor schema then return
            if (oldView != null && oldView.Scheme != DALRITOR_SCHEMA)
            {
                return;
            }

            // For property Items declared on Order with element type Product, the table name is
            // Array_Items_Order_Product.
            var arrayName = string.Format("Array_{0}_{1}_{2}", arrayProp.Name, arrayProp.DeclaringType.Name, arrayProp.GetArrayElementType().Name);

            var sqlQuery = new SqlSelectQuery();
            sqlQuery.Columns.Add(new SqlAliasableObject(new[] { DALRITOR_SCHEMA, arrayName, "*" }));
            sqlQuery.From = new SqlFromClause(new SqlFromTable(new SqlAliasableObject(new[] { DALRITOR_SCHEMA, arrayName })));

            // The element type's functions are added as columns. Their parameters are passed as
            // bare, unqualified names, so they resolve against the columns of the array table.
            foreach (var func in GetSqlAdapter().Functions.Select(pair => pair.Value).Where(func => func.Name.StartsWith(DALRITOR_PREFIX + arrayProp.GetArrayElementType().Name + "_")))
            {
                sqlQuery.Columns.Add(new SqlAliasableObject(new SqlFunctionCall
                {
                    Scheme = func.Scheme,
                    Name = func.Name,
                    Parameters = new ExtendableList<SqlStatement>(func.Parameters.Select(p => new SqlAliasableObject(p.Name))),
                }, func.Name.Substring((DALRITOR_PREFIX + arrayProp.GetArrayElementType().Name + "_").Length)));
            }

            if (oldView != null)
            {
                GetSqlAdapter().RemoveView(oldView);
            }
            // There is no catch here, so a failed creation reaches the caller after the old view
            // is already gone.
            GetSqlAdapter().CreateView(
                new SqlView { Name = "v" + arrayProp.DeclaringType.Name + "_" + columnPrefix + arrayProp.Name, Scheme = DALRITOR_SCHEMA },
                sqlQuery
                );
        }

        /// <summary>
        /// Генератор связанных представлений
        /// </summary>
        /// <param name="type">Тип объектов</param>
        public void ProvideViewsForChildEntityTypes(EntityType type)
        {
            // Each child type gets its regular view first and then its full calculated view, which
            // reads from the type's persistent view in REGULAR_SCHEMA.
            foreach (var childType in type.GetChildTypes(true))
            {
                ProvideViewForEntityType(childType);
                ProvideViewForEntityTypeFullCalculated(childType);
            }
        }

        /// <summary>
        /// Проверка на существование представления для объектов с типом Объект
        /// </summary>
        /// <returns>Результат инициализации</returns>
        private bool AllObjectToEntityTypeViewExists()
        {
            // The adapter's view dictionary is keyed by the schema-qualified name, so the lookup
            // key is "model.vObject".
            return GetSqlAdapter().Views.ContainsKey("model.vObject");
        }
    }
}
