/*
 * Keeps a per-model catalogue that tells an expression editor which value types each expression
 * class returns and accepts, and infers the possible type of a built expression tree. The
 * constructor first resolves the basic types from the model's entity types. It then registers the
 * expression classes through SetData into a dictionary keyed by CustomType, and maps CLR types and
 * type names to expression types through SetBaseType. GetCode, GetReturnType, GetArgType,
 * GetCategory and GetUnitOfMeasureTypeAction read that dictionary and fall back to neutral values
 * for unregistered classes. GetPossibleType walks an expression recursively, using GetObjectType
 * for constants and properties, and the GetConvertToType/GetConvertFromType pair to widen numeric
 * types so that int, decimal and float can stand in for one another.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.AggregateExpressions;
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
using Dalritor.Core.DataStruct.Exceptions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Icons;
using Dalritor.Core.DataStruct.Meta;

namespace Dalritor.Core.DataStruct.Editors.Expressions
{
    public class ExpressionHelper
    {
        /// <summary>
        /// Sentinel operation codes, all negative, so SetData's arity check (applied only to codes
        /// of zero and above) skips them. Non-negative codes equal a function's argument count, and
        /// the operator registrations use -1 with one argument type and -2 with two. GetArgType
        /// treats COMMON and EXT_FUNCTION codes alike: their arguments take the caller's expected
        /// type.
        /// </summary>
        public const int MULTY_OPERATION_CODE = -2147483646;
        public const int EMPTY_OPERATION_CODE = -2147483647;
        public const int COMMON_OPERATION_CODE = -2147483648;
        public const int EXT_FUNCTION_OPERATION_CODE = -2147483645;

        /// <summary>
        /// Per-class record built by SetData: operation code, result type, ordered argument types,
        /// editor category and the unit-of-measure action. All fields are readonly, so
        /// re-registering a class replaces the whole record rather than editing it.
        /// </summary>
        private class ExpressionData
        {
            public readonly UnitOfMeasureTypeAction UnitOfMeasureTypeAction;
            public readonly int Code;
            public readonly ExpressionType ReturnType;
            /// <summary>
            /// Indexed by argument position in GetArgType; it is empty for the variadic,
            /// Other-category and zero-argument registrations.
            /// </summary>
            public readonly List<ExpressionType> ArgTypes;
            public readonly ExpressionCategory Category;

            public ExpressionData(
                UnitOfMeasureTypeAction unitOfMeasureTypeAction,
                int code,
                ExpressionType returnType,
                List<ExpressionType> argTypes,
                ExpressionCategory category
            )
            {
                UnitOfMeasureTypeAction = unitOfMeasureTypeAction;
                Code = code;
                Category = category;

                ArgTypes = argTypes;
                ReturnType = returnType;
            }
        }

        /// <summary>
        /// Registration table keyed by the wrapped expression class. SetData assigns through the
        /// indexer, so a later registration of the same class replaces the earlier one. The
        /// reflected-type constructor relies on this to override ContainerFunction.
        /// </summary>
        private readonly Dictionary<CustomType, ExpressionData> _data = new Dictionary<CustomType, ExpressionData>();

        /// <summary>
        /// Filled only by the Type overload of SetBaseType, which also writes the type's short Name
        /// into _baseTypeNames. The string overload writes names alone, and
        /// GetObjectType(EntityType) checks the name map first.
        /// </summary>
        private readonly Dictionary<System.Type, ExpressionType> _baseTypes = new Dictionary<System.Type, ExpressionType>();
        private readonly Dictionary<string, ExpressionType> _baseTypeNames = new Dictionary<string, ExpressionType>();
        /// <summary>
        /// Types that GetPossibleType returns as-is instead of passing them through
        /// GetConvertFromType; the constructor adds the model's Text type here.
        /// </summary>
        private readonly List<ExpressionType> _disableExpandingTypes = new List<ExpressionType>();

        public ExpressionType EmptyType { get; }
        public ExpressionType BoolType { get; }
        public ExpressionType IntType { get; }
        public ExpressionType FloatType { get; }
        public ExpressionType DecimalType { get; }
        public ExpressionType StringType { get; }
        public ExpressionType DateType { get; }
        public ExpressionType DataTypeType { get; }
        public ExpressionType ColorType { get; }
        public ExpressionType ScheduleType { get; private set; }
        public ExpressionType EditorFormType { get; }
        public ExpressionType TimeSpanType { get; }
        public ExpressionType IconType { get; }
        public ExpressionType TimeType { get; }
        public ExpressionType DurationType { get; }
        public ExpressionType FileType { get; }
        public ExpressionType HoursDurationType { get; }
        public ExpressionType YearsDurationType { get; }
        public ExpressionType EventDurationType { get; }

        /// <summary>
        /// Composite and placeholder types used as argument and return slots rather than concrete
        /// values; EntityArrayType and ListEntityType wrap AnyType, so they stand for arrays and
        /// lists of any entity.
        /// </summary>
        public ExpressionType EntityArrayType { get; }
        public ExpressionType EntityObjectType { get; }
        public ExpressionType NumberType { get; }
        public ExpressionType ComparableType { get; }
        public ExpressionType ValueType { get; }
        public ExpressionType AggregatePropertyType { get; }
        public ExpressionType AggregateTypeType { get; }
        public ExpressionType AnyType { get; }
        public ExpressionType ListEntityType { get; }

        /// <summary>
        /// Order matters here. NumberType, ComparableType and ValueType are unions of the basic
        /// types, so those must be assigned first, and each SetData call reads the properties as
        /// they are at that moment. A registration whose code and argument count disagree throws
        /// ArgumentException, so such a mistake fails as soon as the helper is constructed.
        /// </summary>
        public ExpressionHelper(DataStruct.CustomModel.IModel model)
        {
            EmptyType = ExpressionType.Empty();
            BoolType = ExpressionType.EntityType(model.GetEntityType(typeof(bool).Name));
            // IntType unions the short, int and long entity types so that one slot accepts any of
            // the three; FloatType does the same for float and double.
            IntType = ExpressionType.GetConvertFromType(
                ExpressionType.EntityType(model.GetEntityType(typeof(short).Name)) |
                ExpressionType.EntityType(model.GetEntityType(typeof(int).Name)) |
                ExpressionType.EntityType(model.GetEntityType(typeof(long).Name))
            );
            FloatType = ExpressionType.GetConvertFromType(
                ExpressionType.EntityType(model.GetEntityType(typeof(float).Name)) |
                ExpressionType.EntityType(model.GetEntityType(typeof(double).Name))
            );
            DecimalType = ExpressionType.GetConvertFromType(ExpressionType.EntityType(model.GetEntityType(typeof(decimal).Name)));
            StringType = ExpressionType.GetConvertFromType(ExpressionType.EntityType(model.GetEntityType(typeof(string).Name)));
            DateType = ExpressionType.EntityType(model.GetEntityType(typeof(DateTime).Name));
            TimeType = ExpressionType.EntityType(model.GetEntityType("Time"));
            AggregatePropertyType = ExpressionType.AggregateProperty();
            AggregateTypeType = ExpressionType.AggregateType();
            AnyType = ExpressionType.AnyType();
            EntityObjectType = ExpressionType.AnyObject(model);
            EntityArrayType = ExpressionType.ArrayEntityType(AnyType);
            ListEntityType = ExpressionType.ListEntityType(AnyType);
            DataTypeType = ExpressionType.EntityType(model.GetEntityType("DataType"));
            ColorType = ExpressionType.EntityType(model.GetEntityType("Color"));
            ScheduleType = ExpressionType.EntityType(model.GetEntityType("Schedule"));
            EditorFormType = ExpressionType.EntityType(model.GetEntityType("EditorFormType"));
            TimeSpanType = ExpressionType.EntityType(model.GetEntityType("TimeSpan"));
            IconType = ExpressionType.EntityType(model.GetEntityType("Icon"));
            DurationType = ExpressionType.EntityType(model.GetEntityType("EventDuration"));
            FileType = ExpressionType.EntityType(model.GetEntityType("File"));

            HoursDurationType = ExpressionType.EntityType(model.GetEntityType("HoursDuration"));
            YearsDurationType = ExpressionType.EntityType(model.GetEntityType("YearsDuration"));
            EventDurationType = ExpressionType.EntityType(model.GetEntityType("EventDuration"));

            // Example: a slot typed ComparableType accepts integer, float, decimal, date, string
            // or time types; ValueType adds bool and the hours and years duration types on top of
            // that.
            NumberType = IntType | FloatType | DecimalType;
            ComparableType = NumberType | DateType | StringType | TimeType;
            ValueType = ComparableType | BoolType | HoursDurationType | YearsDurationType;

            // Text is registered under the name "$Text$" and put in _disableExpandingTypes, so
            // GetPossibleType hands it back without numeric widening.
            var textType = ExpressionType.EntityType(model.GetEntityType("Text"));
            SetBaseType("$Text$", textType);
            _disableExpandingTypes.Add(textType);

            // Вычислительные
            SetData(typeof(AndOpExpression), -2, BoolType, ExpressionCategory.Boolean, BoolType, BoolType);
            // Binary operators use code -2 and the unary NotOp uses -1. Because these codes are
            // negative, SetData does not compare them with the argument count, even though the
            // argument lists do match.
            SetData(typeof(OrOpExpression), -2, BoolType, ExpressionCategory.Boolean, BoolType, BoolType);
            SetData(typeof(NotOpExpression), -1, BoolType, ExpressionCategory.Boolean, BoolType);

            // Equality takes AnyType on both sides, so the registered argument types place no
            // restriction on the operands.
            SetData(typeof(EqualOpExpression), -2, BoolType, ExpressionCategory.Equality,
                AnyType, AnyType
            );
            SetData(typeof(NotEqualOpExpression), -2, BoolType, ExpressionCategory.Equality,
                AnyType, AnyType
            );

            SetData(typeof(StringLikeExpression), -2, BoolType, ExpressionCategory.Equality,
                StringType, StringType
            );
            SetData(typeof(StringIncludeExpression), -2, BoolType, ExpressionCategory.Equality,
                    StringType, StringType
            );
            SetData(typeof(StringContainsIgnoreCaseExpression), -2, BoolType, ExpressionCategory.Equality,
                    StringType, StringType
            );
            SetData(typeof(StringLikeExpression), -2, BoolType, ExpressionCategory.Equality,
                    StringType, StringType
            );
            SetData(typeof(OktmoIncludesExpression), -2, BoolType, ExpressionCategory.Equality,
                StringType, StringType);


            // This overload also records how units of measure combine. Comparisons, Add and Sub
            // record Equality, while Mul and Div record Multiplication and Division; registrations
            // made through the shorter overload get None.
            SetData(typeof(MoreOpExpression), UnitOfMeasureTypeAction.Equality, -2, BoolType, ExpressionCategory.Compare,
                ComparableType, ComparableType
            );
            SetData(typeof(LessOpExpression), UnitOfMeasureTypeAction.Equality, -2, BoolType, ExpressionCategory.Compare,
                ComparableType, ComparableType
            );
            SetData(typeof(MoreOrEqualOpExpression), UnitOfMeasureTypeAction.Equality, -2, BoolType, ExpressionCategory.Compare,
                ComparableType, ComparableType
            );
            SetData(typeof(LessOrEqualOpExpression), UnitOfMeasureTypeAction.Equality, -2, BoolType, ExpressionCategory.Compare,
                ComparableType, ComparableType
            );

            SetData(typeof(AddOpExpression), UnitOfMeasureTypeAction.Equality, -2, NumberType, ExpressionCategory.Arithmetic,
                NumberType, NumberType
            );
            SetData(typeof(SubOpExpression), UnitOfMeasureTypeAction.Equality, -2, NumberType, ExpressionCategory.Arithmetic,
                NumberType, NumberType
            );
            SetData(typeof(MulOpExpression), UnitOfMeasureTypeAction.Multiplication, -2, NumberType, ExpressionCategory.Arithmetic,
                NumberType, NumberType
            );
            // The registered result is FloatType | DecimalType without IntType, although both
            // operands may be any NumberType.
            SetData(typeof(DivOpExpression), UnitOfMeasureTypeAction.Division, -2, FloatType | DecimalType, ExpressionCategory.Arithmetic,
                NumberType, NumberType
            );

            // Мультивычислительные
            SetData(typeof(MultyAddExpression), UnitOfMeasureTypeAction.Equality, ExpressionHelper.MULTY_OPERATION_CODE, NumberType, ExpressionCategory.MultyArithmetic);
            // Variadic expressions use MULTY_OPERATION_CODE with no argument types. GetArgType
            // answers for them from special cases instead of ArgTypes: the caller's return type,
            // AnyType for string concatenation, or BoolType for And/Or.
            SetData(typeof(MultyConcatStringExpression), ExpressionHelper.MULTY_OPERATION_CODE, StringType, ExpressionCategory.MultyArithmetic);
            SetData(typeof(MultyMulExpression), UnitOfMeasureTypeAction.Multiplication, ExpressionHelper.MULTY_OPERATION_CODE, NumberType, ExpressionCategory.MultyArithmetic);
            SetData(typeof(MultyAndExpression), ExpressionHelper.MULTY_OPERATION_CODE, BoolType, ExpressionCategory.MultyBoolean);
            SetData(typeof(MultyOrExpression), ExpressionHelper.MULTY_OPERATION_CODE, BoolType, ExpressionCategory.MultyBoolean);
            SetData(typeof(MultyListExpression), ExpressionHelper.MULTY_OPERATION_CODE, AnyType, ExpressionCategory.MultyList);

            // Прочие операции
            SetData(typeof(EmptyExpression), ExpressionHelper.EMPTY_OPERATION_CODE, EmptyType, ExpressionCategory.Other);
            // Property references, constants and report parameters carry COMMON_OPERATION_CODE
            // with AnyType and no arguments; their actual type comes from GetPossibleType, not
            // from this table.
            SetData(typeof(EntityPropertyExpression), ExpressionHelper.COMMON_OPERATION_CODE, AnyType, ExpressionCategory.Other);
            SetData(typeof(LinkEntityPropertyExpression), ExpressionHelper.COMMON_OPERATION_CODE, AnyType, ExpressionCategory.Other);
            SetData(typeof(ConstantExpression), ExpressionHelper.COMMON_OPERATION_CODE, AnyType, ExpressionCategory.Other);
            SetData(typeof(ReportParameterPropertyExpression), ExpressionHelper.COMMON_OPERATION_CODE, AnyType, ExpressionCategory.Other);

            // Функции
            SetData(typeof(NotNullFunction), 1, BoolType, ExpressionCategory.Function, AnyType);
            // Zero-argument functions pass code 0 with no argument types. GetCode also returns 0
            // for unregistered classes, so the code alone does not tell the two apart.
            SetData(typeof(NullFunction), 0, AnyType, ExpressionCategory.Function);
            // For the third argument, GetArgType returns the caller's expected type instead of the
            // AnyType listed here; the entity and DataType arguments keep their listed types.
            SetData(typeof(ValueFromChildFunction), 3, AnyType, ExpressionCategory.Function, EntityObjectType, DataTypeType, AnyType);
            SetData(typeof(GetObjectLinkFunction), 1, StringType, ExpressionCategory.Function, EntityObjectType);

            // функции над массивом сущностей
            SetData(typeof(ArrayContainsFunction), 2, BoolType, ExpressionCategory.Function, EntityArrayType | ExpressionType.DisableConstant, EntityObjectType);
            SetData(typeof(CreateArrayByConditionFunction), 2, EntityArrayType, ExpressionCategory.ArrayFunction, AggregateTypeType, BoolType);
            SetData(typeof(ArrayIntersectSizeFunction), 2, NumberType, ExpressionCategory.Function, EntityArrayType | ExpressionType.DisableConstant, EntityArrayType | ExpressionType.DisableConstant);
            SetData(typeof(ArrayIntersectNotEmptyFunction), 2, BoolType, ExpressionCategory.Function, EntityArrayType | ExpressionType.DisableConstant, EntityArrayType | ExpressionType.DisableConstant);
            SetData(typeof(ArrayIntersectExtractFunction), 2, EntityArrayType, ExpressionCategory.Function, EntityArrayType | ExpressionType.DisableConstant, EntityArrayType | ExpressionType.DisableConstant);

            // Математические функции
            SetData(typeof(MathAbsFunction), 1, NumberType, ExpressionCategory.Function, NumberType);
            // Round returns IntType, whereas Abs and Sign return NumberType. GetArgType forwards
            // the expected result to the arguments of Abs, Sign, Min and Max but not Round, whose
            // argument stays NumberType.
            SetData(typeof(MathRoundFunction), 1, IntType, ExpressionCategory.Function, NumberType);
            SetData(typeof(MathSignFunction), 1, NumberType, ExpressionCategory.Function, NumberType);
            // Min and Max also accept dates. Because GetArgType forwards the expected type, asking
            // for a DateType result makes both argument slots DateType.
            SetData(typeof(MathMinFunction), 2, NumberType | DateType, ExpressionCategory.Function, NumberType | DateType, NumberType | DateType);
            SetData(typeof(MathMaxFunction), 2, NumberType | DateType, ExpressionCategory.Function, NumberType | DateType, NumberType | DateType);
            SetData(typeof(MathPowerFunction), 2, NumberType, ExpressionCategory.Function, NumberType, NumberType);
            // Mod is integer-only in both arguments and in its result.
            SetData(typeof(MathModFunction), 2, IntType, ExpressionCategory.Function, IntType, IntType);

            // Файлы
            SetData(typeof(FileAuthorExpression), 1, StringType, ExpressionCategory.Function, FileType);
            SetData(typeof(FileCreatedAtExpression), 1, DateType, ExpressionCategory.Function, FileType);
            SetData(typeof(FileExtensionExpression), 1, StringType, ExpressionCategory.Function, FileType);
            SetData(typeof(FileMimeTypeExpression), 1, StringType, ExpressionCategory.Function, FileType);
            SetData(typeof(FileNameExpression), 1, StringType, ExpressionCategory.Function, FileType);
            SetData(typeof(FileSizeExpression), 1, IntType, ExpressionCategory.Function, FileType);

            // Работа с датами
            SetData(typeof(DateTimeNowFunction), 0, DateType, ExpressionCategory.Function);
            SetData(typeof(DateTimeNowDateFunction), 0, DateType, ExpressionCategory.Function);
            SetData(typeof(DateTimeDateFunction), 1, DateType, ExpressionCategory.Function, DateType);
            // AddDays takes NumberType counts, while AddMonths, AddQuarters and AddYears take
            // IntType counts; all four have three arguments, matching code 3.
            SetData(typeof(DateTimeAddDaysFunction), 3, DateType, ExpressionCategory.Function, DateType, NumberType, NumberType);
            SetData(typeof(DateTimeAddMonthsFunction), 3, DateType, ExpressionCategory.Function, DateType, IntType, IntType);
            SetData(typeof(DateTimeAddQuartersFunction), 3, DateType, ExpressionCategory.Function, DateType, IntType, IntType);
            SetData(typeof(DateTimeAddYearsFunction), 3, DateType, ExpressionCategory.Function, DateType, IntType, IntType);
            SetData(typeof(DateTimeFirstDateOfMonthFunction), 1, DateType, ExpressionCategory.Function, DateType);
            SetData(typeof(DateTimeFirstDateOfQuarterFunction), 1, DateType, ExpressionCategory.Function, DateType);
            SetData(typeof(DateTimeFirstDateOfYearFunction), 1, DateType, ExpressionCategory.Function, DateType);
            SetData(typeof(DateTimeLastDateOfMonthFunction), 1, DateType, ExpressionCategory.Function, DateType);
            SetData(typeof(DateTimeLastDateOfQuarterFunction), 1, DateType, ExpressionCategory.Function, DateType);
            SetData(typeof(DateTimeLastDateOfYearFunction), 1, DateType, ExpressionCategory.Function, DateType);
            SetData(typeof(DateTimeAddTimeIntervalFunction), 2, DateType, ExpressionCategory.Function, DateType, TimeSpanType);
            SetData(typeof(DateTimeAddDurationFunction), 2, DateType, ExpressionCategory.Function, DateType, DurationType);
            SetData(typeof(DateTimeAddWorkdaysFunction), 2, DateType, ExpressionCategory.Function, DateType, NumberType);
            SetData(typeof(DateTimeAddYearsDurationExpression), 2, DateType, ExpressionCategory.Function, DateType, YearsDurationType);
            SetData(typeof(DurationToSecondsExpression), 1, FloatType, ExpressionCategory.Function, HoursDurationType);
            SetData(typeof(DateTimeYearFunction), 1, IntType, ExpressionCategory.Function, DateType);
            SetData(typeof(DateTimeMonthFunction), 1, IntType, ExpressionCategory.Function, DateType);
            SetData(typeof(DateTimeDayFunction), 1, IntType, ExpressionCategory.Function, DateType);
            SetData(typeof(DateTimeHourCountFunction), 2, IntType, ExpressionCategory.Function, DateType, DateType);
            SetData(typeof(DateTimeDayCountFunction), 2, IntType, ExpressionCategory.Function, DateType, DateType);
            SetData(typeof(DateTimeWorkdayCountFunction), 2, IntType, ExpressionCategory.Function, DateType, DateType);
            SetData(typeof(DateTimeYearsCountFunction), 2, IntType, ExpressionCategory.Function, DateType, DateType);
            SetData(typeof(DateTimeMonthsCountFunction), 2, IntType, ExpressionCategory.Function, DateType, DateType);
            SetData(typeof(DateTimeDifferenceFunction), 2, TimeSpanType, ExpressionCategory.Function, DateType, DateType);
            SetData(typeof(DateTimeDayCountSpanFunction), 2, TimeSpanType, ExpressionCategory.Function, DateType, DateType);
            SetData(typeof(DateTimeWorkdayCountSpanFunction), 2, TimeSpanType, ExpressionCategory.Function, DateType, DateType);
            SetData(typeof(DateTimeYearsCountSpanFunction), 2, TimeSpanType, ExpressionCategory.Function, DateType, DateType);
            SetData(typeof(TimeSpanDaysFunction), 1, TimeSpanType, ExpressionCategory.Function, TimeSpanType);
            SetData(typeof(TimeSpanHoursFunction), 1, TimeSpanType, ExpressionCategory.Function, TimeSpanType);
            SetData(typeof(TimeSpanMinutesFunction), 1, TimeSpanType, ExpressionCategory.Function, TimeSpanType);
            SetData(typeof(TimeSpanSecondsFunction), 1, TimeSpanType, ExpressionCategory.Function, TimeSpanType);

            // Логические операции
            SetData(typeof(IfFunction), 3, AnyType, ExpressionCategory.Function, BoolType, ValueType, ValueType);
            // IfFunction above and NullCoalescingFunction both return AnyType here. GetArgType
            // narrows If's two branches and both coalescing arguments to the caller's expected
            // type, while If's condition stays BoolType.
            SetData(typeof(NullCoalescingFunction), 2, AnyType, ExpressionCategory.Function, AnyType, AnyType);

            SetData(typeof(PropertyTypeFunction), 1, DataTypeType, ExpressionCategory.Function, AnyType | ExpressionType.DisableConstant);
            SetData(typeof(ObjectTypeFunction), 0, DataTypeType, ExpressionCategory.Function);
            SetData(typeof(FromModelFunction), 1, StringType, ExpressionCategory.Function, StringType | DataTypeType);
            SetData(typeof(PatternFunction), 1, StringType, ExpressionCategory.Function, StringType);

            SetData(typeof(InListFunction), 2, BoolType, ExpressionCategory.Function, AnyType, AnyType);

            SetData(typeof(ContainerFunction), 0, AnyType, ExpressionCategory.Function);

            // Switch functions use EXT_FUNCTION_OPERATION_CODE with no argument list, so
            // GetArgType gives each of their arguments the caller's expected type.
            SetData(typeof(SwitchFunction), EXT_FUNCTION_OPERATION_CODE, AnyType, ExpressionCategory.Other);
            SetData(typeof(SwitchSearchFunction), EXT_FUNCTION_OPERATION_CODE, AnyType, ExpressionCategory.Other);

            // Строковые функции
            SetData(typeof(ToStringFunction), 1, StringType, ExpressionCategory.Function, ValueType);
            SetData(typeof(StringLeftChars), 2, StringType, ExpressionCategory.Function, StringType, IntType);
            SetData(typeof(StringRightChars), 2, StringType, ExpressionCategory.Function, StringType, IntType);
            SetData(typeof(StringSubstringIndex), 2, IntType, ExpressionCategory.Function, StringType, StringType);
            SetData(typeof(StringFormatFunction), 2, StringType, ExpressionCategory.Function, AnyType, StringType);
            SetData(typeof(StringTrimRightFunction), 2, StringType, ExpressionCategory.Function, StringType, StringType);
            SetData(typeof(StringToUpperFunction), 1, StringType, ExpressionCategory.Function, StringType);
            SetData(typeof(StringToLowerFunction), 1, StringType, ExpressionCategory.Function, StringType);
            SetData(typeof(StringConcatWithDelimeterExpression), 3, StringType, ExpressionCategory.Function, StringType, StringType, StringType);

            SetData(typeof(StringLengthFunction), 1, IntType, ExpressionCategory.Function, StringType);

            // Функции над пользователями и ролями безопасности
            var sysUserType = ExpressionType.EntityType(model.GetEntityType("SysUser"));
            // The user and role types are resolved locally rather than stored in properties; only
            // the two registrations below use them.
            var securityRoleType = ExpressionType.EntityType(model.GetEntityType("SecurityRole"));
            SetData(typeof(CurrentUserFunction), 0, sysUserType, ExpressionCategory.Function);
            SetData(typeof(IsUserInRoleFunction), 2, BoolType, ExpressionCategory.Function, sysUserType, securityRoleType);
            

            // Функции над списками
            SetData(typeof(ListCountFunction), 1, IntType, ExpressionCategory.ListFunction, ListEntityType);
            // List functions take a ListEntityType first argument. GetArgType narrows that
            // argument for FirstItem/LastItem to a list of the expected result type. It also
            // narrows the second argument of Max, Min, Start and any ListBaseDoubleOrderFunction
            // subclass to the expected type.
            SetData(typeof(ListContainsFunction), 1, BoolType, ExpressionCategory.ListFunction, ListEntityType);
            SetData(typeof(ListFirstItemFunction), 1, EntityObjectType, ExpressionCategory.ListFunction, ListEntityType);
            SetData(typeof(ListLastItemFunction), 1, EntityObjectType, ExpressionCategory.ListFunction, ListEntityType);
            SetData(typeof(ListItemPositionFunction), 1, IntType, ExpressionCategory.ListFunction, ListEntityType);
            SetData(typeof(ListMaxFunction), 2, ComparableType, ExpressionCategory.ListFunction, ListEntityType, ComparableType);
            SetData(typeof(ListMinFunction), 2, ComparableType, ExpressionCategory.ListFunction, ListEntityType, ComparableType);
            SetData(typeof(ListFirstFunction), 2, AnyType, ExpressionCategory.ListFunction, ListEntityType, AnyType);
            SetData(typeof(ListLastFunction), 2, AnyType, ExpressionCategory.ListFunction, ListEntityType, AnyType);
            SetData(typeof(ListPrevFunction), 2, AnyType, ExpressionCategory.ListFunction, ListEntityType, AnyType);
            SetData(typeof(ListNextFunction), 2, AnyType, ExpressionCategory.ListFunction, ListEntityType, AnyType);
            SetData(typeof(ListStartFunction), 2, AnyType, ExpressionCategory.ListFunction, ListEntityType, AnyType);
            SetData(typeof(ListSumFunction), 3, NumberType, ExpressionCategory.ListFunction, ListEntityType, NumberType, NumberType);
            SetData(typeof(ListAverageFunction), 3, NumberType, ExpressionCategory.ListFunction, ListEntityType, NumberType, NumberType);
            SetData(typeof(ListAllFunction), 3, BoolType, ExpressionCategory.ListFunction, ListEntityType, BoolType, BoolType);
            SetData(typeof(ListAnyFunction), 3, BoolType, ExpressionCategory.ListFunction, ListEntityType, BoolType, BoolType);
            // This is the only four-argument registration, so code 4 must stay in step with the
            // four types that follow.
            SetData(typeof(ListToDescriptionFunction), 4, StringType, ExpressionCategory.ListFunction, ListEntityType, StringType, StringType, AnyType);

            
            // CLR primitives map onto the widened numeric types, so short, int and long all
            // resolve to IntType. The Type overload also records each type's Name (for example
            // "Int32"), which lets GetObjectType(EntityType) find them by entity name.
            SetBaseType(typeof(short), IntType);
            SetBaseType(typeof(int), IntType);
            SetBaseType(typeof(long), IntType);
            SetBaseType(typeof(float), FloatType);
            SetBaseType(typeof(double), FloatType);
            SetBaseType(typeof(decimal), DecimalType);
            SetBaseType(typeof(bool), BoolType);
            SetBaseType(typeof(string), StringType);
            SetBaseType(typeof(DateTime), DateType);
            // Name-only mappings: entity types with these names resolve directly to the listed
            // types in GetObjectType(EntityType). EditorFormType is reachable through both
            // "$EditorForm$" and "EditorFormType".
            SetBaseType("$EditorForm$", EditorFormType);
            SetBaseType("DataType", DataTypeType);
            SetBaseType("Color", ColorType);
            SetBaseType("EditorFormType", EditorFormType);
            SetBaseType("TimeSpan", TimeSpanType);
            SetBaseType("Time", TimeType);
            // Mapped by Type, so a System.Drawing.Color value passed to GetObjectType(object) also
            // resolves to ColorType.
            SetBaseType(typeof(Color), ColorType);
        }

        /// <summary>
        /// Runs the model constructor first, then overwrites the ContainerFunction entry registered
        /// there with AnyType. Example: for a reflected entity type X, GetReturnType of
        /// ContainerFunction then yields X's entity type instead of AnyType.
        /// </summary>
        public ExpressionHelper(EntityType reflectedType) : this(reflectedType.Model)
        {
            SetData(typeof(ContainerFunction), 0, ExpressionType.EntityType(reflectedType), ExpressionCategory.Function);
        }

        /// <summary>
        /// Writes both maps, so the type is found by Type and by its short Name; a later call with
        /// the same key overwrites the earlier entry.
        /// </summary>
        private void SetBaseType(Type type, ExpressionType expressionType)
        {
            _baseTypes[type] = expressionType;
            _baseTypeNames[type.Name] = expressionType;
        }

        /// <summary>
        /// Name-only registration; GetObjectType(Type) never sees these entries.
        /// </summary>
        private void SetBaseType(string typeName, ExpressionType expressionType)
        {
            _baseTypeNames[typeName] = expressionType;
        }

        /// <summary>
        /// Rejects a non-negative code that differs from the argument count. Example: code 2 with
        /// (NumberType, NumberType) passes, but code 3 with those two types throws
        /// ArgumentException, while negative sentinel codes skip the check. The params array is
        /// copied into a new List, and the entry gets UnitOfMeasureTypeAction.None.
        /// </summary>
        private void SetData(Type type, int opCode, ExpressionType returnType, ExpressionCategory category, params ExpressionType[] argTypes)
        {
            if (opCode >= 0 && opCode != argTypes.Length)
            {
                throw new ArgumentException("Несоответствие кода операции-функции числу аргументов.");
            }
            _data[new CustomType(type)] = new ExpressionData(
                UnitOfMeasureTypeAction.None,
                opCode,
                returnType,
                new List<ExpressionType>(argTypes),
                category
            );
        }

        /// <summary>
        /// Same as the overload above, but it stores the given unit-of-measure action; the
        /// comparison and arithmetic operators use it.
        /// </summary>
        private void SetData(Type type, UnitOfMeasureTypeAction unitOfMeasureTypeAction, int opCode, ExpressionType returnType, ExpressionCategory category, params ExpressionType[] argTypes)
        {
            if (opCode >= 0 && opCode != argTypes.Length)
            {
                throw new ArgumentException("Несоответствие кода операции-функции числу аргументов.");
            }
            _data[new CustomType(type)] = new ExpressionData(
                unitOfMeasureTypeAction,
                opCode,
                returnType,
                new List<ExpressionType>(argTypes),
                category
            );
        }

        /// <summary>
        /// Unregistered classes report None, the same value as classes registered without a unit
        /// action.
        /// </summary>
        public UnitOfMeasureTypeAction GetUnitOfMeasureTypeAction(CustomType type)
        {
            if (!_data.ContainsKey(type))
            {
                return UnitOfMeasureTypeAction.None;
            }
            return _data[type].UnitOfMeasureTypeAction;
        }

        /// <summary>
        /// Unregistered classes give 0, which equals the code of registered zero-argument functions
        /// such as NullFunction or DateTimeNowFunction.
        /// </summary>
        public int GetCode(CustomType type)
        {
            if (!_data.ContainsKey(type))
            {
                return 0;
            }
            return _data[type].Code;
        }

        /// <summary>
        /// Unregistered classes yield EmptyType. GetPossibleType compares this result with BoolType
        /// and uses it as the type of function expressions.
        /// </summary>
        public ExpressionType GetReturnType(CustomType type)
        {
            if (!_data.ContainsKey(type))
            {
                return EmptyType;
            }
            return _data[type].ReturnType;
        }

        /// <summary>
        /// Returns the type that argument index should have, given the type the caller expects the
        /// whole expression to return. Special cases for polymorphic operators and functions return
        /// returnType itself, so the argument follows the expected result: asking Add for an
        /// IntType result makes each operand IntType. Otherwise the registered ArgTypes entry is
        /// used, and an index outside that list makes the List indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public ExpressionType GetArgType(CustomType customType, int index, ExpressionType returnType)
        {
            if (!_data.ContainsKey(customType))
            {
                return EmptyType;
            }

            var type = customType.Type;

            // Additive operators and variadic lists take whatever type is expected of the result,
            // for any index.
            if (type == typeof(AddOpExpression) || type == typeof(SubOpExpression) || type == typeof(MultyAddExpression) ||
                type == typeof(MultyListExpression))
            {
                return returnType;
            }

            // Multiplicative operators also forward the expected type, even though Div is
            // registered with a narrower result than its operands.
            if (type == typeof(MulOpExpression) || type == typeof(DivOpExpression) || type == typeof(MultyMulExpression))
            {
                return returnType;
            }

            // Concatenation accepts operands of any type, whatever result is expected.
            if (type == typeof(MultyConcatStringExpression))
            {
                return AnyType;
            }

            // Only the two branches follow the expected type; index 0, the condition, falls
            // through to the registered BoolType.
            if (type == typeof(IfFunction))
            {
                if (index == 1 || index == 2)
                {
                    return returnType;
                }
            }

            if (type == typeof(NullCoalescingFunction))
            {
                return returnType;
            }

            // Abs, Sign, Min and Max forward the expected type to every argument. Round is not
            // listed, so its argument keeps the registered NumberType.
            if (type == typeof(MathAbsFunction) || type == typeof(MathSignFunction) || type == typeof(MathMinFunction) || type == typeof(MathMaxFunction))
            {
                return returnType;
            }
            if (type == typeof(MultyAndExpression) || type == typeof(MultyOrExpression))
            {
                return BoolType;
            }
            // Index 0 is the list itself, so a list of the expected item type is requested. Any
            // other index of these two falls through to the next check.
            if (type == typeof(ListFirstItemFunction) || type == typeof(ListLastItemFunction))
            {
                if (index == 0)
                {
                    return ExpressionType.ListEntityType(returnType);
                }
            }

            // Index 1 of these ordering and extremum functions, and of any
            // ListBaseDoubleOrderFunction subclass, takes the expected type; their index 0 falls
            // through to the registered ListEntityType.
            if (type == typeof(ListMaxFunction) || type == typeof(ListMinFunction) || type == typeof(ListStartFunction) ||
                type == typeof(ListFirstItemFunction) || type == typeof(ListLastItemFunction) ||
                type.IsSubclassOf(typeof(ListBaseDoubleOrderFunction)))
            {
                if (index == 1)
                {
                    return returnType;
                }
            }

            // Only the third argument follows the expected type; the entity and DataType arguments
            // keep their registered types.
            if (type == typeof(ValueFromChildFunction))
            {
                if (index == 2)
                {
                    return returnType;
                }
            }
            
            // Common and extended-function codes have no argument list, so every index takes the
            // expected type. This check has to come before the ArgTypes lookup, which would throw
            // on their empty lists.
            if (_data[customType].Code == COMMON_OPERATION_CODE || _data[customType].Code == EXT_FUNCTION_OPERATION_CODE)
            {
                return returnType;
            }
            return _data[customType].ArgTypes[index];
        }

        /// <summary>
        /// Unregistered classes fall into Other, the same category used for constants, properties
        /// and switches.
        /// </summary>
        public ExpressionCategory GetCategory(CustomType type)
        {
            if (_data.ContainsKey(type))
            {
                return _data[type].Category;
            }
            return ExpressionCategory.Other;
        }

        /// <summary>
        /// Reads a public DisplayOperationCode property by reflection with a null target, so the
        /// property must be static or GetValue throws. A class without the property yields an empty
        /// string, and a non-string value fails the cast.
        /// </summary>
        public static string GetDisplayOperationCode(CustomType type)
        {
            var property = type.Type.GetProperty("DisplayOperationCode");
            if (property == null)
            {
                return string.Empty;
            }
            return (string)property.GetValue(null, null);
        }

        /// <summary>
        /// Reads a public property of the given expression by name via reflection. A missing
        /// property gives Expression.Empty, a null value comes back as null, and a value that is
        /// not an Expression makes the cast throw InvalidCastException.
        /// </summary>
        public static DataStruct.EntityFilter.Expression GetExpressionProperty(DataStruct.EntityFilter.Expression expression, string name)
        {
            var property = expression.GetType().GetProperty(name);
            if (property == null)
            {
                return DataStruct.EntityFilter.Expression.Empty;
            }
            return (DataStruct.EntityFilter.Expression)property.GetValue(expression, null);
        }

        /// <summary>
        /// Infers the set of types an expression can produce by testing its kind in a fixed order
        /// and recursing into operands. Unless the result equals a disable-expanding type such as
        /// Text, it is then widened by GetConvertFromType. Throws ExpressionException when binary
        /// or variadic operands share no type. Branch order decides which case applies when an
        /// expression fits several.
        /// </summary>
        public ExpressionType GetPossibleType(DataStruct.EntityFilter.Expression expression, EntityTypeContext entityTypes)
        {
            var possibleType = EmptyType;
            // Null and EmptyExpression both start as EmptyType, which still passes through the
            // final widening step.
            if (expression == null || expression is EmptyExpression)
            {
                possibleType = EmptyType;
            }
            else if (expression is CreateListBaseFunction)
            {
                // List-building functions are checked before the BoolType test, so they report
                // ListEntityType whatever their registered return type is.
                possibleType = ListEntityType;
            }
            else if (GetReturnType(new CustomType(expression.GetType())).Equals(BoolType))
            {
                // Any registered class whose return type is exactly BoolType resolves here without
                // its operands being inspected; examples are comparisons, NotNull and ListAll.
                possibleType = BoolType;
            }
            else if (expression is EnumConstantExpression)
            {
                // Collects each model entity type whose SystemType is the enum's type. Several
                // matches are combined with |, and no match leaves EmptyType.
                var genericType = ((EnumConstantExpression)expression).EnumType;
                foreach (var et in entityTypes.This.Model.GetEntityTypes())
                {
                    if (et.SystemType == genericType)
                    {
                        possibleType |= ExpressionType.EntityType(et);
                    }
                }

            }
            else if (expression is ConstantExpression)
            {
                // Special value kinds are tested first; other values go through
                // GetObjectType(object) and are then widened upward by GetConvertToType. Example:
                // an int constant maps to IntType, and GetConvertToType adds DecimalType and
                // FloatType. The final GetConvertFromType sees FloatType and keeps that full
                // numeric set.
                var c = (ConstantExpression)expression;
                if (c.Value is Color)
                {
                    possibleType = ColorType;
                }
                else if (c.Value is EntityType)
                {
                    possibleType = DataTypeType;
                }
                else if (c.Value is TimeSpan)
                {
                    possibleType = TimeSpanType;
                }
                else if (c.Value is TimeClass)
                {
                    possibleType = TimeType;
                } 
                else if (c.Value is EntityIcon)
                {
                    possibleType = IconType;
                }
                else
                {
                    possibleType = GetConvertToType(GetObjectType(c.Value));
                }
            }
            else if (expression is EntityPropertyExpression)
            {
                var p = (EntityPropertyExpression)expression;
                var info = p.GetProperty(entityTypes);
                var parentEntityType = p.GetPropertyType(entityTypes);
                // Reference and array properties go through GetObjectType(IRuntimePropertyInfo),
                // which collects the property's child entity types. Other properties, and a null
                // property info, use the type from GetPropertyType through the matching
                // GetObjectType overload, with a null result replaced by EmptyType.
                if (info != null && (info.PropertyType.IsReferenceType || info.IsArrayTypeProperty()))
                {
                    possibleType = GetObjectType(info);
                }
                else
                {
                    possibleType = GetObjectType(parentEntityType) ?? EmptyType;
                }
            }
            else if (expression is ValueFromChildFunction)
            {
                var p = (ValueFromChildFunction)expression;
                // Passes getChildTypes false, so only the type named by the function and any base
                // type mapped to it are offered, not its child types.
                possibleType = GetObjectType(p.GetPropertyType(), false);
            }
            else if (expression is OperationExpression)
            {
                var p = (OperationExpression)expression;
                // Both operands are inferred recursively and only their overlap is kept; a numeric
                // operand against a string operand overlaps in nothing and throws
                // ExpressionException.
                var type1 = GetPossibleType(p.Value1, entityTypes);
                var type2 = GetPossibleType(p.Value2, entityTypes);
                if (ExpressionType.IsEmpty(type1 & type2))
                {
                    throw new ExpressionException();
                }
                possibleType = type1 & type2;
            }
            else if (expression is MultyListExpression)
            {
                // Variadic lists are handled before the generic MultyExpression fold, so their
                // items may differ in type.
                possibleType = AnyType;
            }
            else if (expression is MultyExpression)
            {
                // Operands must hold at least one element, since operands[0] is read unconditionally. The
                // running intersection throws only once all operands are folded in and nothing
                // remains.
                var operands = ((MultyExpression)expression).Operands;
                // Example: two widened numeric constants, each Float | Decimal | Int, keep the
                // full numeric set, while adding a bool operand empties the intersection and
                // throws.
                possibleType = GetPossibleType(operands[0], entityTypes);
                for (var i = 1; i < operands.Length; i++)
                {
                    possibleType &= GetPossibleType(operands[i], entityTypes);
                }
                if (ExpressionType.IsEmpty(possibleType))
                {
                    throw new ExpressionException();
                }
            }
            else if (expression is Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions.FunctionExpression)
            {
                // Functions whose registered result is not BoolType use that registered result
                // directly; MathRoundFunction, for instance, gives IntType.
                possibleType = GetReturnType(new CustomType(expression.GetType()));
            }
            else if (expression is AggregateTypeArgumentExpression)
            {
                // Aggregate placeholders report the dedicated aggregate types; AggregateTypeType
                // is what CreateArrayByConditionFunction's first argument is registered with.
                possibleType = AggregateTypeType;
            }
            else if (expression is AggregatePropertyArgumentExpression)
            {
                possibleType = AggregatePropertyType;
            }

            // Equality is tested, not overlap, so only a result exactly equal to Text skips
            // widening; a union that merely contains Text is still widened.
            foreach (var type in _disableExpandingTypes)
            {
                if (type.Equals(possibleType))
                {
                    return possibleType;
                }
            }

            return GetConvertFromType(possibleType);
        }

        /// <summary>
        /// Widens a source type to the types its values can convert to. Anything overlapping
        /// IntType gains DecimalType and FloatType, and otherwise anything overlapping DecimalType
        /// gains FloatType. Example: IntType becomes IntType | DecimalType | FloatType, while
        /// StringType comes back unchanged.
        /// </summary>
        public ExpressionType GetConvertToType(ExpressionType fromType)
        {
            if (!ExpressionType.IsEmpty(fromType & IntType))
            {
                return fromType | IntType | DecimalType | FloatType;
            }            
            if (!ExpressionType.IsEmpty(fromType & DecimalType))
            {
                return fromType | DecimalType | FloatType;
            }
            return fromType;
        }

        /// <summary>
        /// Widens a target type the other way, to the types that may convert into it. A slot
        /// overlapping FloatType also accepts DecimalType and IntType; otherwise one overlapping
        /// DecimalType also accepts IntType. Example: DecimalType becomes DecimalType | IntType,
        /// and non-numeric types are delegated to ExpressionType's static GetConvertFromType.
        /// </summary>
        public ExpressionType GetConvertFromType(ExpressionType toType)
        {
            if (!ExpressionType.IsEmpty(toType & FloatType))
            {
                return toType | FloatType | DecimalType | IntType;
            }
            if (!ExpressionType.IsEmpty(toType & DecimalType))
            {
                return toType | DecimalType | IntType;
            }
            return Dalritor.Core.DataStruct.Editors.Expressions.ExpressionType.GetConvertFromType(toType);
        }        
        
        /// <summary>
        /// Null gives EmptyType, and entity instances use their own entity type. Other values are
        /// looked up by runtime CLR type, so a value whose type was never passed to SetBaseType's
        /// Type overload also gives EmptyType.
        /// </summary>
        private ExpressionType GetObjectType(object o)
        {
            if (o == null)
            {
                return EmptyType;
            }
            if (o is IEntity)
            {
                return ExpressionType.EntityType(((IEntity)o).EntityType);
            }
            return GetObjectType(o.GetType());
        }

        /// <summary>
        /// Only the Type overload of SetBaseType fills this map, so name-only registrations such as
        /// "TimeSpan" are not found by CLR type here.
        /// </summary>
        public ExpressionType GetObjectType(Type type)
        {
            if (type == null || !_baseTypes.ContainsKey(type))
            {
                return EmptyType;
            }
            return _baseTypes[type];
        }

        /// <summary>
        /// Name mappings win over everything else: an entity named "Color" returns ColorType
        /// without the entity type itself. Otherwise the entity type is combined with any base type
        /// registered for its SystemType. With getChildTypes true, each type from
        /// GetChildTypes(true) is added as well.
        /// </summary>
        public ExpressionType GetObjectType(EntityType entityType, bool getChildTypes = false)
        {
            if (entityType == null)
            {
                return EmptyType;
            }
            if (_baseTypeNames.ContainsKey(entityType.Name))
            {
                return _baseTypeNames[entityType.Name];
            }
            var possibleType = ExpressionType.Empty();
            if (_baseTypes.ContainsKey(entityType.SystemType))
            {
                possibleType = _baseTypes[entityType.SystemType];
            }
            var objectType = ExpressionType.EntityType(entityType) | possibleType;

            if (getChildTypes)
            {
                 objectType = entityType.GetChildTypes(true).Aggregate(objectType, (current, childType) => current | ExpressionType.EntityType(childType));
            }
            return objectType;
        }

        /// <summary>
        /// Properties that are neither reference nor array types resolve through the plain type
        /// mapping. Otherwise each child type from DataMetaProperty.GetChildTypes is added, wrapped
        /// in ArrayEntityType for array properties, and no children leaves EmptyType.
        /// </summary>
        public ExpressionType GetObjectType(IRuntimePropertyInfo propertyInfo)
        {
            if (!propertyInfo.PropertyType.IsReferenceType && !ArrayHelper.IsArrayType(propertyInfo.PropertyType))
            {
                return GetObjectType(propertyInfo.PropertyType);
            }
            var children = DataMetaProperty.GetChildTypes(propertyInfo);
            var possibleType = ExpressionType.Empty();

            foreach (var child in children)
            {
                var et = ExpressionType.EntityType(child);
                if (propertyInfo.IsArrayTypeProperty())
                {
                    possibleType |= ExpressionType.ArrayEntityType(et);
                }
                else
                {
                    possibleType |= et;
                }
            }
            return possibleType;
        }
    }
}
