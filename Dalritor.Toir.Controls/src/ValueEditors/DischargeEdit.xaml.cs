/*
 * A WPF editor control for a discharge value that can be entered in one of several measures:
 * years/months/days, hours/minutes with or without seconds, integer, decimal, or two-place
 * decimal. Each of its four dependency properties pushes its changes into the
 * DischargeEditInnerViewModel held as InnerContextOwner's DataContext. The view model's change
 * notice for DischargeValue is copied back into the dependency property, so the two stay in sync
 * in both directions. Focus handling picks a default inner editor from the current measure and
 * steps through sub-editors in a fixed chain. A converter maps fixed display labels to measures
 * and back.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using Dalritor.Toir.Entities.Models.InitialDetailDischargeEditor;
using Dalritor.Toir.Interfaces.Entity;
using static System.Windows.DependencyProperty;

namespace Dalritor.Toir.Controls.ValueEditors
{
  public partial class DischargeEdit
  {
    /// <summary>
    /// WPF runs the changed callback only when the value actually changes. A fresh control left at
    /// the Decimal default therefore never pushes a measure to the view model and never moves focus
    /// through this path.
    /// </summary>
    public static readonly DependencyProperty
      DischargeMeasureProperty = Register(DISCHARGE_MEASURE_PROPERTY_NAME,
        typeof(DischargeMeasure),
        typeof(DischargeEdit),
        new FrameworkPropertyMetadata(DischargeMeasure.Decimal,
          DischargeMeasureProperty_Changed));

    /// <summary>
    /// Defaults to null, and the view model receives every new value, null included.
    /// </summary>
    public static readonly DependencyProperty
      DischargeValueProperty = Register(DISCHARGE_VALUE_PROPERTY_NAME,
        typeof(IValue),
        typeof(DischargeEdit),
        new FrameworkPropertyMetadata(null,
          DischargeValueProperty_Changed));

    public static readonly DependencyProperty
      IsReadOnlyProperty = Register(IS_READ_ONLY_PROPERTY_NAME,
        typeof(bool),
        typeof(DischargeEdit),
        new FrameworkPropertyMetadata(false,
          IsReadOnlyProperty_Changed));

    public static readonly DependencyProperty
      ShowBorderProperty = Register(SHOW_BORDER_PROPERTY_NAME,
        typeof(bool),
        typeof(DischargeEdit),
        new FrameworkPropertyMetadata(true,
          ShowBorderProperty_Changed));

    /// <summary>
    /// These are const, so the Register calls above can use them even though they are declared
    /// later. The DischargeValue name is also matched against the view model's PropertyChanged
    /// name, so it must equal that property's name for changes to flow back.
    /// </summary>
    private const string DISCHARGE_MEASURE_PROPERTY_NAME = "DischargeMeasure";
    private const string DISCHARGE_VALUE_PROPERTY_NAME = "DischargeValue";
    private const string IS_READ_ONLY_PROPERTY_NAME = "IsReadOnly";
    private const string SHOW_BORDER_PROPERTY_NAME = "ShowBorder";

    public DischargeEdit()
    {
      InitializeComponent();
      ((DischargeEditInnerViewModel)(InnerContextOwner.DataContext)).PropertyChanged += ViewModel_PropertyChanged;
    }

    public DischargeMeasure
      DischargeMeasure
    {
      get => (DischargeMeasure)GetValue(DischargeMeasureProperty);
      set => SetValue(DischargeMeasureProperty, value);
    }

    public IValue DischargeValue
    {
      get => (IValue)GetValue(DischargeValueProperty);
      set => SetValue(DischargeValueProperty, value);
    }

    public bool IsReadOnly
    {
      get => (bool)GetValue(IsReadOnlyProperty);
      set => SetValue(IsReadOnlyProperty, value);
    }

    public bool ShowBorder
    {
      get => (bool)GetValue(ShowBorderProperty);
      set => SetValue(ShowBorderProperty, value);
    }

    private static void DischargeMeasureProperty_Changed(DependencyObject sender,
      DependencyPropertyChangedEventArgs args)
    {
      var owner = (DischargeEdit)sender;
      ((DischargeEditInnerViewModel)owner.InnerContextOwner.DataContext).DischargeMeasure = (DischargeMeasure)args.NewValue;
      // A new measure changes which inner editor comes first, so logical focus follows it. For
      // example, switching to HoursMinutes selects HoursEdit.
      owner.SetLogicalFocusToDefault();
    }

    private static void DischargeValueProperty_Changed(DependencyObject sender,
      DependencyPropertyChangedEventArgs args)
    {
      var owner = (DischargeEdit)sender;
      ((DischargeEditInnerViewModel)owner.InnerContextOwner.DataContext).DischargeValue = (IValue)args.NewValue;
    }

    private static void IsReadOnlyProperty_Changed(DependencyObject sender,
      DependencyPropertyChangedEventArgs args)
    {
      var owner = (DischargeEdit)sender;
      ((DischargeEditInnerViewModel)owner.InnerContextOwner.DataContext).IsReadOnly = (bool)args.NewValue;
    }

    private static void ShowBorderProperty_Changed(DependencyObject sender,
      DependencyPropertyChangedEventArgs args)
    {
      var owner = (DischargeEdit)sender;
      ((DischargeEditInnerViewModel)owner.InnerContextOwner.DataContext).ShowBorder = (bool)args.NewValue;
    }

    private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
    {
      if (args.PropertyName != DISCHARGE_VALUE_PROPERTY_NAME)
      {
        return;
      }

      // Writing the dependency property fires DischargeValueProperty_Changed, which hands the view
      // model the value it just raised.
      DischargeValue = ((DischargeEditInnerViewModel)sender).DischargeValue;
    }

    private void DischargeEdit_OnGotFocus(object sender, RoutedEventArgs e)
    {
      // GotFocus bubbles, so focus landing in any inner editor also arrives here. Without this
      // check, clicking into MinutesEdit would be pulled back to the default editor.
      if (e.OriginalSource != this)
      {
        return;
      }

      SetLogicalFocusToDefault();
    }

    private void SetLogicalFocusToDefault()
    {
      var edit = GetDefaultEditor();
      // This sets logical focus within the editor's focus scope, not keyboard focus. The editor
      // gets keyboard focus when that scope is activated.
      FocusManager.SetFocusedElement(FocusManager.GetFocusScope(edit), edit);
    }

    private UIElement GetDefaultEditor()
    {
      switch (((DischargeEditInnerViewModel)InnerContextOwner.DataContext).DischargeMeasure)
      {
        case DischargeMeasure.YearsMonthsDays:
          return YearsEdit;
        case DischargeMeasure.HoursMinutesSeconds:
        case DischargeMeasure.HoursMinutes:
          return HoursEdit;
        case DischargeMeasure.Integer:
          return IntegerEdit;
        case DischargeMeasure.Decimal:
          // Decimal is the default measure of the property, so a freshly created control focuses
          // DecimalEdit. Unknown values fall back to the same editor.
          return DecimalEdit;
        case DischargeMeasure.Decimal2:
          return Decimal2Edit;
        default:
          return DecimalEdit;
      }
    }

    private UIElement GetNextEditor(bool backwards = false)
    {
      // There are two chains, Years→Months→Days and Hours→Minutes→Seconds. Null marks either end
      // of a chain, and also the case where focus sits in none of these editors, such as
      // IntegerEdit. Example: with focus in MinutesEdit, moving forward while SecondsEdit is not
      // visible returns null, so navigation stops at minutes.
      if (YearsEdit.IsKeyboardFocusWithin)
      {
        return backwards
          ? null
          : MonthsEdit;
      }

      if (MonthsEdit.IsKeyboardFocusWithin)
      {
        return backwards
          ? YearsEdit
          : DaysEdit;
      }

      if (DaysEdit.IsKeyboardFocusWithin)
      {
        return backwards
          ? MonthsEdit
          : null;
      }

      if (HoursEdit.IsKeyboardFocusWithin)
      {
        return backwards
          ? null
          : MinutesEdit;
      }

      if (MinutesEdit.IsKeyboardFocusWithin)
      {
        return backwards
          ? HoursEdit
          : SecondsEdit.IsVisible ? SecondsEdit : null;
      }

      if (SecondsEdit.IsKeyboardFocusWithin)
      {
        return backwards
          ? MinutesEdit
          : null;
      }

      return null;
    }

    /// <summary>
    /// Переходит в следующий/предыдущий редактор ввода. Если переход возможен, возвращает true и устанавливает фокус.
    /// </summary>
    public bool MoveFocusToNextInnerEditor(bool backwards = false)
    {
      var nextEditor = GetNextEditor(backwards);
      // Null means there is no neighbour in that direction, which lets the caller handle the key
      // some other way.
      if (nextEditor == null)
      {
        return false;
      }

      // A true result means an editor was found; the return value of Focus() is not checked.
      nextEditor.Focus();
      return true;
    }

    private void TextEdit_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      ((DevExpress.Xpf.Editors.TextEdit)sender).SelectAll();
    }
  }

  /// <summary>
  /// Преобразует строку в значение измерения, используемое в логике.
  /// Требуется из-за сокращений в UI и интернационализации.
  /// </summary>
  [ValueConversion(typeof(string), typeof(DischargeMeasure))]
  internal class StringToDischargeMeasureConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // A null or non-string value becomes null and matches no case. Matching is exact and
      // case-sensitive, and the labels must match ConvertBack's output for a round trip to return
      // the same measure.
      switch (value as string)
      {
        case "Года/Месяцы/Дни":
          return DischargeMeasure.YearsMonthsDays;

        case "Часы/Минуты/Секунды":
          return DischargeMeasure.HoursMinutesSeconds;

        case "Часы/Минуты":
          return DischargeMeasure.HoursMinutes;

        case "Целочисленное":
          return DischargeMeasure.Integer;

        case "Десятичное":
          return DischargeMeasure.Decimal;

        case "Десятичное (2)":
          return DischargeMeasure.Decimal2;

        default:
          // UnsetValue tells the binding that no value was produced, so the target is not set from
          // an unknown label.
          return DependencyProperty.UnsetValue;
      }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // This catches null and any non-enum value before the unboxing cast below.
      if (!(value is DischargeMeasure))
      {
        return DependencyProperty.UnsetValue;
      }

      switch ((DischargeMeasure)value)
      {
        case DischargeMeasure.YearsMonthsDays:
          return "Года/Месяцы/Дни";

        case DischargeMeasure.HoursMinutesSeconds:
          return "Часы/Минуты/Секунды";

        case DischargeMeasure.HoursMinutes:
          return "Часы/Минуты";

        case DischargeMeasure.Integer:
          return "Целочисленное";

        case DischargeMeasure.Decimal:
          return "Десятичное";

        case DischargeMeasure.Decimal2:
          return "Десятичное (2)";

        default:
          return DependencyProperty.UnsetValue;
      }
    }
  }
}
