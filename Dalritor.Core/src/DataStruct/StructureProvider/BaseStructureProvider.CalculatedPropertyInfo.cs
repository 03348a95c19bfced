/*
 * Builds and registers the SQL functions that return a property's value for a table's entity type
 * and for each of its descendants. The method first classifies each non-abstract type: either it
 * has a parsed formula pattern, or it holds a stored value. For every type it then groups the type
 * and its descendants by that classification. A group with no variants gets a NULL-returning
 * function, a single variant gets a direct function, and several variants get one function that
 * switches on an EntityTypeId parameter. All functions are queued by their number of calls to
 * other generated functions and created through the adapter, with dependencies created first where
 * possible.
 */
namespace Dalritor.Core.DataStruct.StructureProvider {
	using System;
	using System.Linq;
	using System.Collections.Generic;
	using Dalritor.Common.Resource.Properties;
	using CustomModel;
	using EntityFilter;
	using Helpers;
	using Meta;
	using NLog;
	using Core.QueryBuilder;
	using Core.QueryBuilder.Data;
	using Core.QueryBuilder.Interfaces;
	using Core.QueryBuilder.Schema;

	public abstract partial class BaseStructureProvider : IStructureProvider {
		#region Methods

		#region Public

		#region IStructureProvider

		/// <summary>
		/// Returns false only when an array of value or additional elements is met, a pattern fails
		/// to parse, or an expression fails to convert. Every other path, including the early
		/// exits, returns true.
		/// </summary>
		public bool ProvideCalculatedPropertyInfo(IRuntimePropertyInfo property, bool createMethods, string tableName, string columnPrefix, bool overwrite, List<IRuntimePropertyInfo> providingProperties, EntityType type) {
			var currentPrefix = columnPrefix;
			var currentProperty = property;

			// With createMethods off, nothing is checked or generated.
			if (!createMethods)
				return true;

			// Для остальных формируем список свойств. Актуально для смешанных формул
			var properties = providingProperties ?? new List<IRuntimePropertyInfo>();
			// When providingProperties is passed, the caller's own list gets the table's property
			// appended. That list then goes to every ExpressionToSql call below.
			properties.Add(StructService.GetModel().GetEntityType(tableName).GetProperty(currentPrefix + currentProperty.Name));

			var recursiveCalls = new Dictionary<SqlFunction, List<SqlFunctionRecursiveCall>>();
			// Picks the last type in the base-types-and-self sequence that holds the property
			// under this prefix. Its name decides whether the property counts as calculated at
			// all.
			var functionType = StructService.GetModel().GetEntityType(tableName).GetBaseTypesAndSelf(true).Last(et => Helpers.EntityTypeHelper.GetCommonProperty(et, currentProperty.Name, currentPrefix) != null);
			var propertyType = functionType != null ? functionType.Name : type.Name;
			if (!PropertyHelper.IsPropertyCalculatedInAnyClass(currentProperty, propertyType, currentPrefix))
				return true;

			// This exit happens only after the property is known to be calculated in some class.
			if (MetaPropertyHelper.IsArrayTypeProperty(currentProperty) &&
			    (MetaPropertyHelper.GetArrayElementType(currentProperty).IsValueEntityType() ||
			     MetaPropertyHelper.GetArrayElementType(currentProperty).IsAdditionalEntityType()))
				return false; // Значениям нельзя создавать пользовательские формулы. Только редактировать таблицы

			// Counts functions whose key contains the "Get" name under the dalritor prefix across the
			// type and all its descendants; when every type already has one and overwrite is off,
			// nothing is rebuilt.
			var alreadyProvided = StructService.GetModel().GetEntityType(tableName).GetChildTypesAndSelf()
				.SelectMany(et => GetSqlAdapter().Functions.Where(pair => pair.Value.Name.StartsWith(DALRITOR_PREFIX + et.Name + "_"))).Where(pair => pair.Key.Contains(DALRITOR_PREFIX + "Get"));
			// If a previous run already produced a "Get" function for every type in the hierarchy,
			// the run stops here unless overwrite is set.
			if (!overwrite && alreadyProvided.Count() == StructService.GetModel().GetEntityType(tableName).GetChildTypesAndSelf().Count())
				return true;

			var generalEntityType = StructService.GetModel().GetEntityType(tableName);

			// Получение различных выражений для объектов (структура калькуляций, тип, расширение)
			// Отсекаем: паттерн null, пустая строка, вычисляемые свойства не используют паттерн, выражения не должны быть критическими
			var propertySeparateExpressions = new Dictionary<string, List<EntityType>>();
			// Maps each non-abstract type that uses a pattern to its parsed expression.
			var expressionStrategies = new Dictionary<EntityType, Expression>();
			// Holds parsed expressions under their ToString text. Later lookups by group key rely
			// on that text being the key.
			var allExpressions = new Dictionary<string, Expression>();
			// Collects the non-abstract types without an active pattern, whose value is read from
			// the stored column. Types that are themselves abstract land in neither this list nor
			// expressionStrategies.
			var abstractEntityTypes = new List<EntityType>();
			foreach (var et in generalEntityType.GetChildTypesAndSelf()) {
				// Из-за наследования свойства нужно получать для каждого класса. Сами методы создаются для каждого класса отдельно
				var calculationProperty = et.GetProperty(currentPrefix + currentProperty.Name);
				var pattern = PatternMetaProperty.GetPattern(calculationProperty);
				var usePattern = PatternMetaProperty.GetUsePattern(calculationProperty);
				if (SystemInfoMetaProperty.GetIsAbstractBool(et)) continue;
				if (!string.IsNullOrEmpty(pattern) && usePattern) {
					try {
						Expression patternExpression;
						// The cache is checked with the raw pattern text, but entries are stored
						// under the parsed expression's text. A hit therefore needs the two
						// strings to match.
						if (allExpressions.ContainsKey(pattern))
							patternExpression = allExpressions[pattern];
						else {
							patternExpression = _expressionParsing.Parse(pattern);
							if (!allExpressions.ContainsKey(patternExpression.ToString()))
								allExpressions.Add(patternExpression.ToString(), patternExpression);
						}
						// Types whose patterns parse to the same text share one group, so one SQL
						// body serves all of them.
						if (propertySeparateExpressions.Keys.Contains(patternExpression.ToString()))
							propertySeparateExpressions[patternExpression.ToString()].Add(et);
						else
							propertySeparateExpressions.Add(patternExpression.ToString(), new List<EntityType> { et });
						expressionStrategies.Add(et, patternExpression);
						continue;
					}
					catch (Exception e) {
						// A single unparsable pattern aborts the whole property, and no functions
						// are created for any type.
						Logger.Error(Resources.ProvideStructureMessage_UnableToConvertPropertyInTypeDueToError, calculationProperty.GetCaption(), et.GetCaption(), e.Message);
						return false;
					}
				}

				abstractEntityTypes.Add(et);
			}

			// Holds the types whose subtree mixes several variants. They are built after this loop
			// as EntityTypeId switch functions.
			var currentProvide = new Dictionary<EntityType, Dictionary<string, List<EntityType>>>();
			var calculationFunctions = new Dictionary<EntityType, SqlFunction>();
			foreach (var currentEntityType in generalEntityType.GetChildTypesAndSelf()) {
				// Keys are either "@" for stored values or an expression's text. Each maps to the
				// types in this subtree that use it.
				var entityTypesWithVariants = new Dictionary<string, List<EntityType>>();
				// The current type joins its own group unless it is abstract. An abstract type
				// contributes only through its descendants.
				if (abstractEntityTypes.Contains(currentEntityType) || expressionStrategies.ContainsKey(currentEntityType))
					entityTypesWithVariants.Add(!abstractEntityTypes.Contains(currentEntityType) ? expressionStrategies[currentEntityType].ToString() : "@", new List<EntityType> { currentEntityType });
				// Example: A is stored while B and C are children with the same pattern. For A the
				// keys are "@" and that pattern, so A goes to the mixed case. B and C each get a
				// single key.
				foreach (var et in currentEntityType.GetChildTypes(true)) {
					if (!abstractEntityTypes.Contains(et) && !expressionStrategies.ContainsKey(et))
						continue;
					if (abstractEntityTypes.Contains(et)) {
						if (entityTypesWithVariants.ContainsKey("@"))
							entityTypesWithVariants["@"].Add(et);
						else
							entityTypesWithVariants.Add("@", new List<EntityType> { et });
					}
					else {
						if (entityTypesWithVariants.ContainsKey(expressionStrategies[et].ToString()))
							entityTypesWithVariants[expressionStrategies[et].ToString()].Add(et);
						else
							entityTypesWithVariants.Add(expressionStrategies[et].ToString(), new List<EntityType> { et });
					}
				}

				var child = new List<SqlFunctionRecursiveCall>();

				switch (entityTypesWithVariants.Keys.Count) {
					// Значение по умолчанию
					case 0: {
						// Used when no type in the subtree is stored or has a pattern, for example
						// an abstract leaf. The function simply returns NULL in the property's SQL
						// type.
						var defaultFunction = new SqlFunction {
							Body = new SqlReturnStatement {
								ReturnStatement = new SqlConstant(null)
							}
						};
						// Получение типа свойства
						defaultFunction.Scheme = REGULAR_SCHEMA;
						defaultFunction.ReturnType = GetSqlAdapter().GetTypeFromName(GetSqlFieldType(currentProperty), 0, 0, 0);
						recursiveCalls.Add(defaultFunction, child);

						// A function already registered under this name is dropped before the new
						// one is queued, so it gets rebuilt.
						if (GetSqlAdapter().Functions.ContainsKey(@"model." + $"{DALRITOR_PREFIX}{currentEntityType.Name}_{currentPrefix + currentProperty.Name}"))
							GetSqlAdapter().RemoveFunction(GetSqlAdapter().Functions[@"model." + $"{DALRITOR_PREFIX}{currentEntityType.Name}_{currentPrefix + currentProperty.Name}"]);
						calculationFunctions.Add(currentEntityType, defaultFunction);
						break;
					}
					// Одно выражение или только хранимые значения
					case 1: {
						var entityTypeLocal = currentEntityType;
						var variant = entityTypesWithVariants.First();
						SqlFunction calculationFunction;
						if (variant.Key == "@") {
							// Создание тела функции для хранимого значения свойства
							SqlStatement functionBody;
							// Scalars return the stored column value, which the caller passes in
							// as a parameter. Arrays select the element UIDs through the link
							// table instead.
							if (!MetaPropertyHelper.IsArrayTypeProperty(currentProperty))
								functionBody = new SqlReturnStatement {
									ReturnStatement = new SqlStoredProcedureParameter((currentPrefix?.Replace(".", "#") + currentProperty.Name) + PERSISTENT_POSTFIX)
								};
							else {
								#region Получение тела с рекурсией

								// Получим тип элемента массива
								var elementType = currentProperty.GetArrayElementType();
								// Получим тип элемента массива у свойства таблицы
								var currentPropertyType = StructService.GetModel().GetEntityType(tableName).GetProperty(currentPrefix + currentProperty.Name).GetArrayElementType();
								var parentEntityType = StructService.GetModel().GetEntityType(tableName);

								var arrayElementTypeFunctionName = "v" + elementType.Name + PERSISTENT_POSTFIX;
								// A GUID with its hyphens turned into underscores gives each body
								// its own alias that is also a valid identifier.
								var alias = "t" + Guid.NewGuid().ToString().Replace("-", "_");
								// Example: property Items on table Order with elements Product
								// names the link table "Array_Items_Order_Product". Its
								// Product_Id2 column joins the element UID, and its Order_Id1
								// column matches the UID parameter.
								var arrayFunctionName = "Array_" + currentProperty.Name + "_" + parentEntityType.Name + "_" +
								                        currentPropertyType.Name;
								functionBody = new SqlReturnStatement {
									ReturnStatement = new SqlSelectQuery {
										Columns = {
											new SqlAliasableObject(new[] { alias, "UID" })
										},
										From = new SqlFromClause {
											Tables = new SqlFromTableList {
												new SqlFromTable {
													// Обращение к таблице типов v* в схеме regular
													Table = new SqlAliasableObject(new[] { REGULAR_SCHEMA, arrayElementTypeFunctionName }, alias),
													Join = new SqlJoin {
														Table = new SqlAliasableObject(new[] { DALRITOR_SCHEMA, arrayFunctionName }),
														Predicate = new SqlCondition {
															OperandA = new SqlAliasableObject(new[] { alias, "UID" }),
															Operator = SqlRelationOperators.Equal,
															OperandB = new SqlAliasableObject(new SqlAliasableObject(new[] { DALRITOR_SCHEMA, arrayFunctionName }),
																currentPropertyType.Name + "_Id2")
														}
													}
												}
											}
										},
										// Сравнение идентификатора
										Condition = new SqlCondition {
											OperandA = new SqlStoredProcedureParameter("UID"),
											Operator = SqlRelationOperators.Equal,
											OperandB = new SqlAliasableObject(new SqlAliasableObject(new[] { DALRITOR_SCHEMA, arrayFunctionName }),
												parentEntityType.Name + "_Id1")
										}
									}.SurroundWithBracket()
								};

								#endregion
							}

							calculationFunction = new SqlFunction {
								Body = functionBody,
								InlineFunction = MetaPropertyHelper.IsArrayTypeProperty(currentProperty)
							};

							// Получение типа свойства
							calculationFunction.Scheme = REGULAR_SCHEMA;
							calculationFunction.ReturnType = GetSqlAdapter().GetTypeFromName(GetSqlFieldType(currentProperty), 0, 0, 0);
							if (!MetaPropertyHelper.IsArrayTypeProperty(currentProperty)) {
								// The parameter is named from the prefix with dots replaced by
								// '#', then the property name and the persistent postfix. For
								// example, prefix "Address." and City give "Address#City" followed
								// by the postfix.
								calculationFunction.Parameters.Add(new SqlFunctionParameter {
									Name = currentPrefix?.Replace(".", "#") + currentProperty.Name + PERSISTENT_POSTFIX,
									ParameterType = GetSqlAdapter().GetTypeFromName(GetSqlFieldType(currentProperty), 0, 0, 0)
								});
							}
							else {
								// Наличие только ссылки на объект
								calculationFunction.Parameters.Add(new SqlFunctionParameter { Name = "UID" });
							}
						}
						else {
							var knownExpression = allExpressions[variant.Key];
							// The prefix ends in a one-character separator, which Substring strips
							// to reach the nested property. Its type, taken on the group's common
							// type, is the context for the expression.
							var generalPropertyType = string.IsNullOrEmpty(currentPrefix) ? Helpers.EntityTypeHelper.GetCommonType(variant.Value) : Helpers.EntityTypeHelper.GetCommonType(variant.Value).GetProperty(currentPrefix.Substring(0, currentPrefix.Length - 1)).PropertyType;
							var currentPropertyType = string.IsNullOrEmpty(currentPrefix) ? currentEntityType : currentEntityType.GetProperty(currentPrefix.Substring(0, currentPrefix.Length - 1)).PropertyType;
							bool calculationSuccess;
							// ExpressionToSql also returns, through child, the calls this formula
							// makes to other generated functions. These calls drive the creation
							// order below.
							calculationFunction = _calculationToSql.ExpressionToSql(knownExpression, generalPropertyType, currentPropertyType, GetSqlAdapter(), properties, currentPrefix, out calculationSuccess, out child, createMethods, this);
							// One failed conversion aborts the whole property, including any
							// functions already prepared in this run.
							if (!calculationSuccess) {
								Logger.Error(Resources.ProvideStructureMessage_UnableToConvertPropertyInType, currentProperty.GetCaption(), generalPropertyType.GetCaption());
								return false;
							}

							var boxingStatement = calculationFunction.Body;
							// The CASE is used here as a value, so the condition formatting is
							// turned off.
							if (boxingStatement is SqlCaseFunction)
								(boxingStatement as SqlCaseFunction).FormatForCondition = false;
							boxingStatement = ResolveOrderByProblems(boxingStatement);
							// Оборачивание результата в скобки для единого обращения
							if (MetaPropertyHelper.IsArrayTypeProperty(currentProperty))
								calculationFunction.Body = new SqlReturnStatement {
									ReturnStatement = boxingStatement.SurroundWithBracket()
								};
							else
								calculationFunction.Body = PrepareReturnStatement(boxingStatement);
							// Получение типа свойства
							calculationFunction.Scheme = REGULAR_SCHEMA;
							calculationFunction.ReturnType = GetSqlAdapter().GetTypeFromName(GetSqlFieldType(currentProperty), 0, 0, 0);

							// Parameters are derived for the current type, even though the
							// expression was converted against the group's common type.
							this.PrepareFunctionParameters(calculationFunction, entityTypeLocal);
						}

						// Every function built in this loop is paired with its outgoing calls,
						// which sets its place in the creation queue.
						recursiveCalls.Add(calculationFunction, child);
						if (GetSqlAdapter().Functions.ContainsKey(@"model." + $"{DALRITOR_PREFIX}{entityTypeLocal.Name}_{currentPrefix + currentProperty.Name}"))
							GetSqlAdapter().RemoveFunction(GetSqlAdapter().Functions[@"model." + $"{DALRITOR_PREFIX}{entityTypeLocal.Name}_{currentPrefix + currentProperty.Name}"]);
						calculationFunctions.Add(currentEntityType, calculationFunction);
						break;
					}
					// Смешанные выражения
					default: {
						// Several variants below one type are deferred so that they can be merged
						// into one switch function.
						currentProvide.Add(currentEntityType, entityTypesWithVariants);
						break;
					}
				}
			}

			// Функции для типов где объединены значения для одного выражения
			foreach (var entityTypeVariants in currentProvide) {
				var entityTypeChildrenRerefences = new List<SqlFunctionRecursiveCall>();
				// Inline when the property is an array, which matches the single-variant
				// functions.
				var additionalFunction = new SqlFunction{InlineFunction = MetaPropertyHelper.IsArrayTypeProperty(property)};
				// Callers pass the row's entity type id, and the CASE below uses it to pick the
				// branch.
				additionalFunction.Parameters.Add(new SqlFunctionParameter { Name = "EntityTypeId", ParameterType = SqlDataTypes.Int32 });
				// Построение тела функции (выбор по типу)
				var condition = new SqlConditionCaseFunction();

				// Each variant becomes one branch of the CASE. Its body is inlined rather than
				// called, so these child functions are never created on their own.
				foreach (var recalcVariant in entityTypeVariants.Value) {
					var recalcExpressionString = recalcVariant.Key;
					var recalcType = Helpers.EntityTypeHelper.GetCommonType(recalcVariant.Value);
					SqlFunction additionalChild;
					var additionalRecursiveCalls = new List<SqlFunctionRecursiveCall>();

					if (recalcExpressionString == "@") {
						SqlStatement functionBody;

						// Unlike the single-variant case, the bodies here are bare values without
						// a return. They are placed inside the CASE as they are.
						if (!MetaPropertyHelper.IsArrayTypeProperty(currentProperty))
							functionBody = new SqlStoredProcedureParameter((currentPrefix?.Replace(".", "#") + currentProperty.Name) + PERSISTENT_POSTFIX);
						else {
							var elementType = currentProperty.GetArrayElementType();
							// Получим тип элемента массива у свойства таблицы
							var currentPropertyType = StructService.GetModel().GetEntityType(tableName).GetProperty(currentPrefix + currentProperty.Name).GetArrayElementType();
							var parentEntityType = StructService.GetModel().GetEntityType(tableName);

							var arrayElementTypeFunctionName = "v" + elementType.Name + PERSISTENT_POSTFIX;
							var alias = "t" + Guid.NewGuid().ToString().Replace("-", "_");
							var arrayFunctionName = "Array_" + currentProperty.Name + "_" + parentEntityType.Name + "_" +
							                        currentPropertyType.Name;
							functionBody = new SqlSelectQuery {
								Columns = {
									new SqlAliasableObject(new[] { alias, "UID" })
								},
								From = new SqlFromClause {
									Tables = new SqlFromTableList {
										new SqlFromTable {
											// Обращение к таблице типов v* в схеме regular
											Table = new SqlAliasableObject(new[] { REGULAR_SCHEMA, arrayElementTypeFunctionName }, alias),
											Join = new SqlJoin {
												Table = new SqlAliasableObject(new[] { DALRITOR_SCHEMA, arrayFunctionName }),
												Predicate = new SqlCondition {
													OperandA = new SqlAliasableObject(new[] { alias, "UID" }),
													Operator = SqlRelationOperators.Equal,
													OperandB = new SqlAliasableObject(new SqlAliasableObject(new[] { DALRITOR_SCHEMA, arrayFunctionName }),
														currentPropertyType.Name + "_Id2")
												}
											}
										}
									}
								},
								// Сравнение идентификатора
								Condition = new SqlCondition {
									OperandA = new SqlStoredProcedureParameter("UID"),
									Operator = SqlRelationOperators.Equal,
									OperandB = new SqlAliasableObject(new SqlAliasableObject(new[] { DALRITOR_SCHEMA, arrayFunctionName }),
										parentEntityType.Name + "_Id1")
								}
							};
						}

						additionalChild = new SqlFunction {
							Body = functionBody,
							InlineFunction = MetaPropertyHelper.IsArrayTypeProperty(currentProperty)
						};

						// Получение типа свойства
						additionalChild.Scheme = REGULAR_SCHEMA;
						additionalChild.ReturnType = GetSqlAdapter().GetTypeFromName(GetSqlFieldType(currentProperty), 0, 0, 0);
						if (!MetaPropertyHelper.IsArrayTypeProperty(currentProperty)) {
							additionalChild.Parameters.Add(new SqlFunctionParameter {
								Name = currentPrefix?.Replace(".", "#") + currentProperty.Name + PERSISTENT_POSTFIX,
								ParameterType = GetSqlAdapter().GetTypeFromName(GetSqlFieldType(currentProperty), 0, 0, 0)
							});
						}
						else {
							// Наличие только ссылки на объект
							additionalChild.Parameters.Add(new SqlFunctionParameter { Name = "UID" });
						}

						// A scalar stored value brings its column parameter into the switch
						// function once, even when several branches read it.
						if (additionalFunction.Parameters.All(parameter => parameter.Name != currentPrefix?.Replace(".", "#") + currentProperty.Name + PERSISTENT_POSTFIX))
							additionalFunction.Parameters.Add(additionalChild.Parameters[0]);
					}
					else {
						var knownExpression = allExpressions[recalcExpressionString];
						var generalPropertyType = (string.IsNullOrEmpty(currentPrefix)) ? recalcType : recalcType.GetProperty(currentPrefix.Substring(0, currentPrefix.Length - 1)).PropertyType;
						var currentPropertyType = string.IsNullOrEmpty(currentPrefix) ? entityTypeVariants.Key : recalcType.GetProperty(currentPrefix.Substring(0, currentPrefix.Length - 1)).PropertyType;
						bool calculationSuccess;
						additionalChild = _calculationToSql.ExpressionToSql(knownExpression, generalPropertyType, currentPropertyType, GetSqlAdapter(), properties, currentPrefix, out calculationSuccess, out additionalRecursiveCalls, createMethods, this);
						if (!calculationSuccess) {
							Logger.Error(Resources.ProvideStructureMessage_UnableToConvertPropertyInType, currentProperty.GetCaption(), currentPropertyType.GetCaption());
							return false;
						}

						if (additionalChild.Body is SqlCaseFunction)
							(additionalChild.Body as SqlCaseFunction).FormatForCondition = false;
						additionalChild.Body = ResolveOrderByProblems(additionalChild.Body);
						this.PrepareFunctionParameters(additionalChild, recalcType);
					}

					// В группе несколько типов построим условие для этого выражения
					if (recalcVariant.Value.Count > 1) {
						// Example: the "@" group holds types with Ids 3 and 7. The branch
						// condition becomes EntityTypeId IN (3, 7), and a single type gets
						// EntityTypeId = 3.
						var v = new SqlConstantArray {
							Constants = recalcVariant.Value.Select(x => new SqlConstant(x.Id)).ToList()
						};
						var newCondition = new SqlCondition(new SqlStoredProcedureParameter("EntityTypeId"), SqlRelationOperators.In, v.SurroundWithBracket(), false);
						condition.Body.Add(newCondition, additionalChild.Body);
					}
					else {
						var newCondition = new SqlCondition(
							new SqlStoredProcedureParameter("EntityTypeId"),
							SqlRelationOperators.Equal,
							new SqlConstant(recalcVariant.Value.First().Id), false);
						condition.Body.Add(newCondition, additionalChild.Body);
					}

					// В главный case нужно добавить необходимые параметры, которых ещё нет
					additionalFunction.Parameters.AddRange(additionalChild.Parameters.Where(x => additionalFunction.Parameters.All(y => y.Name != x.Name)));
					// Передадим свойства из формулы в родительскую формулу
					entityTypeChildrenRerefences.AddRange(additionalRecursiveCalls);
				}

				calculationFunctions.Add(entityTypeVariants.Key, additionalFunction);
				additionalFunction.Scheme = REGULAR_SCHEMA;
				// Получение типа свойства
				var returnTypeString = GetSqlFieldType(currentProperty);
				if (GetSqlAdapter().Functions.ContainsKey(@"model." + $"{DALRITOR_PREFIX}{entityTypeVariants.Key.Name}_{currentPrefix + currentProperty.Name}"))
					GetSqlAdapter().RemoveFunction(GetSqlAdapter().Functions[@"model." + $"{DALRITOR_PREFIX}{entityTypeVariants.Key.Name}_{currentPrefix + currentProperty.Name}"]);
				additionalFunction.ReturnType = GetSqlAdapter().GetTypeFromName(returnTypeString, 0, 0, 0);
				// The whole CASE is bracketed and returned as the function's value.
				additionalFunction.Body = new SqlReturnStatement {
					ReturnStatement = condition.SurroundWithBracket()
				};
				recursiveCalls.Add(additionalFunction, entityTypeChildrenRerefences);
			}

			// Functions with fewer calls to other generated functions come first. Those with none
			// are created at once.
			var sortedRecursiveCalls = recursiveCalls.OrderBy(x => x.Value.Count).ToList();
			// Counts requeues since the last creation, which bounds how long a function can wait
			// for its dependencies.
			var requeuedInARow = 0;
			while (sortedRecursiveCalls.Any()) {
				var firstFunction = sortedRecursiveCalls.First();
				sortedRecursiveCalls.Remove(firstFunction);
				var function = firstFunction.Key;
				// Finds the entity type this function was built for, which supplies its final
				// name.
				foreach (var keyValuePair in calculationFunctions.Where(pair => pair.Value == firstFunction.Key).Select(pair => pair.Key)) {
					var functionName = $"{DALRITOR_PREFIX}{keyValuePair.Name}_{currentPrefix + currentProperty.Name}";
					// A name the adapter already holds is skipped, and the function leaves the
					// queue.
					if (GetSqlAdapter().Functions.ContainsKey(@"model." + functionName)) continue;
					// The name is set before the dependency check, so that calls to the function
					// itself can be recognised.
					function.Name = functionName;
					// If the function calls another generated function that the adapter does not
					// hold yet, it is moved to the end of the queue and this entity type is skipped
					// for now. Calls to itself are handled below and do not requeue it. After a whole
					// pass of the queue with nothing created, it is built as it is.
					if (requeuedInARow <= sortedRecursiveCalls.Count && recursiveCalls[function].Any(x => x.Name != functionName && !GetSqlAdapter().Functions.ContainsKey(x.Scheme + "." + x.Name))) {
						// Once requeues outnumber the queue length, the check is skipped and
						// functions are created anyway. This makes the loop end even with circular
						// dependencies.
						requeuedInARow++;
						sortedRecursiveCalls.Add(firstFunction);
						// Leaves the loop over types. The requeued entry is retried when it
						// reaches the front again.
						break;
					}

					// Список параметров поставщиков строим, непосредственно перед добавлением в рекурсивную таблицу
					foreach (var sqlFunctionRecursiveCall in recursiveCalls[function]) {
						var parametersPrefix = sqlFunctionRecursiveCall.ParametersPrefix;
						// Arguments are rebuilt each time from the callee's current parameters.
						sqlFunctionRecursiveCall.Parameters = new ExtendableList<SqlStatement>();
						// A self-call takes its parameters from the function being built, since
						// the adapter does not hold that function yet.
						if (sqlFunctionRecursiveCall.Name == functionName)
							ProvideRecursiveFunctionParameters(function, parametersPrefix, sqlFunctionRecursiveCall);
						else
							ProvideRecursiveFunctionParameters(GetSqlAdapter().Functions[sqlFunctionRecursiveCall.Scheme + "." + sqlFunctionRecursiveCall.Name], parametersPrefix, sqlFunctionRecursiveCall);
					}

					// Set again here, so that every created function, including the NULL default,
					// is inline exactly when the property is an array.
					function.InlineFunction = MetaPropertyHelper.IsArrayTypeProperty(currentProperty);
					try {
						GetSqlAdapter().CreateFunction(function);
					}
					catch (ModelStorageException) {
						Logger.Error(Resources.ProvideStructureMessage_UnableToCreateFormulaInTypeForProperty, currentProperty.GetCaption(), keyValuePair.GetCaption());
					}
					// Progress was made, so queued functions get a full new pass before creation
					// is forced.
					requeuedInARow = 0;
				}
			}

			return true;
		}

		#endregion IStructureProvider

		#endregion Public

		#endregion Methods
	}
}
