namespace Dalritor.Notifications.Controls.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл ресурса .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dalritor.Notifications.Controls.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Маска e-mail адресов получателей письма. Каждый адрес с новой строки..
        /// </summary>
        public static string NotificationRule_AddressExpression_Description {
            get {
                return ResourceManager.GetString("NotificationRule_AddressExpression_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Адреса.
        /// </summary>
        public static string NotificationRule_AddressExpression_DisplayName {
            get {
                return ResourceManager.GetString("NotificationRule_AddressExpression_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Маска тела письма..
        /// </summary>
        public static string NotificationRule_BodyExpression_Description {
            get {
                return ResourceManager.GetString("NotificationRule_BodyExpression_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тело письма.
        /// </summary>
        public static string NotificationRule_BodyExpression_DisplayName {
            get {
                return ResourceManager.GetString("NotificationRule_BodyExpression_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отчет с телом письма..
        /// </summary>
        public static string NotificationRule_BodyReport_Description {
            get {
                return ResourceManager.GetString("NotificationRule_BodyReport_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отчет тела письма.
        /// </summary>
        public static string NotificationRule_BodyReport_DisplayName {
            get {
                return ResourceManager.GetString("NotificationRule_BodyReport_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Список типов объектов, к которым применяется данное правило. Каждый тип с новой строки. Для работы правила с объектами данного типа должно быть включено &quot;Работать и для дочерних объектов&quot;..
        /// </summary>
        public static string NotificationRule_ChildTypes_Description {
            get {
                return ResourceManager.GetString("NotificationRule_ChildTypes_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Типы дочерних объектов.
        /// </summary>
        public static string NotificationRule_ChildTypes_DisplayName {
            get {
                return ResourceManager.GetString("NotificationRule_ChildTypes_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Условие, при котором выполняется данное правило..
        /// </summary>
        public static string NotificationRule_ConditionExpression_Description {
            get {
                return ResourceManager.GetString("NotificationRule_ConditionExpression_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Условие.
        /// </summary>
        public static string NotificationRule_ConditionExpression_DisplayName {
            get {
                return ResourceManager.GetString("NotificationRule_ConditionExpression_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на  Описание правила..
        /// </summary>
        public static string NotificationRule_Description_Description {
            get {
                return ResourceManager.GetString("NotificationRule_Description_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Описание.
        /// </summary>
        public static string NotificationRule_Description_DisplayName {
            get {
                return ResourceManager.GetString("NotificationRule_Description_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Включает правило..
        /// </summary>
        public static string NotificationRule_Enabled_Description {
            get {
                return ResourceManager.GetString("NotificationRule_Enabled_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Доступно.
        /// </summary>
        public static string NotificationRule_Enabled_DisplayName {
            get {
                return ResourceManager.GetString("NotificationRule_Enabled_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Название правила уведомления..
        /// </summary>
        public static string NotificationRule_Name_Description {
            get {
                return ResourceManager.GetString("NotificationRule_Name_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Название.
        /// </summary>
        public static string NotificationRule_Name_DisplayName {
            get {
                return ResourceManager.GetString("NotificationRule_Name_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Частоту обновления тела и темы письма задает значение, хранимое в этом параметре. Данная возможность может быть использована для вывода в письмо динамически меняющихся данных вроде текущего времени..
        /// </summary>
        public static string NotificationRule_SchedulerInfo_Description {
            get {
                return ResourceManager.GetString("NotificationRule_SchedulerInfo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Частота обновления письма.
        /// </summary>
        public static string NotificationRule_SchedulerInfo_DisplayName {
            get {
                return ResourceManager.GetString("NotificationRule_SchedulerInfo_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Может быть создать уведомление напрямую, переведя его на уровень отправки e-mail..
        /// </summary>
        public static string NotificationRule_SendEmail_Description {
            get {
                return ResourceManager.GetString("NotificationRule_SendEmail_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отправлять e-mail.
        /// </summary>
        public static string NotificationRule_SendEmail_DisplayName {
            get {
                return ResourceManager.GetString("NotificationRule_SendEmail_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Маска темы письма..
        /// </summary>
        public static string NotificationRule_SubjectExpression_Description {
            get {
                return ResourceManager.GetString("NotificationRule_SubjectExpression_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тема письма.
        /// </summary>
        public static string NotificationRule_SubjectExpression_DisplayName {
            get {
                return ResourceManager.GetString("NotificationRule_SubjectExpression_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Если включен данный параметр, то правило будет обрабатывать все уведомления уже родительских типов. Например, если добавить типом тип LogicalDocument, то правило будет обрабатывать уведомления и тип BusinessDocument (родитель LogicalDocument)..
        /// </summary>
        public static string NotificationRule_WorkForAllChildTypes_Description {
            get {
                return ResourceManager.GetString("NotificationRule_WorkForAllChildTypes_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Работать и для дочерних объектов.
        /// </summary>
        public static string NotificationRule_WorkForAllChildTypes_DisplayName {
            get {
                return ResourceManager.GetString("NotificationRule_WorkForAllChildTypes_DisplayName", resourceCulture);
            }
        }
    }
}
