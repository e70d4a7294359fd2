namespace BelneVo.Importer.Importers {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Serialization;
    using BelneVo.Core.Classes;

    /// <summary>
    /// Imports the result-record list files (*.xml, each a list of ResultRecord) of SourceFolder;
    /// a file's name is its record id.
    /// </summary>
    [Serializable]
    public sealed class ResultRecordListImporter : Import {
        private readonly List<string> _failedIds = new List<string>();
        private string _lastId;

        [XmlAttribute]
        public string SourceFolder { get; set; }

        /// <summary>
        /// Where the files that the records point to are moved once stored.
        /// </summary>
        [XmlAttribute]
        public string CompletedFolder { get; set; }

        /// <summary>
        /// The first file, by name, that is neither processed nor failed since the source last ran
        /// dry (a file given before and still not processed failed); when there is none, failed
        /// files are tried again on the next run.
        /// </summary>
        public override string GetNextRecordId(ServerProcessContext context) {
            if (_lastId != null && !IsLoaded(_lastId)) {
                _failedIds.Add(_lastId);
            }

            _lastId = Directory.GetFiles(SourceFolder, "*.xml")
                .Select(Path.GetFileName)
                .OrderBy(name => name, StringComparer.Ordinal)
                .FirstOrDefault(name => !IsLoaded(name) && !_failedIds.Contains(name));
            if (_lastId == null) {
                _failedIds.Clear();
                return "";
            }
            return _lastId;
        }

        public override bool Load(string id) {
            List<ResultRecord> records;
            using (var stream = File.OpenRead(Path.Combine(SourceFolder, id))) {
                records = (List<ResultRecord>) new XmlSerializer(typeof(List<ResultRecord>)).Deserialize(stream);
            }

            var result = true;
            foreach (var record in records) {
                result &= FireRecordLoaded(id, record);
            }

            if (!result) {
                return false;
            }

            Processed(id);
            FireLoadCompleted(id);
            return true;
        }
    }
}
