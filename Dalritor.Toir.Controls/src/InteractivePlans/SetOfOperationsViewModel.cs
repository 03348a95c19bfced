/*
 * Wraps one Nabor_rabot for the plan diagram, reading and writing its fields directly and deriving
 * scheduler values from them, such as start, end, duration, resource id, state, styles and icons.
 * Setters write the entity, raise change notifications for the derived properties that read the
 * changed field, and then call OnUiPropertiesChanged on the owning plan view model. Plan and fact
 * records share the same properties, and IsPlan decides whether Start, End and State use the plan
 * or the fact data. Weak event subscriptions on the child collection and on the plan view model's
 * SelectedResourceType keep the child text and the resource id current, without those sources
 * holding this object alive.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.Extensions;
using Dalritor.Toir.Entities.Models.InteractivePlans;
using Dalritor.Wpf.Controls.Controls.Helpers;
using Dalritor.Wpf.Controls.Core;

using Nabor_rabot = Dalritor.Toir.Entities.Planning.Nabor_rabot;

namespace Dalritor.Toir.Controls.InteractivePlans
{
    /// <summary>
    /// Множество операций, которое планируется
    /// </summary>
    public class SetOfOperationsViewModel : ViewModelBase, IWeakEventListener
    {
        #region Private properties

        /// <summary>
        /// Модель представления диаграммы плана.
        /// </summary>
        private readonly InteractivePlan2ViewModel _planViewModel;

        /// <summary>
        /// Used only by the ResourceId setter, to load the conduct-place element for a parsed UID.
        /// </summary>
        private readonly IEntityManager _entityManager;

        /// <summary>
        /// Множество операций, подчиненных данному
        /// </summary>
        private readonly Nabor_rabot _setOfOperations;
        #endregion

        #region Public properties
        /// <summary>
        /// Коллекция подчиненных множеств
        /// </summary>
        public ObservableCollection<Dalritor.Toir.Entities.Planning.Nabor_rabot> SubsetsOfOperations { get; } =
            new ObservableCollection<Dalritor.Toir.Entities.Planning.Nabor_rabot>();

        public SetOfOperationsViewModel(InteractivePlan2ViewModel planViewModel, ProcessModel setOfOperationsModel,
            IEntityManager entityManager)
        {
            this._planViewModel = planViewModel;
            this._setOfOperations = setOfOperationsModel.Entity;
            this._entityManager = entityManager;
            // Child processes are copied before the collection listener is registered, so filling
            // the list here never reaches SubsetsOfOperationsOnCollectionChanged or the plan view
            // model. A null ChildProcesses leaves the collection empty.
            if (setOfOperationsModel.ChildProcesses != null)
                this.SubsetsOfOperations.AddRange(
                    setOfOperationsModel.ChildProcesses);

            // Both subscriptions go through WPF weak event managers, so the collection and the
            // plan view model do not keep this object alive. The events arrive in
            // ReceiveWeakEvent.
            CollectionChangedEventManager.AddListener(SubsetsOfOperations, this);
            // Only SelectedResourceType is requested, because ResourceId is the one value here
            // computed from the plan view model's state.
            PropertyChangedEventManager.AddListener(planViewModel, this, nameof(planViewModel.SelectedResourceType));
        }


        /// <summary>
        /// Описание события
        /// </summary>
        public string Description
        {
            get { return this._setOfOperations.Svedeniya_o_sobitii; }
            set
            {
                this._setOfOperations.Svedeniya_o_sobitii = value;
                this.OnPropertyChanged(nameof(Description));
                this._planViewModel.OnUiPropertiesChanged();
            }
        }


        /// <summary>
        /// Плановые дата-время начала работ по множеству выполненных операций
        /// </summary>
        public DateTime? PlanStartDateTime
        {
            get { return this._setOfOperations.PlanStartDate; }
            set
            {
                // For plan records the plan start is also Start, so Duration, AllDay, State and
                // the overdue flag and icon change with it. They are all re-announced whether the
                // record is a plan or a fact.
                this._setOfOperations.PlanStartDate = value;
                this.OnPropertyChanged(nameof(PlanStartDateTime));
                this.OnPropertyChanged(nameof(Duration));
                this.OnPropertyChanged(nameof(DurationString));
                this.OnPropertyChanged(nameof(Start));
                this.OnPropertyChanged(nameof(End));
                this.OnPropertyChanged(nameof(AllDay));
                this.OnPropertyChanged(nameof(State));
                this.OnPropertyChanged(nameof(SetOfOperationsDidNotStartButShould));
                this.OnPropertyChanged(nameof(SetOfOperationsDidNotStartButShouldImage));
                this._planViewModel.OnUiPropertiesChanged();
            }
        }

        /// <summary>
        /// Фактическая дата-время начала работ по множеству выполненных операций. Если тип операции - Plan, то равно NULL
        /// </summary>
        public DateTime? StartDateTime
        {
            get { return this._setOfOperations.StartDate; }
            set
            {
                // The fact start feeds Start only when IsPlan is false, but the same dependents
                // are raised either way.
                this._setOfOperations.StartDate = value;
                this.OnPropertyChanged(nameof(StartDateTime));
                this.OnPropertyChanged(nameof(Duration));
                this.OnPropertyChanged(nameof(DurationString));
                this.OnPropertyChanged(nameof(Start));
                this.OnPropertyChanged(nameof(End));
                this.OnPropertyChanged(nameof(AllDay));
                this.OnPropertyChanged(nameof(State));
                this.OnPropertyChanged(nameof(SetOfOperationsDidNotStartButShould));
                this.OnPropertyChanged(nameof(SetOfOperationsDidNotStartButShouldImage));
                this._planViewModel.OnUiPropertiesChanged();
            }
        }

        /// <summary>
        /// Фактическая или плановая дата начала на основании данных о том, осуществлена ли работа
        /// </summary>
        public DateTime? Start
        {
            get
            {
                // IsPlan chooses between the plan and the fact start with no fallback, so a fact
                // record without StartDate has a null Start even when PlanStartDate is set.
                if (this._setOfOperations.IsPlan.Value) return this._setOfOperations.PlanStartDate;
                else
                    return this._setOfOperations.StartDate;
            }
            set
            {
                // Writes the same field the getter reads, so a binding that sets Start reads the
                // value back unchanged.
                if (this._setOfOperations.IsPlan.Value) this._setOfOperations.PlanStartDate = value;
                else
                    this._setOfOperations.StartDate = value;

                this.OnPropertyChanged(nameof(Duration));
                this.OnPropertyChanged(nameof(DurationString));
                this.OnPropertyChanged(nameof(Start));
                this.OnPropertyChanged(nameof(AllDay));
                this.OnPropertyChanged(nameof(State));
                this.OnPropertyChanged(nameof(SetOfOperationsDidNotStartButShould));
                this.OnPropertyChanged(nameof(SetOfOperationsDidNotStartButShouldImage));
                this._planViewModel.OnUiPropertiesChanged();
            }
        }

        /// <summary>
        /// Плановая дата-время завершения работ по множеству выполненных операций
        /// </summary>
        public DateTime? PlanEndDateTime
        {
            get { return this._setOfOperations.PlanFinishDate; }
            set
            {
                // End reads PlanFinishDate for plan records and also for fact records without
                // FinishDate, so the plan finish can move End in both cases.
                this._setOfOperations.PlanFinishDate = value;
                this.OnPropertyChanged(nameof(PlanEndDateTime));
                this.OnPropertyChanged(nameof(Duration));
                this.OnPropertyChanged(nameof(DurationString));
                this.OnPropertyChanged(nameof(Start));
                this.OnPropertyChanged(nameof(End));
                this.OnPropertyChanged(nameof(AllDay));
                this._planViewModel.OnUiPropertiesChanged();
            }
        }

        /// <summary>
        /// Фактическая дата-время завершения работ по множеству выполненных операций. Если тип операции Plan, то равно NULL
        /// </summary>
        public DateTime? EndDateTime
        {
            get { return this._setOfOperations.FinishDate; }
            set
            {
                // Once FinishDate is set on a fact record, it replaces the plan-finish fallback in
                // End.
                this._setOfOperations.FinishDate = value;
                this.OnPropertyChanged(nameof(EndDateTime));
                this.OnPropertyChanged(nameof(Duration));
                this.OnPropertyChanged(nameof(DurationString));
                this.OnPropertyChanged(nameof(Start));
                this.OnPropertyChanged(nameof(End));
                this.OnPropertyChanged(nameof(AllDay));
                this._planViewModel.OnUiPropertiesChanged();
            }
        }

        /// <summary>
        /// Фактическая или плановая дата завершения на основании данных том, осуществлена ли работа
        /// </summary>
        public DateTime? End
        {
            get
            {
                // Plan records use the plan finish. Fact records use FinishDate and fall back to
                // PlanFinishDate when FinishDate is null.
                DateTime? end = this._setOfOperations.IsPlan.Value
                    ? this._setOfOperations.PlanFinishDate
                    : this._setOfOperations.FinishDate ?? this._setOfOperations.PlanFinishDate;
                        
                // An end equal to Start is pushed one hour later so the item never has zero
                // length. A plan record from 10:00 to 10:00 is returned as 10:00 to 11:00, and
                // Duration reports one hour. Only the returned value changes, and the entity keeps
                // the equal dates.
                if (end != null && end == this.Start)
                    end = end.Value.AddHours(1);

                return end;
            }
            set
            {
                // Writes the field chosen by IsPlan and never the fallback. For a fact record with
                // no FinishDate, setting End stores FinishDate and leaves PlanFinishDate as it
                // was.
                if (this._setOfOperations.IsPlan.Value) this._setOfOperations.PlanFinishDate = value;
                else
                    this._setOfOperations.FinishDate = value;

                this.OnPropertyChanged(nameof(Duration));
                this.OnPropertyChanged(nameof(DurationString));
                this.OnPropertyChanged(nameof(End));
                this.OnPropertyChanged(nameof(AllDay));
                this.OnPropertyChanged(nameof(State));
                this._planViewModel.OnUiPropertiesChanged();
            }
        }

        /// <summary>
        /// Продолжительность выполения работ
        /// </summary>
        public TimeSpan? Duration
        {
            get
            {
                // Built from the displayed Start and End, so the one-hour padding in End counts,
                // and a missing date on either side gives null. Start at 08:00 on day 1 and End at
                // 14:00 on day 3 give 2 days 6 hours.
                if (Start != null && End != null)
                    return End.Value.Subtract(Start.Value);

                return null;
            }
        }


        /// <summary>
        /// Строковое представление продолжительности выполения работ
        /// </summary>
        public string DurationString => Duration?.ToString(@"%d\д\ h\ч");

        /// <summary>
        /// Метка типа
        /// </summary>
        public object Label
        {
            // Returns the UID at the end of the Tipovoj_nabor_rabot.Vid.Klass chain, boxed as an
            // object.
            get { return this._setOfOperations.Tipovoj_nabor_rabot.Vid.Klass.UID; }
        }


        /// <summary>
        /// Идентификатор
        /// </summary>
        public string Id
        {
            // String form of the entity's GetUIDOrPredefinedUID result.
            get { return this._setOfOperations.GetUIDOrPredefinedUID().ToString(); }
        }


        /// <summary>
        /// Флаг события, длящегося весь день
        /// </summary>
        public bool AllDay
        {
            // True when either end is missing or the displayed span is at least one whole day.
            // 08:00 to 08:00 the next day gives TotalDays 1 and counts, while 08:00 to 07:59 the
            // next day does not.
            get { return End == null || Start == null || (End.Value.Subtract(Start.Value).TotalDays >= 1); }
        }

        /// <summary>
        /// Статус события
        /// </summary>
        public int Status
        {
            // Convert.ToInt32 of the negated flag gives 1 for an active record and 0 for a
            // cancelled one.
            get { return Convert.ToInt32(!this.IsCanceled); }
        }

        /// <summary>
        /// Название множества операций
        /// </summary>
        public string Subject
        {
            // A null Name is shown as an empty string.
            get { return this._setOfOperations.Name ?? ""; }
            set
            {
                this._setOfOperations.Name = value;
                this.OnPropertyChanged(nameof(Subject));
                this._planViewModel.OnUiPropertiesChanged();
            }
        }


        /// <summary>
        /// Идентификатор воздушного суда на котором выполнялся ремонт
        /// </summary>
        public string ResourceId
        {
            get
            {
                // The resource the item belongs to depends on SelectedResourceType. Any branch
                // that finds nothing yields null, and the last line turns that into EmptyId, the
                // same id SchedulerResource2ViewModel gives a null value.
                string resourceId = null;

                switch (this._planViewModel.SelectedResourceType)
                {
                    case ResourceTypeEnum.Detail:

                        // Aircraft is tested first and is its own resource. A
                        // BaseElementOfRealToirObjectStructure goes under the aircraft in
                        // Ustanovlen_na_VS when that is set, and under its own UID otherwise. Any
                        // other object kind, or no object, gets no resource.
                        if (this._setOfOperations.Objekt_remonta == null)
                            resourceId = null;
                        else if (this._setOfOperations.Objekt_remonta is Dalritor.Toir.Entities.ToirObjectStructure.Aircraft)
                        {
                            resourceId = this._setOfOperations.Objekt_remonta.UID.ToString(); 
                        }
                        else if (this._setOfOperations.Objekt_remonta is Dalritor.Toir.Entities.ToirObjectStructure.BaseElementOfRealToirObjectStructure)
                        {
                            var component = (Dalritor.Toir.Entities.ToirObjectStructure.BaseElementOfRealToirObjectStructure)this._setOfOperations.Objekt_remonta;
                            resourceId = component.Ustanovlen_na_VS != null ? component.Ustanovlen_na_VS.UID.ToString() : component.UID.ToString();
                        }
                        else
                            resourceId = null;

                        break;

                    case ResourceTypeEnum.Location:
                        // Applies the same EscapeControlId escaping that
                        // SchedulerResource2ViewModel.Id applies to its value's text, so a
                        // location string yields the same id on both sides.
                        resourceId = ControlHelper.EscapeControlId(ResourceLocation);
                        break;

                    case ResourceTypeEnum.ConductPlace:
                        // A null Mesto_provedeniya gives null here, and so EmptyId below.
                        resourceId = this._setOfOperations.Mesto_provedeniya?.UID.ToString();
                        break;

                    default:
                        // Any other enum value is rejected with an ArgumentException naming the
                        // value and the enum.
                        throw new ArgumentException(string.Format("Неизвестное значение {0} перечисления {1}",
                            this._planViewModel.SelectedResourceType, nameof(ResourceTypeEnum)));
                }

                return resourceId ?? SchedulerBaseResourceViewModel.EmptyId;
            }
            set
            {
                // Only the ConductPlace mode writes to the entity: null clears Mesto_provedeniya,
                // and any other string is parsed as a UID and loaded through the entity manager.
                // In the Detail and Location modes nothing is stored and only notifications are
                // raised, so the getter keeps returning the id derived from the entity.
                if (this._planViewModel.SelectedResourceType == ResourceTypeEnum.ConductPlace)
                {
                    if (value == null)
                    {
                        this._setOfOperations.Mesto_provedeniya = null;
                    }
                    else
                    {
                        var uid = UniqueIdentifierGuid.FromString(value);
                        this._setOfOperations.Mesto_provedeniya =
                            this._entityManager
                                .GetEntity<Dalritor.Toir.Entities.OrgStructure.BaseOrgStructureElement> (uid);
                    }
                }


                // Resource and Location are re-announced with ResourceId, since Location reads
                // Mesto_provedeniya, which this setter may have replaced.
                this.OnPropertyChanged(nameof(ResourceId));
                this.OnPropertyChanged(nameof(Resource));
                this.OnPropertyChanged(nameof(Location));
                this._planViewModel.OnUiPropertiesChanged();
            }
        }


        /// <summary>
        /// Бортовой номер ВС на котором выполнялся ремонт
        /// </summary>
        public string Resource
        {
            get { return this._setOfOperations.Objekt_remonta.Name; }
        }


        /// <summary>
        /// Доступ к оригиналу множества операций
        /// </summary>
        public Nabor_rabot Entity
        {
            // Returns the wrapped entity itself. Changes made through it raise no notifications
            // from this view model, and SignalOnEntityChanged refreshes every binding afterwards.
            get { return this._setOfOperations; }
        }


        /// <summary>
        /// Место выполнения работ
        /// </summary>
        public string Location
        {
            get { return this._setOfOperations.Mesto_provedeniya?.Name; }
        }


        /// <summary>
        /// Признак того что запланированное событие отменено/недействительно
        /// </summary>
        public bool IsCanceled
        {
            get
            {
                // A null IsCanceled on the entity counts as not cancelled.
                var isCanceled = this._setOfOperations.IsCanceled;
                return isCanceled != null && isCanceled.Value;
            }

            set
            {
                this._setOfOperations.IsCanceled = value;
                this.OnPropertyChanged(nameof(IsCanceled));
                // Opacity is derived from this flag, so it is re-announced with it.
                this.OnPropertyChanged(nameof(Opacity));

                this._planViewModel.OnUiPropertiesChanged();
            }
        }


        /// <summary>
        /// Признак планируемого множества операций для обслуживания или фактических данных о работах при техническом обслуживании
        /// </summary>
        public bool IsPlan
        {
            get { return this._setOfOperations.IsPlan.Value; }
        }

        /// <summary>
        /// Владелец закреплённого в тех. обслуживании воздушного судна
        /// </summary>
        public string Owner
        {
            get { return this._setOfOperations.Objekt_remonta.Sobstvennik?.ToString(); }
        }


        /// <summary>
        /// Эксплуатант закреплённого в тех. обслуживании воздушного судна
        /// </summary>
        public string Executer
        {
            get { return this._setOfOperations.Objekt_remonta.Ekspluatant?.ToString(); }
        }


        /// <summary>
        /// Состояние множества операций (0 - план, 1 - начаты, 2 - закончены)
        /// </summary>
        public int State
        {
            get
            {
                // 0 for any plan record, whatever Zavershennij holds. For a fact record, a false
                // or null Zavershennij gives 1 and true gives 2. StatusImage maps these three
                // values to its icons.
                if (this._setOfOperations.IsPlan.Value)
                    return 0;

                if (!this._setOfOperations.Zavershennij.GetValueOrDefault())
                    return 1;

                return 2;
            }
        }


        /// <summary>
        /// Просрочен запланированный старт операции
        /// </summary>
        public bool SetOfOperationsDidNotStartButShould
        {
            get
            {
                // True only for plan records whose PlanStartDate is earlier than today's midnight.
                // A plan start yesterday at 23:00 counts, but one today at 00:30 does not. Fact
                // records are never flagged.
                var date = this._setOfOperations.PlanStartDate;
                return this._setOfOperations.IsPlan.Value && date.Value < DateTime.Today;
            }
        }

        /// <summary>
        /// Признак того что работа является регламентной
        /// </summary>
        public bool? IsAutomatic
        {
            get { return this._setOfOperations.Obnovlyatj_avtomaticheski; }
            set
            {
                // BorderThickness is derived from this flag and is re-announced with it.
                this._setOfOperations.Obnovlyatj_avtomaticheski = value;
                this.OnPropertyChanged(nameof(IsAutomatic));
                this.OnPropertyChanged(nameof(BorderThickness));
                this._planViewModel.OnUiPropertiesChanged();
            }
        }

        /// <summary>
        /// Признак того что операция была создана вручную
        /// </summary>
        public bool? IsManual
        {
            get { return this._setOfOperations.Sozdan_vruchnuyu; }
            set
            {
                this._setOfOperations.Sozdan_vruchnuyu = value;
                this.OnPropertyChanged(nameof(IsManual));
                this._planViewModel.OnUiPropertiesChanged();
            }
        }

        /// <summary>
        /// Признак того что работа выполняется по внешнему заказу
        /// </summary>
        public bool? IsOutsideOrder
        {
            get { return this._setOfOperations.Vneshnij_zakaz; }
            set
            {
                // FontStyle is derived from this flag and is re-announced with it.
                this._setOfOperations.Vneshnij_zakaz = value;
                this.OnPropertyChanged(nameof(IsOutsideOrder));
                this.OnPropertyChanged(nameof(FontStyle));
                this._planViewModel.OnUiPropertiesChanged();
            }
        }


        /// <summary>
        /// Признак того, что множество операций содержит подчиненные множества операций
        /// </summary>
        public bool HasSubsetsOfOperations
        {
            get
            {
                // Evaluated from the live collection on each read.
                return SubsetsOfOperations.Any();
            }
        }

        public bool HasErrors
        {
            get { return false; }
        }


        #endregion

        #region UI properties

        /// <summary>
        /// Отображаемая непрозрачность для задачи (отменена или нет)
        /// </summary>
        public Double Opacity
        {
            // Cancelled records are drawn at 0.3 opacity, and all others fully opaque.
            get { return IsCanceled ? 0.3 : 1; }
        }

        /// <summary>
        /// Отображаемый статус задачи
        /// </summary>
        public ImageSource StatusImage
        {
            get
            {
                // The default branch covers state 2. Each read loads the icon again through
                // ImageResourceHelper, by path and the name Dalritor.Common.Resource.
                switch (State)
                {
                    case 0:
                        return ImageResourceHelper.GetImage("Image/new_dalritor/ProcessQuestion_16.png", "Dalritor.Common.Resource");

                    case 1:
                        return ImageResourceHelper.GetImage("Image/new_dalritor/Process_16.png", "Dalritor.Common.Resource");

                    default:
                        return ImageResourceHelper.GetImage("Image/new_dalritor/ProcessOk_16.png", "Dalritor.Common.Resource");
                }
            }
        }


        /// <summary>
        /// Отображаемое изображение подчиненных множеств операций
        /// </summary>
        public ImageSource SubsetOfOperationsImage
        {
            // The tree icon appears only when at least one child set exists, and otherwise the
            // value is null.
            get { return HasSubsetsOfOperations ? ImageResourceHelper.GetImage("Image/new_dalritor/TreeStructure_16.png", "Dalritor.Common.Resource") : null; }
        }


        /// <summary>
        /// Отображаемое предупреждение о том что множество операций небыло начато, в то время как должно было
        /// </summary>
        public ImageSource SetOfOperationsDidNotStartButShouldImage
        {
            // Follows SetOfOperationsDidNotStartButShould. Both are re-announced by the start-date
            // setters.
            get { return this.SetOfOperationsDidNotStartButShould ? ImageResourceHelper.GetImage("Image/new_dalritor/warning_16.png", "Dalritor.Common.Resource") : null; }
        }


        /// <summary>
        /// Отображаемое состояние с ошибкой
        /// </summary>
        public ImageSource HasErrorsImage
        {
            get { return HasErrors ? ImageResourceHelper.GetImage("Image/new_dalritor/exclaimation_16.png", "Dalritor.Common.Resource") : null; }
        }


        /// <summary>
        /// Отображаемая толщина рамки, выделяющая множества операций с регламентным ТО
        /// </summary>
        public int BorderThickness
        {
            // A null IsAutomatic counts as false, so the result is 2 for true and 1 for false or
            // null.
            get { return this.IsAutomatic != null && this.IsAutomatic.Value ? 2 : 1; }
        }

        /// <summary>
        /// Отображаемый стиль шрифта, выделяющий множества операций, выполняемые как работы по внешнему заказу.
        /// </summary>
        public FontStyle FontStyle
        {
            // Italic only when IsOutsideOrder is true. Null or false gives the normal style.
            get { return this.IsOutsideOrder != null && this.IsOutsideOrder.Value ? FontStyles.Italic : FontStyles.Normal; }
        }


        /// <summary>
        /// Максимальное превышение планового интервала, в часах
        /// </summary>
        public decimal? LimitPlus
        {
            // Null when the entity has no Bazovaya_strategiya_planirovaniya, and likewise for
            // LimitMinus.
            get { return Entity.Bazovaya_strategiya_planirovaniya?.Dopusk; }
        }

        /// <summary>
        /// Допустимое отклонение от планового интервала в меньшую сторону
        /// </summary>
        public decimal? LimitMinus
        {
            get { return Entity.Bazovaya_strategiya_planirovaniya?.Dopusk_minus; }
        }

        /// <summary>
        /// Показывать или нет границы интервала машрутного листа
        /// </summary>
        public bool ShowLimits
        {
            get
            {
                
                // A null strategy makes the lifted comparison false, and && then skips the second
                // read. Both Dopusk and Dopusk_minus must be positive for limits to show, so 2 and
                // 0 hide them.
                return Entity.Bazovaya_strategiya_planirovaniya?.Dopusk > 0 && Entity.Bazovaya_strategiya_planirovaniya.Dopusk_minus > 0;
                
            }
        }


        /// <summary>
        /// Отображаемый суммарный последующий сделанный налет
        /// </summary>
        public string TotalSne
        {
            // Null when the entity's TotalSne is null, and TotalPpr below works the same way.
            get { return Entity.TotalSne?.StringPresentation; }
        }


        /// <summary>
        /// Отображаемый суммарный последующий отремонтировано ресурса
        /// </summary>
        public string TotalPpr
        {
            get { return Entity.TotalPpr?.StringPresentation; }
        }

        /// <summary>
        /// Строка всех подмножеств операций
        /// </summary>
        public string SubsetsOfOperationsDisplayString
        {
            get
            {
                if (SubsetsOfOperations == null)
                    return string.Empty;

                // The collection is copied once, and at most five presentation strings are joined
                // by line breaks. Seven children give five lines plus a line of three dots, while
                // exactly five give no dots line.
                var subsetsOfOperationsArray = SubsetsOfOperations.ToArray();
                var stringList = string.Join(Environment.NewLine,
                    subsetsOfOperationsArray.Take(5).Select(op => op.GetPresentationString()));
                if (subsetsOfOperationsArray.Length > 5)
                    stringList += Environment.NewLine + "...";

                return stringList;
            }
        }


        /// <summary>
        /// Описание места расположения ремонтируемого объекта (бортовой номер закреплённного ВС - для съемных компонентов, либо текущее местоположение в случае других объектов)
        /// </summary>
        public string ResourceLocation { get { return this._setOfOperations.Tekuschee_mesto_nahozhdenie; } }

        #endregion

        public void SignalOnEntityChanged()
        {
            // An empty property name is the INotifyPropertyChanged signal that every property may
            // have changed, so bindings re-read them all. The plan view model is then told its UI
            // data changed.
            this.OnPropertyChanged(string.Empty);
            this._planViewModel.OnUiPropertiesChanged();
        }

        #region IWeakEventListener

        /// <summary>
        /// Получение события через слабую ссылку от менеджера событий
        /// </summary>
        /// <param name="managerType">Менеджер событий</param>
        /// <param name="sender">Источник</param>
        /// <param name="e">Аргументы события</param>
        /// <returns>Признак успешной обработки</returns>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            // Dispatches by manager type. Collection events go to
            // SubsetsOfOperationsOnCollectionChanged and property events to
            // PlanViewModel_OnPropertyChanged, each reported as handled with true. Any other
            // manager gets false.
            if (managerType == typeof(CollectionChangedEventManager))
            {
                this.SubsetsOfOperationsOnCollectionChanged((NotifyCollectionChangedEventArgs)e);
                return true;
            }

            if (managerType == typeof(PropertyChangedEventManager))
            {
                this.PlanViewModel_OnPropertyChanged((PropertyChangedEventArgs)e);
                return true;
            }

            return false;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Действия после изменения коллекции подчиненных множеств операций
        /// </summary>
        /// <param name="e">Аргументы события</param>
        private void SubsetsOfOperationsOnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Refreshes the joined child text and then tells the plan view model its UI data
            // changed.
            this.OnPropertyChanged(nameof(SubsetsOfOperationsDisplayString));
            this._planViewModel.OnUiPropertiesChanged();
        }


        /// <summary>
        /// Выполнить действия после изменения модели представления диаграммы плана
        /// </summary>
        private void PlanViewModel_OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // A new resource type changes which branch ResourceId takes, so ResourceId is
            // re-announced. Other property names are ignored.
            if (e.PropertyName == nameof(this._planViewModel.SelectedResourceType))
            {
                this.OnPropertyChanged(nameof(this.ResourceId));
            }
        }

        #endregion
    }
}
