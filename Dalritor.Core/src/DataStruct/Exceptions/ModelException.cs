using System;

namespace Dalritor.Core.DataStruct.Exceptions
{
    /// <summary>
    /// Класс для обозначения всех исключений, которые ориентированы на модель сущностей.
    /// </summary>
	[Serializable]
	public class ModelException : Exception
	{
        /// <summary>
        /// Создание экземпляра класса <see cref="ModelException"/>.
        /// </summary>
        /// <param name="message">Сообщение описывающее проблему, подтолкнувшую на вызов исключения.</param>
		public ModelException(string message)
			: base(message)
		{
		}
	}

    /// <summary>
    /// Класс для описания исключений, возникающих при проверке/валидации модели.
    /// </summary>
	public class ModelValidationException : ModelException
	{
        /// <summary>
        /// Создание экземпляра класса <see cref="ModelValidationException"/>.
        /// </summary>
        /// <param name="message">Сообщение, описывающее проблему, подтолкнувшую на вызов исключение.</param>
		public ModelValidationException(string message)
			: base(message)
		{
		}
	}

    /// <summary>
    /// Класс описывающий исключение, возникающее при добавлении класса сущности в модель, а сущности с запрошенным именем в данной модели уже существует.
    /// </summary>
    public class EntityTypeAlreadyExistsException : ModelException
    {
        /// <summary>
        /// Создание экземпляра класса <see cref="EntityTypeAlreadyExistsException"/>.
        /// </summary>
        /// <param name="message">Сообщение, описывающее ошибку, вызвавшую исключение.</param>
        public EntityTypeAlreadyExistsException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Класс описывающий исключение, возникающее при обращении к несуществующей в модели сущности.
    /// </summary>
    public class EntityTypeNotExistsException : ModelException
    {
        /// <summary>
        /// Создание экземпляра класса <see cref="EntityTypeNotExistsException"/>.
        /// </summary>
        /// <param name="message">Сообщение, описывающее ошибку, вызвавшую исключение.</param>

        public EntityTypeNotExistsException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Класс исключения, возникающего при неактуальности модели.
    /// </summary>
    [Serializable]
    public class ModelIsNotActualException : Exception
    {
        /// <summary>
        /// Конструктор класса <see cref="ModelIsNotActualException"/>.
        /// </summary>
        /// <param name="message">Сообщение об ошибке.</param>
        public ModelIsNotActualException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Исключение вызывающееся при попытке открыть форму редактирования без подключения хранилища.
    /// </summary>
    [Serializable]
    public class EditorFormNullException : Exception
    {
        /// <summary>
        /// Конструктор исключение возникающее при попытке открыть форму редактирования без подключения хранилища.
        /// </summary>
        /// <param name="message">Сообщение об ошибке.</param>
        public EditorFormNullException(string message) : base(message)
        {

        }
    }
}
