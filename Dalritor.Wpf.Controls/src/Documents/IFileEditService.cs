/*
 * Opens an attached file, or edits it asynchronously and returns a task of an IObservable of
 * IAttachedFile.
 */
using System;
using System.Threading.Tasks;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Wpf.Controls.Documents
{
	public interface IFileEditService
	{
		void OpenFile(IAttachedFile document);
		Task<IObservable<IAttachedFile>> EditFile(IAttachedFile document);
	}
}
