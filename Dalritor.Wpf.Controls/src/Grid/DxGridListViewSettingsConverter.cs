/*
 * Converts a grid's summary items and conditional-formatting settings between the DevExpress WPF
 * grid types and the Dalritor list-view types of the same names, in both directions. The
 * collection entry points map each item in turn. Format conditions go through dynamic dispatch, so
 * each runtime type reaches its own Convert overload. Every condition overload creates the target
 * object, fills shared fields through the layered CopyValues methods (base first, then expression
 * or indicator), and then sets its own fields and format. Formats are carried across only when no
 * predefined format name is set, and brushes are reduced to colors, ints or gradient info.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Microsoft.Scripting.Utils;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.ListViews.FormatCondition;
using Dalritor.Core.Extensions;
using Dalritor.Core.Helpers;
using Dalritor.Wpf.Controls.Helpers;
using GridSummaryItem = DevExpress.Xpf.Grid.GridSummaryItem;
using FormatConditionCollection = DevExpress.Xpf.Grid.FormatConditionCollection;

namespace Dalritor.Wpf.Controls.Grid
{
  /// <summary>
  /// The class holds no fields. Every method either builds new objects or sets properties on the
  /// target it is given, so calls carry no state between them. Each overload pair goes one way and
  /// back.
  /// </summary>
  public static class DxGridListViewSettingsConverter
  {
    /// <summary>
    /// Maps each grid summary item to a ListViewSummary, converting the summary type through the
    /// ToListViewSummaryType extension. ToArray runs the mapping at once, so later changes to the
    /// source items are not seen in the result.
    /// </summary>
    public static IEnumerable<ListViewSummary> ConvertSummaries(IEnumerable<GridSummaryItem> gridSummaryItems)
      => gridSummaryItems.Select(summaryItem => new ListViewSummary
      {
        FieldName = summaryItem.FieldName, 
        SummaryType = summaryItem.SummaryType.ToListViewSummaryType(), 
        DisplayFormat = summaryItem.DisplayFormat, 
        Visible = summaryItem.Visible, 
        ShowInColumn = summaryItem.ShowInColumn, 
        ShowInGroupColumnFooter = summaryItem.ShowInGroupColumnFooter
      }).ToArray();

    /// <summary>
    /// Each call builds fresh GridSummaryItem objects that belong to no grid. ToArray materializes
    /// them, so enumerating the result twice yields the same instances rather than a new set each
    /// time.
    /// </summary>
    public static IEnumerable<GridSummaryItem> ConvertSummaries(IEnumerable<ListViewSummary> listViewSummaries)
      => listViewSummaries.Select(s =>
      {
        var r = new GridSummaryItem();
        r.FieldName = s.FieldName;
        r.SummaryType = s.SummaryType.ToSummaryItemType();
        r.DisplayFormat = s.DisplayFormat;
        r.Visible = s.Visible;
        r.ShowInColumn = s.ShowInColumn;
        r.ShowInGroupColumnFooter = s.ShowInGroupColumnFooter;
        return r;
      }).ToArray();

    /// <summary>
    /// Returns a new list, so adding to or removing from the result does not touch the grid's own
    /// collection. Each condition in it is also a new object built by Convert.
    /// </summary>
    public static IEnumerable<FormatConditionBase> ConvertFormatConditions(FormatConditionCollection formatConditions)
    {
      var fcCollection = new List<FormatConditionBase>();
      // Casting to dynamic defers overload choice to run time, so a FormatCondition reaches
      // Convert(FormatCondition), a DataBarFormatCondition reaches
      // Convert(DataBarFormatCondition), and so on. A runtime type with no matching Convert
      // overload makes the runtime binder throw. Cast is needed because the dynamic calls yield
      // untyped results.
      fcCollection.AddRange(formatConditions.Select(fc => Convert((dynamic) fc)).Cast<FormatConditionBase>());
      return fcCollection;
    }

    /// <summary>
    /// The same dynamic dispatch in the other direction. Each result is a new grid condition that
    /// has not yet been added to any grid collection.
    /// </summary>
    public static IEnumerable<DevExpress.Xpf.Grid.FormatConditionBase> ConvertFormatConditions(IEnumerable<FormatConditionBase> formatConditions) 
      => formatConditions.Select(fc => Convert((dynamic) fc)).Cast<DevExpress.Xpf.Grid.FormatConditionBase>().ToArray();

    /// <summary>
    /// Copies the five fields that every condition kind shares. The parameter is ref only so that
    /// callers pass a variable of the base type. The method never reassigns it; it only sets
    /// properties on the object the variable refers to.
    /// </summary>
    public static void CopyValues(DevExpress.Xpf.Grid.FormatConditionBase formatConditionBase, ref FormatConditionBase dalritorFormatConditionBase)
    {
      dalritorFormatConditionBase.Expression = formatConditionBase.Expression;
      dalritorFormatConditionBase.FieldName = formatConditionBase.FieldName;
      dalritorFormatConditionBase.IsEnabled = formatConditionBase.IsEnabled;
      dalritorFormatConditionBase.PredefinedFormatName = formatConditionBase.PredefinedFormatName;
      dalritorFormatConditionBase.ApplyToRow = formatConditionBase.ApplyToRow;
    }

    /// <summary>
    /// Mirror of the method above. The more specific CopyValues overloads call it first and then
    /// copy their own fields.
    /// </summary>
    public static void CopyValues(FormatConditionBase dalritorFormatConditionBase, ref DevExpress.Xpf.Grid.FormatConditionBase formatConditionBase)
    {
      formatConditionBase.Expression = dalritorFormatConditionBase.Expression;
      formatConditionBase.FieldName = dalritorFormatConditionBase.FieldName;
      formatConditionBase.IsEnabled = dalritorFormatConditionBase.IsEnabled;
      formatConditionBase.PredefinedFormatName = dalritorFormatConditionBase.PredefinedFormatName;
      formatConditionBase.ApplyToRow = dalritorFormatConditionBase.ApplyToRow;
    }

    /// <summary>
    /// Background and Foreground must be null or a SolidColorBrush. The explicit cast throws for a
    /// gradient or any other brush, while null casts to null and ?. turns it into a null color.
    /// </summary>
    public static Format Convert(DevExpress.Xpf.Core.ConditionalFormatting.Format format)
    {
      var r = new Format
      {
        Background = ((SolidColorBrush) format.Background)?.Color, 
        FontFamily = format.FontFamily, 
        FontSize = format.FontSize, 
        FontStyle = format.FontStyle, 
        FontWeight = format.FontWeight, 
        Foreground = ((SolidColorBrush) format.Foreground)?.Color, 
        Icon = format.Icon
      };
      // Only each decoration's Location is kept, so pen and offset settings do not carry over. A
      // null collection leaves the target's decorations as they are.
      if (format.TextDecorations != null)
      {
        r.TextDecorations.AddRange(from TextDecoration td in format.TextDecorations select td.Location);
      }

      return r;
    }

    /// <summary>
    /// Builds a fresh grid Format and sets a property only when the source has a value. Unset
    /// source fields therefore keep the grid Format's own defaults instead of being overwritten
    /// with null.
    /// </summary>
    public static DevExpress.Xpf.Core.ConditionalFormatting.Format Convert(Format dalritorFormat)
    {
      DevExpress.Xpf.Core.ConditionalFormatting.Format r = new DevExpress.Xpf.Core.ConditionalFormatting.Format();
      if (dalritorFormat.Background != null)
      {
        r.Background = new SolidColorBrush((dalritorFormat.Background).Value);
      }
      if (dalritorFormat.FontFamily != null)
      {
        r.FontFamily = dalritorFormat.FontFamily;
      }
      // FontStyle and FontWeight are copied without a check, so whatever the source holds is
      // applied.
      r.FontStyle = dalritorFormat.FontStyle;
      r.FontWeight = dalritorFormat.FontWeight;
      if (dalritorFormat.Foreground != null)
      {
        r.Foreground = new SolidColorBrush((dalritorFormat.Foreground).Value);
      }
      if (dalritorFormat.Icon != null)
      {
        r.Icon = dalritorFormat.Icon;
      }
      // A size of zero or less counts as unset. For example, 0 leaves the default size, while 12
      // is applied.
      if (dalritorFormat.FontSize > 0)
      {
        r.FontSize = dalritorFormat.FontSize;
      }
      // Each stored location becomes a new TextDecoration with only Location set, so decorations
      // come back with WPF's default pen. An empty list leaves the property untouched.
      if (dalritorFormat.TextDecorations.Any())
      {
        r.TextDecorations = new TextDecorationCollection(from tdl in dalritorFormat.TextDecorations select new TextDecoration{Location = tdl});
      }

      return r;
    }

    public static void CopyValues(DevExpress.Xpf.Grid.ExpressionConditionBase expressionConditionBase, ref ExpressionConditionBase dalritorExpressionConditionBase)
    {
      // The ref argument needs a variable of the base type. This is the same object, so filling it
      // also fills dalritorExpressionConditionBase.
      FormatConditionBase dalritorFormatConditionBase = dalritorExpressionConditionBase;
      CopyValues((DevExpress.Xpf.Grid.FormatConditionBase) expressionConditionBase, ref dalritorFormatConditionBase);
      // A predefined format name takes precedence over a custom format. When the name is set, the
      // Format is skipped, so only one of the two is carried across; a null Format is skipped as
      // well.
      if (string.IsNullOrEmpty(expressionConditionBase.PredefinedFormatName) && expressionConditionBase.Format != null)
      {
        dalritorExpressionConditionBase.Format = Convert(expressionConditionBase.Format);
      }
    }

    /// <summary>
    /// Reverse of the method above. The local of the grid base type again refers to the same
    /// object, so the base copy fills it.
    /// </summary>
    public static void CopyValues(ExpressionConditionBase dalritorExpressionConditionBase, ref DevExpress.Xpf.Grid.ExpressionConditionBase expressionConditionBase)
    {
      DevExpress.Xpf.Grid.FormatConditionBase formatConditionBase = expressionConditionBase;
      CopyValues((FormatConditionBase) dalritorExpressionConditionBase, ref formatConditionBase);
      // Same precedence rule: when a predefined name is set, the grid condition keeps its default
      // Format rather than a converted one.
      if (string.IsNullOrEmpty(dalritorExpressionConditionBase.PredefinedFormatName) && !(dalritorExpressionConditionBase.Format is null))
      {
        expressionConditionBase.Format = Convert(dalritorExpressionConditionBase.Format);
      }
    }

    /// <summary>
    /// The condition is created through a base-type variable so that it can be passed by ref to the
    /// expression CopyValues. The cast back cannot fail, because the variable still holds this
    /// FormatCondition.
    /// </summary>
    public static FormatCondition Convert(DevExpress.Xpf.Grid.FormatCondition formatCondition)
    {
      ExpressionConditionBase condition = new FormatCondition();
      CopyValues(formatCondition, ref condition);
      FormatCondition r = (FormatCondition) condition;
      // Values are stored as strings via ToString, and null stays null. For example, a numeric
      // Value1 of 5 becomes "5".
      r.Value1 = formatCondition.Value1?.ToString();
      r.Value2 = formatCondition.Value2?.ToString();
      r.ValueRule = formatCondition.ValueRule.ToDalritorConditionRule();
      return r;
    }

    public static DevExpress.Xpf.Grid.FormatCondition Convert(FormatCondition dalritorFormatCondition)
    {
      DevExpress.Xpf.Grid.ExpressionConditionBase condition = new DevExpress.Xpf.Grid.FormatCondition();
      CopyValues(dalritorFormatCondition, ref condition);
      DevExpress.Xpf.Grid.FormatCondition r = (DevExpress.Xpf.Grid.FormatCondition) condition;
      // The strings go back unchanged, so a value that left the grid as the number 5 returns as
      // the string "5".
      r.Value1 = dalritorFormatCondition.Value1;
      r.Value2 = dalritorFormatCondition.Value2;
      r.ValueRule = dalritorFormatCondition.ValueRule.ToConditionRule();
      return r;
    }

    /// <summary>
    /// Follows the same create, copy and cast pattern as the FormatCondition overload. Afterwards
    /// the rule kind is mapped through an extension and the threshold is copied unchanged.
    /// </summary>
    public static TopBottomRuleFormatCondition Convert(DevExpress.Xpf.Grid.TopBottomRuleFormatCondition topBottomRuleFormatCondition)
    {
      ExpressionConditionBase condition = new TopBottomRuleFormatCondition();
      CopyValues(topBottomRuleFormatCondition, ref condition);
      TopBottomRuleFormatCondition r = (TopBottomRuleFormatCondition) condition;
      r.Rule = topBottomRuleFormatCondition.Rule.ToDalritorTopBottomRule();
      r.Threshold = topBottomRuleFormatCondition.Threshold;
      return r;
    }

    /// <summary>
    /// Reverse of the method above, with the rule mapped back through ToTopBottomRule.
    /// </summary>
    public static DevExpress.Xpf.Grid.TopBottomRuleFormatCondition Convert(TopBottomRuleFormatCondition dalritorTopBottomRuleFormatCondition)
    {
      DevExpress.Xpf.Grid.ExpressionConditionBase condition = new DevExpress.Xpf.Grid.TopBottomRuleFormatCondition();
      CopyValues(dalritorTopBottomRuleFormatCondition, ref condition);
      DevExpress.Xpf.Grid.TopBottomRuleFormatCondition r = (DevExpress.Xpf.Grid.TopBottomRuleFormatCondition) condition;
      r.Rule = dalritorTopBottomRuleFormatCondition.Rule.ToTopBottomRule();
      r.Threshold = dalritorTopBottomRuleFormatCondition.Threshold;
      return r;
    }

    /// <summary>
    /// After the shared expression fields, only the Rule is mapped for this condition kind.
    /// </summary>
    public static UniqueDuplicateRuleFormatCondition Convert(DevExpress.Xpf.Grid.UniqueDuplicateRuleFormatCondition uniqueDuplicateRuleFormatCondition)
    {
      ExpressionConditionBase condition = new UniqueDuplicateRuleFormatCondition();
      CopyValues(uniqueDuplicateRuleFormatCondition, ref condition);
      UniqueDuplicateRuleFormatCondition r = (UniqueDuplicateRuleFormatCondition) condition;
      r.Rule = uniqueDuplicateRuleFormatCondition.Rule.ToDalritorUniqueDuplicateRule();
      return r;
    }

    public static DevExpress.Xpf.Grid.UniqueDuplicateRuleFormatCondition Convert(UniqueDuplicateRuleFormatCondition dalritorUniqueDuplicateRuleFormatCondition)
    {
      DevExpress.Xpf.Grid.ExpressionConditionBase condition = new DevExpress.Xpf.Grid.UniqueDuplicateRuleFormatCondition();
      CopyValues(dalritorUniqueDuplicateRuleFormatCondition, ref condition);
      DevExpress.Xpf.Grid.UniqueDuplicateRuleFormatCondition r = (DevExpress.Xpf.Grid.UniqueDuplicateRuleFormatCondition) condition;
      r.Rule = dalritorUniqueDuplicateRuleFormatCondition.Rule.ToUniqueDuplicateRule();
      return r;
    }

    /// <summary>
    /// After the base copy, indicator conditions copy MaxValue, MinValue and SelectiveExpression
    /// unchanged. The typed Convert overloads then add their own Format.
    /// </summary>
    public static void CopyValues(DevExpress.Xpf.Grid.IndicatorFormatConditionBase indicatorFormatConditionBase, ref IndicatorFormatConditionBase dalritorIndicatorFormatConditionBase)
    {
      FormatConditionBase dalritorFormatConditionBase = dalritorIndicatorFormatConditionBase;
      CopyValues((DevExpress.Xpf.Grid.FormatConditionBase) indicatorFormatConditionBase, ref dalritorFormatConditionBase);
      dalritorIndicatorFormatConditionBase.MaxValue = indicatorFormatConditionBase.MaxValue;
      dalritorIndicatorFormatConditionBase.MinValue = indicatorFormatConditionBase.MinValue;
      dalritorIndicatorFormatConditionBase.SelectiveExpression = indicatorFormatConditionBase.SelectiveExpression;
    }

    /// <summary>
    /// Reverse of the method above, using a base-type local that refers to the same grid object.
    /// </summary>
    public static void CopyValues(IndicatorFormatConditionBase dalritorIndicatorFormatConditionBase, ref DevExpress.Xpf.Grid.IndicatorFormatConditionBase indicatorFormatConditionBase)
    {
      DevExpress.Xpf.Grid.FormatConditionBase formatConditionBase = indicatorFormatConditionBase;
      CopyValues((FormatConditionBase) dalritorIndicatorFormatConditionBase, ref formatConditionBase);
      indicatorFormatConditionBase.MaxValue = dalritorIndicatorFormatConditionBase.MaxValue;
      indicatorFormatConditionBase.MinValue = dalritorIndicatorFormatConditionBase.MinValue;
      indicatorFormatConditionBase.SelectiveExpression = dalritorIndicatorFormatConditionBase.SelectiveExpression;
    }

    /// <summary>
    /// Copies the minimum, middle and maximum colors unchanged into a new object. The overload on
    /// the next line does the reverse.
    /// </summary>
    public static ColorScaleFormat Convert(DevExpress.Xpf.Core.ConditionalFormatting.ColorScaleFormat colorScaleFormat) => new ColorScaleFormat{ColorMin = colorScaleFormat.ColorMin, ColorMiddle = colorScaleFormat.ColorMiddle, ColorMax = colorScaleFormat.ColorMax};

    public static DevExpress.Xpf.Core.ConditionalFormatting.ColorScaleFormat Convert(ColorScaleFormat colorScaleFormatInfo) => new DevExpress.Xpf.Core.ConditionalFormatting.ColorScaleFormat{ColorMin = colorScaleFormatInfo.ColorMin, ColorMiddle = colorScaleFormatInfo.ColorMiddle, ColorMax = colorScaleFormatInfo.ColorMax};

    /// <summary>
    /// When no predefined name is set, the Format is dereferenced by Convert, so it must not be
    /// null in that case. When a name is set, the Format is left at the new object's default.
    /// </summary>
    public static ColorScaleFormatCondition Convert(DevExpress.Xpf.Grid.ColorScaleFormatCondition colorScaleFormatCondition)
    {
      IndicatorFormatConditionBase condition = new ColorScaleFormatCondition();
      CopyValues(colorScaleFormatCondition, ref condition);
      ColorScaleFormatCondition r = (ColorScaleFormatCondition) condition;
      if (string.IsNullOrEmpty(colorScaleFormatCondition.PredefinedFormatName))
      {
        r.Format = Convert(colorScaleFormatCondition.Format);
      }
      return r;
    }

    /// <summary>
    /// Same rule in reverse: a predefined name leaves the grid condition's own default Format in
    /// place.
    /// </summary>
    public static DevExpress.Xpf.Grid.ColorScaleFormatCondition Convert(ColorScaleFormatCondition dalritorColorScaleFormatCondition)
    {
      DevExpress.Xpf.Grid.IndicatorFormatConditionBase condition = new DevExpress.Xpf.Grid.ColorScaleFormatCondition();
      CopyValues(dalritorColorScaleFormatCondition, ref condition);
      DevExpress.Xpf.Grid.ColorScaleFormatCondition r = (DevExpress.Xpf.Grid.ColorScaleFormatCondition) condition;
      if (string.IsNullOrEmpty(dalritorColorScaleFormatCondition.PredefinedFormatName))
      {
        r.Format = Convert(dalritorColorScaleFormatCondition.Format);
      }
      return r;
    }

    /// <summary>
    /// Turns a data-bar brush into a plain value. A solid brush becomes the Int32 that its color's
    /// ToInt32 returns, and a linear gradient becomes a LinearGradientBrushInfo built from it. Any
    /// other brush, including null, matches no case and throws ArgumentException.
    /// ConvertBackDataBarFormatBrush reverses both cases, so the two methods must change together.
    /// </summary>
    public static object ConvertDataBarFormatBrush(Brush brush)
    {
      switch (brush)
      {
        case SolidColorBrush scBrush:
          return scBrush.Color.ToInt32();
        case LinearGradientBrush lgBrush:
          return new Dalritor.Core.Common.Serialization.LinearGradientBrushInfo(lgBrush);
      }

      throw new ArgumentException($"Поддерживаются только объекты классов {nameof(SolidColorBrush)} и {nameof(LinearGradientBrush)}", nameof(brush));
    }

    /// <summary>
    /// Accepts only a boxed Int32 or a LinearGradientBrushInfo. A boxed long, even one holding the
    /// same number, matches neither case and throws.
    /// </summary>
    public static Brush ConvertBackDataBarFormatBrush(object brushObj)
    {
      switch (brushObj)
      {
        case int argb:
          return new SolidColorBrush(ColorHelper.ConvertFromInt32(argb));
        case Dalritor.Core.Common.Serialization.LinearGradientBrushInfo lgBrushInfo:
          return lgBrushInfo.Deserialize();
      }

      throw new ArgumentException($"Поддерживаются только объекты типа {nameof(Int32)} и {nameof(Dalritor.Core.Common.Serialization.LinearGradientBrushInfo)}", nameof(brushObj));
    }

    /// <summary>
    /// Border brushes must be null or a SolidColorBrush because of the explicit casts, while fills
    /// may also be linear gradients. A null fill is kept as null instead of being passed to
    /// ConvertDataBarFormatBrush, which would throw on it.
    /// </summary>
    public static DataBarFormat Convert(DevExpress.Xpf.Core.ConditionalFormatting.DataBarFormat dataBarFormat) => new DataBarFormat
    {
      BorderBrush = ((SolidColorBrush) dataBarFormat.BorderBrush)?.Color, 
      BorderBrushNegative = ((SolidColorBrush) dataBarFormat.BorderBrushNegative)?.Color, 
      Fill = dataBarFormat.Fill is null ? null : ConvertDataBarFormatBrush(dataBarFormat.Fill),
      FillNegative = dataBarFormat.FillNegative is null ? null : ConvertDataBarFormatBrush(dataBarFormat.FillNegative)
    };

    /// <summary>
    /// Null colors and fills stay null, so the grid format gets a null brush rather than a default
    /// one.
    /// </summary>
    public static DevExpress.Xpf.Core.ConditionalFormatting.DataBarFormat Convert(DataBarFormat dalritorDataBarFormat) => new DevExpress.Xpf.Core.ConditionalFormatting.DataBarFormat
    {
      BorderBrush = dalritorDataBarFormat.BorderBrush is null ? null : new SolidColorBrush(dalritorDataBarFormat.BorderBrush.Value),
      BorderBrushNegative = dalritorDataBarFormat.BorderBrushNegative is null ? null : new SolidColorBrush(dalritorDataBarFormat.BorderBrushNegative.Value),
      Fill = dalritorDataBarFormat.Fill is null ? null : ConvertBackDataBarFormatBrush(dalritorDataBarFormat.Fill),
      FillNegative = dalritorDataBarFormat.FillNegative is null ? null : ConvertBackDataBarFormatBrush(dalritorDataBarFormat.FillNegative)
    };

    /// <summary>
    /// Like the color scale overload, the Format must not be null when no predefined name is set,
    /// since Convert reads its brushes.
    /// </summary>
    public static DataBarFormatCondition Convert(DevExpress.Xpf.Grid.DataBarFormatCondition dataBarFormatCondition)
    {
      IndicatorFormatConditionBase condition = new DataBarFormatCondition();
      CopyValues(dataBarFormatCondition, ref condition);
      DataBarFormatCondition r = (DataBarFormatCondition) condition;
      if (string.IsNullOrEmpty(dataBarFormatCondition.PredefinedFormatName))
      {
        r.Format = Convert(dataBarFormatCondition.Format);
      }
      return r;
    }

    /// <summary>
    /// Reverse of the method above. The predefined name again decides whether the default grid
    /// Format is kept.
    /// </summary>
    public static DevExpress.Xpf.Grid.DataBarFormatCondition Convert(DataBarFormatCondition dalritorDataBarFormatCondition)
    {
      DevExpress.Xpf.Grid.IndicatorFormatConditionBase condition = new DevExpress.Xpf.Grid.DataBarFormatCondition();
      CopyValues(dalritorDataBarFormatCondition, ref condition);
      DevExpress.Xpf.Grid.DataBarFormatCondition formatCondition = (DevExpress.Xpf.Grid.DataBarFormatCondition) condition;
      if (string.IsNullOrEmpty(dalritorDataBarFormatCondition.PredefinedFormatName))
      {
        formatCondition.Format = Convert(dalritorDataBarFormatCondition.Format);
      }
      return formatCondition;
    }

    /// <summary>
    /// Icon and Threshold are copied as they are, and only the comparison type is mapped through an
    /// extension.
    /// </summary>
    public static IconSetElement Convert(DevExpress.Xpf.Core.ConditionalFormatting.IconSetElement iconSetElement) => new IconSetElement
    {
      Icon = iconSetElement.Icon, 
      Threshold = iconSetElement.Threshold, 
      ThresholdComparisonType = iconSetElement.ThresholdComparisonType.ToDalritorThresholdComparisonType()
    };

    public static DevExpress.Xpf.Core.ConditionalFormatting.IconSetElement Convert(IconSetElement iconSetElementInfo) => new DevExpress.Xpf.Core.ConditionalFormatting.IconSetElement
    {
      Icon = iconSetElementInfo.Icon, 
      Threshold = iconSetElementInfo.Threshold, 
      ThresholdComparisonType = iconSetElementInfo.ThresholdComparisonType.ToThresholdComparisonType()
    };

    /// <summary>
    /// Elements.Select(Convert) passes the method group, so the compiler picks the IconSetElement
    /// overload that matches the element type. Elements are converted one by one, in their original
    /// order.
    /// </summary>
    public static IconSetFormat Convert(DevExpress.Xpf.Core.ConditionalFormatting.IconSetFormat iconSetFormat)
    {
      IconSetFormat r = new IconSetFormat
      {
        ElementThresholdType = iconSetFormat.ElementThresholdType.ToDalritorConditionalFormattingValueType()
      };
      r.Elements.AddRange(iconSetFormat.Elements.Select(Convert));
      return r;
    }

    /// <summary>
    /// Reverse of the method above. The threshold type is mapped back, and each element goes
    /// through the grid-side IconSetElement overload.
    /// </summary>
    public static DevExpress.Xpf.Core.ConditionalFormatting.IconSetFormat Convert(IconSetFormat dalritorIconSetFormat)
    {
      var r = new DevExpress.Xpf.Core.ConditionalFormatting.IconSetFormat
      {
        ElementThresholdType = dalritorIconSetFormat.ElementThresholdType.ToConditionalFormattingValueType()
      };
      r.Elements.AddRange(dalritorIconSetFormat.Elements.Select(Convert));
      return r;
    }

    /// <summary>
    /// Copies the indicator fields, then converts the icon set Format only when no predefined name
    /// is set.
    /// </summary>
    public static IconSetFormatCondition Convert(DevExpress.Xpf.Grid.IconSetFormatCondition iconSetFormatCondition)
    {
      IndicatorFormatConditionBase condition = new IconSetFormatCondition();
      CopyValues(iconSetFormatCondition, ref condition);
      IconSetFormatCondition r = (IconSetFormatCondition) condition;
      if (string.IsNullOrEmpty(iconSetFormatCondition.PredefinedFormatName))
      {
        r.Format = Convert(iconSetFormatCondition.Format);
      }
      return r;
    }

    /// <summary>
    /// Reverse of the method above, building a new grid IconSetFormatCondition.
    /// </summary>
    public static DevExpress.Xpf.Grid.IconSetFormatCondition Convert(IconSetFormatCondition dalritorIconSetFormatCondition)
    {
      DevExpress.Xpf.Grid.IndicatorFormatConditionBase condition = new DevExpress.Xpf.Grid.IconSetFormatCondition();
      CopyValues(dalritorIconSetFormatCondition, ref condition);
      DevExpress.Xpf.Grid.IconSetFormatCondition r = (DevExpress.Xpf.Grid.IconSetFormatCondition) condition;
      if (string.IsNullOrEmpty(dalritorIconSetFormatCondition.PredefinedFormatName))
      {
        r.Format = Convert(dalritorIconSetFormatCondition.Format);
      }
      return r;
    }
  }
}
