using System.Collections.Generic;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.StandardEntities;
using System.Threading.Tasks;
using System;

namespace Dalritor.Core.Common.Interfaces
{
    /// <summary>
    /// Application clipboard service.
    /// </summary>
    public interface IClipboardService
    {
        /// <summary>
        /// Sets the data.
        /// </summary>
        /// <param name="entity">The entity.</param>
        void SetData(IEntity entity);

        /// <summary>
        /// Sets the data.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <param name="listViewSettings">The ListView settings.</param>
        /// <exception cref="ArgumentNullException">
        /// entities</exception>
        void SetData(IEnumerable<IEntity> entities, ListViewSettings listViewSettings);

        /// <summary>
        /// Gets the entity from clipboard.
        /// </summary>
        /// <returns></returns>
        IEntity GetEntity();

        /// <summary>
        /// Determines whether clipboard has Dalritor object.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if dalritor object is presented in clipboard; otherwise, <c>false</c>.
        /// </returns>
        bool HasDalritorObjectInBuffer();

        /// <summary>
        /// Sets documents.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <exception cref="ArgumentNullException"><c>entities</c> is <see langword="null" />.</exception>
        Task SetDocuments(IEnumerable<DocumentEntity> entities);

        /// <summary>
        /// Gets documents.
        /// </summary>
        /// <returns></returns>
        IEnumerable<DocumentEntity> GetDocuments();

        /// <summary>
        /// Determines whether clipboard has documents to paste.
        /// </summary>
        /// <returns>
        ///     <c>true</c> if clipboard has documents; otherwise, <c>false</c>.
        /// </returns>
        bool HasDocuments();

        /// <summary>
        /// Determines whether clipboard has files to paste.
        /// </summary>
        /// <returns>
        ///     <c>true</c> if clipboard has files; otherwise, <c>false</c>.
        /// </returns>
        bool HasFiles();

        /// <summary>
        /// Gets the files paths list.
        /// </summary>
        /// <returns></returns>
        List<string> GetFiles();

        /// <summary>
        /// Gets entities.
        /// </summary>
        /// <returns></returns>
        IEnumerable<IEntity> GetEntities();
    }
}
