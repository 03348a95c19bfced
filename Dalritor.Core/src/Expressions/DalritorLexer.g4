/*
 * Lexer of the expression language (system strings of filters, calculated properties, patterns).
 *
 * The token types are numbered in the order of the rules below, and ExpressionSerializerVisitor
 * reads some keywords back by number (DalritorLexer.DefaultVocabulary.GetLiteralName(code)):
 * 74, 75, 76, 77, 78, 79, 101..115, 128, 130, 162, 163, 188, 207 and 219. Keep the order when
 * adding tokens; new tokens go after ARRAY_PROPERTY. The numbers before each group below are the
 * token types of its rules.
 *
 * Keywords come in two spellings where the visitors test both: the system code of the expression
 * class (OperationCode, e.g. 'addDays') and the capitalised editor spelling (the _LARGE token,
 * e.g. 'AddDays').
 */
lexer grammar DalritorLexer;

// 1..24: operators and punctuation
CH_ADD : '+' ;
CH_SUB : '-' ;
CH_MUL : '*' ;
CH_DIV : '/' ;
CH_MOD : '%' ;
OP_EQ : '=' ;
OP_NE : '<>' ;
OP_LE : '<=' ;
OP_GE : '>=' ;
OP_LT : '<' ;
OP_GT : '>' ;
OP_AND : 'and' ;
OP_OR : 'or' ;
OP_NOT : 'not' ;
OP_COALESCING : '??' ;
INTERROGATION : '?' ;
COLON : ':' ;
COMMA : ',' ;
DOT : '.' ;
OPEN_PARENS : '(' ;
CLOSE_PARENS : ')' ;
OPEN_BRACE : '{' ;
CLOSE_BRACE : '}' ;
HASH : '#' ;

// 25..36: text, set and branching operators
OP_LIKE : 'Like' ;
OP_OCCURS : 'Include' ;
OP_OCCURS_IC : 'ContainsIgnoreCase' ;
OP_OKTMO_INCLUDES : 'OktmoIncludes' ;
OP_IN : 'in' ;
OP_BETWEEN : 'Between' ;
OP_AS : 'as' ;
OP_CAST : 'Cast' ;
OP_CASE : 'Case' ;
OP_SWITCH : 'Switch' ;
OP_SWITCH_SEARCH : 'SwitchSearch' ;
OP_DEFAULT : 'Default' ;

// 37..42: multi-operand expressions
OP_MULTY_ADD : 'MultyAddOp' ;
OP_MULTY_MUL : 'MultyMulOp' ;
OP_MULTY_AND : 'MultyAndOp' ;
OP_MULTY_OR : 'MultyOrOp' ;
OP_MULTY_STRING : 'MultyConcatStringOp' ;
OP_MULTY_LIST : 'MultyList' ;

// 43..52: common functions and constants
OP_IF : 'IfThenElse' ;
OP_IN_LIST : 'InList' ;
OP_NOT_NULL : 'NotNull' ;
OP_NULL_COALESCING : 'NullCoalescing' ;
OP_NULL : 'null' ;
OP_NULL_LARGE : 'Null' ;
NULL : 'NULL' ;
TRUE : [Tt] 'rue' ;
FALSE : [Ff] 'alse' ;
THIS : '__this__' ;

// 53..60: object functions
OP_CURRENT_USER : 'CurrentUser' ;
OP_CONTAINER : 'ContainerEntity' ;
OP_GET_OBJECT_TYPE : 'GetObjectType' ;
OP_GET_OBJECT_LINK : 'GetObjectLink' ;
OP_GET_PROPERTY_TYPE : 'GetPropertyType' ;
OP_FROM_MODEL : 'FromModel' ;
OP_IS_USER_IN_ROLE : 'IsUserInRole' ;
OP_VALUE_FROM_CHILD : 'ValueFromChild' ;

// 61..73: files and arrays
OP_FILE_AUTHOR : 'fileAuthor' ;
OP_FILE_CREATED_AT : 'fileCreatedAt' ;
OP_FILE_EXTENSION : 'fileExtension' ;
OP_FILE_MIME_TYPE : 'fileMimeType' ;
OP_FILE_NAME : 'fileName' ;
OP_FILE_SIZE : 'fileSize' ;
OP_ARRAY_CONTAINS : 'ArrayContains' ;
OP_ARRAY_INTERSECT_SIZE : 'ArrayIntersectSize' ;
OP_ARRAY_INTERSECT_NOT_EMPTY : 'ArrayIntersectNotEmpty' ;
OP_ARRAY_INTERSECT_EXTRACT : 'ArrayIntersectExtract' ;
OP_CREATE_ARRAY_LIST : 'CreateArrayList' ;
OP_CREATE_BY_TYPE_LIST : 'CreateByTypeList' ;
OP_CREATE_REFERENCED_LIST : 'CreateReferencedList' ;

// 74..85: list builders (74..79 are written by number by the serializer)
OP_CREATE_ARRAY_BY_CONDITION : 'CreateArrayByCondition' ;
OP_AGGREGATE_BY_TYPE : 'ByType' ;
OP_AGGREGATE_ARRAY : 'FromArray' ;
OP_WHERE : 'Where' ;
OP_ORDER_BY : 'OrderBy' ;
OP_SELECT : 'Select' ;
ASCENDING : 'ASC' ;
DESCENDING : 'DESC' ;
OP_CREATE_SIBLING_LIST : 'CreateSiblingList' ;
OP_LIST_MAX : 'ListMax' ;
OP_LIST_MIN : 'ListMin' ;
OP_IF_LARGE : 'If' ;

// 86..100: list functions, system codes
OP_LIST_FIRST : 'ListFirst' ;
OP_LIST_LAST : 'ListLast' ;
OP_LIST_NEXT : 'ListNext' ;
OP_LIST_PREV : 'ListPrev' ;
OP_LIST_START : 'ListStart' ;
OP_LIST_FIRST_ITEM : 'ListFirstItem' ;
OP_LIST_LAST_ITEM : 'ListLastItem' ;
OP_LIST_CONTAINS : 'ListContains' ;
OP_LIST_COUNT : 'ListCount' ;
OP_LIST_ITEM_POSITION : 'ListItemPosition' ;
OP_LIST_ALL : 'ListAll' ;
OP_LIST_ANY : 'ListAny' ;
OP_LIST_TO_DESCRIPTION : 'ListToDescription' ;
OP_LIST_SUM : 'ListSum' ;
OP_LIST_AVERAGE : 'ListAverage' ;

// 101..115: list functions after a list ("ByType(T).First(...)"), written by number
OP_LIST_FIRST_LARGE : 'First' ;
OP_LIST_LAST_LARGE : 'Last' ;
OP_LIST_NEXT_LARGE : 'Next' ;
OP_LIST_PREV_LARGE : 'Prev' ;
OP_LIST_START_LARGE : 'Start' ;
OP_LIST_FIRST_ITEM_LARGE : 'FirstItem' ;
OP_LIST_LAST_ITEM_LARGE : 'LastItem' ;
OP_LIST_CONTAINS_LARGE : 'Contains' ;
OP_LIST_COUNT_LARGE : 'Count' ;
OP_LIST_ITEM_POSITION_LARGE : 'ItemPosition' ;
OP_LIST_ALL_LARGE : 'All' ;
OP_LIST_ANY_LARGE : 'Any' ;
OP_LIST_TO_DESCRIPTION_LARGE : 'ToDescription' ;
OP_LIST_SUM_LARGE : 'Sum' ;
OP_LIST_AVERAGE_LARGE : 'Average' ;

// 116..130: mathematics and strings ('Max' and 'Min' also name the list maximum and minimum: 128, 130)
OP_MATH_ABS : 'abs' ;
OP_MATH_ABS_LARGE : 'Abs' ;
OP_MATH_SIGN : 'sign' ;
OP_MATH_SIGN_LARGE : 'Sign' ;
OP_MATH_ROUND : 'round' ;
OP_MATH_MOD : 'Mod' ;
OP_MATH_POWER : 'Power' ;
OP_STRING_LENGTH : 'StringLength' ;
OP_TO_STRING : 'ToString' ;
OP_STRING_FORMAT : 'Format' ;
OP_STRING_TRIM_RIGHT : 'TrimRight' ;
OP_MATH_MAX : 'max2' ;
OP_MATH_MAX_LARGE : 'Max' ;
OP_MATH_MIN : 'min2' ;
OP_MATH_MIN_LARGE : 'Min' ;

// 131..161: strings and dates
OP_STRING_LCASE : 'StringToLower' ;
OP_STRING_UCASE : 'StringToUpper' ;
OP_STRING_CONCAT_WITH_DELIMETER : 'StringConcatWithDelimeter' ;
OP_STRING_LEFT_CHARS : 'StringLeftChars' ;
OP_STRING_RIGHT_CHARS : 'StringRightChars' ;
OP_STRING_SUBSTRING_INDEX : 'StringSubstringIndex' ;
OP_DATETIME_NOW : 'now' ;
OP_DATETIME_NOW_DATE : 'nowDate' ;
OP_DATETIME_DATE : 'extractDate' ;
OP_DATETIME_DAY : 'day' ;
OP_DATETIME_DAY_LARGE : 'Day' ;
OP_DATETIME_MONTH : 'month' ;
OP_DATETIME_MONTH_LARGE : 'Month' ;
OP_DATETIME_YEAR : 'year' ;
OP_DATETIME_YEAR_LARGE : 'Year' ;
OP_DATETIME_FIRSTDATEOFMONTH : 'FirstDateOfMonth' ;
OP_DATETIME_FIRSTDATEOFQUARTER : 'FirstDateOfQuarter' ;
OP_DATETIME_FIRSTDATEOFYEAR : 'FirstDateOfYear' ;
OP_DATETIME_LASTDATEOFMONTH : 'LastDateOfMonth' ;
OP_DATETIME_LASTDATEOFQUARTER : 'LastDateOfQuarter' ;
OP_DATETIME_LASTDATEOFYEAR : 'LastDateOfYear' ;
OP_DURATION_TO_SECONDS : 'durationToSeconds' ;
OP_DURATION_TO_SECONDS_LARGE : 'DurationToSeconds' ;
OP_DATETIME_DATE_LARGE : 'ExtractDate' ;
OP_DATETIME_NOW_LARGE : 'Now' ;
OP_DATETIME_NOW_DATE_LARGE : 'NowDate' ;
OP_DATETIME_ADD_TIME_INTERVAL : 'addTimeInterval' ;
OP_DATETIME_ADD_TIME_INTERVAL_LARGE : 'AddTimeInterval' ;
OP_DATETIME_ADD_WORKDAYS : 'addWorkDays' ;
OP_DATETIME_ADD_WORKDAYS_LARGE : 'AddWorkDays' ;
OP_STRING_LENGTH_LARGE : 'Length' ;

// 162, 163: properties of the containers, written by number
ARRAY_CONTAINER : '$ArrayContainer$' ;
OP_CONTAINER_OBJECT : 'Container' ;

// 164..187: date arithmetic and intervals
OP_DATETIME_ADDDAYS : 'addDays' ;
OP_DATETIME_ADDDAYS_LARGE : 'AddDays' ;
OP_DATETIME_ADDMONTHS : 'addMonths' ;
OP_DATETIME_ADDMONTHS_LARGE : 'AddMonths' ;
OP_DATETIME_ADDQUARTERS : 'addQuarters' ;
OP_DATETIME_ADDQUARTERS_LARGE : 'AddQuarters' ;
OP_DATETIME_ADDYEARS : 'addYears' ;
OP_DATETIME_ADDYEARS_LARGE : 'AddYears' ;
OP_DATETIME_ADD : 'addDuration' ;
OP_DATETIME_ADD_LARGE : 'AddDuration' ;
OP_DATETIME_DURATION_ADD_YEARS : 'addYearsDuration' ;
OP_DATETIME_DURATION_ADD_YEARS_LARGE : 'AddYearsDuration' ;
OP_DATETIME_DAYSBETWEEN : 'dayCount' ;
OP_DATETIME_DAYSBETWEEN_LARGE : 'DaysBetween' ;
OP_DATETIME_HOURSBETWEEN : 'hourCount' ;
OP_DATETIME_HOURSBETWEEN_LARGE : 'HoursBetween' ;
OP_DATETIME_WORKDAYSBETWEEN : 'workDayCount' ;
OP_DATETIME_WORKDAYSBETWEEN_LARGE : 'WorkDaysBetween' ;
OP_DATETIME_YEARSBETWEEN : 'dateYearsCount' ;
OP_DATETIME_YEARSBETWEEN_LARGE : 'YearsBetween' ;
OP_DATETIME_MONTHSBETWEEN : 'dateMonthsCount' ;
OP_DATETIME_MONTHSBETWEEN_LARGE : 'MonthsBetween' ;
OP_DATETIME_DAYSSPANBETWEEN : 'dayCountSpan' ;
OP_DATETIME_DAYSSPANBETWEEN_LARGE : 'DaysSpanBetween' ;

// 188: child types of a list, written by number
OP_INCLUDE_TYPES : 'IncludeTypes' ;

// 189..203
OP_DATETIME_SPAN_BETWEEN : 'dateDifference' ;
OP_DATETIME_SPAN_BETWEEN_LARGE : 'SpanBetween' ;
OP_DATETIME_WORKDAYSSPANBETWEEN : 'workDayCountSpan' ;
OP_DATETIME_WORKDAYSSPANBETWEEN_LARGE : 'WorkDaysSpanBetween' ;
OP_DATETIME_YEARSSPANBETWEEN : 'dateYearsCountSpan' ;
OP_DATETIME_YEARSSPANBETWEEN_LARGE : 'YearsSpanBetween' ;
OP_TIMESPAN_DAYS : 'timeSpanDays' ;
OP_TIMESPAN_DAYS_LARGE : 'Days' ;
OP_TIMESPAN_HOURS : 'timeSpanHours' ;
OP_TIMESPAN_HOURS_LARGE : 'Hours' ;
OP_TIMESPAN_MINUTES : 'timeSpanMinutes' ;
OP_TIMESPAN_MINUTES_LARGE : 'Minutes' ;
OP_TIMESPAN_SECONDS : 'timeSpanSeconds' ;
OP_TIMESPAN_SECONDS_LARGE : 'Seconds' ;
OP_STRING_LEFT_CHARS_LARGE : 'Left' ;

// 204..219: tagged values of the system strings (207 and 219 are written by number)
LINK_CHILD : '$LinkChild$' ;
LINK_PARENT : '$LinkParent$' ;
REPORT_PARAMETER : '$ReportParameter$' ;
ARRAY_CONST : '$ArrayConst$' ;
DATA_TYPE : '$DataType$' ;
HOURS_DURATION : '$HoursDuration$' ;
ICON : '$Icon$' ;
ENUM_PREFIX : '$Enum$' -> pushMode(ASSEMBLY_QUALIFIED_NAME_MODE) ;
COLOR_PREFIX : '$Color$' -> pushMode(COLOR_MODE) ;
TIMESPAN_PREFIX : '$TimeSpan$' -> pushMode(TIMESPAN_MODE) ;
TIME_PREFIX : '$Time$' -> pushMode(TIME_MODE) ;
YEARS_DURATION : '$YearsDuration$' -> pushMode(YEARS_DURATION_MODE) ;
PATTERN_START : '$("' -> pushMode(PATTERN_MODE) ;
PATTERN_START_OLD : 'Pattern("' -> pushMode(PATTERN_MODE) ;
OP_STRING_RIGHT_CHARS_LARGE : 'Right' ;
ARRAY_PROPERTY : '$Array$' ;

// literals
DateTimeISO : DIGIT DIGIT DIGIT DIGIT '-' DIGIT DIGIT '-' DIGIT DIGIT 'T' DIGIT DIGIT ':' DIGIT DIGIT ':' DIGIT DIGIT
              ( '.' DIGIT+ )? ( 'Z' | [+-] DIGIT DIGIT ':' DIGIT DIGIT )? ;
DATETIME : DIGIT+ '.' DIGIT+ '.' DIGIT+ '.' DIGIT+ '.' DIGIT+ '.' DIGIT+ ;
GUID : HEX HEX HEX HEX HEX HEX HEX HEX '-' HEX HEX HEX HEX '-' HEX HEX HEX HEX '-' HEX HEX HEX HEX '-'
       HEX HEX HEX HEX HEX HEX HEX HEX HEX HEX HEX HEX ;
// A sign written right before the digits belongs to the number: "a - 1" subtracts, "-1" is a constant.
REAL_LITERAL : '-'? DIGIT+ '.' DIGIT+ EXPONENT? | '-'? DIGIT+ EXPONENT ;
INT : '-'? DIGIT+ ;
STRING : '"' ( '\\"' | ~'"' )* '"' ;
SYSTEM_STRING : LETTER ( LETTER | DIGIT )* ;
ENCODED_SYSTEM_STRING : '[' ~[\]\r\n]* ']' ;

WS : [ \t\r\n]+ -> channel(HIDDEN) ;

fragment DIGIT : [0-9] ;
fragment HEX : [0-9a-fA-F] ;
fragment EXPONENT : [eE] [+-]? DIGIT+ ;
fragment LETTER : [a-zA-Z_\u0400-\u04FF] ;

// $Enum${<assembly qualified type name>}:<value>
mode ASSEMBLY_QUALIFIED_NAME_MODE;
AQN_OPEN : '{' -> type(OPEN_BRACE) ;
ASSEMBLY_QUALIFIED_NAME : ~[{}]+ ;
AQN_CLOSE : '}' -> type(CLOSE_BRACE), popMode ;

// $Color${AARRGGBB}
mode COLOR_MODE;
COLOR : '{' HEX+ '}' -> popMode ;
COLOR_WS : [ \t\r\n]+ -> type(WS), channel(HIDDEN) ;

// $TimeSpan${<seconds>}, the seconds possibly with a fraction
mode TIMESPAN_MODE;
TIMESPAN_OPEN : '{' -> type(OPEN_BRACE) ;
TIMESPAN_SECONDS : '-'? DIGIT+ ( '.' DIGIT+ )? -> type(INT) ;
TIMESPAN_CLOSE : '}' -> type(CLOSE_BRACE), popMode ;

// $Time${<seconds>}
mode TIME_MODE;
TIME_OPEN : '{' -> type(OPEN_BRACE) ;
TIME : DIGIT+ ( '.' DIGIT+ )? ;
TIME_CLOSE : '}' -> type(CLOSE_BRACE), popMode ;

// $YearsDuration${<stored value, e.g. " 001;02;03">}
mode YEARS_DURATION_MODE;
YEARS_DURATION_OPEN : '{' -> type(OPEN_BRACE) ;
YEARSDURATIONCONSTANT : ~[{}]+ ;
YEARS_DURATION_CLOSE : '}' -> type(CLOSE_BRACE), popMode ;

// $("text{[Property]}text"): text parts are STRING tokens, properties are written in braces
mode PATTERN_MODE;
PATTERN_END : '")' -> popMode ;
PATTERN_TEXT : ~["{]+ -> type(STRING) ;
PATTERN_EXPRESSION_START : '{' -> pushMode(PATTERN_EXPRESSION_MODE) ;

mode PATTERN_EXPRESSION_MODE;
PATTERN_EXPRESSION_END : '}' -> popMode ;
PE_DOT : '.' -> type(DOT) ;
PE_COLON : ':' -> type(COLON) ;
PE_OPEN_PARENS : '(' -> type(OPEN_PARENS) ;
PE_CLOSE_PARENS : ')' -> type(CLOSE_PARENS) ;
PE_THIS : '__this__' -> type(THIS) ;
PE_CONTAINER_OBJECT : 'Container' -> type(OP_CONTAINER_OBJECT) ;
PE_ARRAY_CONTAINER : '$ArrayContainer$' -> type(ARRAY_CONTAINER) ;
PE_ARRAY_PROPERTY : '$Array$' -> type(ARRAY_PROPERTY) ;
PE_LINK_CHILD : '$LinkChild$' -> type(LINK_CHILD) ;
PE_LINK_PARENT : '$LinkParent$' -> type(LINK_PARENT) ;
PE_REPORT_PARAMETER : '$ReportParameter$' -> type(REPORT_PARAMETER) ;
PE_INT : DIGIT+ -> type(INT) ;
PE_SYSTEM_STRING : LETTER ( LETTER | DIGIT )* -> type(SYSTEM_STRING) ;
PE_ENCODED_SYSTEM_STRING : '[' ~[\]\r\n]* ']' -> type(ENCODED_SYSTEM_STRING) ;
PE_WS : [ \t\r\n]+ -> type(WS), channel(HIDDEN) ;
