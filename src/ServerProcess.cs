/*
 * Runs one import pipeline. An Import produces records, each loaded record passes through the
 * Transformers chain, and Indexers are validated with the rest. Start validates the parts,
 * prepares each transformer with a shared context and subscribes to the import's events before
 * starting it. Stop reverses this by stopping the import, unsubscribing and releasing the
 * transformers' context. Records arrive through the RecordLoaded handler, which reuses the context
 * from Start for every record.
 */
using System;
using System.Xml.Serialization;
using BelneVo.Core.Classes;
using BelneVo.Core.Common.Exceptions;
using BelneVo.Importer.Transformers;
using log4net;

namespace BelneVo.Importer
{
    [Serializable]
    public sealed class ServerProcess : ExtensionWithErrorSupport
    {
        #region XML serializable properties

        private static readonly ILog Log = LogManager.GetLogger(typeof (ServerProcess));
        private Import _import;
        /// <summary>
        /// Created by each Start and shared by the record handler and Stop.
        /// </summary>
        private ServerProcessContext _context;

        [XmlAttribute]
        public bool StopOnNoAvailableRecord { get; set; }

        /// <summary>
        /// Setting the same instance does nothing. A new import is re-parented to this process and
        /// a node change is raised.
        /// </summary>
        public Import Import
        {
            get { return _import; }
            set
            {
                if (_import == value) return;
                _import = value;
                if (_import != null) _import.Parent = this;
                InvokeNodeChanged(this, new NodeChangedArgs());
            }
        }

        public TransformerList Transformers { get; set; }

        public IndexerList Indexers { get; set; }
        
        #endregion

        public ServerProcess()
        {
            Transformers = new TransformerList(this);
            Indexers = new IndexerList(this);
        }

        /// <summary>
        /// Checks the import, then each transformer, then each indexer, and stops at the first
        /// failure. A missing import throws RequiredPropertyException instead of returning false.
        /// </summary>
        public bool Validate(ServerProcessContext context)
        {
            Log.Debug("Validating server process");
            if (Import == null)
            {
                Log.Debug("Validating importer");
                throw new RequiredPropertyException(context, this, "No importer specified.");
            }

            if (!Import.Validate(context)) return false;

            foreach (var transformer in Transformers)
            {
                Log.Debug("Validating transformer " + transformer.Name);
                if (!transformer.Validate(context)) return false;
            }

            foreach (var indexer in Indexers)
            {
                Log.Debug("Validating indexer " + indexer.Name);
                if (!indexer.Validate(context)) return false;
            }

            return true;
        }

        /// <summary>
        /// Any exception is logged and reported as false. That includes the exception from a
        /// missing import, or a root node that is not a ServerConfig.
        /// </summary>
        public bool Start()
        {
            try
            {
                _context = new ServerProcessContext
                               {
                                   ServerProcess = this,
                                   ServerConfig = (ServerConfig) Tree.AbstractRootNode
                               };
                if (!Validate(_context)) return false;

                Log.Info("Starting ServerProcess: " + Name);

                foreach (var transformer in Transformers)
                {
                    // Transformers get the context before the import starts, so they are ready for
                    // the first record.
                    transformer.InitContext(_context);
                }

                // Handlers are added on every Start and removed again by Stop.
                Import.LoadNeeded += ImporterLoadNeeded;
                Import.LoadCompleted += ImporterLoadCompleted;
                Import.RecordLoaded += ImporterRecordLoaded;
                Import.NoAvailableRecord += ImporterNoAvailableRecord;

                // Init runs before Start, after the handlers are attached, so events raised during
                // startup are handled.
                Import.Init(_context);
                Import.Start();

                return true;
            }
            catch (Exception ex)
            {
                Log.Error("", ex);
            }
            return false;
        }

        #region Import events

        private void ImporterLoadNeeded(Import import, string id, ref bool cancel)
        {
            Log.Info("LoadNeeded " + id);
        }

        private void ImporterLoadCompleted(Import import, string id)
        {
            Log.Info("LoadCompleted " + id);
        }

        /// <summary>
        /// Returns false when Start has not created a context. Otherwise it loads the record into
        /// the context and returns the chain's result.
        /// </summary>
        private bool ImporterRecordLoaded(Import import, string id, ResultRecord record)
        {
            Log.Info("RecordLoaded " + id);
            if (_context == null) return false;
            _context.InitRecord(record);
            if (Transformers.Transform(_context))
            {
                Log.Info("Transform completed successfully.");
                return true;
            }

            Log.Error("Transform failed.");
            return false;
        }

        private void ImporterNoAvailableRecord(Import import)
        {
            Log.Info("NoAvailableRecord");
            // May stop the whole process from inside the import's own event.
            if (StopOnNoAvailableRecord) Stop();
        }

        #endregion

        /// <summary>
        /// The import is stopped before its handlers are detached. Transformers then get
        /// DoneContext with the context from the last Start.
        /// </summary>
        public void Stop()
        {
            if (Import != null)
            {
                Import.Stop();
                Import.LoadNeeded -= ImporterLoadNeeded;
                Import.LoadCompleted -= ImporterLoadCompleted;
                Import.RecordLoaded -= ImporterRecordLoaded;
                Import.NoAvailableRecord -= ImporterNoAvailableRecord;
            }

            foreach (var transformer in Transformers)
            {
                transformer.DoneContext(_context);
            }

            Log.Info("ServerProcess stopped: " + Name);
        }

        /// <summary>
        /// Replaces Transformers with the standard chain in order: init, category mapping, property
        /// mapping, file resolving, conversion and full-text. After these come storage
        /// (MySqlTransformer unless one is given) and done. Always returns true.
        /// </summary>
        public bool CreateDefaultTransformers(Transformer customStorageTransformer)
        {
            var storageTransformer = customStorageTransformer ?? new MySqlTransformer();

            var transformers = new TransformerList();
            transformers.Add(new InitTransformer());
            transformers.Add(new CategoryMappingTransformer());
            transformers.Add(new PropertyMappingTransformer());
            transformers.Add(new FileResolverTransformer());
            transformers.Add(new ConverterTransformer());
            transformers.Add(new FullTextTransformer());
            transformers.Add(storageTransformer);
            transformers.Add(new DoneTransformer());
            Transformers = transformers;

            return true;
        }

        /// <summary>
        /// False when no import is set.
        /// </summary>
        public bool IsRunning()
        {
            return Import != null && Import.IsRunning();
        }
    }
}
