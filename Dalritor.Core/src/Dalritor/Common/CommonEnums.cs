using Dalritor.Core.Common.Attributes;
using System.ComponentModel;
using Dalritor.Core.Common.Converters;

namespace Dalritor.Common
{
    /// <summary>
    /// Occurrence of day in month
    /// </summary>
    [Identification(typeof(int))]
    public enum OccurrenceOfDayInMonth
    {
        /// <summary>
        /// None
        /// </summary>
        [Browsable(false)]
        None = 0,

        /// <summary>
        /// First
        /// </summary>
        [LocalizedDescription("First", true)]
        First = 1,

        /// <summary>
        /// Second
        /// </summary>
        [LocalizedDescription("Second", true)]
        Second = 2,

        /// <summary>
        /// Third
        /// </summary>
        [LocalizedDescription("Third", true)]
        Third = 3,

        /// <summary>
        /// Fourth
        /// </summary>
        [LocalizedDescription("Fourth", true)]
        Fourth = 4,

        /// <summary>
        /// Last
        /// </summary>
        [LocalizedDescription("Last", true)]
        Last = 5
    }

    /// <summary>
    /// RecurrenceFrequency enum
    /// </summary>
    [Identification(typeof(int))]
    public enum RecurrenceFrequency
    {
        /// <summary>
        /// Vypnuto
        /// </summary>
        [LocalizedDescription("None", true)]
        None = 0,

        /// <summary>
        /// Daily
        /// </summary>
        [LocalizedDescription("Daily", true)]
        Daily = 1,

        /// <summary>
        /// Weekly
        /// </summary>
        [LocalizedDescription("Weekly", true)]
        Weekly = 2,

        /// <summary>
        /// Monthly
        /// </summary>
        [LocalizedDescription("Monthly", true)]
        Monthly = 3,

        /// <summary>
        /// Yearly
        /// </summary>
        [LocalizedDescription("Yearly", true)]
        Yearly = 4
    }

    /// <summary>
    /// Vzhled čar
    /// </summary>
    [Identification(typeof(int))]
    [TypeConverter(typeof(LocalEnumConverter<HatchStyle>))]
    public enum HatchStyle
    {
        /// <summary>
        /// Solid
        /// </summary>
        [LocalizedDescription("DashStyleSolid", true)]
        Solid,

        /// <summary>
        /// Horizontal
        /// </summary>
        [LocalizedDescription("HatchStyleHorizontal", true)]
        Horizontal,

        /// <summary>
        /// Vertical
        /// </summary>
        [LocalizedDescription("HatchStyleVertical", true)]
        Vertical,

        /// <summary>
        /// ForwardDiagonal
        /// </summary>
        [LocalizedDescription("HatchStyleForwardDiagonal", true)]
        ForwardDiagonal,

        /// <summary>
        /// BackwardDiagonal
        /// </summary>
        [LocalizedDescription("HatchStyleBackwardDiagonal", true)]
        BackwardDiagonal,

        /// <summary>
        /// Cross
        /// </summary>
        [LocalizedDescription("HatchStyleCross", true)]
        Cross,

        /// <summary>
        /// DiagonalCross
        /// </summary>
        [LocalizedDescription("HatchStyleDiagonalCross", true)]
        DiagonalCross,

        /// <summary>
        /// Percent05
        /// </summary>
        [LocalizedDescription("HatchStylePercent05", true)]
        Percent05,

        /// <summary>
        /// Percent10
        /// </summary>
        [LocalizedDescription("HatchStylePercent10", true)]
        Percent10,

        /// <summary>
        /// LightDownwardDiagonal
        /// </summary>
        [LocalizedDescription("HatchStyleLightDownwardDiagonal", true)]
        LightDownwardDiagonal,

        /// <summary>
        /// LightUpwardDiagonal
        /// </summary>
        [LocalizedDescription("HatchStyleLightUpwardDiagonal", true)]
        LightUpwardDiagonal,

        /// <summary>
        /// DarkDownwardDiagonal
        /// </summary>
        [LocalizedDescription("HatchStyleDarkDownwardDiagonal", true)]
        DarkDownwardDiagonal,

        /// <summary>
        /// DarkUpwardDiagonal
        /// </summary>
        [LocalizedDescription("HatchStyleDarkUpwardDiagonal", true)]
        DarkUpwardDiagonal,

        /// <summary>
        /// WideDownwardDiagonal
        /// </summary>
        [LocalizedDescription("HatchStyleWideDownwardDiagonal", true)]
        WideDownwardDiagonal,

        /// <summary>
        /// WideUpwardDiagonal
        /// </summary>
        [LocalizedDescription("HatchStyleWideUpwardDiagonal", true)]
        WideUpwardDiagonal,

        /// <summary>
        /// LightVertical
        /// </summary>
        [LocalizedDescription("HatchStyleLightVertical", true)]
        LightVertical,

        /// <summary>
        /// LightHorizontal
        /// </summary>
        [LocalizedDescription("HatchStyleLightHorizontal", true)]
        LightHorizontal,

        /// <summary>
        /// NarrowVertical
        /// </summary>
        [LocalizedDescription("HatchStyleNarrowVertical", true)]
        NarrowVertical,

        /// <summary>
        /// NarrowHorizontal
        /// </summary>
        [LocalizedDescription("HatchStyleNarrowHorizontal", true)]
        NarrowHorizontal,

        /// <summary>
        /// DarkVertical
        /// </summary>
        [LocalizedDescription("HatchStyleDarkVertical", true)]
        DarkVertical,

        /// <summary>
        /// DarkHorizontal
        /// </summary>
        [LocalizedDescription("HatchStyleDarkHorizontal", true)]
        DarkHorizontal,

        /// <summary>
        /// DashedDownwardDiagonal
        /// </summary>
        [LocalizedDescription("HatchStyleDashedDownwardDiagonal", true)]
        DashedDownwardDiagonal,

        /// <summary>
        /// DashedUpwardDiagonal
        /// </summary>
        [LocalizedDescription("HatchStyleDashedUpwardDiagonal", true)]
        DashedUpwardDiagonal,

        /// <summary>
        /// DashedHorizontal
        /// </summary>
        [LocalizedDescription("HatchStyleDashedHorizontal", true)]
        DashedHorizontal,

        /// <summary>
        /// DashedVertical
        /// </summary>
        [LocalizedDescription("HatchStyleDashedVertical", true)]
        DashedVertical,

        /// <summary>
        /// SmallConfetti
        /// </summary>
        [LocalizedDescription("HatchStyleSmallConfetti", true)]
        SmallConfetti,

        /// <summary>
        /// LargeConfetti
        /// </summary>
        [LocalizedDescription("HatchStyleLargeConfetti", true)]
        LargeConfetti,

        /// <summary>
        /// Wave
        /// </summary>
        [LocalizedDescription("HatchStyleWave", true)]
        Wave,

        /// <summary>
        /// DiagonalBrick
        /// </summary>
        [LocalizedDescription("HatchStyleDiagonalBrick", true)]
        DiagonalBrick,

        /// <summary>
        /// HorizontalBrick
        /// </summary>
        [LocalizedDescription("HatchStyleHorizontalBrick", true)]
        HorizontalBrick,

        /// <summary>
        /// Weave
        /// </summary>
        [LocalizedDescription("HatchStyleWeave", true)]
        Weave,

        /// <summary>
        /// Plaid
        /// </summary>
        [LocalizedDescription("HatchStylePlaid", true)]
        Plaid,

        /// <summary>
        /// Divot
        /// </summary>
        [LocalizedDescription("HatchStyleDivot", true)]
        Divot,

        /// <summary>
        /// DottedGrid
        /// </summary>
        [LocalizedDescription("HatchStyleDottedGrid", true)]
        DottedGrid,

        /// <summary>
        /// DottedDiamond
        /// </summary>
        [LocalizedDescription("HatchStyleDottedDiamond", true)]
        DottedDiamond,

        /// <summary>
        /// Shingle
        /// </summary>
        [LocalizedDescription("HatchStyleShingle", true)]
        Shingle,

        /// <summary>
        /// Trellis
        /// </summary>
        [LocalizedDescription("HatchStyleTrellis", true)]
        Trellis,

        /// <summary>
        /// Sphere
        /// </summary>
        [LocalizedDescription("HatchStyleSphere", true)]
        Sphere,

        /// <summary>
        /// SmallGrid
        /// </summary>
        [LocalizedDescription("HatchStyleSmallGrid", true)]
        SmallGrid,

        /// <summary>
        /// SmallCheckerBoard
        /// </summary>
        [LocalizedDescription("HatchStyleSmallCheckerBoard", true)]
        Smallcheckerboard,

        /// <summary>
        /// LargeCheckerBoard
        /// </summary>
        [LocalizedDescription("HatchStyleLargeCheckerBoard", true)]
        Largecheckerboard,

        /// <summary>
        /// OutlinedDiamond
        /// </summary>
        [LocalizedDescription("HatchStyleOutlinedDiamond", true)]
        OutlinedDiamond,

        /// <summary>
        /// SolidDiamond
        /// </summary>
        [LocalizedDescription("HatchStyleSolidDiamond", true)]
        SolidDiamond,

        /// <summary>
        /// LargeGrid
        /// </summary>
        [LocalizedDescription("HatchStyleLargeGrid", true)]
        LargeGrid,
    }
}
