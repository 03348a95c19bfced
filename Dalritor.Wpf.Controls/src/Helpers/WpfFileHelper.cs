/*
 * Wraps saving, opening and loading of attached files so that storage failures become error
 * messages instead of exceptions. SaveFile and OpenOrExecuteFile run inside the long-operation
 * executor with an indeterminate download status. LoadAsync runs directly and sends its error
 * dialog to the UI thread through DispatcherHelper.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;

using Dalritor.Common.Resource.Properties;
using Dalritor.Wpf.Controls.Controls;

using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Files;
using Dalritor.Core.LongOperation;

namespace Dalritor.Wpf.Controls.Helpers
{
	public static class WpfFileHelper
	{
		public static async Task SaveFile(string fileName, IAttachedFile file, ILongOperationExecutor longOperationExecutor, IUIApplicationService uiApplicationService)
		{
			await longOperationExecutor
				.ExecuteTaskAsync(async status =>
				{
					status.Title = Resources.DownloadingFile;
					status.Indeterminate = true;
					try
					{
						await FileHelper.SaveFile(fileName, file);
					}
					catch (FileStorageException ex)
					{
						uiApplicationService.ShowError(ex.Message);
					}
					// The lambda yields 0 on both the success path and the error path, so the
					// awaiting caller cannot tell them apart.
					return 0;
				});
		}

		public static Task OpenOrExecuteFile(this IAttachedFile file, ILongOperationExecutor longOperationExecutor, IUIApplicationService uiApplicationService)
		{
			return longOperationExecutor
				.ExecuteTaskAsync(async status =>
				{
					status.Title = Resources.DownloadingFile;
					status.Indeterminate = true;
					try
					{
						await FileHelper.OpenOrExecuteFile(file);
					}
					catch (FileStorageException ex)
					{
						uiApplicationService.ShowError(ex.Message);
					}
					catch (Win32Exception) // Not associated with an application
					{
						uiApplicationService.ShowError("Не удалось запустить прикрепленный файл.");
					}
					return 0;
				});
		}

		public static async Task<byte[]> LoadAsync(this IAttachedFile file, IUIApplicationService uiApplicationService)
		{
			byte[] bytes;
			try
			{
				// ConfigureAwait(false) lets the continuation run off the UI thread, which is why
				// the catch blocks show errors through BeginInvokeInUiThread.
				bytes = await file.LoadAsync().ConfigureAwait(false);
			}
			catch (FileStorageException ex)
			{
				DispatcherHelper.BeginInvokeInUiThread(() => { uiApplicationService.ShowError(ex.Message); });
				// Failure is signalled by a null result rather than an exception, and the queued
				// error dialog may appear after the caller has already resumed.
				return null;
			}
			catch (Win32Exception) // Not associated with an application
			{
				DispatcherHelper.BeginInvokeInUiThread(() => { uiApplicationService.ShowError("Не удалось запустить прикрепленный файл."); });
				return null;
			}
			return bytes;
		}
	}
}
