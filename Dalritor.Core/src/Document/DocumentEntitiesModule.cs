/*
 * Declares the documents module. Two security objects are created once, as static fields, when the
 * class is first used; the second is given the first's SOID. The module registers the document
 * entity creator with the model factory and then lets the base class register its own creators.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.DataStruct.Modules;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.Module;
using Dalritor.Core.Security;
using StructureMap;

namespace Dalritor.Core.Document
{
    public sealed class DocumentEntitiesModule : CoreSecurableModule
    {
        public static readonly SecurityObject DocumentSO = CustomSecurityObject.AddSecurityObject("Documents",
            SecurityObject.SecurityDataSO.SOID, Resources.Modules_DocumentsCaption, SecurityRightTypes.ReadWrite, null);

        /// <summary>
        /// C# runs static initializers in textual order, so DocumentSO is already set when this
        /// line reads its SOID; swapping the two fields would read a null field.
        /// </summary>
        public static readonly SecurityObject DocViewHistorySO = CustomSecurityObject.AddSecurityObject("DocViewHistory", DocumentSO.SOID
            , Resources.Modules_DocViewHistoryCaption, SecurityRightTypes.Read, null);

        public const string DOCUMENT_CONTROLS_MODULE_NAME = "DocumentControlsModule";
        public DocumentEntitiesModule(ISecurityService securityService) : base(securityService) { }

        /// <summary>
        /// A new ModuleInfo instance is built on every read of this property.
        /// </summary>
        public override IModuleInfo ModuleInfo => new ModuleInfo("DocumentEntitiesModule", "Модуль сущностей документов");

        public override void RegisterEntityCreators(IModelEntityFactory factory)
        {
            factory.RegisterNewCreator<DocumentEntity>();
            base.RegisterEntityCreators(factory);
            
        }
    }
}
