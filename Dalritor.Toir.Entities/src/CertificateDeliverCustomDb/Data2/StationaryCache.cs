using System;
using System.Collections.Generic;

namespace Dalritor.Toir.Entities.CertificateDeliverCustomDb.Data2
{
    using Dalritor.Core.Common;
    using Dalritor.Toir.Entities.FlexibleResource;
    using Dalritor.Toir.Interfaces.Entity;

    /// <summary>
    ///     Кэш данных формуляра.
    /// </summary>
    /// <remarks>
    ///     Формуляр фактически представляет из сбя пошаговый перебор состояний объекта.
    ///     И если результаты всегда остаются постоянными для указанного объекта, то формуляр будет загружать в переменные одни и те же данные. На большом
    ///     количестве объетов это будет создавать значительное замедлене и бессмысленные действия.
    ///     <para></para>
    ///     Таким образом, следует разделять кэш данных на место, где данные являются практически статическими и на то место, где данные требуют обновления и фильтрации.
    /// </remarks>
    internal class StationaryCache
    {
        /// <summary>
        ///     Описания сборок объектов и указанные для них деф. ведомости и типовые формуляры.
        ///     <para></para>
        ///     Ассоциируется с:
        ///     <list type="number">
        ///         <item>
        ///             <see cref="IDetail"/>
        ///             .<see cref="IDetail.IsStandard"/>
        ///             , где:
        ///             <c>False</c>
        ///             .
        ///         </item>
        ///         <item>
        ///             <see cref="IDetail"/>
        ///             .<see cref="IDetail.StandardDetailUid"/>
        ///         </item>
        ///     </list>
        /// </summary>
        public Dictionary<IUniqueIdentifier, Deliver2Detail> Details { get; set; }

        /// <summary>
        ///     Деф. ведомости.
        ///     <para></para>
        ///     Ассоциируется с:
        ///     <list type="number">
        ///         <item>
        ///             <see cref="IDetail"/>
        ///             .<see cref="IDetail.StandardDetailUid"/>
        ///         </item>
        ///     </list>
        /// </summary>
        public Dictionary<IUniqueIdentifier, Deliver2StandardDetail> StandardDetails { get; set; }

        /// <summary>
        ///     Счетчики, сгруппированные по деф. ведомостям.
        /// </summary>
        public Dictionary<IStandardDetail, Deliver2Counter[]> CountersByStandardDetail { get; set; }

        /// <summary>
        /// Счетчики, сгруппированные по типу (повреждения, наработки, срок эксплуатации и т. д.).
        /// </summary>
        /// <remarks>
        ///     С одной стороны, это просто ассоциативная карта к <seealso cref="Counters"/>. С другой, это устраняет необходимость вычислять счетчики типа для показа, для деф. ведомости и формуляра и т. д.
        /// </remarks>
        public Dictionary<ICounterClass, Deliver2CounterClass> CounterClasses { get; set; }

        /// <summary>
        ///     Счетчики:
        ///     <list type="number">
        ///         <item>
        ///             Счетчики сборки-объекта.
        ///             <para></para>
        ///             <see cref="IDetail"/>
        ///             .<see cref="IDetail.IsStandard"/>
        ///             , где:
        ///             <c>False</c>
        ///         </item>
        ///         <item>
        ///             Счетчики деф. ведомости.
        ///             <para></para>
        ///             <see cref="IDetail"/>
        ///             .<see cref="IDetail.StandardDetailUid"/>
        ///         </item>
        ///         <item>
        ///             Счетчики деф. ведомости сборки-образца.
        ///             <para></para>
        ///             <see cref="IDetail"/>
        ///             .<see cref="IDetail.StandardDetailUid"/>
        ///         </item>
        ///     </list>
        /// </summary>
        public Dictionary<IUniqueIdentifier, Deliver2Counter> Counters { get; set; }

        /// <summary>
        ///     Ресурсы сборки-объекта.
        ///     <para></para>
        ///     Ассоциируется с:
        ///     <list type="number">
        ///         <item>
        ///             Первый ключ <see cref="System.Guid"/> <see cref="IDetail"/>
        ///             .<see cref="IDetail.IsStandard"/>
        ///             , где:
        ///             <c>False</c>
        ///         </item>
        ///     </list>
        /// </summary>
        public Dictionary<Guid, Deliver2Resource[]> Resources { get; set; }

        /// <summary>
        ///     Ресурсы деф. ведомости и ресурсы деф. ведомости сборки-образца.
        ///     <para></para>
        ///     Ассоциируется с:
        ///     <list type="number">
        ///         <item>
        ///             <see cref="IDetail"/>
        ///             .<see cref="IDetail.StandardDetailUid"/>
        ///         </item>
        ///     </list>
        /// </summary>
        public Dictionary<Guid, Deliver2Resource[]> StandardResources { get; set; }

        /// <summary>
        ///     Процессы:
        ///     <list type="number">
        ///         <item>
        ///             Процессы сборки-объекта.
        ///             <para></para>
        ///             <see cref="IDetail"/>
        ///             .<see cref="IDetail.IsStandard"/>
        ///             , где:
        ///             <c>False</c>
        ///         </item>
        ///         <item>
        ///             Процессы деф. ведомости.
        ///             <para></para>
        ///             <see cref="IDetail"/>
        ///             .<see cref="IDetail.StandardDetailUid"/>
        ///         </item>
        ///         <item>
        ///             Процессы деф. ведомости сборки-образца.
        ///             <para></para>
        ///             <see cref="IDetail"/>
        ///             .<see cref="IDetail.StandardDetailUid"/>
        ///         </item>
        ///     </list>
        /// </summary>
        public Dictionary<IDetail, Deliver2Process[]> Processes { get; set; }

        /// <summary>
        ///     Исторические записи истории перемещений, отсортированные по времени.
        /// </summary>
        public Deliver2MovementHistory[] MovementHistories { get; set; }

        /// <summary>
        ///     Исторические записи общего значения счетчика, отсортированные по времени.
        /// </summary>
        public Deliver2CounterTotalValue[] InitialWorkTimes { get; set; }

        /// <summary>
        ///     Поля типовых справок.
        /// </summary>
        public PoleTipovojSpravki[] StandardCertificateFields { get; set; }

        /// <summary>
        ///     Типовые справки.
        /// </summary>
        public SpravkaTipovaya[] StandardCertificates { get; set; }

        /// <summary>
        ///     Единицы измерения ресурсов.
        /// </summary>
        public EdinicaIzmereniyaResursov[] Units { get; set; }

        /// <summary>
        ///     Единицы измерения счетчиков.
        /// </summary>
        public EdinicaIzmereniyaResursov[] EdinicaIzmereniyaResursov { get; set; }
    }
}
