using System;

namespace Dalritor.Core.DataStruct.Exceptions
{
    /// <summary>
    /// Класс исключения, возникающего при неудачном взаимодействии со свойствами сущности.
    /// </summary>
    [Serializable]
    public class EntityPropertyException : Exception
    {
        /// <summary>
        /// Конструктор класса <see cref="EntityPropertyException"/>.
        /// </summary>
        /// <param name="message">Сообщение об ошибке.</param>
        /// <param name="propertyName">Имя свойства сущности, обращение к которому вызвало ошибку.</param>
        public EntityPropertyException(string message, string propertyName)
            : base(message)
        {
            // Lets handlers report which property failed without parsing the message.
            PropertyName = propertyName;
        }

        /// <summary>
        /// Имя свойства сущности, обращение к которому вызвало ошибку.
        /// </summary>
        public string PropertyName { get; private set; }
    }
}
