/*
 * Value type for date properties. It turns default-value text into a DateTime, using two keywords
 * for the current time or a "#" literal of dot-separated numbers. Any other text goes to the base
 * type.
 */
using System;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.ModelEntityManager;

namespace Dalritor.Core.DataStruct.CustomModel.ValueEntityTypes
{
    public class DateTimeEntityType : ValueEntityType
    {
        #region Constructors

        public DateTimeEntityType(IModel model, EntityType baseEntitType, EntityTypeDefinition typeDefinition, System.Collections.Generic.IEnumerable<TypeMetaPropertyDefinition> metaPropertyDefinitions)
        : base(model, baseEntitType, typeDefinition, metaPropertyDefinitions) { }

        #endregion Constructors

        public override object GetDefaultValue(string defaultValue, ModelEntity entity, IRuntimePropertyInfo property, Dalritor.Core.DataStruct.StandardEntities.SysUser currentUser)
        {
            ExpressionParser.ParserString pStr;//Проверка на дату
           
            switch (defaultValue)
            {
                case "now()":
                    // Local time at the moment the default is taken; nowDate() drops the time of
                    // day.
                    return DateTime.Now;
                case "nowDate()":
                    return DateTime.Now.Date;
                default:
                    pStr = new ExpressionParser.ParserString(defaultValue);
                    if (pStr.CurChar != '#')
                    {
                        return base.GetDefaultValue(defaultValue, entity, property, currentUser);
                    }
                    break;
            }

            //Парсинг число.число.число
            pStr.Move();
            // The slots are year, month, day, hour, minute and second. Missing trailing parts keep
            // these values, so an omitted month or day becomes 1 and an omitted time becomes
            // midnight.
            int[] p = { 0, 1, 1, 0, 0, 0 };
            // Reads up to six numbers and stops at the first character after a number that is not
            // ".". Example: "#2021.3.15" gives 15 March 2021 at 00:00, and "#2021.3.15.10.30"
            // gives 10:30:00 on that day.
            for (int i = 0; i < 6; i++)
            {
                int iPos = pStr.Position;
                while (char.IsDigit(pStr.CurChar))
                {
                    pStr.Move();
                }
                string strDig = pStr.Substring(iPos);
                if (strDig.Length == 0)
                {
                    // A missing number, as in "#" alone or "#2021..5", gives null instead of a
                    // date.
                    return null;
                }
                p[i] = int.Parse(strDig);
                if (pStr.CurChar != '.')
                {
                    break;
                }
                pStr.Move();
            }
            // Values out of range, such as month 13, make the DateTime constructor throw
            // ArgumentOutOfRangeException.
            return new DateTime(p[0], p[1], p[2], p[3], p[4], p[5]);
        }

    }

}
