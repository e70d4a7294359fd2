using System;
using System.Linq;
using System.Threading;
using log4net.Config;

namespace BelneVo.Importer
{
    /// <summary>
    /// Starts every server process of the .ServerConfig file named by the first argument and stays
    /// up while any of them runs.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            BasicConfigurator.Configure();
            var config = new ServerConfigManager().Load(args[0]);
            foreach (var serverProcess in config.ServerProcesses)
            {
                serverProcess.Start();
            }

            while (config.ServerProcesses.Any(serverProcess => serverProcess.IsRunning()))
            {
                Thread.Sleep(1000);
            }
        }
    }
}
