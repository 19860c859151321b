// Stand-in for the Qualerex rules engine: a small working one. A repository is a folder of rule set
// files (<name>.xml); a rule set holds rules that each select rows of a table of the data container by a
// DataTable filter and set a column to a value:
//   <RuleSet><Rule table="SPS" filter="PRIORITY IS NULL" column="PRIORITY" value="1"/></RuleSet>
// A rule with parameter="Name" instead of column sets that entry of the caller's parameters to its value
// when the filter selects a row.
// The folder of the "FullDataSetContainer" repository is the setting RulesEngine.RuleSetFolder
// (appSettings), by default rules/ beside the program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Qualerex.RulesEngine
{
    public class RuleSetRepositoryDefinition
    {
        public RuleSetRepositoryDefinition(string name, string folder) { Name = name; Folder = folder; }
        public string Name { get; }
        public string Folder { get; }
    }

    public static class _RuleSetMain
    {
        public static Dictionary<string, RuleSetRepositoryDefinition> RuleSetRepositoryDefinitions { get; } = new Dictionary<string, RuleSetRepositoryDefinition>
        {
            ["FullDataSetContainer"] = new RuleSetRepositoryDefinition("FullDataSetContainer",
                ConfigurationManager.AppSettings["RulesEngine.RuleSetFolder"] ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "rules"))
        };
    }

    public class Rule
    {
        public string Table { get; set; }
        public string Filter { get; set; }
        public string Column { get; set; }
        public string Value { get; set; }
        public string Parameter { get; set; }
    }

    /// <summary>Reads rule sets from their XML files.</summary>
    public class RuleSetSerializer
    {
        public List<Rule> Deserialize(string path)
        {
            return XDocument.Load(path).Root.Elements("Rule").Select(r => new Rule
            {
                Table = (string)r.Attribute("table"),
                Filter = (string)r.Attribute("filter"),
                Column = (string)r.Attribute("column"),
                Value = (string)r.Attribute("value"),
                Parameter = (string)r.Attribute("parameter")
            }).ToList();
        }
    }

    /// <summary>Runs named rule sets of a repository on a data container.</summary>
    public class RuleSetExecutionWorker<T>
    {
        private readonly RuleSetRepositoryDefinition repository;
        private readonly RuleSetSerializer serializer;
        public RuleSetExecutionWorker(RuleSetRepositoryDefinition repository, RuleSetSerializer serializer) { this.repository = repository; this.serializer = serializer; }

        /// <summary>True when every named rule set was found and ran; a missing set or a failing rule gives false.</summary>
        public bool ExecuteRuleSets(string[] ruleSetNames, T container)
        {
            return ExecuteRuleSets(ruleSetNames, container, null);
        }

        /// <summary>Runs one named rule set; its parameter rules write into parameters.</summary>
        public bool ExecuteRuleSets(string ruleSetName, T container, Dictionary<string, object> parameters)
        {
            return ExecuteRuleSets(new[] { ruleSetName }, container, parameters);
        }

        private bool ExecuteRuleSets(string[] ruleSetNames, T container, Dictionary<string, object> parameters)
        {
            if (ruleSetNames == null) return true;
            var tables = Tables(container).ToList();
            bool ok = true;
            foreach (string name in ruleSetNames)
            {
                string path = Path.Combine(repository.Folder, name + ".xml");
                if (!File.Exists(path)) { ok = false; continue; }
                foreach (Rule rule in serializer.Deserialize(path))
                {
                    try
                    {
                        if (rule.Parameter != null)
                        {
                            if (parameters != null && tables.Any(t => t.TableName == rule.Table && t.Select(rule.Filter ?? "").Length > 0))
                                parameters[rule.Parameter] = rule.Value;
                            continue;
                        }
                        foreach (DataTable t in tables.Where(t => t.TableName == rule.Table && t.Columns.Contains(rule.Column)))
                            foreach (DataRow r in t.Select(rule.Filter ?? ""))
                                r[rule.Column] = rule.Value == null ? (object)DBNull.Value : Convert.ChangeType(rule.Value, t.Columns[rule.Column].DataType);
                    }
                    catch (Exception e) when (e is EvaluateException || e is SyntaxErrorException || e is FormatException || e is InvalidCastException || e is ArgumentException)
                    {
                        ok = false;
                    }
                }
            }
            return ok;
        }

        /// <summary>The tables of the container: a DataSet, or the data sets its public members hold.</summary>
        private static IEnumerable<DataTable> Tables(object container)
        {
            if (container is DataSet ds) return ds.Tables.Cast<DataTable>();
            if (container is DataTable dt) return new[] { dt };
            var sets = new List<DataSet>();
            foreach (MemberInfo m in container.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
            {
                object v = m is PropertyInfo p && p.GetIndexParameters().Length == 0 ? p.GetValue(container, null) : m is FieldInfo f ? f.GetValue(container) : null;
                if (v is DataSet s) sets.Add(s);
                else if (v is IEnumerable e && !(v is string)) sets.AddRange(e.OfType<DataSet>());
            }
            if (container is IEnumerable items) sets.AddRange(items.OfType<DataSet>());
            return sets.Distinct().SelectMany(s => s.Tables.Cast<DataTable>());
        }
    }
}

namespace Qualerex.RulesEngine.Client { internal static class NamespaceMarker { } }
