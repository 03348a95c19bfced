using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.DataStruct
{
	/// <summary>
	/// Результат валидации для видео-модели
	/// </summary>
	public class ValidationModelResult
	{
		/// <summary>
		/// Создает экземпляр класса <see cref="ValidationModelResult"/>.
		/// </summary>
		/// <param name="validationResultLevel">Уровень результата</param>
		/// <param name="message">Сообщение</param>
		/// <param name="groupChain">Цепочка групп</param>
		/// <param name="objectInfo">Информация об объекте</param>
		public ValidationModelResult(ValidationResultLevel validationResultLevel, string message, IEnumerable<string> groupChain, string objectInfo = null)
		{
			Message = message;
			// Copies the chain so later changes to the source sequence do not alter the result. A
			// null groupChain throws here.
			ValidationGroupChain = groupChain.ToArray();
			Level = validationResultLevel;
			// Info is not set by the constructor and stays null until assigned.
			Object = objectInfo;
		}
		/// <summary>
		/// Сообщение
		/// </summary>
		public string Message { get; set; }
		   
		/// <summary>
		/// Цепочка групп
		/// </summary>
		public IEnumerable<string> ValidationGroupChain { get; set; }
        
		/// <summary>
		/// Уровень
		/// </summary>
		public ValidationResultLevel Level { get; set; }
        
		/// <summary>
		/// Объект
		/// </summary>
		public string Object { get; set; }
        
		/// <summary>
		/// Информация об объекте
		/// </summary>
		public object Info { get; set; }
	}
}
