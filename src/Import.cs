/*
 * Drives a polling import: the timer, or Start, calls ImportAll, which asks GetNextRecordId for
 * ids and, for each id not yet processed, raises LoadNeeded and then calls Load. Subclasses report
 * finished ids through Processed, which keeps them in memory and appends them to
 * ProcessedRecordIds.txt so Init can restore them after a restart. Init must run before Start,
 * since it creates the timer and sets the file path.
 */
namespace BelneVo.Importer {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Timers;
    using System.Xml.Serialization;
    using log4net;
    using BelneVo.Core.Classes;
    using BelneVo.Core.Common;

    [Serializable]
    public abstract class Import : ServerExtensionWithErrorSupport {
        /// <summary>
        /// Ids reported through Processed, reloaded from the file by Init; duplicates are not
        /// filtered.
        /// </summary>
        [XmlIgnore] private List<string> _processedRecordIds;
        /// <summary>
        /// Ids whose LoadNeeded and Load are in progress, so a nested request for the same id is
        /// refused.
        /// </summary>
        [XmlIgnore] private readonly List<string> _loadingIds; 
        private Timer _timer;
        /// <summary>
        /// Set again by each FireLoadNeeded, so NoAvailableRecord fires once per dry spell rather
        /// than on every poll.
        /// </summary>
        private bool _fireNoAvailableRecordEvent;
        /// <summary>
        /// Set while ImportAll runs so an overlapping call, such as a timer tick during a long
        /// import, returns false.
        /// </summary>
        private bool _importing;

        public Import() {
            AutoLoad = true;
            LoadIntervalSeconds = 60;
            _fireNoAvailableRecordEvent = true;
            _loadingIds = new List<string>();
            _processedRecordIds = new List<string>();
        }

        public void Init(ServerProcessContext context) {
            _context = context;

            // Created with a 60-second interval, because LoadIntervalSeconds returns its default
            // while _timer is null; it stays disabled until Start.
            CreateTimer();

            ProcessedRecordIdsFileName = Utils.GetFolder() + "\\ProcessedRecordIds.txt";

            try {
                if (File.Exists(ProcessedRecordIdsFileName)) {
                    Log.Info("Loading processed ids file " + ProcessedRecordIdsFileName);
                    string[] lines = File.ReadAllLines(ProcessedRecordIdsFileName);
                    _processedRecordIds = lines.ToList();
                }
            } catch (Exception ex) {
                SetError(context, ex);
            }
        }

        [XmlAttribute]
        [DefaultValue(true)]
        public bool AutoLoad { get; set; }

        [XmlAttribute]
        [DefaultValue(60)]
        public int LoadIntervalSeconds {
            get {
                if (_timer == null) {
                    return 60;
                }

                return (int) (_timer.Interval/1000);
            }
            set {
                if (_timer == null) {
                    return;
                }

                _timer.Enabled = value > 0;
                _timer.Interval = value*1000;
            }
        }

        [XmlIgnore]
        public int RecordsFound;

        [XmlIgnore]
        public int RecordsLoaded;

        [XmlIgnore]
        public int RecordsProcessed;

        private string ProcessedRecordIdsFileName { get; set; }

        #region Events
        public delegate bool RecordLoadedEvent(Import import, string id, ResultRecord record);

        public event RecordLoadedEvent RecordLoaded;

        public delegate void LoadNeededEvent(Import import, string id, ref bool cancel);

        public event LoadNeededEvent LoadNeeded;

        public delegate void LoadCompletedEvent(Import import, string id);

        public event LoadCompletedEvent LoadCompleted;

        public delegate void NoAvailableRecordEvent(Import import);

        public event NoAvailableRecordEvent NoAvailableRecord;
        #endregion
        /// <summary>
        /// Counts the record, remembers its id and appends it as one line to the ids file, creating
        /// the file for the first id; failures go to SetError instead of being thrown.
        /// </summary>
        protected void Processed(string id) {
            try {
                RecordsProcessed++;
                _processedRecordIds.Add(id);
                Log.Info("Processed " + id);
                if (File.Exists(ProcessedRecordIdsFileName)) {
                    using (StreamWriter sw = File.AppendText(ProcessedRecordIdsFileName)) {
                        sw.WriteLine(id);
                    }
                } else {
                    File.WriteAllText(ProcessedRecordIdsFileName, id + Environment.NewLine);
                }
            } catch (Exception ex) {
                SetError(_context, ex);
            }
        }

        protected bool IsLoaded(string id) {
            return _processedRecordIds.Contains(id);
        }

        /// <summary>
        /// Returns false at once if the same id is already loading. Otherwise counts it as found,
        /// lets LoadNeeded handlers cancel through the ref flag, and calls Load only when not
        /// cancelled and AutoLoad is on, returning Load's result.
        /// </summary>
        protected bool FireLoadNeeded(string id) {
            if (_loadingIds.Contains(id)) {
                return false;
            }

            _loadingIds.Add(id);

            _fireNoAvailableRecordEvent = true;

            RecordsFound++;
            var cancel = false;
            if (LoadNeeded != null) {
                LoadNeeded(this, id, ref cancel);
            }

            bool res = !cancel && AutoLoad;

            try {
                if (res)
                    res = Load(id);
            } finally {
                // Removed even when Load throws, so the id can be tried again on a later pass.
                _loadingIds.Remove(id);
            }

            return res;
        }

        protected void FireNoAvailableRecord() {
            if (!_fireNoAvailableRecordEvent) {
                return;
            }

            _fireNoAvailableRecordEvent = false;

            if (NoAvailableRecord != null) {
                NoAvailableRecord(this);
            }
        }

        /// <summary>
        /// Counts the record even without subscribers; with several handlers the delegate returns
        /// the last one's result.
        /// </summary>
        protected bool FireRecordLoaded(string id, ResultRecord record) {
            RecordsLoaded++;
            if (RecordLoaded != null) {
                return RecordLoaded(this, id, record);
            }
            return false;
        }

        protected void FireLoadCompleted(string id) {
            if (LoadCompleted != null) {
                LoadCompleted(this, id);
            }
        }

        private void CreateTimer() {
            _timer = new Timer(LoadIntervalSeconds*1000);
            _timer.Elapsed += TimerElapsed;
        }

        /// <summary>
        /// Runs on a thread-pool thread; ticks are ignored while the inherited Enabled flag is off.
        /// </summary>
        private void TimerElapsed(object sender, ElapsedEventArgs e) {
            if (!Enabled) {
                return;
            }

            ImportAll(_context);
        }

        /// <summary>
        /// Enables polling and runs a first import synchronously on the caller's thread.
        /// </summary>
        public void Start() {
            _timer.Enabled = true;
            ImportAll(_context);
        }

        public void Stop() {
            if (_timer != null) {
                _timer.Enabled = false;
            }
        }

        public bool IsRunning() {
            return (_timer != null) && _timer.Enabled;
        }

        [XmlIgnore]
        private ServerProcessContext _context;

        /// <summary>
        /// Returns false only when another import is running; errors in the loop go to SetError and
        /// still yield true. Ids "a", "b", "b" load a and b, then stop on the repeat.
        /// </summary>
        public bool ImportAll(ServerProcessContext context) {
            if (_importing) {
                return false;
            }

            try {
                try {
                    _importing = true;
                    var prevId = "";
                    while (true) {
                        string id = GetNextRecordId(context);
                        // Stops on an empty id, the source being dry, and also when the same id
                        // comes back twice in a row, which prevents an endless loop on a source
                        // that does not advance.
                        if (string.IsNullOrEmpty(id)) {
                            FireNoAvailableRecord();
                            break;
                        }
                        if (id == prevId) {
                            break;
                        }
                        prevId = id;
                        if (!IsLoaded(id)) {
                            FireLoadNeeded(id);
                        }
                    }
                } catch (Exception ex) {
                    SetError(context, ex);
                }
            } finally {
                _importing = false;
            }
            return true;
        }

        /// <summary>
        /// The base loads nothing and reports failure.
        /// </summary>
        public virtual bool Load(string id) {
            return false;
        }

        /// <summary>
        /// An empty id makes each ImportAll pass end at once and raise NoAvailableRecord.
        /// </summary>
        public virtual string GetNextRecordId(ServerProcessContext context) {
            return "";
        }

        #region Logging
        private static readonly ILog Log = LogManager.GetLogger(typeof(Import));
        #endregion
    }
}
