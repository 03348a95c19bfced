/*
 * Shared helpers for import and export: a per-format table of file dialog filters, checks on a
 * chosen file name, a lookup of one referenced entity, and open and save dialogs. The dialogs
 * report the chosen path through a callback. The checks signal problems by throwing
 * ImportExportException with a localized message, which a caller can catch and show as text. The
 * dialog helpers return false on cancel and do not call the callback, so the caller's value is
 * left unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;
using System.Windows;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Controls.Helpers;
using Dalritor.Wpf.Controls.Controls.Interfaces;
using Dalritor.Wpf.Controls.Properties;

namespace Dalritor.Wpf.Controls.ImportExport
{
	internal static class Utils
	{
		/// <summary>
		/// The dialog helpers index this table directly, so a format missing here makes them throw
		/// KeyNotFoundException. Each value uses the Windows Forms filter syntax of alternating
		/// description and pattern parts separated by bars.
		/// </summary>
		public static readonly Dictionary<DataFormatType, String> FileFilters = new Dictionary<DataFormatType, string>
		{
			{ DataFormatType.Xls, "Excel files (*.XLS, *.XLSX)|*.XLS;*.XLSX|All files (*.*)|*.*"},
			{ DataFormatType.Xml, "XML files (*.XML)|*.XML|All files (*.*)|*.*" },
			{ DataFormatType.XmlFrom1S77, "1C XML files (*.XML)|*.XML|All files (*.*)|*.*" },
			{DataFormatType.Text,"Text files (*.TXT)|*.TXT|All files (*.*)|*.*" }
		};

		public static void CheckFileForImport(string fileName)
		{
			if (String.IsNullOrEmpty(fileName))
				throw new ImportExportException(Resources.Error_FileNameNotSpecified);

			// Only import requires the file to exist already; the export check stops after the
			// name test.
			if (!System.IO.File.Exists(fileName))
				throw new ImportExportException(String.Format(Resources.Error_FileNotFound, fileName));
		}

		public static void CheckFileForExport(string fileName)
		{
			if (String.IsNullOrEmpty(fileName))
				throw new ImportExportException(Resources.Error_FileNameNotSpecified);
		}

		public static IEntity GetRefEntity(EntityType entityType, Expression filter, IEntityManager entityManager)
		{
			// Searches the entity type together with its child types and returns the first match,
			// or null when nothing matches the filter.
			return entityManager.GetEntities(entityType, filter, entityType.GetChildTypesAndSelf()).FirstOrDefault();
		}

		public static bool GetImportFileName(DataFormatType dataFormatType, string currentFileName, Action<string> setAction, IFormManager formManager)
		{
			using (System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog())
			{
				openFileDialog.Filter = FileFilters[dataFormatType];
				openFileDialog.FileName = currentFileName;
				openFileDialog.CheckFileExists = true;
				openFileDialog.Multiselect = false;

				// Only Cancel aborts; any other dialog result counts as a selection and is passed
				// to setAction.
				if (openFileDialog.ShowDalritorDialog(formManager) == DalritorDialogResult.Cancel)
					return false;

				setAction(openFileDialog.FileName);
				return true;
			}
		}

		public static bool GetExportFileName(DataFormatType dataFormatType, string currentFileName, Action<string> setAction, IFormManager uiApplicationService)
		{
			using (System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog())
			{
				saveFileDialog.Filter = FileFilters[dataFormatType];
				saveFileDialog.FileName = currentFileName;
				saveFileDialog.CheckFileExists = false;
				// The save dialog accepts new file names and asks the user before an existing file
				// is replaced.
				saveFileDialog.OverwritePrompt = true;

				if (saveFileDialog.ShowDalritorDialog(uiApplicationService) == DalritorDialogResult.Cancel)
					return false;

				setAction(saveFileDialog.FileName);
				return true;
			}
		}
	}
}
