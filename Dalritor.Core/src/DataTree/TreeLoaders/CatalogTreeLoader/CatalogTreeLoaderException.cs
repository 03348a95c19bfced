using System;

namespace Dalritor.Core.DataTree.TreeLoaders.CatalogTreeLoader
{
    /// <summary>
    /// Ошибка построения дерева каталогов: неверный идентификатор узла или неполная настройка ветви.
    /// </summary>
    public class CatalogTreeLoaderException : Exception
    {
        public CatalogTreeLoaderException(string message)
            : base(message)
        {
        }
    }
}
