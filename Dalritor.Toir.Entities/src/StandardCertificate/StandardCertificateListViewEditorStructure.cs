/*
 * Describes a list view layout as a list of bands, each of which may hold nested child bands, and
 * a list of columns, and turns that layout into an XML string and back with XmlSerializer.
 * Serialize writes the current instance to text, and the static Deserialize builds a new instance
 * from such text, so the two round-trip. The constructors create empty lists, so a fresh instance
 * serializes with empty collections instead of null ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace Dalritor.Toir.Entities.StandardCertificate
{
    [Serializable]
    public class StandardCertificateListViewEditorStructure
    {
        public List<StandardCertificateListViewBandStructure> Bands { get; set; }
        public List<StandardCertificateListViewColumnStructure> Columns { get; set; }

        public StandardCertificateListViewEditorStructure()
        {
            this.Bands = new List<StandardCertificateListViewBandStructure>();
            this.Columns = new List<StandardCertificateListViewColumnStructure>();
        }

        public string Serialize()
        {
            string xml;
            XmlSerializer serializer = new XmlSerializer(typeof(StandardCertificateListViewEditorStructure));
            StringBuilder sb = new StringBuilder();
            using (StringWriter sw = new StringWriter(sb))
            {
                // The text lands in sb through the StringWriter, so it is read out of sb before sb
                // is cleared.
                serializer.Serialize(sw, this);
                xml = sb.ToString();
            }
            sb.Clear();
            return xml;
        }

        public static StandardCertificateListViewEditorStructure Deserialize(string value)
        {
            StandardCertificateListViewEditorStructure data;
            XmlSerializer serializer = new XmlSerializer(typeof(StandardCertificateListViewEditorStructure));
            using (var sr = new StringReader(value))
            {
                // Malformed XML or a different root element makes XmlSerializer throw
                // InvalidOperationException.
                data = (StandardCertificateListViewEditorStructure)serializer.Deserialize(sr);
            }
            return data;
        }

        public class StandardCertificateListViewBandStructure
        {
            public int Id { get; set; }
            public string Caption { get; set; }
            public int BandWidth { get; set; }
            /// <summary>
            /// Bands nest recursively, so they form a tree that serializes as nested elements.
            /// </summary>
            public List<StandardCertificateListViewBandStructure> ChildBands { get; set; }

            public StandardCertificateListViewBandStructure()
            {
                this.ChildBands = new List<StandardCertificateListViewBandStructure>();
            }
        }

        public class StandardCertificateListViewColumnStructure
        {
            public string PoleId { get; set; }
            /// <summary>
            /// These nullable ints stay null when their elements are absent from the XML.
            /// </summary>
            public int? RowIndex { get; set; }
            public int? VisibleIndex { get; set; }
            public string Caption { get; set; }
            public int? ColumnWidth { get; set; }
            public int? BandId { get; set; }
        }
    }
}
