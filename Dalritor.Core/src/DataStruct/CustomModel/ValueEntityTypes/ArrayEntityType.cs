/*
 * Value type for array-valued properties. When a raw value is read, a new array is created through
 * the entity's manager and stored as the initial value. A "$ArrayConst$" default fills the held
 * array from the text after the prefix. BeforeSetPropertyValue throws InvalidOperationException
 * for every value.
 */
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.ModelEntityManager;

namespace Dalritor.Core.DataStruct.CustomModel.ValueEntityTypes
{
    public class ArrayEntityType : ValueEntityType
    {

        #region Constructors
 
        public ArrayEntityType(IModel model, EntityType baseEntitType, EntityTypeDefinition typeDefinition, System.Collections.Generic.IEnumerable<TypeMetaPropertyDefinition> metaPropertyDefinitions)
        : base(model, baseEntitType, typeDefinition, metaPropertyDefinitions) { }
        #endregion Constructors

        /// <summary>
        /// The raw result is not read. The array is built from the property's data type and set as
        /// the initial value under property.Id before it is returned.
        /// </summary>
        public override IValueInDbProvider GetPropertyConvertedValue(object result, ModelEntity entity, IRuntimePropertyInfo property)
        {
            Arrays.IArrayType<IEntity> arrayRes = entity.EntityManager.CreateArray(MetaPropertyHelper.GetDataType(property), entity, property);
            entity.ValuesDictionary.SetInitialValue(property.Id, arrayRes);
            return arrayRes;
        }

        public override object GetDefaultValue(string defaultValue, ModelEntity entity, IRuntimePropertyInfo property, Dalritor.Core.DataStruct.StandardEntities.SysUser currentUser)
        {
            // Other defaults go to the base type. For the constant, the array already held for the
            // property is fetched and filled in place rather than replaced.
            if (defaultValue.StartsWith("$ArrayConst$"))
            {
                Arrays.IArrayType<IEntity> res = (Arrays.IArrayType<IEntity>)property.GetValue(entity);
                ExpressionParser.ParserString pStr = new ExpressionParser.ParserString(defaultValue);
                pStr.Move("$ArrayConst$".Length);
                // Skips one character after the prefix; the body runs up to the next "}" or the
                // end of the text.
                pStr.Move();
                int p = pStr.Position;
                while (!pStr.IsEnd && pStr.CurChar != '}')
                {
                    pStr.Move();
                }
                string str = pStr.Substring(p);
                if (pStr.CurChar == '}')
                {
                    pStr.Move();
                }
                // The body must split on "." into exactly two non-empty parts. The first part is
                // ignored and the second goes to FromSystemString.
                string[] items = str.Split(new char[] { '.' }, System.StringSplitOptions.RemoveEmptyEntries);


                // A malformed constant leaves the array unchanged instead of throwing. This covers
                // three parts, or a second part whose length is not a whole multiple of
                // GuidUtility.GUID_LENGTH.
                if (items.Length != 2 || items[1].Length % GuidUtility.GUID_LENGTH != 0)
                {
                    return res;
                }
                res.FromSystemString(items[1], entity.EntityManager);
                return res;
            }
            return base.GetDefaultValue(defaultValue, entity, property, currentUser);
        }

        /// <summary>
        /// Перед изменением значения свойства необходимо его обработать
        /// </summary>
        /// <param name="propInfo">Информация о свойстве</param>
        /// <param name="value">Значение свойства</param>
        /// <returns>Обработанное значения</returns>
        public override object BeforeSetPropertyValue(IRuntimePropertyInfo propInfo, object value)
        {
            throw new System.InvalidOperationException();
        }
   
    }
}
