/*
 * Registers this module's entity types with the model entity factory and declares two read-right
 * security objects for change logs. RegisterEntityCreators first reads the model's root entity
 * type from the injected data-structure service. It stores that type's Name and EntityIcon model
 * properties in static BaseEntity fields, then registers each entity type either through
 * RegisterNewCreator or RegisterNewEmbeddedCreator, and finally calls the base implementation.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Modules;
using Dalritor.Core.Module;
using Dalritor.Core.Security;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.StandardEntities.UserProfiles;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.MapEntities;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Объекты предприятия
    /// </summary>
    public class EntitiesModule : CoreSecurableModule
    {
        /// <summary>
        /// Static initializers run in textual order. LogSO must stay above GeneralLogSO, which uses
        /// LogSO.SOID as its parent, while LogSO hangs under SecurityDataSO.
        /// </summary>
        public static readonly SecurityObject LogSO =
            CustomSecurityObject.AddSecurityObject("Log", SecurityObject.SecurityDataSO.SOID, Resources.LogModule_ChangeLog, SecurityRightTypes.Read);

        public static readonly SecurityObject GeneralLogSO =
            CustomSecurityObject.AddSecurityObject("GeneralLog", LogSO.SOID, Resources.LogModule_GeneralChangeLog, SecurityRightTypes.Read);

        private readonly IDataStructService _dataStructService;
        
        /// <summary>
        /// The service is kept only for RegisterEntityCreators, which needs the model when it runs.
        /// </summary>
        public EntitiesModule(ISecurityService securityService, IDataStructService dataStructService) : base(securityService)
        {
            _dataStructService = dataStructService;
        }

        public override IModuleInfo ModuleInfo
        {
            // A new ModuleInfo is built on every access.
            get { return new ModuleInfo("EntitiesModule", "Модуль 'Объекты предприятия'"); }
        }
       
        public override void RegisterEntityCreators(IModelEntityFactory factory)
        {
            var rootEntityType = _dataStructService.GetModel().GetModelRootEntityType();

            // These static assignments are shared by all BaseEntity instances and are set before
            // any creator is registered; the root type must define both Name and EntityIcon.
            BaseEntity.NamePropertyInfo = rootEntityType.GetProperty(nameof(BaseEntity.Name), false).GetModelProperty();
            BaseEntity.EntityIconPropertyInfo = rootEntityType.GetProperty(nameof(BaseEntity.EntityIcon), false).GetModelProperty();

            // Types passed to RegisterNewEmbeddedCreator take the factory's embedded path, and the
            // rest take RegisterNewCreator.
            factory.RegisterNewEmbeddedCreator<RootAdditional>();

            factory.RegisterNewCreator<RectangleEntity>();
            factory.RegisterNewEmbeddedCreator<FontEntity>();
            factory.RegisterNewCreator<ObjectWithMapEntity>();

            factory.RegisterNewCreator<SysUser>();
            factory.RegisterNewCreator<SecurityRole>();
            factory.RegisterNewCreator<GroupEntity>();
            factory.RegisterNewCreator<InstructionEntity>();
            
            factory.RegisterNewEmbeddedCreator<WeekScheduleEntity>();
            factory.RegisterNewEmbeddedCreator<RecurrenceEntity>();
            factory.RegisterNewEmbeddedCreator<DateRangeEntity>();
            factory.RegisterNewEmbeddedCreator<ScheduleEntity>();
            factory.RegisterNewEmbeddedCreator<BrushEntity>();

            factory.RegisterNewEmbeddedCreator<ScaleVisibilityEntity>();
            factory.RegisterNewCreator<BaseLayerEntity>();
            factory.RegisterNewCreator<ObjectLayerEntity>();
            factory.RegisterNewCreator<MapLayerEntity>();
            factory.RegisterNewEmbeddedCreator<MapShapeEntity>();
            factory.RegisterNewEmbeddedCreator<CoordinatesOfEntity>();
            factory.RegisterNewEmbeddedCreator<MapRectangleEntity>();
            factory.RegisterNewEmbeddedCreator<MapPolygoneEntity>();
            factory.RegisterNewEmbeddedCreator<MapPolylineEntity>();
            factory.RegisterNewCreator<RasterLayerEntity>();
            factory.RegisterNewCreator<TilesLayerEntity>();
            factory.RegisterNewCreator<VectorLayerEntity>();

            factory.RegisterNewCreator<MapInfoEntity>();
            
            factory.RegisterNewEmbeddedCreator<DashEntity>();
            factory.RegisterNewEmbeddedCreator<HatchEntity>();

            factory.RegisterNewCreator<AnyEvent>();
            factory.RegisterNewEmbeddedCreator<EventDurationEntity>();

            factory.RegisterNewCreator<UserProfileBranch>();
            factory.RegisterNewCreator<UserProfile>();

            factory.RegisterNewEmbeddedCreator<FilterInfoEntity>();

            factory.RegisterNewCreator<LogEntity>();
            
            factory.RegisterNewCreator<DesktopEntity>();

            // The base registrations run after this module's own.
            base.RegisterEntityCreators(factory);
        }
    }
}
