/*
 * Helpers shared by the tests. They find the examples folder above the program folder, make unique
 * temp folders and recreate tables from the schema files in the program folder. Execute and Query
 * each open their own connection to the test database. CaptureLog sends log4net events to memory
 * so that a test can inspect them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BelneVo.Core.Common;
using log4net.Appender;
using log4net.Config;
using MySqlConnector;
using Xunit;

// The tests share the test database and the program folder's processed ids file.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelneVo.Importer.Tests
{
    internal static class TestSupport
    {
        /// <summary>
        /// The same test database that CopyExample writes into the copied config.
        /// </summary>
        public const string ConnectionString = "Server=localhost;Database=belnevo_test;User ID=belnevo;Password=belnevo";

        public static string ExamplesFolder
        {
            get
            {
                var folder = Utils.GetFolder();
                while (!Directory.Exists(Path.Combine(folder, "examples"))) folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
                return Path.Combine(folder, "examples");
            }
        }

        public static string NewFolder()
        {
            // The N format gives a GUID without hyphens, so every call names a new folder.
            var folder = Path.Combine(Path.GetTempPath(), "belnevo-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Drops the record table and the category's table and creates them from the schema.
        /// </summary>
        public static void CreateTables(Category category)
        {
            // The category's table is dropped by its Name, which must therefore match the table
            // name that the DDL creates.
            Execute("DROP TABLE IF EXISTS `record`, `" + category.Name + "`");
            // Utils.GetFolder is joined without a separator, so its result must end with one.
            Execute(File.ReadAllText(Utils.GetFolder() + "Schema/record.sql"));
            Execute(category.GenerateDdl(Utils.GetFolder() + "Schema/category.sql"));
        }

        public static void Execute(string sql)
        {
            using (var connection = new MySqlConnection(ConnectionString))
            {
                connection.Open();
                new MySqlCommand(sql, connection).ExecuteNonQuery();
            }
        }

        public static List<object[]> Query(string sql)
        {
            var rows = new List<object[]>();
            using (var connection = new MySqlConnection(ConnectionString))
            {
                connection.Open();
                using (var reader = new MySqlCommand(sql, connection).ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        // GetValues fills the array in column order and puts DBNull.Value for SQL
                        // NULL.
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }

        public static MemoryAppender CaptureLog()
        {
            var appender = new MemoryAppender();
            // Attaches the appender to log4net's root, so events from any logger are captured;
            // each call adds one more appender.
            BasicConfigurator.Configure(appender);
            return appender;
        }
    }
}
