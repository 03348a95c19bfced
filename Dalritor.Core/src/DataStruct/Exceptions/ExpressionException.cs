using System;

namespace Dalritor.Core.DataStruct.Exceptions
{
    /// <summary>
    /// Класс для обозначения общих исключений метода получения значения выражения.
    /// </summary>
	[Serializable]
    public class ExpressionException : Exception
	{
        /// <summary>
        /// Создание экземпляра класса <see cref="ExpressionException"/>.
        /// </summary>
		public ExpressionException()
		{
		}

        /// <summary>
        /// Создание экземпляра класса <see cref="ExpressionException"/>.
        /// </summary>
        public ExpressionException(string message)
            : base(message)
		{
		}
	}

    /// <summary>
    /// Класс для обозначения исключения подсчёта выражения.
    /// </summary>
    public class ExpressionCalculationException : ExpressionException
    {
        /// <summary>
        /// Создание экземпляра класса <see cref="ExpressionCalculationException"/>.
        /// </summary>
        /// <param name="message">Сообщение обозначающее проблему, возникшую при выполнении метода, либо при создании экземпляра класса <see cref="ExpressionCalculationException"/>.</param>
        public ExpressionCalculationException(string message)
            : base(message)
		{
		}
	}
}
