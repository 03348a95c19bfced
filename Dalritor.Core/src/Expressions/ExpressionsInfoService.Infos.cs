/*
 * Builds the catalog of the expression language and answers type questions about parse-tree nodes
 * from it. Initialize must run first: it reads the model once through the data-structure service,
 * builds the shared result types from it, and replaces _infos with one entry per expression class
 * plus supporting entries for constant rules. GetExpressionTypeFunction finds the type of a
 * function's argument. It walks down from that argument's parse node to the first node the catalog
 * recognises and lets that entry work out the type. The InList entry's parameter list uses it to
 * type the list from the tested value.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.FileExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.LogicalExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Expressions.ParserStack;

namespace Dalritor.Core.Expressions
{
    /// <summary>
    /// The catalog of the expression language: for each expression class the grammar rule that holds
    /// its keyword, the keyword tokens (the first one is what ExpressionSerializerVisitor writes),
    /// its result type and its category.
    /// </summary>
    public partial class ExpressionsInfoService
    {
        /// <summary>
        /// The only source of the model. It is read only inside Initialize, so every type in the
        /// catalog belongs to the model as it was when Initialize last ran; a later change to the
        /// model is not seen until Initialize runs again.
        /// </summary>
        private readonly IDataStructService _dataStructService;

        /// <summary>
        /// Starts empty, so any lookup made before Initialize finds no entry. Initialize assigns a
        /// new list instead of adding to this one, so calling it twice leaves a single entry per
        /// class, never duplicates.
        /// </summary>
        private List<ExpressionInfoItem> _infos = new List<ExpressionInfoItem>();

        /// <summary>
        /// Only stores the service and reads no model, so the object can be created before the
        /// model is available; the catalog is filled later by Initialize.
        /// </summary>
        public ExpressionsInfoService(IDataStructService dataStructService)
        {
            // Kept for Initialize, which is where the model is actually fetched.
            _dataStructService = dataStructService;
        }

        /// <summary>
        /// Fills the catalog. Several entries share a grammar rule (EqualOp and NotEqualOp are both
        /// equality_expression), and a token can appear in more than one entry: OP_MATH_MAX_LARGE
        /// starts both MathMaxFunction (function_container) and ListMaxFunction
        /// (list_new_function_linq_items). So an entry is told apart only by its rule and its
        /// tokens taken together. When adding a keyword, check both against the existing rows.
        /// </summary>
        public void Initialize()
        {
            // Fetched once, so every type built below refers to the same model instance.
            var model = _dataStructService.GetModel();
            // Result type of every comparison, equality and logical operation, and of the boolean
            // functions and boolean constants.
            var boolean = ExpressionType.GetBooleanType(model);
            // Result of the arithmetic operations, the math functions and the numeric list
            // aggregates (sum, average). It also types the double constant rule.
            var number = ExpressionType.GetNumberType(model);
            // Used where the result is a count or an index: sign, string length, substring index,
            // date differences, list count and position, array intersect size, file size, and
            // integer constants.
            var integer = ExpressionType.GetIntType(model);
            // Result of the string functions, string concatenation, pattern, object link, list
            // description and the string constant rule.
            var text = ExpressionType.GetStringType(model);
            // Result of the date functions and of every date-add function, and the type of both
            // date constant rules.
            var date = ExpressionType.GetDateType(model);
            // Result of the span-between functions and the type of time-span constants; the
            // TimeSpan part extractors give number, not this type.
            var timeSpan = ExpressionType.GetTimeSpanType(model);
            // The only type built without the model. It is used where the result depends on the
            // arguments: If, Switch, Case, null coalescing, the list item functions and MultyList.
            var any = ExpressionType.AnyType();
            // A list whose elements are any object of the model; it is the result type of the
            // list-building functions (aggregate array, by type, referenced, sibling).
            var list = ExpressionType.ListEntityType(ExpressionType.AnyObject(model));
            // An array of any model object; the result of ArrayIntersectExtract and
            // CreateArrayByCondition.
            var array = ExpressionType.ArrayEntityType(ExpressionType.AnyObject(model));

            // Shorthand for the category of most function rows; NullCoalescingFunction also
            // carries it, although its rule is an operator rule.
            const ExpressionCategory function = ExpressionCategory.Function;
            // Category of the list-building and list-reading rows. Array rows use
            // ExpressionCategory.ArrayFunction instead and carry no Function flag.
            const ExpressionCategory listFunction = ExpressionCategory.ListFunction;

            // The elements of a MultyList take the type that the function around the list expects
            // at the list's place, e.g. the type of the tested value of InList.
            var listElement = new List<ExpressionInfoItemParameter>
            {
                new ExpressionInfoItemParameter("Элементы", null, GetListParameterExpressionTypeFromOutterContext)
            };
            // InList(value, MultyList(...)): the list holds values of the type of the tested value.
            var inListParameters = new List<ExpressionInfoItemParameter>
            {
                new ExpressionInfoItemParameter("Значение", null, any),
                new ExpressionInfoItemParameter("Список", null, (element, context) => GetExpressionTypeFunction(element, 0, context))
            };

            // Each operation row joins a kind flag (Boolean, Equality, Compare, Arithmetic) with
            // Operation, and each multi-operand row joins a Multy kind with Multy, so a caller can
            // test either flag. Three rows pass extra arguments after -1. MultyList gets
            // listElement, whose element type comes from the enclosing function. InList gets
            // inListParameters: its second parameter's type is GetExpressionTypeFunction(element,
            // 0, context), the type of the tested value. FromModel gets
            // GetDataEntityTypeOfFirstParameter. Constant rows go through CreateSupporting with no
            // class and no token.
            _infos = new List<ExpressionInfoItem>
            {
                // operations
                ExpressionInfoItem.Create(DalritorExpression.RULE_conditional_or_expression, typeof(OrOpExpression), boolean, ExpressionCategory.Boolean | ExpressionCategory.Operation, DalritorLexer.OP_OR),
                ExpressionInfoItem.Create(DalritorExpression.RULE_conditional_and_expression, typeof(AndOpExpression), boolean, ExpressionCategory.Boolean | ExpressionCategory.Operation, DalritorLexer.OP_AND),
                ExpressionInfoItem.Create(DalritorExpression.RULE_unary_expression_not_plus_minus, typeof(NotOpExpression), boolean, ExpressionCategory.Boolean | ExpressionCategory.Operation, DalritorLexer.OP_NOT),
                ExpressionInfoItem.Create(DalritorExpression.RULE_equality_expression, typeof(EqualOpExpression), boolean, ExpressionCategory.Equality | ExpressionCategory.Operation, DalritorLexer.OP_EQ),
                ExpressionInfoItem.Create(DalritorExpression.RULE_equality_expression, typeof(NotEqualOpExpression), boolean, ExpressionCategory.Equality | ExpressionCategory.Operation, DalritorLexer.OP_NE),
                ExpressionInfoItem.Create(DalritorExpression.RULE_relational_expression, typeof(LessOpExpression), boolean, ExpressionCategory.Compare | ExpressionCategory.Operation, DalritorLexer.OP_LT),
                ExpressionInfoItem.Create(DalritorExpression.RULE_relational_expression, typeof(LessOrEqualOpExpression), boolean, ExpressionCategory.Compare | ExpressionCategory.Operation, DalritorLexer.OP_LE),
                ExpressionInfoItem.Create(DalritorExpression.RULE_relational_expression, typeof(MoreOpExpression), boolean, ExpressionCategory.Compare | ExpressionCategory.Operation, DalritorLexer.OP_GT),
                ExpressionInfoItem.Create(DalritorExpression.RULE_relational_expression, typeof(MoreOrEqualOpExpression), boolean, ExpressionCategory.Compare | ExpressionCategory.Operation, DalritorLexer.OP_GE),
                ExpressionInfoItem.Create(DalritorExpression.RULE_additive_expression, typeof(AddOpExpression), number, ExpressionCategory.Arithmetic | ExpressionCategory.Operation, DalritorLexer.CH_ADD),
                ExpressionInfoItem.Create(DalritorExpression.RULE_additive_expression, typeof(SubOpExpression), number, ExpressionCategory.Arithmetic | ExpressionCategory.Operation, DalritorLexer.CH_SUB),
                ExpressionInfoItem.Create(DalritorExpression.RULE_multiplicative_expression, typeof(MulOpExpression), number, ExpressionCategory.Arithmetic | ExpressionCategory.Operation, DalritorLexer.CH_MUL),
                ExpressionInfoItem.Create(DalritorExpression.RULE_multiplicative_expression, typeof(DivOpExpression), number, ExpressionCategory.Arithmetic | ExpressionCategory.Operation, DalritorLexer.CH_DIV),
                ExpressionInfoItem.Create(DalritorExpression.RULE_multiplicative_expression, typeof(MathModFunction), number, ExpressionCategory.Arithmetic | ExpressionCategory.Operation, new[] { DalritorLexer.OP_MATH_MOD, DalritorLexer.CH_MOD }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_string_relation_expression, typeof(StringLikeExpression), boolean, ExpressionCategory.Compare | ExpressionCategory.Operation, DalritorLexer.OP_LIKE),
                ExpressionInfoItem.Create(DalritorExpression.RULE_string_relation_expression, typeof(StringIncludeExpression), boolean, ExpressionCategory.Compare | ExpressionCategory.Operation, DalritorLexer.OP_OCCURS),
                ExpressionInfoItem.Create(DalritorExpression.RULE_string_relation_expression, typeof(StringContainsIgnoreCaseExpression), boolean, ExpressionCategory.Compare | ExpressionCategory.Operation, DalritorLexer.OP_OCCURS_IC),
                ExpressionInfoItem.Create(DalritorExpression.RULE_string_relation_expression, typeof(OktmoIncludesExpression), boolean, ExpressionCategory.Compare | ExpressionCategory.Operation, DalritorLexer.OP_OKTMO_INCLUDES),
                ExpressionInfoItem.Create(DalritorExpression.RULE_in, typeof(InExpression), boolean, ExpressionCategory.Compare | ExpressionCategory.Operation, DalritorLexer.OP_IN),
                ExpressionInfoItem.Create(DalritorExpression.RULE_betweenOp, typeof(BetweenOpExpression), boolean, ExpressionCategory.Compare | ExpressionCategory.Operation, DalritorLexer.OP_BETWEEN),
                ExpressionInfoItem.Create(DalritorExpression.RULE_null_coalescing_expression, typeof(NullCoalescingFunction), any, function, new[] { DalritorLexer.OP_NULL_COALESCING, DalritorLexer.OP_COALESCING }),

                // multi-operand expressions
                ExpressionInfoItem.Create(DalritorExpression.RULE_multiExpression, typeof(MultyAddExpression), number, ExpressionCategory.MultyArithmetic | ExpressionCategory.Multy, DalritorLexer.OP_MULTY_ADD),
                ExpressionInfoItem.Create(DalritorExpression.RULE_multiExpression, typeof(MultyMulExpression), number, ExpressionCategory.MultyArithmetic | ExpressionCategory.Multy, DalritorLexer.OP_MULTY_MUL),
                ExpressionInfoItem.Create(DalritorExpression.RULE_multiExpression, typeof(MultyAndExpression), boolean, ExpressionCategory.MultyBoolean | ExpressionCategory.Multy, DalritorLexer.OP_MULTY_AND),
                ExpressionInfoItem.Create(DalritorExpression.RULE_multiExpression, typeof(MultyOrExpression), boolean, ExpressionCategory.MultyBoolean | ExpressionCategory.Multy, DalritorLexer.OP_MULTY_OR),
                ExpressionInfoItem.Create(DalritorExpression.RULE_multiExpression, typeof(MultyConcatStringExpression), text, ExpressionCategory.MultyArithmetic | ExpressionCategory.Multy, DalritorLexer.OP_MULTY_STRING),
                ExpressionInfoItem.Create(DalritorExpression.RULE_multiExpression, typeof(MultyListExpression), any, ExpressionCategory.MultyList | ExpressionCategory.Multy, DalritorLexer.OP_MULTY_LIST, -1, listElement),

                // logic
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(IfFunction), any, function, new[] { DalritorLexer.OP_IF, DalritorLexer.OP_IF_LARGE }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_new_function_string, typeof(SwitchFunction), any, function, DalritorLexer.OP_SWITCH),
                ExpressionInfoItem.Create(DalritorExpression.RULE_new_function_string, typeof(SwitchSearchFunction), any, function, DalritorLexer.OP_SWITCH_SEARCH),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_string, typeof(CaseFunction), any, function, DalritorLexer.OP_CASE),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(InListFunction), boolean, function, DalritorLexer.OP_IN_LIST, -1, inListParameters),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(NotNullFunction), boolean, function, DalritorLexer.OP_NOT_NULL),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(NullFunction), any, function, new[] { DalritorLexer.OP_NULL_LARGE, DalritorLexer.OP_NULL }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(IsUserInRoleFunction), boolean, function, DalritorLexer.OP_IS_USER_IN_ROLE),

                // objects
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(CurrentUserFunction), ExpressionType.AnyObject(model), function, DalritorLexer.OP_CURRENT_USER),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(ContainerFunction), ExpressionType.AnyObject(model), function, DalritorLexer.OP_CONTAINER),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(ObjectTypeFunction), ExpressionType.DataEntityType(any), function, DalritorLexer.OP_GET_OBJECT_TYPE),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(FromModelFunction), ExpressionType.DataEntityType(any), function, DalritorLexer.OP_FROM_MODEL, -1, null, GetDataEntityTypeOfFirstParameter),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(GetObjectLinkFunction), text, function, DalritorLexer.OP_GET_OBJECT_LINK),
                ExpressionInfoItem.Create(DalritorExpression.RULE_propertyType, typeof(PropertyTypeFunction), ExpressionType.DataEntityType(any), function, DalritorLexer.OP_GET_PROPERTY_TYPE),
                ExpressionInfoItem.Create(DalritorExpression.RULE_valueFromChildOld, typeof(ValueFromChildFunction), any, function, new[] { DalritorLexer.OP_VALUE_FROM_CHILD, DalritorLexer.OP_CAST }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_pattern, typeof(PatternFunction), text, function, new[] { DalritorLexer.PATTERN_START, DalritorLexer.PATTERN_START_OLD }),

                // mathematics
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(MathAbsFunction), number, function, new[] { DalritorLexer.OP_MATH_ABS_LARGE, DalritorLexer.OP_MATH_ABS }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(MathSignFunction), integer, function, new[] { DalritorLexer.OP_MATH_SIGN_LARGE, DalritorLexer.OP_MATH_SIGN }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(MathRoundFunction), number, function, DalritorLexer.OP_MATH_ROUND),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(MathPowerFunction), number, function, DalritorLexer.OP_MATH_POWER),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(MathMaxFunction), number, function, new[] { DalritorLexer.OP_MATH_MAX_LARGE, DalritorLexer.OP_MATH_MAX }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(MathMinFunction), number, function, new[] { DalritorLexer.OP_MATH_MIN_LARGE, DalritorLexer.OP_MATH_MIN }),

                // strings
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_string, typeof(StringToLowerFunction), text, function, DalritorLexer.OP_STRING_LCASE),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_string, typeof(StringToUpperFunction), text, function, DalritorLexer.OP_STRING_UCASE),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_string, typeof(StringLengthFunction), integer, function, new[] { DalritorLexer.OP_STRING_LENGTH_LARGE, DalritorLexer.OP_STRING_LENGTH }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_string, typeof(ToStringFunction), text, function, DalritorLexer.OP_TO_STRING),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_string, typeof(StringFormatFunction), text, function, DalritorLexer.OP_STRING_FORMAT),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_string, typeof(StringTrimRightFunction), text, function, DalritorLexer.OP_STRING_TRIM_RIGHT),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_string, typeof(StringConcatWithDelimeterExpression), text, function, DalritorLexer.OP_STRING_CONCAT_WITH_DELIMETER),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_string, typeof(StringLeftChars), text, function, new[] { DalritorLexer.OP_STRING_LEFT_CHARS_LARGE, DalritorLexer.OP_STRING_LEFT_CHARS }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_string, typeof(StringRightChars), text, function, new[] { DalritorLexer.OP_STRING_RIGHT_CHARS_LARGE, DalritorLexer.OP_STRING_RIGHT_CHARS }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_string, typeof(StringSubstringIndex), integer, function, DalritorLexer.OP_STRING_SUBSTRING_INDEX),

                // dates and durations
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(DateTimeNowFunction), date, function, new[] { DalritorLexer.OP_DATETIME_NOW_LARGE, DalritorLexer.OP_DATETIME_NOW }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(DateTimeNowDateFunction), date, function, new[] { DalritorLexer.OP_DATETIME_NOW_DATE_LARGE, DalritorLexer.OP_DATETIME_NOW_DATE }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(DateTimeDateFunction), date, function, new[] { DalritorLexer.OP_DATETIME_DATE_LARGE, DalritorLexer.OP_DATETIME_DATE }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(DateTimeDayFunction), integer, function, new[] { DalritorLexer.OP_DATETIME_DAY_LARGE, DalritorLexer.OP_DATETIME_DAY }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(DateTimeMonthFunction), integer, function, new[] { DalritorLexer.OP_DATETIME_MONTH_LARGE, DalritorLexer.OP_DATETIME_MONTH }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(DateTimeYearFunction), integer, function, new[] { DalritorLexer.OP_DATETIME_YEAR_LARGE, DalritorLexer.OP_DATETIME_YEAR }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(DateTimeFirstDateOfMonthFunction), date, function, DalritorLexer.OP_DATETIME_FIRSTDATEOFMONTH),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(DateTimeFirstDateOfQuarterFunction), date, function, DalritorLexer.OP_DATETIME_FIRSTDATEOFQUARTER),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(DateTimeFirstDateOfYearFunction), date, function, DalritorLexer.OP_DATETIME_FIRSTDATEOFYEAR),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(DateTimeLastDateOfMonthFunction), date, function, DalritorLexer.OP_DATETIME_LASTDATEOFMONTH),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(DateTimeLastDateOfQuarterFunction), date, function, DalritorLexer.OP_DATETIME_LASTDATEOFQUARTER),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(DateTimeLastDateOfYearFunction), date, function, DalritorLexer.OP_DATETIME_LASTDATEOFYEAR),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(DateTimeDayCountFunction), integer, function, new[] { DalritorLexer.OP_DATETIME_DAYSBETWEEN_LARGE, DalritorLexer.OP_DATETIME_DAYSBETWEEN }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(DateTimeHourCountFunction), integer, function, new[] { DalritorLexer.OP_DATETIME_HOURSBETWEEN_LARGE, DalritorLexer.OP_DATETIME_HOURSBETWEEN }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(DateTimeWorkdayCountFunction), integer, function, new[] { DalritorLexer.OP_DATETIME_WORKDAYSBETWEEN_LARGE, DalritorLexer.OP_DATETIME_WORKDAYSBETWEEN }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(DateTimeYearsCountFunction), integer, function, new[] { DalritorLexer.OP_DATETIME_YEARSBETWEEN_LARGE, DalritorLexer.OP_DATETIME_YEARSBETWEEN }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(DateTimeMonthsCountFunction), integer, function, new[] { DalritorLexer.OP_DATETIME_MONTHSBETWEEN_LARGE, DalritorLexer.OP_DATETIME_MONTHSBETWEEN }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(DateTimeDayCountSpanFunction), timeSpan, function, new[] { DalritorLexer.OP_DATETIME_DAYSSPANBETWEEN_LARGE, DalritorLexer.OP_DATETIME_DAYSSPANBETWEEN }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(DateTimeDifferenceFunction), timeSpan, function, new[] { DalritorLexer.OP_DATETIME_SPAN_BETWEEN_LARGE, DalritorLexer.OP_DATETIME_SPAN_BETWEEN }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(DateTimeWorkdayCountSpanFunction), timeSpan, function, new[] { DalritorLexer.OP_DATETIME_WORKDAYSSPANBETWEEN_LARGE, DalritorLexer.OP_DATETIME_WORKDAYSSPANBETWEEN }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(DateTimeYearsCountSpanFunction), timeSpan, function, new[] { DalritorLexer.OP_DATETIME_YEARSSPANBETWEEN_LARGE, DalritorLexer.OP_DATETIME_YEARSSPANBETWEEN }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(DurationToSecondsExpression), number, function, new[] { DalritorLexer.OP_DURATION_TO_SECONDS_LARGE, DalritorLexer.OP_DURATION_TO_SECONDS }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(TimeSpanDaysFunction), number, function, new[] { DalritorLexer.OP_TIMESPAN_DAYS_LARGE, DalritorLexer.OP_TIMESPAN_DAYS }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(TimeSpanHoursFunction), number, function, new[] { DalritorLexer.OP_TIMESPAN_HOURS_LARGE, DalritorLexer.OP_TIMESPAN_HOURS }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(TimeSpanMinutesFunction), number, function, new[] { DalritorLexer.OP_TIMESPAN_MINUTES_LARGE, DalritorLexer.OP_TIMESPAN_MINUTES }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(TimeSpanSecondsFunction), number, function, new[] { DalritorLexer.OP_TIMESPAN_SECONDS_LARGE, DalritorLexer.OP_TIMESPAN_SECONDS }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_dateTimeAddExpression, typeof(DateTimeAddDaysFunction), date, function, new[] { DalritorLexer.OP_DATETIME_ADDDAYS_LARGE, DalritorLexer.OP_DATETIME_ADDDAYS }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_dateTimeAddExpression, typeof(DateTimeAddMonthsFunction), date, function, new[] { DalritorLexer.OP_DATETIME_ADDMONTHS_LARGE, DalritorLexer.OP_DATETIME_ADDMONTHS }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_dateTimeAddExpression, typeof(DateTimeAddQuartersFunction), date, function, new[] { DalritorLexer.OP_DATETIME_ADDQUARTERS_LARGE, DalritorLexer.OP_DATETIME_ADDQUARTERS }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_dateTimeAddExpression, typeof(DateTimeAddYearsFunction), date, function, new[] { DalritorLexer.OP_DATETIME_ADDYEARS_LARGE, DalritorLexer.OP_DATETIME_ADDYEARS }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_dateTimeAddExpression, typeof(DateTimeAddDurationFunction), date, function, new[] { DalritorLexer.OP_DATETIME_ADD_LARGE, DalritorLexer.OP_DATETIME_ADD }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_dateTimeAddExpression, typeof(DateTimeAddYearsDurationExpression), date, function, new[] { DalritorLexer.OP_DATETIME_DURATION_ADD_YEARS_LARGE, DalritorLexer.OP_DATETIME_DURATION_ADD_YEARS }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_dateTimeAddExpression, typeof(DateTimeAddTimeIntervalFunction), date, function, new[] { DalritorLexer.OP_DATETIME_ADD_TIME_INTERVAL_LARGE, DalritorLexer.OP_DATETIME_ADD_TIME_INTERVAL }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_dateTimeAddExpression, typeof(DateTimeAddWorkdaysFunction), date, function, new[] { DalritorLexer.OP_DATETIME_ADD_WORKDAYS_LARGE, DalritorLexer.OP_DATETIME_ADD_WORKDAYS }),

                // files
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(FileAuthorExpression), text, function, DalritorLexer.OP_FILE_AUTHOR),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(FileCreatedAtExpression), date, function, DalritorLexer.OP_FILE_CREATED_AT),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(FileExtensionExpression), text, function, DalritorLexer.OP_FILE_EXTENSION),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(FileMimeTypeExpression), text, function, DalritorLexer.OP_FILE_MIME_TYPE),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(FileNameExpression), text, function, DalritorLexer.OP_FILE_NAME),
                ExpressionInfoItem.Create(DalritorExpression.RULE_function_container, typeof(FileSizeExpression), integer, function, DalritorLexer.OP_FILE_SIZE),

                // arrays
                ExpressionInfoItem.Create(DalritorExpression.RULE_arrayContains, typeof(ArrayContainsFunction), boolean, ExpressionCategory.ArrayFunction, DalritorLexer.OP_ARRAY_CONTAINS),
                ExpressionInfoItem.Create(DalritorExpression.RULE_arrayIntersectSize, typeof(ArrayIntersectSizeFunction), integer, ExpressionCategory.ArrayFunction, DalritorLexer.OP_ARRAY_INTERSECT_SIZE),
                ExpressionInfoItem.Create(DalritorExpression.RULE_arrayIntersectNotEmpty, typeof(ArrayIntersectNotEmptyFunction), boolean, ExpressionCategory.ArrayFunction, DalritorLexer.OP_ARRAY_INTERSECT_NOT_EMPTY),
                ExpressionInfoItem.Create(DalritorExpression.RULE_arrayIntersectExtract, typeof(ArrayIntersectExtractFunction), array, ExpressionCategory.ArrayFunction, DalritorLexer.OP_ARRAY_INTERSECT_EXTRACT),
                ExpressionInfoItem.Create(DalritorExpression.RULE_list_function_container, typeof(CreateArrayByConditionFunction), array, ExpressionCategory.ArrayFunction, DalritorLexer.OP_CREATE_ARRAY_BY_CONDITION),

                // lists
                ExpressionInfoItem.Create(DalritorExpression.RULE_aggregate_new_array, typeof(CreateArrayListFunction), list, listFunction, new[] { DalritorLexer.OP_AGGREGATE_ARRAY, DalritorLexer.OP_CREATE_ARRAY_LIST }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_aggregate_new_type, typeof(CreateByTypeListFunction), list, listFunction, new[] { DalritorLexer.OP_AGGREGATE_BY_TYPE, DalritorLexer.OP_CREATE_BY_TYPE_LIST }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_list_function_container, typeof(CreateReferencedListFunction), list, listFunction, DalritorLexer.OP_CREATE_REFERENCED_LIST),
                ExpressionInfoItem.Create(DalritorExpression.RULE_list_function_container, typeof(CreateSiblingListFunction), list, listFunction, DalritorLexer.OP_CREATE_SIBLING_LIST),
                ExpressionInfoItem.Create(DalritorExpression.RULE_list_new_function_linq_items, typeof(ListFirstFunction), any, listFunction, new[] { DalritorLexer.OP_LIST_FIRST_LARGE, DalritorLexer.OP_LIST_FIRST }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_list_new_function_linq_items, typeof(ListLastFunction), any, listFunction, new[] { DalritorLexer.OP_LIST_LAST_LARGE, DalritorLexer.OP_LIST_LAST }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_list_new_function_linq_items, typeof(ListNextFunction), any, listFunction, new[] { DalritorLexer.OP_LIST_NEXT_LARGE, DalritorLexer.OP_LIST_NEXT }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_list_new_function_linq_items, typeof(ListPrevFunction), any, listFunction, new[] { DalritorLexer.OP_LIST_PREV_LARGE, DalritorLexer.OP_LIST_PREV }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_list_new_function_linq_items, typeof(ListStartFunction), any, listFunction, new[] { DalritorLexer.OP_LIST_START_LARGE, DalritorLexer.OP_LIST_START }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_list_new_function_linq_items, typeof(ListMaxFunction), any, listFunction, new[] { DalritorLexer.OP_MATH_MAX_LARGE, DalritorLexer.OP_LIST_MAX }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_list_new_function_linq_items, typeof(ListMinFunction), any, listFunction, new[] { DalritorLexer.OP_MATH_MIN_LARGE, DalritorLexer.OP_LIST_MIN }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_list_new_function_linq_items, typeof(ListFirstItemFunction), ExpressionType.AnyObject(model), listFunction, new[] { DalritorLexer.OP_LIST_FIRST_ITEM_LARGE, DalritorLexer.OP_LIST_FIRST_ITEM }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_list_new_function_linq_items, typeof(ListLastItemFunction), ExpressionType.AnyObject(model), listFunction, new[] { DalritorLexer.OP_LIST_LAST_ITEM_LARGE, DalritorLexer.OP_LIST_LAST_ITEM }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_list_new_function_linq_items, typeof(ListCountFunction), integer, listFunction, new[] { DalritorLexer.OP_LIST_COUNT_LARGE, DalritorLexer.OP_LIST_COUNT }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_list_new_function_linq_items, typeof(ListItemPositionFunction), integer, listFunction, new[] { DalritorLexer.OP_LIST_ITEM_POSITION_LARGE, DalritorLexer.OP_LIST_ITEM_POSITION }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_list_new_function_linq_items, typeof(ListContainsFunction), boolean, listFunction, new[] { DalritorLexer.OP_LIST_CONTAINS_LARGE, DalritorLexer.OP_LIST_CONTAINS }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_list_new_function_linq_items, typeof(ListAllFunction), boolean, listFunction, new[] { DalritorLexer.OP_LIST_ALL_LARGE, DalritorLexer.OP_LIST_ALL }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_list_new_function_linq_items, typeof(ListAnyFunction), boolean, listFunction, new[] { DalritorLexer.OP_LIST_ANY_LARGE, DalritorLexer.OP_LIST_ANY }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_list_new_function_linq_items, typeof(ListSumFunction), number, listFunction, new[] { DalritorLexer.OP_LIST_SUM_LARGE, DalritorLexer.OP_LIST_SUM }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_list_new_function_linq_items, typeof(ListAverageFunction), number, listFunction, new[] { DalritorLexer.OP_LIST_AVERAGE_LARGE, DalritorLexer.OP_LIST_AVERAGE }),
                ExpressionInfoItem.Create(DalritorExpression.RULE_listToDescriptionFunction_new, typeof(ListToDescriptionFunction), text, listFunction, new[] { DalritorLexer.OP_LIST_TO_DESCRIPTION_LARGE, DalritorLexer.OP_LIST_TO_DESCRIPTION }),

                // constants: their rules carry the type, whatever token they start with
                ExpressionInfoItem.CreateSupporting(DalritorExpression.RULE_intConst, integer, ExpressionCategory.Other),
                ExpressionInfoItem.CreateSupporting(DalritorExpression.RULE_newDoubleConst, number, ExpressionCategory.Other),
                ExpressionInfoItem.CreateSupporting(DalritorExpression.RULE_stringConstant, text, ExpressionCategory.Other),
                ExpressionInfoItem.CreateSupporting(DalritorExpression.RULE_boolean_string, boolean, ExpressionCategory.Other),
                ExpressionInfoItem.CreateSupporting(DalritorExpression.RULE_datetimeConst, date, ExpressionCategory.Other),
                ExpressionInfoItem.CreateSupporting(DalritorExpression.RULE_datetimeConstISO, date, ExpressionCategory.Other),
                ExpressionInfoItem.CreateSupporting(DalritorExpression.RULE_timeSpanConst, timeSpan, ExpressionCategory.Other),
                ExpressionInfoItem.CreateSupporting(DalritorExpression.RULE_timeConst, ExpressionType.GetTimeType(model), ExpressionCategory.Other),
                ExpressionInfoItem.CreateSupporting(DalritorExpression.RULE_colorHexConst, ExpressionType.GetColorType(model), ExpressionCategory.Other),
                ExpressionInfoItem.CreateSupporting(DalritorExpression.RULE_iconConst, ExpressionType.GetIconType(model), ExpressionCategory.Other),
                ExpressionInfoItem.CreateSupporting(DalritorExpression.RULE_hoursDurationConst, ExpressionType.GetHoursDurationType(model), ExpressionCategory.Other),
                ExpressionInfoItem.CreateSupporting(DalritorExpression.RULE_yearsDurationConst, ExpressionType.GetYearsDurationType(model), ExpressionCategory.Other)
            };
        }

        /// <summary>
        /// The type of the paramNum-th rule below the element (tokens are skipped). Rules that only
        /// pass their single child on (expression, additive_expression, ...) are followed down to
        /// the first rule that the catalog knows; an unknown one gives AnyType.
        /// </summary>
        private ExpressionType GetExpressionTypeFunction(RulePareserTreeElement element, int paramNum, EntityTypeContext context)
        {
            // Index paramNum counts rule children only, per the summary; for InList, index 0 is
            // the tested value. The result may be null, and the loop treats that as reaching no
            // known rule.
            var parameter = element.GetRuleParameter(paramNum);
            // Each pass either returns a type, steps one level down into a single child rule, or
            // sets parameter to null. The tree is finite, so the walk ends after at most as many
            // passes as the node's depth.
            while (parameter != null)
            {
                // Tried before descending, so the highest node the catalog recognises decides the
                // type. A node that holds an operation, such as an additive node with a CH_ADD
                // token, is typed by that operation (number) instead of by its operands.
                var info = GetWithAnyLexemMatchingOrSupporting(parameter);
                // The type comes from the entry's own GetRealExpressionTypeFunction, given the
                // matched node and the context. Entries built with a type function (FromModel,
                // MultyList, InList) can therefore work their type out from the node instead of
                // only their fixed result type.
                if (info != null)
                    return info.GetRealExpressionTypeFunction(parameter, context);

                // Only rule children count here; tokens such as parentheses or operator symbols
                // are filtered out.
                var rules = parameter.Elements.OfType<RulePareserTreeElement>().ToList();
                // A step down happens only when the node is a pure pass-through: one element, and
                // that element a rule. Example: an expression node whose sole element is a
                // stringConstant rule steps to it, and the supporting entry gives text. A node
                // holding a rule and a token has Elements.Count 2, so the walk stops, although
                // rules.Count is 1. A node whose one element is a token has rules.Count 0, so the
                // walk also stops.
                parameter = rules.Count == 1 && parameter.Elements.Count == 1 ? rules[0] : null;
            }

            // Reached when the parameter was missing or the walk hit a node that is neither in the
            // catalog nor a pass-through; callers receive AnyType rather than null.
            return ExpressionType.AnyType();
        }
    }
}
