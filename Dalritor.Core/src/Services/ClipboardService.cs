/*
 * Puts entities and documents on the WPF clipboard and reads them back. Each Set method builds one
 * DataObject. It holds general forms for other programs, an HTML table or plain text, plus a
 * private string. That string is a single entity's or an entity list's ConstantExpression under
 * "Dalritor", or the documents' semicolon-joined UIDs under "DalritorDocuments". Document contents
 * are also written to files and offered as a file drop list. The Get methods parse these private
 * strings back into identifiers and look the entities up through the entity manager against the
 * model returned by the data-struct service.
 */
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Dalritor.Core.Services
{
    /// <summary>
    /// Copies entities or documents to the system clipboard in several formats at once and reads
    /// back the "Dalritor" and "DalritorDocuments" formats that this class writes.
    /// </summary>
    public class ClipboardService : IClipboardService
    {
        /// <summary>
        /// PrepareTable and the list overload of SetData nest these templates through their {0}
        /// placeholder: cells or headers go inside a row, and rows go inside the table.
        /// </summary>
        private const string TABLESTRING = "<table>{0}</table>";
        private const string ROWSTRING = "<tr>{0}</tr>";
        private const string CELLSTRING = "<td>{0}</td>";
        private const string HEADERSTRING = "<th>{0}</th>";
        private const string ENTITYHEADERSTRING = "<th>Свойство</th><th>Значение</th>";
        private readonly IEntityManager _entityManager;
        private readonly IDataStructService _dataStructService;

        public ClipboardService(IEntityManager entityManager, IDataStructService dataStructService)
        {
            _entityManager = entityManager;
            _dataStructService = dataStructService;
        }

        /// <summary>
        /// Copies one entity as a two-column caption/value table plus its ToString text, then adds
        /// the private "Dalritor" string; Clipboard.SetDataObject replaces whatever the clipboard
        /// held before.
        /// </summary>
        public void SetData(IEntity entity)
        {
            _entityManager.GetEntity(entity.UID, entity.EntityType);
            // ClipboardHelper.CreateDataObject receives the HTML table and the entity's ToString
            // text for the general formats.
            DataObject dataObject = ClipboardHelper.CreateDataObject(PrepareTable(entity), entity.ToString());
            // The "Dalritor" format carries the ConstantExpression string of a single entity;
            // GetEntity reads it back by splitting on '/' into a GUID and an entity type name.
            dataObject.SetData("Dalritor", new ConstantExpression(entity).ToString());
            Clipboard.SetDataObject(dataObject);
        }

        /// <summary>
        /// Text and UnicodeText carry the documents' ToString values joined with ';', so three
        /// documents give "a;b;c". The private format joins their UIDs the same way, and
        /// GetDocuments splits it on ';'.
        /// </summary>
        public async Task SetDocuments(IEnumerable<DocumentEntity> entities)
        {
            DataObject dataObject = new DataObject();
            string documentStrings = string.Join(";", entities.Select((DocumentEntity it) => it.ToString()));
            dataObject.SetData(DataFormats.Text, documentStrings);
            dataObject.SetData(DataFormats.UnicodeText, documentStrings);
            dataObject.SetData("DalritorDocuments", string.Join(";", entities.Select((DocumentEntity it) => it.UID.ToString()).ToList()));
            List<string> fileNames = new List<string>();
            // Only documents with content become files; the others stay reachable through the
            // "DalritorDocuments" UID list alone.
            foreach (DocumentEntity entity in entities.Where((DocumentEntity it) => it.Content != null))
            {
                // Files are written one at a time because each WriteFile is awaited inside the
                // loop, so the drop list keeps document order.
                string fileName = await FileHelper.WriteFile(entity.Content);
                fileNames.Add(fileName);
            }
            // A drop list is set only when at least one file was written, so copying only
            // content-less documents leaves HasFiles false.
            if (fileNames.Any())
            {
                StringCollection sc = new StringCollection();
                sc.AddRange(fileNames.ToArray());
                dataObject.SetFileDropList(sc);
            }
            Clipboard.SetDataObject(dataObject);
        }

        /// <summary>
        /// Copies several entities as an HTML grid whose columns follow a list view's visible
        /// columns.
        /// </summary>
        public void SetData(IEnumerable<IEntity> entities, DataStruct.ListViews.ListViewSettings listViewSettings)
        {
            List<string> result = new List<string>();
            EntityType commnoType = EntityTypeHelper.GetCommonType(entities.Select((IEntity it) => it.EntityType).Distinct());
            // Columns must have VisibleIndex of 0 or more, a PropertyInfo, and a path that exists
            // on the common type of all distinct entity types; they are ordered by VisibleIndex,
            // so mixed types show only shared properties.
            List<ListViewSettingsProperty> properties = listViewSettings.View.Properties.Where((ListViewSettingsProperty it) => it.VisibleIndex >= 0 && it.PropertyInfo != null && commnoType.GetProperty(it.PropertyInfo.Path) != null).OrderBy((ListViewSettingsProperty it) => it.VisibleIndex).ToList();
            foreach (IEntity entity in entities)
            {
                List<string> values = new List<string>();
                foreach (ListViewSettingsProperty property in properties)
                {
                    // A null value yields an empty cell, because string.Format renders a null
                    // argument as an empty string.
                    values.Add(string.Format(CELLSTRING, entity[property.PropertyInfo]?.ToString()));
                }
                result.Add(string.Format(ROWSTRING, string.Join("", values)));
            }
            List<string> header = new List<string>();
            foreach (ListViewSettingsProperty property in properties)
            {
                header.Add(string.Format(HEADERSTRING, property.Header));
            }
            // The header row comes first and data rows follow, separated by CRLF; the text form
            // joins the entities' ToString values with ';'.
            DataObject dataObject = ClipboardHelper.CreateDataObject(string.Format(TABLESTRING, string.Format(ROWSTRING, string.Join("", header)) + string.Join("\r\n", result)), string.Join(";", entities.Select((IEntity it) => it.ToString())));
            // Wrapping the entities in a ListArrayType of the common type makes the "Dalritor"
            // string an array constant; GetEntities accepts only strings containing
            // "$ArrayConst$", and GetEntity returns null for them.
            ListArrayType constArray = new ListArrayType(commnoType);
            constArray.AddRange(entities);
            dataObject.SetData("Dalritor", new ConstantExpression(constArray).ToString());
            Clipboard.SetDataObject(dataObject);
        }

        /// <summary>
        /// Builds one row per property in the type's sorted order, object properties included, with
        /// the caption in the first cell and the value in the second; an embedded property is
        /// replaced by rows for its sub-properties.
        /// </summary>
        private string PrepareTable(IEntity entity)
        {
            List<string> rows = new List<string>();
            foreach (IRuntimePropertyInfo propertyInfo in entity.EntityType.GetSortedProperties(allowObjectProperties: true))
            {
                if (propertyInfo.IsEmbeddedProperty())
                {
                    PrepareSubProperties("", "", propertyInfo, rows, entity);
                }
                else
                {
                    rows.Add(string.Format(ROWSTRING, string.Format(CELLSTRING, propertyInfo.Caption) + string.Format(CELLSTRING, entity[propertyInfo]?.ToString())));
                }
            }
            return string.Format(TABLESTRING, "<tr><th>Свойство</th><th>Значение</th></tr>" + string.Join("\r\n", rows));
        }

        /// <summary>
        /// Recursively flattens an embedded property, chaining captions and names with '.'. For an
        /// embedded Address with a plain City, the top call passes empty prefixes and gets caption
        /// "Address.City" and value entity["Address.City"]. If City were itself embedded with Lat,
        /// the recursive call gets prefix "Address." and yields "Address.City.Lat". Nested levels
        /// are listed without object properties.
        /// </summary>
        private void PrepareSubProperties(string propertyCaptionPrefix, string propertyNamePrefix, IRuntimePropertyInfo propertyInfo, List<string> rows, IEntity entity)
        {
            foreach (IRuntimePropertyInfo pi in propertyInfo.PropertyType.GetSortedProperties(allowObjectProperties: false))
            {
                if (pi.IsEmbeddedProperty())
                {
                    PrepareSubProperties(propertyCaptionPrefix + propertyInfo.Caption + ".", propertyNamePrefix + propertyInfo.Name + ".", pi, rows, entity);
                }
                else
                {
                    rows.Add(string.Format(ROWSTRING, string.Format(CELLSTRING, propertyCaptionPrefix + propertyInfo.Caption + "." + pi.Caption) + string.Format(CELLSTRING, entity[propertyNamePrefix + propertyInfo.Name + "." + pi.Name]?.ToString())));
                }
            }
        }

        /// <summary>
        /// Returns null when the clipboard has no data object, has no "Dalritor" data, or holds an
        /// array constant, so it handles only what the single-entity SetData writes.
        /// </summary>
        public IEntity GetEntity()
        {
            IDataObject dataObject = Clipboard.GetDataObject();
            if (dataObject == null)
            {
                return null;
            }
            if (dataObject.GetDataPresent("Dalritor"))
            {
                string text = dataObject.GetData("Dalritor").ToString();
                if (text.Contains("$ArrayConst$"))
                {
                    return null;
                }
                // Braces are stripped and the text is split on '/': the first part is parsed as a
                // GUID and the second is looked up as an entity type name in the current model.
                // Guid.Parse throws on a malformed first part.
                string[] array = text.Replace("{", "").Replace("}", "").Split('/');
                return _entityManager.GetEntity(new ModelEntityUniqueIdentifierGuid(Guid.Parse(array[0])), _dataStructService.GetModel().GetEntityType(array[1]));
            }
            return null;
        }

        /// <summary>
        /// Mirrors GetEntity: it returns null unless the "Dalritor" string is an array constant.
        /// </summary>
        public IEnumerable<IEntity> GetEntities()
        {
            IDataObject dataObject = Clipboard.GetDataObject();
            if (dataObject == null)
            {
                return null;
            }
            if (dataObject.GetDataPresent("Dalritor"))
            {
                string text = dataObject.GetData("Dalritor").ToString();
                if (!text.Contains("$ArrayConst$"))
                {
                    return null;
                }
                // After the marker and braces are removed, the text is split on '.': the first
                // part names the element entity type, and the second is passed to FromSystemString
                // with the entity manager to fill the array.
                string[] array = text.Replace("$ArrayConst$", "").Replace("{", "").Replace("}", "")
                    .Split('.');
                ListArrayType arr = new ListArrayType(_dataStructService.GetModel().GetEntityType(array[0]));
                arr.FromSystemString(array[1], _entityManager);
                return arr.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Parses each ';'-separated part of the UID list written by SetDocuments as a GUID and
        /// fetches those documents through one GetEntities call filtered by UidList.
        /// </summary>
        public IEnumerable<DocumentEntity> GetDocuments()
        {
            IDataObject dataObject = Clipboard.GetDataObject();
            if (dataObject == null)
            {
                return null;
            }
            if (dataObject.GetDataPresent("DalritorDocuments"))
            {
                string[] array = dataObject.GetData("DalritorDocuments").ToString().Split(';');
                return _entityManager.GetEntities<DocumentEntity>(new RetrieveOptions<DocumentEntity>(_dataStructService.GetModel())
                {
                    UidList = array.Select((string it) => new ModelEntityUniqueIdentifierGuid(Guid.Parse(it)))
                });
            }
            return null;
        }

        public bool HasFiles()
        {
            return Clipboard.ContainsFileDropList();
        }

        /// <summary>
        /// Returns null rather than an empty list when no drop list is present; otherwise it copies
        /// the paths into a new list.
        /// </summary>
        public List<string> GetFiles()
        {
            if (!Clipboard.ContainsFileDropList())
            {
                return null;
            }
            List<string> result = new List<string>();
            foreach (string file in Clipboard.GetFileDropList())
            {
                result.Add(file);
            }
            return result;
        }

        /// <summary>
        /// True for either the single-entity or the array form; a missing data object gives false.
        /// </summary>
        public bool HasDalritorObjectInBuffer()
        {
            IDataObject dataObject = Clipboard.GetDataObject();
            return dataObject?.GetDataPresent("Dalritor") ?? false;
        }

        public bool HasDocuments()
        {
            IDataObject dataObject = Clipboard.GetDataObject();
            if (dataObject == null)
            {
                return false;
            }
            return dataObject.GetDataPresent("DalritorDocuments");
        }
    }
}
