/*
 * Static helpers for Infragistics WinForms controls. LocalizeControls replaces built-in strings of
 * the grid, shared and docking libraries with the application's own resource strings whenever the
 * culture name is not exactly "en". InfragisticsControlsStyleReload loads a named .isl style from
 * a folder next to the executable; if that fails, it falls back to the default style and resets
 * the stored setting. Extension methods convert between WinForms DockStyle and dock locations
 * through one static map, and resolve a DefaultableBoolean to bool. The methods do not depend on
 * each other or on any order of calls.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinGrid;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using CommonResources = Dalritor.Common.Resource.Properties.Resources;

namespace Dalritor.Wpf.Controls.Controls.Helpers
{
	public static class InfragisticsHelper
	{
		/// <summary>
		/// The comparison is exact and case-sensitive, so "en-US" or "EN" still gets the
		/// replacement strings; only "en" keeps the library defaults. Each library's customizer is
		/// checked separately, and a null one skips just that group.
		/// </summary>
		public static void LocalizeControls(CultureInfo culture)
		{
			if((Infragistics.Win.UltraWinGrid.Resources.Customizer != null) && (!string.Equals(culture.Name, "en")))
			{
				var rcustomizer = Infragistics.Win.UltraWinGrid.Resources.Customizer;

				// Keys on the left are the library's resource names; values on the right come from
				// the application's resources for the current culture.
				rcustomizer.SetCustomizedString("RowFilterDropDownAllItem", CommonResources.Grid_RowFilterDropDownAllItem);
				rcustomizer.SetCustomizedString("RowFilterDropDownBlanksItem", CommonResources.Grid_RowFilterDropDownBlanksItem);
				rcustomizer.SetCustomizedString("RowFilterDropDownCustomItem", CommonResources.Grid_RowFilterDropDownCustomItem);
				rcustomizer.SetCustomizedString("RowFilterDialogTitlePrefix", CommonResources.Grid_RowFilterDialogTitlePrefix);
				rcustomizer.SetCustomizedString("RowFilterDialogOperandHeaderCaption", CommonResources.Grid_RowFilterDialogOperandHeaderCaption);
				rcustomizer.SetCustomizedString("RowFilterDialogOperatorHeaderCaption", CommonResources.Grid_RowFilterDialogOperatorHeaderCaption);
				rcustomizer.SetCustomizedString("FilterClearButtonToolTip_FilterCell", CommonResources.Grid_FilterClearButtonToolTip_FilterCell);
				rcustomizer.SetCustomizedString("FilterClearButtonToolTip_RowSelector", CommonResources.Grid_FilterClearButtonToolTip_RowSelector);
				rcustomizer.SetCustomizedString("FilterDialogAllComboItem", CommonResources.Grid_FilterDialogAllComboItem);
				rcustomizer.SetCustomizedString("FilterDialogAnyComboItem", CommonResources.Grid_FilterDialogAnyComboItem);
				rcustomizer.SetCustomizedString("FilterDialogApplyLabelText", CommonResources.Grid_FilterDialogApplyLabelText);
				// The key names and resource names here differ in word order, so renaming either
				// side must keep the pairing.
				rcustomizer.SetCustomizedString("FilterDialogConditionAddButtonText", CommonResources.Grid_FilterDialogAddConditionButtonText);
				rcustomizer.SetCustomizedString("FilterDialogConditionDeleteButtonText", CommonResources.Grid_FilterDialogDeleteButtonText);
				rcustomizer.SetCustomizedString("FilterDialogOkButtonNoFiltersText", CommonResources.Grid_FilterDialogOkButtonNoFiltersText);
				rcustomizer.SetCustomizedString("FilterDialogTitle", CommonResources.Grid_FilterDialogTitle);
				rcustomizer.SetCustomizedString("LDR_ColumnEditorDialog_Cancel", CommonResources.Grid_LDR_ColumnEditorDialog_Cancel);
				rcustomizer.SetCustomizedString("FilterDialogCancelButtonText", CommonResources.Grid_FilterDialogCancelButtonText);
				rcustomizer.SetCustomizedString("RowFilterDropDown_Operator_Contains", CommonResources.Grid_RowFilterDropDown_Operator_Contains);
				rcustomizer.SetCustomizedString("RowFilterDropDown_Operator_DoesNotContain", CommonResources.Grid_RowFilterDropDown_Operator_DoesNotContain);
				rcustomizer.SetCustomizedString("RowFilterDropDown_Operator_DoesNotEndWith", CommonResources.Grid_RowFilterDropDown_Operator_DoesNotEndWith);
				rcustomizer.SetCustomizedString("RowFilterDropDown_Operator_DoesNotMatch", CommonResources.Grid_RowFilterDropDown_Operator_DoesNotMatch);
				rcustomizer.SetCustomizedString("RowFilterDropDown_Operator_DoesNotStartWith", CommonResources.Grid_RowFilterDropDown_Operator_DoesNotStartWith);
				rcustomizer.SetCustomizedString("RowFilterDropDown_Operator_EndsWith", CommonResources.Grid_RowFilterDropDown_Operator_EndsWith);
				rcustomizer.SetCustomizedString("RowFilterDropDown_Operator_Match", CommonResources.Grid_RowFilterDropDown_Operator_Match);
				rcustomizer.SetCustomizedString("RowFilterDropDown_Operator_Like", CommonResources.Grid_RowFilterDropDown_Operator_Like);
				rcustomizer.SetCustomizedString("RowFilterDropDown_Operator_NotLike", CommonResources.Grid_RowFilterDropDown_Operator_NotLike);
				rcustomizer.SetCustomizedString("RowFilterDropDown_Operator_StartsWith", CommonResources.Grid_RowFilterDropDown_Operator_StartsWith);
				rcustomizer.SetCustomizedString("RowFilterDropDownMatch", CommonResources.Grid_RowFilterDropDownMatch);
				rcustomizer.SetCustomizedString("RowFilterDropDownEquals", CommonResources.Grid_RowFilterDropDownEquals);
				rcustomizer.SetCustomizedString("RowFilterDropDownGreaterThan", CommonResources.Grid_RowFilterDropDownGreaterThan);
				rcustomizer.SetCustomizedString("RowFilterDropDownGreaterThanOrEqualTo", CommonResources.Grid_RowFilterDropDownGreaterThanOrEqualTo);
				rcustomizer.SetCustomizedString("RowFilterDropDownLessThan", CommonResources.Grid_RowFilterDropDownLessThan);
				rcustomizer.SetCustomizedString("RowFilterDropDownLessThanOrEqualTo", CommonResources.Grid_RowFilterDropDownLessThanOrEqualTo);
				rcustomizer.SetCustomizedString("RowFilterDropDownLike", CommonResources.Grid_RowFilterDropDownLike);
				rcustomizer.SetCustomizedString("RowFilterDropDownNonBlanksItem", CommonResources.Grid_RowFilterDropDownNonBlanksItem);
				rcustomizer.SetCustomizedString("RowFilterDropDownNotEquals", CommonResources.Grid_RowFilterDropDownNotEquals);
				rcustomizer.SetCustomizedString("RowFilterLogicalOperator_And", CommonResources.Grid_RowFilterLogicalOperator_And);
				rcustomizer.SetCustomizedString("RowFilterLogicalOperator_Or", CommonResources.Grid_RowFilterLogicalOperator_Or);
				rcustomizer.SetCustomizedString("RowFilterDialogBlanksItem", CommonResources.Grid_RowFilterDialogBlanksItem);
				rcustomizer.SetCustomizedString("RowFilterDialogDBNullItem", CommonResources.Grid_RowFilterDialogDBNullItem);
				rcustomizer.SetCustomizedString("RowFilterDialogEmptyTextItem", CommonResources.Grid_RowFilterDialogEmptyTextItem);
				rcustomizer.SetCustomizedString("RowFilterRegexError", CommonResources.Grid_RowFilterRegexError);
				rcustomizer.SetCustomizedString("RowFilterRegexErrorCaption", CommonResources.Grid_RowFilterRegexErrorCaption);
				rcustomizer.SetCustomizedString("RowFilterRegexException", CommonResources.Grid_RowFilterRegexException);
				// These keys are paired with resources whose names are unrelated. Any change to
				// them must be matched by hand.
				rcustomizer.SetCustomizedString("GroupByButtonToolTip", CommonResources.ColumnHeaderDefToolTip);
				rcustomizer.SetCustomizedString("LDR_Layout_mask", CommonResources.GroupRowCaption);
				rcustomizer.SetCustomizedString("SummaryFooterCaption_RootRows", CommonResources.Grid_SummaryRowCaption);
				rcustomizer.SetCustomizedString("DataErrorMessageTitle", CommonResources.Grid_DataErrorMessageTitle);
				rcustomizer.SetCustomizedString("DataErrorCellUpdateUnableToUpdateValue", CommonResources.Grid_DataErrorCellUpdateUnableToUpdateValue);
			}

			// A separate customizer for the shared assembly covers tab list and time span editor
			// strings.
			if((Infragistics.Win.Resources.Customizer != null) && (!string.Equals(culture.Name, "en")))
			{
				var rcustomizer = Infragistics.Win.Resources.Customizer;

				rcustomizer.SetCustomizedString("TabManagerTabListButton", CommonResources.TabControl_TabManagerTabListButton);
				rcustomizer.SetCustomizedString("TimeSpanEditor_InvalidValue_CouldNotParse", CommonResources.TimeSpanEditor_InvalidValue_CouldNotParse);
			}

			// Docking context menu captions get their own customizer and the same culture test.
			if((Infragistics.Win.UltraWinDock.Resources.Customizer != null) && (!string.Equals(culture.Name, "en")))
			{
				var rcustomizer = Infragistics.Win.UltraWinDock.Resources.Customizer;

				rcustomizer.SetCustomizedString("ContextMenuAutoHide", CommonResources.UltraWinDock_AutoHide);
				rcustomizer.SetCustomizedString("ContextMenuDockable", CommonResources.UltraWinDock_Dockable);
				rcustomizer.SetCustomizedString("ContextMenuFloating", CommonResources.UltraWinDock_Floating);
				rcustomizer.SetCustomizedString("ContextMenuHide", CommonResources.UltraWinDock_Hide);
			}
		}

		public static void InfragisticsControlsStyleReload(IConfigurationService configurationService)
		{
			// The style name is expected to be non-null; an empty name skips loading and goes
			// straight to the reset.
			var styleName = configurationService.InfragisticsControlsStyle;
			var loaded = false;

			if(styleName.Length > 0)
			{
				// For a style named "Blue", the path is
				// StartupPath\InfragisticsControlsStyles\Blue.isl.
				var styleFileName = Path.Combine(Path.Combine(System.Windows.Forms.Application.StartupPath, "InfragisticsControlsStyles"), styleName + ".isl");
				if(File.Exists(styleFileName))
				{
					try
					{
						Infragistics.Win.AppStyling.StyleManager.Load(styleFileName);
						loaded = true;
					}
					catch(TargetInvocationException)
					{
					}
				}
			}

			if(!loaded)
			{
				Infragistics.Win.AppStyling.StyleManager.Reset();
				// The setting is overwritten so it no longer names a style that could not be
				// loaded.
				configurationService.InfragisticsControlsStyle = CommonResources.Settings_ListEmptyValue;
			}
		}

		/// <summary>
		/// Every DockStyle value has an entry. Fill and None both map to Floating, so the reverse
		/// lookup is not one-to-one.
		/// </summary>
		private static readonly Dictionary<DockStyle, DockedLocation> _dockMap = new Dictionary<DockStyle, DockedLocation>()
		{
			{ DockStyle.Bottom, DockedLocation.DockedBottom },
			{ DockStyle.Fill, DockedLocation.Floating },
			{ DockStyle.Left, DockedLocation.DockedLeft },
			{ DockStyle.Right, DockedLocation.DockedRight },
			{ DockStyle.Top, DockedLocation.DockedTop },
			{ DockStyle.None, DockedLocation.Floating }
		};

		public static DockedLocation ToDockedLocation(this DockStyle dockStyle)
		{
			return _dockMap[dockStyle];
		}

		public static DockStyle ToDockStyle(this DockedLocation dockedLocation)
		{
			// Scans for the first key whose mapped value equals the location. Floating has two
			// keys, so the result is whichever the dictionary yields first; a location with no
			// entry makes First throw InvalidOperationException.
			return _dockMap.First(it => _dockMap[it.Key] == dockedLocation).Key;
		}

		/// <summary>
		/// True and False map directly; any other value, such as Default, returns def. For example,
		/// Default with def false gives false, and Default with no def gives true.
		/// </summary>
		public static bool ToBool(this DefaultableBoolean b, bool def = true)
		{
			if(b == DefaultableBoolean.True)
			{
				return true;
			}

			if(b == DefaultableBoolean.False)
			{
				return false;
			}

			return def;
		}
	}
}
