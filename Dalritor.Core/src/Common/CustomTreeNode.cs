using System;
using System.Collections.Generic;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Core.Common
{
    /// <summary>
    /// Представляет реализацию с обработкой только необходимых событий
    /// </summary>
    public class CustomTreeNode : BaseTreeNode
    {
        #region Static members

        /// <summary>
        /// Представляет пустую ноду
        /// </summary>
        public static readonly CustomTreeNode Empty = new CustomTreeNode (null, null);

        #endregion

        #region Class members declarations

        /// <summary>
        /// Поставщик потомков
        ///</summary>
        private readonly IChildrenObjectProvider _childrenProvider;
        /// <summary>
        /// Текущий родитель
        ///</summary>
        private readonly ITreeNode _parentNode;
        /// <summary>
        /// Текущие потомки
        ///</summary>
        private IEnumerable<ITreeNode> _children;

        #endregion

        #region Constructors

        /// <summary>
        /// Инициализирует новый экземпляр класса
        /// </summary>
        /// <param name="parentNode">Родитель</param>
        /// <param name="linkedObject">Текущий объект</param>
        public CustomTreeNode (ITreeNode parentNode, object linkedObject)
            :this (parentNode, linkedObject, null)
        {
            _parentNode = parentNode;
        }

        /// <summary>
        /// Without a provider the node has no children: Children returns null and HasChildren
        /// returns false.
        /// </summary>
        public CustomTreeNode (ITreeNode parentNode, object linkedObject, IChildrenObjectProvider childrenProvider)
            : base (linkedObject)
        {
            _parentNode = parentNode;
            _childrenProvider = childrenProvider;
        }

        #endregion

        #region BaseTreeNode overrides

        /// <summary>
        /// Возвращает родителя
        /// </summary>
        public override ITreeNode ParentNode
        {
            get { return _parentNode; }
        }

        /// <summary>
        /// Возвращает потомков
        /// </summary>
        public override IEnumerable<ITreeNode> Children
        {
            // Children are requested from the provider once and cached, including an empty result.
            // Later changes on the provider side are not seen.
            get
            {
                //Если список кешированных детей не проинициализирован и существует поставщик детей,
                //инициализируем детей через поставщик 
                if (_children == null && _childrenProvider != null) _children = _childrenProvider.GetChildNodes (this);
                return _children;
            }
        }

        public override bool HasChildren 
        {
            // Once children are cached this is true, even for an empty list. Before that, the
            // provider answers without loading them.
            get { return _children != null || (_childrenProvider != null && _childrenProvider.HasChildren (this)); }
        }

        /// <summary>
        /// Необходимый метод для обнаружения выделенного элемента в дереве
        /// </summary>
        /// <param name="obj">Данный объект</param>
        /// <returns>Является ли текущий объект связанным с переданным</returns>
        public override bool Equals (object obj)
        {
            // Any ITreeNode is compared by linked object and parent, so separately built nodes for
            // the same object under equal parents match. The parent check recurses up the chain,
            // and a root matches only another root.
            var treeNode = obj as ITreeNode;
            if (treeNode != null)
            {
                var linkedNode = treeNode;
                if (linkedNode.ParentNode != null)
                    return object.Equals (linkedNode.LinkedObject, LinkedObject) &&
                        linkedNode.ParentNode.Equals (_parentNode);

                return object.Equals (linkedNode.LinkedObject, LinkedObject) &&
                            _parentNode == null;
            }

            return base.Equals (obj);
        }

        public override int GetHashCode ()
        {
            return base.GetHashCode ();
        }

        #endregion

        public override string ToString()
        {
            // Shows the linked object's text, or an empty string when that object is null.
            return string.Format("{0}", this.LinkedObject);
        }
    }
}
