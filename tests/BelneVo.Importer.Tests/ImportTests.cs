/*
 * Integration tests for the import pipeline, plus unit tests for single transformers and for
 * process validation. CopyExample builds a private copy of the examples folder whose config points
 * at that copy and at the test database. The tests then load that config with ServerConfigManager,
 * recreate the tables, run Start and check both the database rows and the source and completed
 * folders. The program folder's processed ids file is shared between runs, so CopyExample deletes
 * it before each run.
 */
using System;
using System.IO;
using System.Linq;
using BelneVo.Core.Classes;
using BelneVo.Core.Common;
using BelneVo.Core.Common.Exceptions;
using BelneVo.Importer.Importers;
using BelneVo.Importer.PropertyTypes;
using BelneVo.Importer.Transformers;
using Xunit;

namespace BelneVo.Importer.Tests
{
    public class ImportTests
    {
        /// <summary>
        /// A copy of examples/ whose config points at the copy and at the test database.
        /// </summary>
        private static string CopyExample()
        {
            var folder = TestSupport.NewFolder();
            foreach (var file in Directory.GetFiles(TestSupport.ExamplesFolder, "*", SearchOption.AllDirectories))
            {
                // ExamplesFolder has no trailing separator, so the remainder keeps its leading
                // one: examples/source/octavia.png becomes folder/source/octavia.png.
                var target = folder + file.Substring(TestSupport.ExamplesFolder.Length);
                // File.Copy does not create folders, so each file's subfolder is created first.
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }

            var configFile = Path.Combine(folder, "example.ServerConfig");
            // Only the exact quoted tokens "source" and "completed" are replaced, with absolute
            // paths into the copy. The match on Database=belnevo; includes the semicolon, so a
            // config already naming belnevo_test is left as it is.
            File.WriteAllText(configFile, File.ReadAllText(configFile)
                .Replace("\"source\"", "\"" + Path.Combine(folder, "source") + "\"")
                .Replace("\"completed\"", "\"" + Path.Combine(folder, "completed") + "\"")
                .Replace("Database=belnevo;", "Database=belnevo_test;"));
            // Removes processed ids left by earlier tests, so the lists asserted later hold only
            // what this run adds.
            foreach (var file in Directory.GetFiles(Utils.GetFolder(), "*ProcessedRecordIds.txt")) File.Delete(file);
            return configFile;
        }

        [Fact]
        public void StartImportsTheExampleAndSkipsProcessedFilesAfterARestart()
        {
            var configFile = CopyExample();
            var folder = Path.GetDirectoryName(configFile);
            var config = new ServerConfigManager().Load(configFile);
            // Drops and recreates the record table and the first category's table, so row counts
            // start from zero.
            TestSupport.CreateTables(config.Categories[0]);

            Assert.True(config.ServerProcesses[0].Start());

            // The process stops itself once the source is dry; the unmapped boat is refused.
            Assert.False(config.ServerProcesses[0].IsRunning());
            // Rows are ordered by rec_id, which gives the order in which the records were stored.
            var rows = TestSupport.Query("SELECT r.rec_title, r.rec_fulltext, c.Price, c.Fuel, c.Photo FROM record r JOIN Car c ON c.rec_id = r.rec_id ORDER BY r.rec_id");
            Assert.Equal(new[] {"Skoda Octavia 1.9 TDI", "Skoda Fabia 1.2"}, rows.Select(row => (string) row[0]));
            // The full text holds property tokens of the form name_value.
            Assert.Contains("Fuel_diesel", (string) rows[0][1]);
            Assert.Equal(185000L, Convert.ToInt64(rows[0][2]));
            Assert.Equal(1L, Convert.ToInt64(rows[0][3]));
            // The photo column holds the bytes of the source image, while the image file itself
            // moves to completed (next two asserts).
            Assert.Equal(File.ReadAllBytes(Path.Combine(TestSupport.ExamplesFolder, "source", "octavia.png")), (byte[]) rows[0][4]);
            Assert.True(File.Exists(Path.Combine(folder, "completed", "octavia.png")));
            Assert.False(File.Exists(Path.Combine(folder, "source", "octavia.png")));
            // Single also asserts that exactly one processed ids file exists.
            var processed = Directory.GetFiles(Utils.GetFolder(), "*ProcessedRecordIds.txt").Single();
            // Only the first file is listed, so a file whose record was refused is not recorded as
            // processed.
            Assert.Equal(new[] {"01-cars.xml"}, File.ReadAllLines(processed));

            // Started again, the same process stores a new car once and refuses a car whose photo is missing.
            File.WriteAllText(Path.Combine(folder, "source", "03-cars.xml"), CarList("Skoda Superb"));
            File.WriteAllText(Path.Combine(folder, "source", "04-cars.xml"), CarList("Skoda Yeti", "file:///missing.png"));
            // The same process object can start again after it has stopped itself.
            Assert.True(config.ServerProcesses[0].Start());
            Assert.Equal(new[] {"Skoda Octavia 1.9 TDI", "Skoda Fabia 1.2", "Skoda Superb"},
                         TestSupport.Query("SELECT rec_title FROM record ORDER BY rec_id").Select(row => (string) row[0]));
            // 04-cars.xml is missing from the list because its record failed on the missing photo.
            Assert.Equal(new[] {"01-cars.xml", "03-cars.xml"}, File.ReadAllLines(processed));

            // A fresh load from disk stands for a restart: the count stays 3, so the listed files
            // are not stored a second time.
            var restarted = new ServerConfigManager().Load(configFile);
            Assert.True(restarted.ServerProcesses[0].Start());
            Assert.Equal(3, TestSupport.Query("SELECT rec_id FROM record").Count);
        }

        /// <summary>
        /// Builds a file with a single record in the category auta-osobni, holding only Title and
        /// Photo; the photo defaults to an empty field.
        /// </summary>
        private static string CarList(string title, string photo = "")
        {
            return "<ArrayOfResultRecord><ResultRecord CategoryId=\"auta-osobni\"><ResultFields>" +
                   "<ResultField PropertyName=\"Title\">" + title + "</ResultField>" +
                   "<ResultField PropertyName=\"Photo\">" + photo + "</ResultField></ResultFields></ResultRecord></ArrayOfResultRecord>";
        }

        [Fact]
        public void ASavedConfigLoadsBackWithItsExtensionsAndNoExtraDefaultFields()
        {
            var configFile = CopyExample();
            var manager = new ServerConfigManager();

            // Round trip: a saved config must load back with the same shape.
            manager.Save(manager.Load(configFile), configFile);
            var config = manager.Load(configFile);

            // Eight properties means saving and loading added no default fields to the category.
            Assert.Equal(8, config.Categories[0].Properties.Count);
            Assert.IsType<ListProperty>(config.Categories[0].Properties.FindByName("Fuel"));
            var process = config.ServerProcesses[0];
            // After loading, the tree's root node is the config object itself.
            Assert.Same(config, process.Tree.AbstractRootNode);
            Assert.EndsWith("source", ((ResultRecordListImporter) process.Import).SourceFolder);
            // The transformer names must come back in pipeline order.
            Assert.Equal(new[] {"Init", "CategoryMapping", "PropertyMapping", "FileResolver", "Converter", "FullText", "Storage", "Done"},
                         process.Transformers.Select(t => t.Name));
            Assert.IsType<MySqlTransformer>(process.Transformers.FindByName("Storage"));
        }

        [Fact]
        public void AnUnmappedCategoryIsRefusedWithItsId()
        {
            var config = new ServerConfig();
            config.Categories.Add(new Category {Id = "car", Name = "Car"});
            // With the mapper form turned off, the test expects the unmapped id to come out as an
            // exception.
            var transformer = new CategoryMappingTransformer {ShowMapperFormOnError = false};
            // Maps the source id cars to the category id car; boats has no entry.
            transformer.Mapping.Add("cars", "car");
            var context = new ServerProcessContext {ServerConfig = config};
            context.InitRecord(new ResultRecord {CategoryId = "boats"});

            var ex = Assert.Throws<InvalidParameterException>(() => transformer.Transform(context));
            Assert.Equal("Record category is not mapped: boats", ex.Message);
        }

        [Fact]
        public void AMissingResolvedFileFailsThePropertyAndIsNotMoved()
        {
            // The resolver's context needs a process whose importer has a SourceFolder; a new
            // empty folder guarantees the file is missing.
            var process = new ServerProcess {Import = new ResultRecordListImporter {SourceFolder = TestSupport.NewFolder()}};
            var context = new ServerProcessContext {ServerProcess = process};
            context.InitRecord(new ResultRecord());
            var photo = new ImageProperty {Name = "Photo", Value = "file:///missing.png"};
            // The log is captured before the transform so that the logged FileNotFoundException
            // can be checked.
            var log = TestSupport.CaptureLog();

            // A failed lookup returns false, leaves the value unchanged and adds nothing to the
            // resolved names, so nothing is moved later.
            Assert.False(new FileResolverTransformer().TransformProperty(context, photo));
            Assert.Equal("file:///missing.png", photo.Value);
            Assert.Empty(context.ResolvedFileNames);
            Assert.Contains(log.GetEvents(), e => e.ExceptionObject is FileNotFoundException);
        }

        [Fact]
        public void ValidateRefusesAProcessWithoutImporterOrCategoryMapping()
        {
            var config = new ServerConfig();
            var process = new ServerProcess();
            config.ServerProcesses.Add(process);
            var context = new ServerProcessContext {ServerConfig = config, ServerProcess = process};

            // Validation runs in three stages here: without an importer it fails, with an empty
            // category mapping it fails, and with a mapping to an unknown category id it fails.
            Assert.Throws<RequiredPropertyException>(() => process.Validate(context));
            // An invalid process makes Start return false instead of throwing.
            Assert.False(process.Start());

            process.Import = new ResultRecordListImporter();
            process.Transformers.Add(new CategoryMappingTransformer());
            Assert.Throws<RequiredPropertyException>(() => process.Validate(context));

            ((CategoryMappingTransformer) process.Transformers[0]).Mapping.Add("cars", "no-such-category");
            Assert.Throws<RequiredPropertyException>(() => process.Validate(context));
        }
    }
}
