/*
 * Runs the posts and departments imports of DataImportHelper on Windows-1251 XML files written to
 * a temp path, with the UI, database connection, file table and entity manager mocked. ShowMessage
 * is captured so the tests can read back the message and icon shown to the user. Every stream
 * saved to the file table is copied as bytes, in order, to check what was attached. The entity
 * manager makes real LogEntity and DocumentEntity objects from a small model so the import can
 * create them. Each test instance has its own file, deleted in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Dalritor.Core;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Security;
using Dalritor.DataIntegration;
using Dalritor.Wpf.Controls.Controls;
using Moq;
using Xunit;

namespace Dalritor.Tests.DataIntegration
{
    /// <summary>
    /// Import of the AlfaSalary posts file (Windows-1251 XML): what runs before the database. Both the
    /// source file and the result are logged with the file attached; the result is shown to the user.
    /// </summary>
    public class DataImportHelperTests : IDisposable
    {
        /// <summary>
        /// The files are written in this code page, so the import has to decode the Cyrillic text
        /// from its bytes.
        /// </summary>
        private static readonly Encoding Windows1251 = Encoding.GetEncoding("Windows-1251");
        /// <summary>
        /// The name is unique for each test instance, so runs never share a file.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), "POSTS_" + Guid.NewGuid().ToString("N") + ".xml");
        private readonly Mock<IUIApplicationService> _ui = new Mock<IUIApplicationService>();
        private readonly Mock<IDbConnectionManager> _db = new Mock<IDbConnectionManager>();
        /// <summary>
        /// Bytes of every stream passed to SaveFile, in call order.
        /// </summary>
        private readonly List<byte[]> _attachedFiles = new List<byte[]>();
        private string _shownMessage;
        private IconType _shownIcon;

        [Fact]
        public void AMalformedFileIsReportedAsAnErrorAndTheDatabaseIsNotTouched()
        {
            // The POST element is never closed, so the XML is not well formed.
            const string text = "<?xml version=\"1.0\" encoding=\"cp1251\"?><POSTS><POST><ID>1</ID><NAME>Инженер</NAME></POSTS>";
            File.WriteAllBytes(_file, Windows1251.GetBytes(text));
            Import();

            Assert.Equal(IconType.Error, _shownIcon);
            Assert.Equal("Произошла ошибка при загрузке данных из файла", _shownMessage);
            // The failed parse stops the import before it asks for any connection.
            _db.Verify(d => d.GetConnectionForUsings(), Times.Never);
            // The raw file is logged before it is read; the result document is logged after it.
            Assert.Equal(File.ReadAllBytes(_file), _attachedFiles.First());
            Assert.Equal(2, _attachedFiles.Count);
        }

        [Fact]
        public void AWellFormedFileIsReadWithItsRussianTextAndGoesOnToTheDatabase()
        {
            File.WriteAllBytes(_file, Windows1251.GetBytes(
                "<?xml version=\"1.0\" encoding=\"cp1251\"?><POSTS><POST><ID>7</ID><NAME>Инженер</NAME><NAME_FULL>Инженер по ТО ВС</NAME_FULL></POST></POSTS>"));
            // No SQL Server here: the connection of the first query cannot open.
            _db.Setup(d => d.GetConnectionForUsings()).Returns(new SqlConnection());

            Import();

            // A well-formed file reaches the database: one connection is asked for, and the
            // connection that cannot open ends in an error.
            _db.Verify(d => d.GetConnectionForUsings(), Times.Once);
            Assert.Equal(IconType.Error, _shownIcon);
            // The last attachment is the result document, and its ResultMessage element holds the
            // same text that was shown to the user.
            var result = XDocument.Load(new MemoryStream(_attachedFiles.Last()));
            Assert.Equal(_shownMessage, (string)result.Root.Element("ResultMessage"));
        }

        [Fact]
        public void ATopDepartmentWithoutAParentGoesOnToTheDatabase()
        {
            File.WriteAllBytes(_file, Windows1251.GetBytes(
                "<?xml version=\"1.0\" encoding=\"cp1251\"?><DEPARTS><DEPART><ID>1</ID><NAME>Цех</NAME><NAME_FULL>Цех ТО ВС</NAME_FULL></DEPART></DEPARTS>"));
            // No SQL Server here: the connection of the first query cannot open.
            _db.Setup(d => d.GetConnectionForUsings()).Returns(new SqlConnection());

            // A department with no parent element still leads the import to ask for a connection,
            // so the missing parent does not stop it before the database.
            Import(departs: true);

            _db.Verify(d => d.GetConnectionForUsings(), Times.Once);
        }

        public void Dispose()
        {
            // Runs after each test, because xUnit disposes each test class instance.
            File.Delete(_file);
        }

        private void Import(bool departs = false)
        {
            // Matches every ShowMessage call with Ok buttons; each call overwrites the recorded
            // message and icon, so the last one wins.
            _ui.Setup(u => u.ShowMessage(It.IsAny<string>(), It.IsAny<string>(), ButtonsType.Ok, It.IsAny<IconType>(), It.IsAny<string>()))
                .Callback<string, string, ButtonsType, IconType, string>((message, caption, buttons, icon, extra) =>
                {
                    _shownMessage = message;
                    _shownIcon = icon;
                });
            var fileTable = new Mock<IFileTable>();
            // Matches only saves with the "xml" extension; the callback casts the content to
            // MemoryStream and copies its bytes.
            fileTable.Setup(f => f.SaveFile(It.IsAny<string>(), "xml", It.IsAny<string>(), It.IsAny<Stream>()))
                .Callback<string, string, string, Stream>((name, extension, mime, content) => _attachedFiles.Add(((MemoryStream)content).ToArray()))
                .Returns(Mock.Of<IAttachedFile>());

            // The departs flag picks the departments import; both imports take the same arguments.
            if (departs)
            {
                DataImportHelper.ImportCrewDepartsDataFromAlfaSalary(_file, _ui.Object, _db.Object, LogEntityManager(), Mock.Of<ISysUserRepository>(),
                    Mock.Of<ISecurityService>(), Mock.Of<IModel>(), Mock.Of<IUIEntityManager>(), fileTable.Object);
                return;
            }
            DataImportHelper.ImportCrewPostsDataFromAlfaSalary(_file, _ui.Object, _db.Object, LogEntityManager(), Mock.Of<ISysUserRepository>(),
                Mock.Of<ISecurityService>(), Mock.Of<IModel>(), Mock.Of<IUIEntityManager>(), fileTable.Object);
        }

        /// <summary>
        /// An entity manager that makes log records and documents of a model holding only those two types.
        /// </summary>
        private static IEntityManager LogEntityManager()
        {
            // Value types are named by their CLR type names, as the property types below use them.
            var model = new Model(null, null, null);
            var text = new ValueEntityType(model, "String", typeof(string));
            var date = new ValueEntityType(model, "DateTime", typeof(DateTime));
            var number = new ValueEntityType(model, "Int32", typeof(int));
            model.AddEntityType(text);
            model.AddEntityType(date);
            model.AddEntityType(number);
            var log = new ReferenceModelEntityType(LogEntity.Type);
            model.AddEntityType(log);
            // DateTime is a date and Action an Int32; Description, User and Entity are strings.
            log.AddProperty(LogEntity.PropertyName.DateTime, date, model.GetMaxMemberIdAndIncrement());
            log.AddProperty(LogEntity.PropertyName.Action, number, model.GetMaxMemberIdAndIncrement());
            foreach (var name in new[] { LogEntity.PropertyName.Description, LogEntity.PropertyName.User, LogEntity.PropertyName.Entity })
            {
                log.AddProperty(name, text, model.GetMaxMemberIdAndIncrement());
            }

            // Every document property is a string, Content included.
            var document = new ReferenceModelEntityType(DocumentEntity.Type);
            model.AddEntityType(document);
            foreach (var name in new[] { "Name", DocumentEntity.PropertyName.RelTypeName, DocumentEntity.PropertyName.Description,
                         DocumentEntity.PropertyName.Content, DocumentEntity.PropertyName.RelObject })
            {
                document.AddProperty(name, text, model.GetMaxMemberIdAndIncrement());
            }

            var entityManager = new Mock<IEntityManager>();
            // Each creator is made once and reused for every entity it builds.
            var logCreator = new EntityCreator<LogEntity>(model);
            var documentCreator = new EntityCreator<DocumentEntity>(model);
            // Each CreateEntity call returns a new entity built from the model types above; these
            // setups ignore the action argument the caller passes.
            entityManager.Setup(m => m.CreateEntity<LogEntity>(It.IsAny<Action<LogEntity>>()))
                .Returns(() => (LogEntity)logCreator.CreateEntity(log, entityManager.Object));
            entityManager.Setup(m => m.CreateEntity<DocumentEntity>(It.IsAny<Action<DocumentEntity>>()))
                .Returns(() => (DocumentEntity)documentCreator.CreateEntity(document, entityManager.Object));
            return entityManager.Object;
        }
    }
}
