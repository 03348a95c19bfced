using System.ComponentModel;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Converters;

namespace Dalritor.ModelServices
{
	/// <summary>
	/// Перечисление действий, заносимых в журнал рабочей сессии
	/// </summary>
	[Identification(typeof(int))]
	[TypeConverter(typeof(LocalEnumConverter<LogAction>))]
	public enum LogAction
	{
		/// <summary>
		/// Другие действия
		/// </summary>
		[LocalizedDescription("Other", true)]
		None = 0x00, //0

		/// <summary>
		/// Добавление записи
		/// </summary>
		[LocalizedDescription("AddRecord", true)]
		AddRecord = 0x01, //1

		/// <summary>
		/// Удаление записи
		/// </summary>
		[LocalizedDescription("RemoveRecord", true)]
		RemoveRecord = 0x02, //2

		/// <summary>
		/// Редактирование записи
		/// </summary>
		[LocalizedDescription("EditRecord", true)]
		EditRecord = 0x03, //3

		/// <summary>
		/// Редактирование формы редактирования/нового элемента
		/// </summary>
		[LocalizedDescription("EditModel", true)]
		EditModel = 0x04, //4

		/// <summary>
		/// Подключение/Отключение от сервера
		/// </summary>
		[LocalizedDescription("Authentication", true)]
		Authentication = 0x05, //5

		/// <summary>
		/// Управление пользователями
		/// </summary>
		[LocalizedDescription("UserManagement", true)]
		UserManagement = 0x06, //6

		/// <summary>
		/// Редактирование нового представлениея/представления
		/// </summary>
		[LocalizedDescription("EditModelView", true)]
		EditModelView = 0x07,

		/// <summary>
		/// Редактирование нового документа/документа
		/// </summary>
		[LocalizedDescription("EditDocuments", true)]
		EditDocuments = 0x08,

		/// <summary>
		/// Действие по смене статуса
		/// </summary>
		[LocalizedDescription("StateChanged", true)]
		StateChanged = 0x0A,

		/// <summary>
		/// Редактирование нового отчета/отчета
		/// </summary>
		[LocalizedDescription("EditReports", true)]
		EditReports = 0x0B,

		/// <summary>
		/// Создание террриториальных отделений
		/// </summary>
		[LocalizedDescription("ToirCustomMethod", true)]
		ToirCustomMethod = 0x0C,
	
		/// <summary>
		/// Обновление приложения
		/// </summary>
		[LocalizedDescription("ApplicationUpdate", true)]
		ApplicationUpdate = 0x0D,

		/// <summary>
		/// Импорт данных
		/// </summary>
		[LocalizedDescription("ImportData", true)]
		ImportData = 0x0E,

		/// <summary>
		/// Выполнение консольной команды сценария
		/// </summary>
		[LocalizedDescription("ConsoleScriptCommand", true)]
		ConsoleScriptCommand = 0x0F,
		// The names below are the ones the clients use for the members above.
		Edit = EditModelView,
		Update = EditRecord,
		DataChangingTransactionCompleted = EditRecord,
		Execute = EditRecord,
		Document = EditDocuments,
		DocumentViewinig = EditDocuments,
		UserManager = UserManagement,
		ManageSecurity = UserManagement,
		WriteOperational = Authentication,
		SpecialAction = EditReports,
		Save = EditReports,
		Show = EditReports,
		// Names the maintenance screens (Dalritor.Toir.Controls) log their own actions under.
		Custom = ToirCustomMethod,
		Information = ToirCustomMethod,
		InteractivePlan = ToirCustomMethod,
		OpenForm = ToirCustomMethod,
		UserActivity = ToirCustomMethod,
		EditStandardCertificate = ToirCustomMethod
	} // enum LogAction
} // namespace Dalritor.ModelServices
