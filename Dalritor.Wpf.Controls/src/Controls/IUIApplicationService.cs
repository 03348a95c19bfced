/*
 * Declares the UI facade that other code shows things through. It covers message, error and
 * removal confirmation dialogs, modal WPF windows and hosted dialogs, controls placed on tabs or
 * docks and addressed by string id, lookup of WPF and Windows Forms controls, and tracking of the
 * active control with change events. IsControlShowed and CloseControl have Windows Forms overloads
 * next to their WPF or id-based ones, so both UI stacks go through this one service.
 * ShowAboutAppCommand opens its About window through ShowWpfDialog.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;

namespace Dalritor.Wpf.Controls.Controls
{
	public interface IUIApplicationService
	{
		/// <summary>
		/// optionText describes an extra option whose starting state is optionState; its final
		/// state is returned through optionChecked along with the dialog result.
		/// </summary>
		DalritorDialogResult ShowMessageDialog(string message, string caption, ButtonsType buttonsType, string optionText, bool optionState, out bool optionChecked, IconType icon = IconType.None);

		DalritorDialogResult ShowMessageDialog(string message, string caption, ButtonsType button = ButtonsType.OK);
		DalritorDialogResult ShowMessageDialog(string message, string caption, ButtonsType buttonsType, IconType icon);

		bool? ShowWpfDialog(Window window);
		void ShowError(string message);
		void ShowError(Exception ex, string caption);
		void ShowMessage(string message);
		void ShowMessage(string message, IconType icon);
		void ShowMessage(string message, string caption);
		void ShowMessage(string message, string caption, ButtonsType button, IconType icon, string extraInfo = null);

		void ShowInfo(string message);
		void ShowWarning(string message);
		TControl GetControlByName<TControl>(string controlName) where TControl : class;
		void RefreshModuleCommands(string moduleName);
		/// <summary>
		/// The controlId given here is the same kind of key that ActivateControl, IsControlShowed,
		/// ShowControl, RenameControl, CloseControl, GetControlTitle and ToggleControlVisibility
		/// take. The result is a nullable DalritorDialogResult.
		/// </summary>
		DalritorDialogResult? ShowControlOnTab(string controlId, UIElement control, string title, bool activate = true, ImageSource icon = null, bool allowDialog = true);

		/// <summary>
		/// dockStyle picks the dock side, and split, allowClose, allowFloating and activate shape
		/// the panel; the last three default to true.
		/// </summary>
		void ShowControlOnDock(string controlId, UIElement control, string title, DockStyle dockStyle, bool split,
			bool allowClose = true, bool allowFloating = true, bool activate = true, ImageSource icon = null);

		void ActivateControl(string controlId);
		bool IsControlShowed(string controlId);

		bool IsControlShowed(System.Windows.Forms.Control control);

		void ShowControl(string controlId);
		/// <summary>
		/// newControlId and newCaption are both optional and default to null.
		/// </summary>
		void RenameControl(string controlId, string newControlId = null, string newCaption = null);
		void CloseControl(UIElement control);

		void CloseControl(System.Windows.Forms.Control control);

		void CloseControl(string controlId);

		/// <summary>
		/// Hosts any UIElement in a dialog and returns a DalritorDialogResult. extendedButtons maps
		/// a string key to a string and ICommand pair, and appCommandService takes an
		/// IAppCommandProvider whose commands belong to the dialog. onCloseAction is an optional
		/// parameterless callback.
		/// </summary>
		DalritorDialogResult ShowDialog(UIElement control, string title, ButtonsType buttonsType = ButtonsType.None,
			bool sizable = true, bool askOnCancel = false, bool topmost = false, string cancelMessage = null, Dictionary<string, Tuple<string, ICommand>> extendedButtons = null,
			ImageSource icon = null, IAppCommandProvider appCommandService = null, WindowState windowState = WindowState.Normal, bool sizeToContent = false, Action onCloseAction = null);

		UIElement GetWpfControl(string controlName);
		System.Windows.Forms.Control GetFormsControl(string controlName);
		UIElement GetActiveLayoutPanel();
		DependencyObject GetMainActiveControl();
		DependencyObject GetCurrentActiveControl();
		IEnumerable<UIElement> GetWpfControls();
		void UpdateControlInfo(UIElement control, string title, string description, bool updateTab);
		string GetControlTitle(string controlId);
		void ToggleControlVisibility(string controlId);
		/// <summary>
		/// ActiveControlChanges passes a string, while DalritorActiveControlChanged passes the
		/// service itself.
		/// </summary>
		event Action<string> ActiveControlChanges;
		event Action<IUIApplicationService> DalritorActiveControlChanged;
		void Disconnect();
		void SetCurrentDataObject(CurrentDataObject value);
		bool IsMainFormActive();

		void ShowLogo();

		/// <summary>
		/// This overload takes the object being removed, with optional singular and plural type
		/// names and an extra message; the other overloads take ready message text.
		/// </summary>
		bool ShowRemovalConfirmation(object obj, string objType = null, string objTypePlural = null, string additionalMessage = null);
		bool ShowRemovalConfirmation(string message, string optionText, bool optionState, out bool optionChecked);

		bool ShowRemovalConfirmation(string message);
	}
}
