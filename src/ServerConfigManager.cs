/*
 * Manages ServerConfig files, giving its base a null argument and a file-dialog filter for
 * *.ServerConfig or all files.
 */
namespace BelneVo.Importer {
    using BelneVo.Core.Configuration;
    using BelneVo.Core.Interfaces;

    public class ServerConfigManager : ConfigManager<ServerConfig> {
        public ServerConfigManager() : base(null) { }

        public override string FileNameFilter {
            get { return "Server config (*.ServerConfig)|*.ServerConfig|All files (*.*)|*.*"; }
        }
    }
}
