/*
 * Defines the Entity Framework 6 context for the core metadata database. It exposes one DbSet per
 * table, and in OnModelCreating it adds the relationships, column types and cascade rules that the
 * entity classes' attributes do not express. Three constructors choose the connection: a
 * connection manager, an explicit connection string, or a fixed built-in string. DboContextFactory
 * uses the manager-based constructor. EF6 caches the built model per context type, so
 * OnModelCreating runs once per process, not for every instance.
 */
using System.Data.Entity;
using System.Data.Entity.SqlServer;

namespace Dalritor.Core.DataStruct.EF
{
    public class DboContext : DbContext
    {
        #region Методы
        static DboContext()
        {
            //Пустой метод необходим для исключения ошибки при выполнении под .net core
        }

        private static void DummyMethod(SqlProviderServices service)
        {
        }

        /// <summary>
        /// Passing true makes the context own the connection the manager returns, so disposing the
        /// context also disposes that connection; a connection handed to one context should not be
        /// reused after it is disposed.
        /// </summary>
        public DboContext(IDbConnectionManager dbConnectionManager) : base(dbConnectionManager.GetConnectionForUsings(),
            true)
        {
        }

        /// <summary>
        /// Connects through a fixed connection string with integrated Windows security and
        /// MultipleActiveResultSets enabled, so several readers can stay open on one connection at
        /// a time.
        /// </summary>
        public DboContext() : base("data source=192.168.12.119;initial catalog=develop_toir;integrated security=True;MultipleActiveResultSets=True;App=EntityFramework")
        {
        }

        /// <summary>
        /// EF6 accepts either a full connection string or a "name=..." reference to a configured
        /// connection string here.
        /// </summary>
        public DboContext(string connectionString) : base(connectionString)
        {
        }
        #endregion
        #region DbSet
        #region Основные сущности
        /// <summary>
        /// EF6 assigns every public DbSet property when the context is constructed, so these
        /// properties are usable without explicit initialization.
        /// </summary>
        public virtual DbSet<CommandCategorySet> CommandCategorySet { get; set; }
        public virtual DbSet<CommandDescription> CommandDescriptionSet { get; set; }
        public virtual DbSet<CommandPageSet> CommandPageSet { get; set; }
        public virtual DbSet<CommandPath> CommandPathSet { get; set; }
        public virtual DbSet<EditorForms> EditorForms { get; set; }
        public virtual DbSet<ListViewSettingsInfo> ListViewSettings { get; set; }
        public virtual DbSet<Report> Report { get; set; }
        public virtual DbSet<ReportGroup> ReportGroup { get; set; }
        public virtual DbSet<SecurityRight> SecurityRight { get; set; }
        public virtual DbSet<SecurityRightEntities> SecurityRightEntities { get; set; }
        public virtual DbSet<SysUserSettings> SysUserSettings { get; set; }
        public virtual DbSet<SphinxIndexUpdates> SphinxIndexUpdates { get; set; }
        #endregion Основные сущности

        #region Производные сущности
        public virtual DbSet<SecurityRole> SecurityRole { get; set; }
        public virtual DbSet<SysUser> SysUser { get; set; }

        #endregion Производные сущности

        #region Other
        public virtual DbSet<EntityIconData> EntityIconData { get; set; }
        public virtual DbSet<FileTableData> FileTableData { get; set; }
        public virtual DbSet<ModelDefinition> ModelDefinitions { get; set; }
        public virtual DbSet<EntityTypeDefinition> EntityTypes { get; set; }
        public virtual DbSet<EntityPropertyDefinition> EntityProperties { get; set; }
        public virtual DbSet<TypeMetaPropertyDefinition> TypeMetaProperties { get; set; }
        public virtual DbSet<PropertyMetaPropertyDefinition> PropertyMetaProperties { get; set; }
        public virtual DbSet<NotificationRuleInfo> NotificationRules { get; set; }
        public virtual DbSet<NotificationQueueElement> NotificationQueue { get; set; }
        public virtual DbSet<EntityNotificationQueueElement> EntityNotificationQueue { get; set; }
        public virtual DbSet<ReportFile> ReportFiles { get; set; }
        public virtual DbSet<TriggerDefinition> Triggers { get; set; }
        public virtual DbSet<TriggerParameter> TriggerParameters { get; set; }
        public virtual DbSet<TriggerAction> TriggerActions { get; set; }
        public virtual DbSet<TriggerActionParameter> TriggerActionParameters { get; set; }
        #endregion
        #endregion DbSet

        #region Методы
        /// <summary>
        /// Fluent settings here take precedence over the data annotations on the entity classes,
        /// and they add relationships the attributes cannot express.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Optional one-to-many: a command description whose CommandCategory_Name is null
            // belongs to no category; the same pattern follows for pages and paths.
            modelBuilder.Entity<CommandCategorySet>()
                .HasMany(e => e.CommandDescriptionSet)
                .WithOptional(e => e.CommandCategory)
                .HasForeignKey(e => e.CommandCategory_Name);

            modelBuilder.Entity<CommandPageSet>()
                .HasMany(e => e.CommandDescriptionSet)
                .WithOptional(e => e.CommandPage)
                .HasForeignKey(e => e.CommandPage_Name);

            modelBuilder.Entity<CommandPath>()
                .HasMany(e => e.CommandDescriptionSet)
                .WithOptional(e => e.CommandPath)
                .HasForeignKey(e => e.CommandPath_Name);

            // Maps EntityTypeName to a non-Unicode (varchar) column instead of nvarchar; SysUser
            // below gets the same setting.
            modelBuilder.Entity<SecurityRole>()
                .Property(e => e.EntityTypeName)
                .IsUnicode(false);

            modelBuilder.Entity<SysUser>()
                .Property(e => e.EntityTypeName)
                .IsUnicode(false);

            // Required relationships cascade on delete by EF6 convention, so deleting a type row
            // deletes its property rows and, in the next mapping, its type meta-property rows.
            modelBuilder.Entity<EntityTypeDefinition>()
                .HasMany(it => it.PropertySet)
                .WithRequired(e => e.DeclaringType)
                .HasForeignKey(e => e.DeclaringTypeId);

            modelBuilder.Entity<EntityTypeDefinition>()
                .HasMany(it => it.MetaPropertySet)
                .WithRequired(e => e.EntityType)
                .HasForeignKey(e => e.EntityTypeId);

            // Cascade is turned off on the self-reference because SQL Server rejects a foreign key
            // that could cascade in a cycle; as a result, deleting a type that still has children
            // fails until those children are moved or removed.
            modelBuilder
                .Entity<EntityTypeDefinition>()
                .HasOptional(it => it.ParentEntityType)
                .WithMany(e => e.ChildEntityTypeSet)
                .HasForeignKey(e => e.ParentEntityTypeId)
                .WillCascadeOnDelete(false);

            // Property meta-properties also reach their type through EntityProperties, which
            // cascades (see below). If this direct link cascaded too, there would be two cascade
            // paths, which SQL Server refuses, so this link is kept non-cascading.
            modelBuilder.Entity<EntityTypeDefinition>()
                .HasMany(it => it.AllPropertyMetaPropertyDefinitionSet)
                .WithRequired(x => x.EntityType)
                .HasForeignKey(x => x.EntityTypeId)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<EntityTypeDefinition>()
                .HasMany(it => it.ListViewSettings)
                .WithRequired(x => x.EntityType)
                .HasForeignKey(x => x.EntityTypeId);

            // Cascades by convention: deleting a property definition deletes its meta-property
            // rows, and through it a type deletion reaches them as well.
            modelBuilder.Entity<EntityPropertyDefinition>()
               .HasMany(it => it.AllMetaPropertyWithChildrenSet)
               .WithRequired(it => it.EntityProperty)
               .HasForeignKey(it => it.EntityPropertyId);

            // Optional reference with no inverse collection; no key is named, so EF chooses the
            // foreign key column by convention.
            modelBuilder.Entity<EntityPropertyDefinition>()
                .HasOptional(it => it.PropertyType);

            // Stores the Sha256 value in a fixed-length column (char or binary rather than their
            // var forms).
            modelBuilder.Entity<FileTableData>()
                .Property(e => e.Sha256)
                .IsFixedLength();

            // WithMany() without an argument leaves EntityTypeDefinition with no collection of
            // rules. Because the link is required, deleting a type cascades to its rules.
            modelBuilder.Entity<NotificationRuleInfo>()
                .HasRequired(it => it.DataType)
                .WithMany()
                .HasForeignKey(it => it.DataTypeId);

            modelBuilder.Entity<NotificationQueueElement>()
                .HasOptional(it => it.BodyFile);

            // Parameters and actions both point to their trigger through TriggerUID, and both
            // cascade when a trigger is deleted.
            modelBuilder.Entity<TriggerDefinition>()
                .HasMany(it => it.ParametersSet)
                .WithRequired(it => it.Trigger)
                .HasForeignKey(it => it.TriggerUID);

            modelBuilder.Entity<TriggerDefinition>()
                .HasMany(it => it.ActionsSet)
                .WithRequired(it => it.Trigger)
                .HasForeignKey(it => it.TriggerUID);

            // Action parameters hang off an action, so deleting a trigger removes its actions and
            // then their parameters.
            modelBuilder.Entity<TriggerAction>()
                .HasMany(it => it.ParametersSet)
                .WithRequired(it => it.TriggerAction)
                .HasForeignKey(it => it.TriggerActionUID);

            modelBuilder.Entity<ReportFile>()
                .HasOptional(it => it.Attachment);
        }
        #endregion
    }
}
