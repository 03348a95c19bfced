/*
 * Declares document actions. Adding takes an EntityEditCommandContext, and editing a file takes
 * one DocumentEntity. Removing, uploading, opening and printing each take a collection of
 * documents.
 */
using System.Collections.Generic;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Wpf.Controls.DataStruct.Commands;

namespace Dalritor.Wpf.Controls.CommandFactories
{
	public interface IDocumentCommandFactory
	{
		void AddDocument(EntityEditCommandContext context);
		void RemoveDocuments(IEnumerable<DocumentEntity> context);
		void DocumentEditFile(DocumentEntity context);
		void DocumentUpload(IEnumerable<DocumentEntity> context);
		void DocumentOpen(IEnumerable<DocumentEntity> context);
		void Print(IEnumerable<DocumentEntity> context);
	}
}
