using System;
using Dalritor.Core.DataStruct;
using Dalritor.Toir.Entities.FlexibleResource;

namespace Dalritor.Toir.Controls.StandardCertificateEditor
{
    /// <summary>
    /// Модель представления класса счётчика
    /// </summary>
    internal class CounterClassViewModel
    {
        /// <summary>
        /// Класс счетчика
        /// </summary>
        private readonly SpravochnikVidovSchetchikov _entity;

        /// <summary>
        /// Конструктор модели представления класса счётчика
        /// </summary>
        /// <param name="entity">Класс счетчика</param>
        public CounterClassViewModel(SpravochnikVidovSchetchikov entity)
        {
            // A null entity is rejected at construction so that ToString and Entity never need
            // null checks later.
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            _entity = entity;
        }

        /// <summary>
        /// Строковое представление записи в таблице
        /// </summary>
        public string StringPresentation => ToString();

        /// <summary>
        /// Сущность СК
        /// </summary>
        public SpravochnikVidovSchetchikov Entity => _entity;

        /// <summary>
        /// Delegates to the entity's own ToString, which is safe here because the constructor
        /// rejects a null entity.
        /// </summary>
        public override string ToString()
        {
            return _entity.ToString();
        }

        /// <summary>
        /// Модель представления установлена неправильно
        /// </summary>
        public bool HasError { get; set; }
    }
}
