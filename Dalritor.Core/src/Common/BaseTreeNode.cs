using System.Collections.Generic;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Core.Common
{
    /// <summary>
    /// Представляет базовую реализацию элемента иерархии
    /// </summary>
    public abstract class BaseTreeNode : ObjectLink, ITreeNode
    {
        #region Constructors

        /// <summary>
        /// Инициализирует экземпляр класса
        /// </summary>
        /// <param name="linkedObject">Текущий объект</param>
        public BaseTreeNode (object linkedObject)
            :base (linkedObject)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Возвращает родителя
        /// </summary>
        public abstract ITreeNode ParentNode { get; }

        /// <summary>
        /// Возвращает потомков
        /// </summary>
        public abstract IEnumerable<ITreeNode> Children { get; }

        /// <summary>
        /// Определяет имеются ли у текущего элемента потомки
        /// </summary>
        public abstract bool HasChildren { get; }

        #endregion
    }
}
