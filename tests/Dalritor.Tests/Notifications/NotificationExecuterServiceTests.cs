/*
 * Runs one queued notification through the executer service in a separate application domain whose
 * configuration points the mail settings at a local SMTP listener. The test reads the message back
 * through the listener. SendNotificationRun builds a model holding the types the service writes,
 * an entity factory with the modules' creators, and a mocked entity manager. The mocked entity
 * manager hands out real entities and captures the saved message, whose subject and addressees are
 * returned across the domain boundary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Logging;
using Dalritor.Notifications;
using Moq;
using Xunit;
using SysUser = Dalritor.Core.DataStruct.StandardEntities.SysUser;

namespace Dalritor.Tests.Notifications
{
    public class NotificationExecuterServiceTests
    {
        /// <summary>
        /// SendNotification takes the mail server from the application's settings (a SmtpClient made
        /// without arguments), so it runs in an application domain whose configuration names the
        /// listener.
        /// </summary>
        [Fact]
        public void SendsTheQueuedMessageToTheRuleAddresseesByMail()
        {
            using (var listener = new SmtpListener())
            {
                // A temporary configuration file that sets the default SMTP host and port to the
                // listener's.
                var configuration = Path.GetTempFileName();
                File.WriteAllText(configuration, "<?xml version=\"1.0\"?><configuration><system.net><mailSettings><smtp from=\"dalritor@localhost\">"
                                                 + $"<network host=\"127.0.0.1\" port=\"{listener.Port}\" /></smtp></mailSettings></system.net></configuration>");
                // ApplicationBase is the test assembly's folder so that the new domain can load
                // SendNotificationRun. ConfigurationFile is set because a SmtpClient made without
                // arguments reads its settings from the domain's configuration.
                var domain = AppDomain.CreateDomain("SendNotification", null, new AppDomainSetup
                {
                    ApplicationBase = Path.GetDirectoryName(new Uri(typeof(SendNotificationRun).Assembly.CodeBase).LocalPath),
                    ConfigurationFile = configuration
                });
                try
                {
                    // SendNotificationRun derives from MarshalByRefObject, so this is a proxy;
                    // Send runs in the new domain and its string array is copied back.
                    var run = (SendNotificationRun)domain.CreateInstanceAndUnwrap(typeof(SendNotificationRun).Assembly.FullName, typeof(SendNotificationRun).FullName);
                    var saved = run.Send();

                    // Waits for the listener's session before the mail contents are asserted.
                    Assert.True(listener.Session.Wait(TimeSpan.FromSeconds(10)));
                    Assert.Equal(new[] { "Inspection due", "ivanov" }, saved);
                    Assert.Equal(new[] { "ivanov@example.org" }, listener.Recipients);
                    Assert.Contains("Subject: Inspection due", listener.Data);
                    Assert.Contains("Aircraft RA-89001 is due for its A-check.", listener.Data);
                }
                finally
                {
                    // The domain is unloaded before the file is deleted, and the finally block
                    // cleans up even when an assertion fails.
                    AppDomain.Unload(domain);
                    File.Delete(configuration);
                }
            }
        }
    }

    /// <summary>
    /// The notification service over a model with the types it writes, as the modules register
    /// them; the entity manager hands out the entities of those types and keeps nothing.
    /// </summary>
    public class SendNotificationRun : MarshalByRefObject
    {
        /// <summary>
        /// Sends one queued element and gives back the saved message's subject and addressees.
        /// </summary>
        public string[] Send()
        {
            var model = new Model(null, null, null);
            var types = new EntityTypeFactory(null, null);
            var ids = 0;
            // Ids count up from 1 in the order of the calls. For example, String gets 1 and File
            // gets 6. The nested call on the read-info line runs first, so RootAdditional gets 10
            // and the read-info type gets 11.
            EntityType AddType(string name, EntityType parent = null, bool isSimple = false)
            {
                var type = types.CreateEntityType(new EntityTypeDefinition { Id = ++ids, Name = name, IsSimple = isSimple }, model, new List<TypeMetaPropertyDefinition>(), parent);
                model.AddEntityType(type);
                return type;
            }
            IRuntimePropertyInfo AddProperty(EntityType type, string name, string typeName)
            {
                // A property's type is looked up by name, so the type has to be added first;
                // SysUserId on the read-info type refers to the user type added before it.
                return ((IEntityTypeExpando)type).AddProperty(name, model.GetEntityType(typeName), model.GetMaxMemberIdAndIncrement());
            }
            foreach (var name in new[] { "String", "Boolean", "DateTime", "ArrayType", "Icon", "File" })
                AddType(name, isSimple: true);
            var root = AddType("Object");
            AddProperty(root, "Name", "String");
            AddProperty(root, "EntityIcon", "Icon");
            var aircraftType = AddType("Aircraft", root);
            var userType = AddType(SysUser.Type, root);
            AddProperty(userType, SysUser.PropertyName.UserName, "String");
            AddProperty(userType, SysUser.PropertyName.Email, "String");
            // The read-info type derives from RootAdditional rather than from Object.
            var readInfoType = AddType(NotificationReadedInfo.Type, AddType("RootAdditional"));
            AddProperty(readInfoType, NotificationReadedInfo.PropertyName.IsRead, "Boolean");
            AddProperty(readInfoType, NotificationReadedInfo.PropertyName.SysUserId, SysUser.Type);
            var messageType = AddType(NotificationMessage.Type, root);
            foreach (var name in new[] { NotificationMessage.PropertyName.Subject, NotificationMessage.PropertyName.BodyString, NotificationMessage.PropertyName.RuleUID })
                AddProperty(messageType, name, "String");
            AddProperty(messageType, NotificationMessage.PropertyName.Date, "DateTime");
            AddProperty(messageType, NotificationMessage.PropertyName.BodyStream, "File");
            AddProperty(messageType, NotificationMessage.PropertyName.Entity, "Object");
            // Addressees is an array whose elements are read-info entities.
            AddProperty(messageType, NotificationMessage.PropertyName.Addressees, "ArrayType").SetArrayElementType(NotificationReadedInfo.Type);

            var dataStructService = new Mock<IDataStructService>();
            dataStructService.Setup(service => service.GetModel()).Returns(model);
            // The modules register their creators on the factory, so Create returns the entity
            // subclasses; the SysUser and NotificationMessage casts rely on this.
            var factory = new DalritorModelEntityFactory(dataStructService.Object);
            new EntitiesModule(null, dataStructService.Object).RegisterEntityCreators(factory);
            new NotificationsModule(null, null, null, null, null, null, null).RegisterEntityCreators(factory);

            var entityManager = new Mock<IEntityManager>();
            // Arrays are delegated to the factory, so the addressees array on a created message is
            // a working array.
            entityManager.Setup(manager => manager.CreateArray(It.IsAny<EntityType>(), It.IsAny<IEntity>(), It.IsAny<IRuntimePropertyInfo>()))
                .Returns((EntityType type, IEntity owner, IRuntimePropertyInfo property) => factory.GetCreator(type).CreateArray(property, owner));
            IEntity Create(EntityType type) => factory.GetCreator(type).CreateEntity(type, entityManager.Object);
            var user = (SysUser)Create(userType);
            user.UserName = "ivanov";
            user.Name = "Ivanov I. I.";
            user.Email = "ivanov@example.org";
            NotificationMessage saved = null;
            // The lambda runs on each call, so every CreateEntity call yields a fresh message.
            entityManager.Setup(manager => manager.CreateEntity<NotificationMessage>(null)).Returns(() => (NotificationMessage)Create(messageType));
            entityManager.Setup(manager => manager.CreateEntity<NotificationReadedInfo>(null)).Returns(() => (NotificationReadedInfo)Create(readInfoType));
            var aircraftUid = Guid.NewGuid();
            var aircraft = Mock.Of<IEntity>(entity => entity.UID == new UniqueIdentifierGuid(aircraftUid) && entity.EntityType == aircraftType);
            // Only a lookup with the aircraft's uid and exactly these other arguments returns the
            // aircraft.
            entityManager.Setup(manager => manager.GetEntity(It.Is<IUniqueIdentifier>(uid => uid.AsGuid() == aircraftUid), null, true, false, null, aircraftType, false, false)).Returns(aircraft);
            // Any users query returns the single user.
            entityManager.Setup(manager => manager.GetEntities(It.IsAny<RetrieveOptions<SysUser>>())).Returns(new List<SysUser> { user });
            // Every SaveEntity call stores its entity as the saved message.
            entityManager.Setup(manager => manager.SaveEntity(It.IsAny<IEntity>(), false)).Callback<IEntity, bool>((entity, refresh) => saved = (NotificationMessage)entity);

            // SendEmail is set, and the rule's data type is the aircraft type.
            var rule = NotificationRule.ConvertFromRuleInfo(new NotificationRuleInfo { UID = Guid.NewGuid(), Name = "A-check", DataTypeId = aircraftType.Id, SendEmail = true },
                null, dataStructService.Object, null);
            var rules = new Mock<INotificationRulesService>();
            rules.Setup(service => service.GetRule(rule.UID)).Returns(rule);
            var service = new NotificationExecuterService(entityManager.Object, null, null, null, null, null, null, rules.Object, dataStructService.Object, null,
                new TypedLogger<NotificationExecuterService>());

            // The queue element names the entity by its uid string and the addressees by user
            // name.
            service.SendNotification(new NotificationQueueElement
            {
                RuleId = rule.UID,
                Entity = aircraftUid.ToString(),
                Users = "ivanov",
                Subject = "Inspection due",
                BodyString = "Aircraft RA-89001 is due for its A-check.",
                CreatedAt = DateTime.Now
            });

            // The subject comes first, then the user name of each addressee.
            return new[] { saved.Subject }.Concat(saved.Addressees.Select(info => info.SysUserId.UserName)).ToArray();
        }
    }
}
