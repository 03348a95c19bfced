using System;

namespace Dalritor.Core.DataStruct.Exceptions
{
    /// <summary>
    /// Класс для обозначения исключения связанного с фабрикой сущностей.
    /// </summary>
	[Serializable]
    public class ModelEntityFactoryException : Exception
	{
        /// <summary>
        /// Создание экземпляра класса <see cref="ModelEntityFactoryException"/>.
        /// </summary>
        /// <param name="message">Сообщение об ошибке.</param>
		public ModelEntityFactoryException(string message)
			: base(message)
		{
		}
	}
}
