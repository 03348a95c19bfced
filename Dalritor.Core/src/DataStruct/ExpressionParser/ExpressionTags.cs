/*
 * Obsolete set of dollar-delimited tag strings for special tokens in expressions: entity property
 * roles such as source, destination, typed, owner, report parameter and link parent or child;
 * constant kinds such as enum, text, image, file, color, time, unit of measure, durations and
 * icons; array arguments, custom functions and parameters.
 */
using System;
using Dalritor.Core.Common;

namespace Dalritor.Core.DataStruct.ExpressionParser
{
    /// <summary>
    /// Obsolete without a message or error flag, so any use compiles with a warning only, not an
    /// error.
    /// </summary>
    [Obsolete]
    public static class ExpressionTags
    {
        /// <summary>
        /// Being const, these values are copied into calling assemblies at compile time; changing
        /// one needs those assemblies rebuilt to take effect.
        /// </summary>
        public const string SOURCE_ENTITY_PROPERTY = "$Source$";
        public const string DEST_ENTITY_PROPERTY = "$Dest$";
        public const string TYPED_ENTITY_PROPERTY = "$Typed$";
        public const string DIRECT_TYPED_ENTITY_PROPERTY = "$DirectTyped$";
        public const string OWNER_PROPERTY = "$Owner$";
        public const string REPORT_PARAMETER_PROPERTY = "$ReportParameter$";

        public const string LINK_PARENT_PROPERTY = "$LinkParent$";
        public const string LINK_CHILD_PROPERTY = "$LinkChild$";

        public const string ENUM_CONSTANT = "$Enum$";
        public const string ARRAY_ARGUMENT = "$Array$";
        public const string ARRAY_CONTAINER_ARGUMENT = "$ArrayContainer$";
        public const string TEXT_CONSTANT = "$Text$";
        public const string IMAGE_CONSTANT = "$Image$";
        public const string FILE_CONSTANT = "$File$";
        public const string EDITOR_FORM_CONSTANT = "$EditorForm$";
        public const string DATA_TYPE_CONSTANT = "$DataType$";
        public const string COLOR_CONSTANT = "$Color$";
        public const string ARRAY_CONSTANT = "$ArrayConst$";
        public const string TIME_SPAN_TOKEN = "$TimeSpan$";
        public const string TIME_TOKEN = "$Time$";
        public const string UNIT_OF_MEASURE_CONSTANT = "$UnitOfMeasure$";
        public const string HOURS_DURATION_CONSTANT = "$HoursDuration$";
        public const string YEARS_DURATION_CONSTANT = "$YearsDuration$";
        public const string ICON_CONSTANT = "$Icon$";
        public const string CUSTOM_FUNCTION = "$CustomFunc$";
        public const string PARAMETER = "$Parameter$";
    }
}
