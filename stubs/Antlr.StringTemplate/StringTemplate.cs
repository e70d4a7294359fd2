// Stand-in for Antlr.StringTemplate, the C# port of StringTemplate 3, which no package registry
// serves. It holds only what BelneVo.Importer calls and hands the rendering on to StringTemplate 4
// (Domemtech.StringTemplate4), with $...$ delimiters.
using System;
using System.IO;

namespace Antlr.StringTemplate
{
    /// <summary>
    /// A group of templates: the files name + ".st" under the root folder; a null root is the
    /// program's folder.
    /// </summary>
    public class StringTemplateGroup
    {
        private readonly string _rootDir;

        public StringTemplateGroup(string name, string rootDir)
        {
            _rootDir = rootDir ?? AppDomain.CurrentDomain.BaseDirectory;
        }

        public bool IsDefinedInThisGroup(string name)
        {
            return File.Exists(GetFileName(name));
        }

        public StringTemplate GetInstanceOf(string name)
        {
            var fileName = GetFileName(name);
            return File.Exists(fileName) ? new StringTemplate(File.ReadAllText(fileName)) : null;
        }

        private string GetFileName(string name)
        {
            return Path.Combine(_rootDir, name + ".st");
        }
    }

    public class StringTemplate
    {
        private readonly Antlr4.StringTemplate.Template _template;

        public StringTemplate(string template)
        {
            _template = new Antlr4.StringTemplate.Template(template, '$', '$');
        }

        public void SetAttribute(string name, object value)
        {
            _template.Add(name, value);
        }

        public void RemoveAttribute(string name)
        {
            _template.Remove(name);
        }

        public override string ToString()
        {
            return _template.Render();
        }
    }
}
