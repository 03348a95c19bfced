/*
 * Parser of the expression language. DalritorExpressionVisitor builds the expression tree from it;
 * the listener and visitor interfaces of the rules are checked in (IDalritorExpressionListener,
 * IDalritorExpressionVisitor), so the rules and alternative labels below must keep their names.
 *
 * Rule numbers are read by ExpressionsInfoService: start_expression is rule 0 and multyExpression
 * rule 15, so keep the order of the first rules.
 *
 * Rules that the visitor does not override return the value of their last child, so each of
 * them ends with the rule that carries the value.
 */
parser grammar DalritorExpression;

options { tokenVocab=DalritorLexer; }

// No expression class is built from the dateTimeDateTwoParams alternative of function_container
// (the visitors do not handle it). Its token is never produced by the lexer, so the alternative
// keeps its rule context for the listener and visitor interfaces but matches no text.
tokens { DATETIME_DATE_TWO_PARAMS }

// Nothing may follow the expression; the predicate keeps the expression the last child, so the
// rule still returns its value.
start_expression
    : expression {_input.La(1) == TokenConstants.Eof}?<fail={"лишний текст после выражения"}>
    ;

expression
    : conditional_expression
    ;

conditional_expression
    : null_coalescing_expression (INTERROGATION ifExpr=expression COLON elseEpr=expression)?
    ;

null_coalescing_expression
    : conditional_or_expression (OP_COALESCING null_coalescing_expression)?
    ;

conditional_or_expression
    : conditional_and_expression (OP_OR conditional_and_expression)*
    ;

conditional_and_expression
    : equality_expression (OP_AND equality_expression)*
    ;

equality_expression
    : left=relational_expression (op=(OP_EQ | OP_NE) right=relational_expression)?
    ;

relational_expression
    : left=additive_expression (op=(OP_LT | OP_LE | OP_GT | OP_GE) right=additive_expression)?
    ;

additive_expression
    : exprs+=multiplicative_expression (op+=(CH_ADD | CH_SUB) exprs+=multiplicative_expression)*
    ;

multiplicative_expression
    : exprs+=string_relation_expression (op+=(CH_MUL | CH_DIV | CH_MOD) exprs+=string_relation_expression)*
    ;

string_relation_expression
    : left=unary_expression (op=(OP_LIKE | OP_OCCURS | OP_OCCURS_IC | OP_OKTMO_INCLUDES) right=unary_expression)?
    ;

unary_expression
    : primary_expression
    | unary_expression_not_plus_minus
    ;

unary_expression_not_plus_minus
    : OP_NOT unary_expression                                                   #notUnaryExpression
    ;

primary_expression
    : constant
    | entityProperty
    | list_function_items
    | listToDescriptionFunction
    | aggregate_function
    | list_function_container
    | function_container
    | function_string
    | new_function_string
    | dateTimeAddExpression
    | new_function_linq_arguments
    | propertyType
    | betweenOp
    | in
    | arrayContains
    | arrayIntersectSize
    | arrayIntersectNotEmpty
    | arrayIntersectExtract
    | pattern
    | multyExpression
    ;

expression_without_operations
    : OPEN_PARENS expression CLOSE_PARENS                                       #primaryExpressionExpression
    ;

multyExpression
    : expression_without_operations                                             #expressionWithoutOperationsAndMulty
    | multy_function_part                                                       #expressionWithoutOperationsAndMulty
    ;

dataType
    : entityTypeConstant
    ;

multy_function_part
    : multiExpression                                                           #Multy
    ;

multiExpression
    : OP_MULTY_ADD OPEN_PARENS elements+=expression (COMMA elements+=expression)* CLOSE_PARENS      #multiAddExpression
    | OP_MULTY_MUL OPEN_PARENS elements+=expression (COMMA elements+=expression)* CLOSE_PARENS      #multiMulExpression
    | OP_MULTY_AND OPEN_PARENS elements+=expression (COMMA elements+=expression)* CLOSE_PARENS      #multiAndExpression
    | OP_MULTY_OR OPEN_PARENS elements+=expression (COMMA elements+=expression)* CLOSE_PARENS       #multiOrExpression
    | OP_MULTY_STRING OPEN_PARENS elements+=expression (COMMA elements+=expression)* CLOSE_PARENS   #multiStringExpression
    | OP_MULTY_LIST OPEN_PARENS (elements+=expression (COMMA elements+=expression)*)? CLOSE_PARENS  #multiListExpression
    ;

// root:Type.Property
aggregatePropertyArgument
    : (root=propertyName COLON)? type=entityTypeName DOT property=propertyName
    ;

aggregateTypeArgument
    : entityTypeName
    ;

betweenOp
    : OP_BETWEEN OPEN_PARENS value=expression COMMA from=expression COMMA to=expression CLOSE_PARENS
    ;

constant
    : intConst
    | newDoubleConst
    | datetimeConst
    | datetimeConstISO
    | nullEntityConst
    | entityFullConst
    | entityShortConst
    | colorHexConst
    | arrayConst
    | newArrayConst
    | timeSpanConst
    | timeConst
    | hoursDurationConst
    | yearsDurationConst
    | iconConst
    | nullConst
    | boolean_string
    | stringConstant
    | entityTypeConstant
    | enumConstant
    ;

intConst
    : INT
    ;

// #year.month.day.hour.minute.second
datetimeConst
    : HASH DATETIME
    ;

datetimeConstISO
    : DateTimeISO
    ;

newDoubleConst
    : REAL_LITERAL
    ;

nullEntityConst
    : OPEN_BRACE NULL CLOSE_BRACE
    ;

// {guid/TypeName}
entityFullConst
    : OPEN_BRACE GUID CH_DIV entityTypeName CLOSE_BRACE
    ;

entityShortConst
    : OPEN_BRACE GUID CLOSE_BRACE
    ;

colorHexConst
    : COLOR_PREFIX COLOR
    ;

// $ArrayConst${TypeName.<ids written one after another>}
arrayConst
    : ARRAY_CONST OPEN_BRACE entityTypeName DOT guids+=GUID* CLOSE_BRACE
    ;

// $ArrayConst${ TypeName, id1, id2}
newArrayConst
    : ARRAY_CONST OPEN_BRACE entityTypeName (COMMA guids+=GUID)* CLOSE_BRACE
    ;

timeSpanConst
    : TIMESPAN_PREFIX OPEN_BRACE INT CLOSE_BRACE
    ;

timeConst
    : TIME_PREFIX OPEN_BRACE TIME CLOSE_BRACE
    ;

hoursDurationConst
    : HOURS_DURATION OPEN_BRACE INT CLOSE_BRACE
    ;

yearsDurationConst
    : YEARS_DURATION OPEN_BRACE YEARSDURATIONCONSTANT CLOSE_BRACE
    ;

iconConst
    : ICON OPEN_BRACE INT CLOSE_BRACE
    ;

nullConst
    : NULL
    ;

boolean_string
    : TRUE
    | FALSE
    ;

stringConstant
    : STRING
    ;

entityTypeConstant
    : DATA_TYPE OPEN_BRACE entityTypeName CLOSE_BRACE
    ;

// $Enum${<assembly qualified type name>}:<value>
enumConstant
    : ENUM_PREFIX OPEN_BRACE assemblyQualifiedName CLOSE_BRACE COLON value=INT
    ;

assemblyQualifiedName
    : ASSEMBLY_QUALIFIED_NAME
    ;

entityProperty
    : entityPropertyContainer
    | arrayContainerProperty
    | arrayEntityProperty
    | linkEntityProperty
    | reportParameterProperty
    | entityPropertyPath
    ;

// Container() or Container().[A].[B]; the stored form is "." or "..A.B"
entityPropertyContainer
    : OP_CONTAINER_OBJECT OPEN_PARENS CLOSE_PARENS (DOT propertyPath)?
    | DOT (DOT propertyPath)?
    ;

entityPropertyPath
    : propertyPath
    ;

propertyPath
    : path+=propertyName (DOT path+=propertyName)*
    ;

// $ArrayContainer$(1).[A] or the stored form $ArrayContainer$A:1
arrayContainerProperty
    : ARRAY_CONTAINER (OPEN_PARENS level=INT CLOSE_PARENS (DOT path=propertyPath)? | path=propertyPath? COLON level=INT)
    ;

arrayEntityProperty
    : ARRAY_PROPERTY path=propertyPath
    ;

linkProperty
    : LINK_CHILD (THIS | propertyPath)                                          #linkChildProperty
    | LINK_PARENT (THIS | propertyPath)                                         #linkParentProperty
    ;

linkEntityProperty
    : linkProperty
    ;

reportParameterProperty
    : REPORT_PARAMETER propertyPath
    ;

// in ( value, constant1, constant2 )
in
    : OP_IN OPEN_PARENS value=expression (COMMA inValues+=constant)* CLOSE_PARENS
    ;

entityTypeName
    : SYSTEM_STRING
    | ENCODED_SYSTEM_STRING
    ;

propertyName
    : SYSTEM_STRING
    | ENCODED_SYSTEM_STRING
    ;

arrayContains
    : OP_ARRAY_CONTAINS OPEN_PARENS property=expression COMMA value=expression CLOSE_PARENS
    ;

arrayIntersectSize
    : OP_ARRAY_INTERSECT_SIZE OPEN_PARENS array1=expression COMMA array2=expression CLOSE_PARENS
    ;

arrayIntersectNotEmpty
    : OP_ARRAY_INTERSECT_NOT_EMPTY OPEN_PARENS array1=expression COMMA array2=expression CLOSE_PARENS
    ;

arrayIntersectExtract
    : OP_ARRAY_INTERSECT_EXTRACT OPEN_PARENS array1=expression COMMA array2=expression CLOSE_PARENS
    ;

new_function_linq_arguments
    : valueFromChildOld                                                         #valueFromChild
    | valueFromChildNew                                                         #valueFromChild
    ;

// ValueFromChild(property, type, value), the order of ValueFromChildFunction.ToString
valueFromChildOld
    : OP_VALUE_FROM_CHILD OPEN_PARENS propertyOrNull COMMA dataType COMMA value=expression CLOSE_PARENS
    ;

// Cast( value as $DataType${Type} ).property
valueFromChildNew
    : OP_CAST OPEN_PARENS value=expression OP_AS dataType CLOSE_PARENS (DOT entityProperty)?
    ;

propertyOrNull
    : entityProperty
    | function_container
    ;

// ByType( T ).Where( ... ).First( ... )
aggregate_function
    : aggregate_new DOT list_function_new
    ;

// The list before .First(...): ByType(...), FromArray(...) or a list function of the stored form
aggregate_new
    : list_function_container
    ;

aggregate_new_type
    : OP_AGGREGATE_BY_TYPE OPEN_PARENS aggregateTypeArgument CLOSE_PARENS (DOT include)? (DOT where)? (DOT order_by)?
    ;

aggregate_new_array
    : OP_AGGREGATE_ARRAY OPEN_PARENS propertyName CLOSE_PARENS (DOT include)? (DOT where)? (DOT order_by)? (DOT select)?
    ;

include
    : OP_INCLUDE_TYPES OPEN_PARENS types+=entityTypeName (COMMA types+=entityTypeName)* CLOSE_PARENS
    ;

where
    : OP_WHERE OPEN_PARENS condition=expression CLOSE_PARENS
    ;

order_by
    : OP_ORDER_BY OPEN_PARENS sorting+=sortingProperty (COMMA sorting+=sortingProperty)* CLOSE_PARENS
    ;

select
    : OP_SELECT OPEN_PARENS propertyPath CLOSE_PARENS
    ;

list_function_new
    : list_new_function_linq_items
    | listToDescriptionFunction_new
    ;

list_new_function_linq_items
    : op=(OP_LIST_FIRST | OP_LIST_FIRST_LARGE | OP_LIST_LAST | OP_LIST_LAST_LARGE | OP_LIST_NEXT | OP_LIST_NEXT_LARGE
         | OP_LIST_PREV | OP_LIST_PREV_LARGE | OP_LIST_START | OP_LIST_START_LARGE)
      OPEN_PARENS expression CLOSE_PARENS                                       #listBaseAnyDouble_new
    | op=(OP_LIST_MAX | OP_MATH_MAX_LARGE | OP_LIST_MIN | OP_MATH_MIN_LARGE)
      OPEN_PARENS expression CLOSE_PARENS                                       #listBaseComparableDouble_new
    | op=(OP_LIST_FIRST_ITEM | OP_LIST_FIRST_ITEM_LARGE | OP_LIST_LAST_ITEM | OP_LIST_LAST_ITEM_LARGE)
      OPEN_PARENS CLOSE_PARENS                                                  #listBaseEntitySingle_new
    | op=(OP_LIST_COUNT | OP_LIST_COUNT_LARGE | OP_LIST_ITEM_POSITION | OP_LIST_ITEM_POSITION_LARGE)
      OPEN_PARENS CLOSE_PARENS                                                  #listBaseIntSingle_new
    | op=(OP_LIST_CONTAINS | OP_LIST_CONTAINS_LARGE) OPEN_PARENS CLOSE_PARENS   #listBaseBoolSingle_new
    | op=(OP_LIST_ALL | OP_LIST_ALL_LARGE | OP_LIST_ANY | OP_LIST_ANY_LARGE)
      OPEN_PARENS item=expression COMMA defaultExpr=expression CLOSE_PARENS     #listBaseBoolTriple_new
    | op=(OP_LIST_AVERAGE | OP_LIST_AVERAGE_LARGE | OP_LIST_SUM | OP_LIST_SUM_LARGE)
      OPEN_PARENS item=expression COMMA defaultExpr=expression CLOSE_PARENS     #listBaseNumberTriple_new
    ;

// .ToDescription( MultyList(...), propertySeparator, entitySeparator )
listToDescriptionFunction_new
    : (OP_LIST_TO_DESCRIPTION | OP_LIST_TO_DESCRIPTION_LARGE)
      OPEN_PARENS propertyList=multiExpression COMMA propertySeparator=expression COMMA entitySeparator=expression CLOSE_PARENS
    ;

list_function_container
    : OP_CREATE_ARRAY_BY_CONDITION OPEN_PARENS aggregateTypeArgument COMMA condition=expression CLOSE_PARENS  #createArrayByCondition
    | aggregate_new_type                                                                                      #createListBase
    | aggregate_new_array                                                                                     #createListBase
    | OP_CREATE_ARRAY_LIST OPEN_PARENS arrayEntityProperty COMMA condition=expression
      (COMMA sorting=sortingExpression (COMMA childTypes=childTypesExpression)?)? CLOSE_PARENS                #createArrayList
    | OP_CREATE_BY_TYPE_LIST OPEN_PARENS aggregateTypeArgument COMMA condition=expression
      (COMMA sorting=sortingExpression (COMMA childTypes=childTypesExpression)?)? CLOSE_PARENS                #createByTypeList
    | OP_CREATE_REFERENCED_LIST OPEN_PARENS aggregatePropertyArgument COMMA condition=expression
      (COMMA sorting=sortingExpression (COMMA childTypes=childTypesExpression)?)? CLOSE_PARENS                #createReferencedList
    | OP_CREATE_SIBLING_LIST OPEN_PARENS (entityProperty | OP_NULL OPEN_PARENS CLOSE_PARENS) COMMA condition=expression
      (COMMA sorting=sortingExpression (COMMA childTypes=childTypesExpression)?)? CLOSE_PARENS                #createSiblingList
    ;

// "Property1-ASC;Property2-DESC" or null()
sortingExpression
    : STRING
    | function_container
    ;

sortingProperty
    : entityProperty (ASCENDING | DESCENDING)
    ;

// "Type1;Type2" or null()
childTypesExpression
    : STRING
    | function_container
    ;

// Old form of the list functions: ListFirst(list, item), ListCount(list), ListSum(default, item, list)
list_function_items
    : op=(OP_LIST_FIRST | OP_LIST_FIRST_LARGE | OP_LIST_LAST | OP_LIST_LAST_LARGE | OP_LIST_NEXT | OP_LIST_NEXT_LARGE
         | OP_LIST_PREV | OP_LIST_PREV_LARGE | OP_LIST_START | OP_LIST_START_LARGE)
      OPEN_PARENS list=list_function_container COMMA expression CLOSE_PARENS    #listBaseAnyDouble
    | op=(OP_LIST_MAX | OP_MATH_MAX_LARGE | OP_LIST_MIN | OP_MATH_MIN_LARGE)
      OPEN_PARENS list=list_function_container COMMA expression CLOSE_PARENS    #listBaseComparableDouble
    | op=(OP_LIST_FIRST_ITEM | OP_LIST_FIRST_ITEM_LARGE | OP_LIST_LAST_ITEM | OP_LIST_LAST_ITEM_LARGE)
      OPEN_PARENS list=list_function_container CLOSE_PARENS                     #listBaseEntitySingle
    | op=(OP_LIST_COUNT | OP_LIST_COUNT_LARGE | OP_LIST_ITEM_POSITION | OP_LIST_ITEM_POSITION_LARGE)
      OPEN_PARENS list=list_function_container CLOSE_PARENS                     #listBaseIntSingle
    | op=(OP_LIST_CONTAINS | OP_LIST_CONTAINS_LARGE)
      OPEN_PARENS list=list_function_container CLOSE_PARENS                     #listBaseBoolSingle
    | op=(OP_LIST_ALL | OP_LIST_ALL_LARGE | OP_LIST_ANY | OP_LIST_ANY_LARGE)
      OPEN_PARENS defaultExpr=expression COMMA item=expression COMMA list=list_function_container CLOSE_PARENS  #listBaseBoolTriple
    | op=(OP_LIST_AVERAGE | OP_LIST_AVERAGE_LARGE | OP_LIST_SUM | OP_LIST_SUM_LARGE)
      OPEN_PARENS defaultExpr=expression COMMA item=expression COMMA list=list_function_container CLOSE_PARENS  #listBaseNumberTriple
    ;

listToDescriptionFunction
    : (OP_LIST_TO_DESCRIPTION | OP_LIST_TO_DESCRIPTION_LARGE)
      OPEN_PARENS list=list_function_container COMMA entitySeparator=expression COMMA propertySeparator=expression
      COMMA propertyList=multiExpression CLOSE_PARENS
    ;

function_container
    : OP_CONTAINER OPEN_PARENS CLOSE_PARENS                                     #container
    | OP_CURRENT_USER OPEN_PARENS CLOSE_PARENS                                  #currentUser
    | (OP_DATETIME_NOW_DATE | OP_DATETIME_NOW_DATE_LARGE) OPEN_PARENS CLOSE_PARENS  #dateTimeNowDate
    | (OP_DATETIME_NOW | OP_DATETIME_NOW_LARGE) OPEN_PARENS CLOSE_PARENS        #dateTimeNow
    | (OP_DATETIME_DATE | OP_DATETIME_DATE_LARGE) OPEN_PARENS expression CLOSE_PARENS  #dateTimeDate
    | op=(OP_DATETIME_FIRSTDATEOFMONTH | OP_DATETIME_FIRSTDATEOFQUARTER | OP_DATETIME_FIRSTDATEOFYEAR
         | OP_DATETIME_LASTDATEOFMONTH | OP_DATETIME_LASTDATEOFQUARTER | OP_DATETIME_LASTDATEOFYEAR)
      OPEN_PARENS expression CLOSE_PARENS                                       #dateTimeDateOneParam
    | DATETIME_DATE_TWO_PARAMS OPEN_PARENS first=expression COMMA second=expression CLOSE_PARENS  #dateTimeDateTwoParams
    | op=(OP_DATETIME_DAY | OP_DATETIME_DAY_LARGE | OP_DATETIME_MONTH | OP_DATETIME_MONTH_LARGE
         | OP_DATETIME_YEAR | OP_DATETIME_YEAR_LARGE)
      OPEN_PARENS expression CLOSE_PARENS                                       #dateTimeIntOneParam
    | op=(OP_DATETIME_DAYSBETWEEN | OP_DATETIME_DAYSBETWEEN_LARGE | OP_DATETIME_HOURSBETWEEN | OP_DATETIME_HOURSBETWEEN_LARGE
         | OP_DATETIME_WORKDAYSBETWEEN | OP_DATETIME_WORKDAYSBETWEEN_LARGE | OP_DATETIME_YEARSBETWEEN
         | OP_DATETIME_YEARSBETWEEN_LARGE | OP_DATETIME_MONTHSBETWEEN | OP_DATETIME_MONTHSBETWEEN_LARGE)
      OPEN_PARENS first=expression COMMA second=expression CLOSE_PARENS         #dateTimeIntTwoParams
    | (OP_DURATION_TO_SECONDS | OP_DURATION_TO_SECONDS_LARGE) OPEN_PARENS expression CLOSE_PARENS  #dateTimeFloatOneParam
    | op=(OP_DATETIME_DAYSSPANBETWEEN | OP_DATETIME_DAYSSPANBETWEEN_LARGE | OP_DATETIME_SPAN_BETWEEN
         | OP_DATETIME_SPAN_BETWEEN_LARGE | OP_DATETIME_WORKDAYSSPANBETWEEN | OP_DATETIME_WORKDAYSSPANBETWEEN_LARGE
         | OP_DATETIME_YEARSSPANBETWEEN | OP_DATETIME_YEARSSPANBETWEEN_LARGE)
      OPEN_PARENS first=expression COMMA second=expression CLOSE_PARENS         #dateTimeTimeSpanTwoParams
    | OP_FILE_AUTHOR OPEN_PARENS expression CLOSE_PARENS                        #fileAuthor
    | OP_FILE_CREATED_AT OPEN_PARENS expression CLOSE_PARENS                    #fileCreatedAt
    | OP_FILE_EXTENSION OPEN_PARENS expression CLOSE_PARENS                     #fileExtension
    | OP_FILE_MIME_TYPE OPEN_PARENS expression CLOSE_PARENS                     #fileMimeType
    | OP_FILE_NAME OPEN_PARENS expression CLOSE_PARENS                          #fileName
    | OP_FILE_SIZE OPEN_PARENS expression CLOSE_PARENS                          #fileSize
    | OP_FROM_MODEL OPEN_PARENS (entityProperty | function_container | propertyType) CLOSE_PARENS  #fromModel
    | (OP_IF | OP_IF_LARGE) OPEN_PARENS condition=expression COMMA ifStatment=expression COMMA elseStatement=expression CLOSE_PARENS  #ifFunction
    | OP_IN_LIST OPEN_PARENS expression COMMA multiExpression CLOSE_PARENS      #inList
    | OP_IS_USER_IN_ROLE OPEN_PARENS user=expression COMMA role=expression CLOSE_PARENS  #isUserInRole
    | OP_GET_OBJECT_LINK OPEN_PARENS (function_container | entityProperty)? CLOSE_PARENS  #getObjectLink
    | OP_MATH_MOD OPEN_PARENS first=expression COMMA second=expression CLOSE_PARENS  #mathMod
    | op=(OP_MATH_ABS | OP_MATH_ABS_LARGE | OP_MATH_SIGN | OP_MATH_SIGN_LARGE)
      OPEN_PARENS expression CLOSE_PARENS                                       #mathOneParam
    | OP_MATH_POWER OPEN_PARENS first=expression COMMA second=expression CLOSE_PARENS  #mathPower
    | OP_MATH_ROUND OPEN_PARENS expression CLOSE_PARENS                         #mathRound
    | op=(OP_MATH_MAX | OP_MATH_MAX_LARGE | OP_MATH_MIN | OP_MATH_MIN_LARGE)
      OPEN_PARENS first=expression COMMA second=expression CLOSE_PARENS         #mathTwoParams
    | OP_NOT_NULL OPEN_PARENS expression CLOSE_PARENS                           #notNull
    | OP_NULL_COALESCING OPEN_PARENS first=expression COMMA second=expression CLOSE_PARENS  #nullCoalescing
    | (OP_NULL | OP_NULL_LARGE) OPEN_PARENS CLOSE_PARENS                        #nullFunction
    | OP_GET_OBJECT_TYPE OPEN_PARENS CLOSE_PARENS                               #getObjectType
    | op=(OP_TIMESPAN_DAYS | OP_TIMESPAN_DAYS_LARGE | OP_TIMESPAN_HOURS | OP_TIMESPAN_HOURS_LARGE
         | OP_TIMESPAN_MINUTES | OP_TIMESPAN_MINUTES_LARGE | OP_TIMESPAN_SECONDS | OP_TIMESPAN_SECONDS_LARGE)
      OPEN_PARENS expression CLOSE_PARENS                                       #timeSpanOneParamFunction
    ;

dateTimeAddExpression
    : (OP_DATETIME_ADD_TIME_INTERVAL | OP_DATETIME_ADD_TIME_INTERVAL_LARGE)
      OPEN_PARENS first=expression COMMA secondTimeSpan=expression CLOSE_PARENS  #dateTimeAddTimeSpanExpression
    | op=(OP_DATETIME_ADDDAYS | OP_DATETIME_ADDDAYS_LARGE | OP_DATETIME_ADDMONTHS | OP_DATETIME_ADDMONTHS_LARGE
         | OP_DATETIME_ADDQUARTERS | OP_DATETIME_ADDQUARTERS_LARGE | OP_DATETIME_ADDYEARS | OP_DATETIME_ADDYEARS_LARGE)
      OPEN_PARENS from=expression COMMA interval=expression (COMMA defaultValueExpr=expression)? CLOSE_PARENS  #dateTimeAddIntExpression
    | (OP_DATETIME_ADD_WORKDAYS | OP_DATETIME_ADD_WORKDAYS_LARGE)
      OPEN_PARENS first=expression COMMA secondNumber=expression CLOSE_PARENS   #dateTimeAddNumberExpression
    | op=(OP_DATETIME_ADD | OP_DATETIME_ADD_LARGE | OP_DATETIME_DURATION_ADD_YEARS | OP_DATETIME_DURATION_ADD_YEARS_LARGE)
      OPEN_PARENS first=expression COMMA secondAny=expression CLOSE_PARENS      #dateTimeAddAnyExpression
    ;

// Pattern("text{Property}text") or $("text{[Property]}text")
pattern
    : (PATTERN_START | PATTERN_START_OLD) patternContent PATTERN_END
    ;

patternContent
    : (patternString | patternExpression)*
    ;

patternString
    : STRING
    ;

patternExpression
    : PATTERN_EXPRESSION_START entityProperty PATTERN_EXPRESSION_END
    ;

propertyType
    : OP_GET_PROPERTY_TYPE OPEN_PARENS entityProperty CLOSE_PARENS
    ;

function_string
    : OP_CASE OPEN_PARENS option=multiExpression COMMA result=expression CLOSE_PARENS  #caseFunctionOld
    | OP_STRING_CONCAT_WITH_DELIMETER OPEN_PARENS value1=expression COMMA value2=expression COMMA value3=expression CLOSE_PARENS  #stringConcatWithDelimeter
    | (OP_STRING_LEFT_CHARS | OP_STRING_LEFT_CHARS_LARGE) OPEN_PARENS value=expression COMMA chars=expression CLOSE_PARENS  #stringLeftChars
    | (OP_STRING_RIGHT_CHARS | OP_STRING_RIGHT_CHARS_LARGE) OPEN_PARENS value=expression COMMA chars=expression CLOSE_PARENS  #stringRightChars
    | op=(OP_STRING_LCASE | OP_STRING_UCASE) OPEN_PARENS expression CLOSE_PARENS  #stringOneParamStringFunction
    | (OP_STRING_LENGTH | OP_STRING_LENGTH_LARGE) OPEN_PARENS expression CLOSE_PARENS  #stringOneParamIntFunction
    | OP_STRING_SUBSTRING_INDEX OPEN_PARENS value=expression COMMA substring=expression CLOSE_PARENS  #stringSubstringIndex
    | OP_TO_STRING OPEN_PARENS expression CLOSE_PARENS                          #toString
    | OP_STRING_FORMAT OPEN_PARENS value=expression COMMA format=expression CLOSE_PARENS  #stringFormat
    | OP_STRING_TRIM_RIGHT OPEN_PARENS value=expression COMMA symbolToTrim=expression CLOSE_PARENS  #stringTrimRight
    ;

// Case value1 : Case value2 : result,
// Switch ( value, <cases> Default : default ) and SwitchSearch ( <cases> Default : default );
// the stored form lists the cases in MultyList( Case(...), ... ).
new_function_string
    : (OP_CASE cases+=expression COLON)+ result=expression COMMA                #caseFunctionNew
    | OP_SWITCH OPEN_PARENS value=expression COMMA
      ( multiCaseList OP_DEFAULT COLON defaultValueExpr=expression
      | OP_MULTY_LIST OPEN_PARENS multiCaseList CLOSE_PARENS COMMA defaultValueExpr=expression ) CLOSE_PARENS  #switchFunction
    | OP_SWITCH_SEARCH OPEN_PARENS
      ( multiCaseList OP_DEFAULT COLON defaultValueExpr=expression
      | OP_MULTY_LIST OPEN_PARENS multiCaseList CLOSE_PARENS COMMA defaultValueExpr=expression ) CLOSE_PARENS  #switchSearchFunction
    ;

multiCaseList
    : (cases+=caseFunction COMMA?)*
    ;

caseFunction
    : new_function_string
    | function_string
    ;
