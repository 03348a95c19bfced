/*
 * Maps one PoleRealjnojSpravki entity to a FieldModel by copying its UID, value, standard field
 * and flight.
 */
using System;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Models;

namespace Dalritor.Toir.Entities.Controllers
{
    public class FieldController : IFieldController
    {
        #region Methods

        /// <summary> Получить модель поля </summary>
        public FieldModel GetFieldModel(PoleRealjnojSpravki field)
        {
            // A null field throws at once.
            if (field == null) throw new ArgumentNullException(nameof(field));
            // StandardField is cast to PoleTipovojSpravki, so any other type throws
            // InvalidCastException.
            var fieldModel = new FieldModel
            {
                Uid = field.UID,
                Value = field.Znachenie,
                StandartField = (PoleTipovojSpravki)field.StandardField,
                Flight = field.Rejs
            };
            return fieldModel;
        }

        #endregion
    }
}
