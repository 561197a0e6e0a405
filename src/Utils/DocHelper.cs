/*
 * Reads the XML documentation file that sits beside the executing assembly and reports its method
 * entries, those whose name starts with "M:". ExportApiMarkdown writes them as a Markdown table to
 * api.md, and PrintApiDocsFromXml prints them to the console. The two methods share no state, and
 * each loads the XML itself, so they can be called in any order. If the file is absent, the export
 * returns without output, while the printer reports it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Text;

namespace Utils
{
    public class DocHelper
    {
        public static void ExportApiMarkdown()
        {
            string path = Assembly.GetExecutingAssembly().Location;
            // The documentation file must sit beside the assembly with the same base name, e.g.
            // XVIHIDLib.dll and XVIHIDLib.xml.
            string xmlPath = Path.ChangeExtension(path, ".xml");
            if (!File.Exists(xmlPath))
            {
                return;
            }

            XmlDocument doc = new XmlDocument();
            doc.Load(xmlPath);

            StringBuilder md = new StringBuilder();
            md.AppendLine("# API 文档");
            md.AppendLine();
            md.AppendLine("| 类型 | 成员 | 参数 | 返回值 | 说明 |");
            md.AppendLine("| ---- | ---- | ---- | ------ | ---- |");

            foreach (XmlNode member in doc.SelectNodes("//member"))
            {
                string name = member.Attributes["name"].Value;
                // Type, property, field and event entries are skipped, so each table row is a
                // method.
                if (!name.StartsWith("M:")) continue;
                
                // 简化成员名称显示
                string signature = name.Substring(name.IndexOf(':') + 1);
                // For example, "M:Utils.DocHelper.Foo(System.Byte[],System.Int32@)" gives the
                // signature "Utils.DocHelper.Foo(System.Byte[],System.Int32@)", and this line
                // gives "Utils.DocHelper.Foo".
                string methodName = signature.Split('(')[0];
                // The segment before the method name is the short name of its declaring type.
                string declaringType = methodName.Split('.').Reverse().Skip(1).FirstOrDefault() ?? "";
                // Keeps only the last segment, "Foo".
                methodName = methodName.Split('.').Last();

                // 处理方法名称中的括号
                string paramTypes = "";
                // A parameterless method's ID has no parentheses, so the parameter column stays
                // empty.
                if (signature.Contains("("))
                {
                    paramTypes = signature.Split('(')[1].TrimEnd(')');
                }
                
                var summaryNode = member.SelectSingleNode("summary");
                // A missing summary becomes an empty cell instead of failing.
                string summary = summaryNode?.InnerText.Trim() ?? "";
                // A row is one line, so the summary's line breaks fold into spaces and its pipes are
                // escaped.
                summary = string.Join(" ", summary.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)).Replace("|", "\\|");
                
                var returnNode = member.SelectSingleNode("returns");
                string returns = returnNode?.InnerText.Trim() ?? "";

                string parameters = "";
                if (!string.IsNullOrEmpty(paramTypes))
                {
                    string[] types = paramTypes.Split(',');
                    for (int i = 0; i < types.Length; i++)
                    {
                        string type = types[i].Trim();
                        string prefix = "";
                        string typeName = type;
                        // In documentation IDs, a trailing "@" marks a by-reference parameter,
                        // shown here with a "ref " prefix.
                        if (type.EndsWith("@"))
                        {
                            prefix = "ref ";
                            typeName = type.Substring(0, type.Length - 1);
                        }
                        // Tracing the example, "System.Int32@" becomes "`ref int`" and
                        // "System.Byte[]" becomes "`byte[]`".
                        typeName = typeName.Replace("System.", "").Replace("Byte", "byte").Replace("Int32", "int");
                        parameters += "`" + prefix + typeName + "`, ";
                    }
                    // Removes the ", " left after the last parameter, giving "`byte[]`, `ref
                    // int`".
                    parameters = parameters.TrimEnd(',', ' ');
                }

                md.AppendLine($"| {declaringType} | `{methodName}` | {parameters} | {returns} | {summary} |");
            }

            // Written relative to the current working directory, replacing any earlier api.md.
            File.WriteAllText("api.md", md.ToString());
            Console.WriteLine("api.md 已生成");
        }

        public static void PrintApiDocsFromXml()
        {
            string path = Assembly.GetExecutingAssembly().Location;
            string xmlPath = Path.ChangeExtension(path, ".xml");
            if (!File.Exists(xmlPath))
            {
                Console.WriteLine("XML document not found.");
                return;
            }

            XmlDocument doc = new XmlDocument();
            doc.Load(xmlPath);

            Console.WriteLine("API 文档:");

            foreach (XmlNode member in doc.SelectNodes("//member"))
            {
                string name = member.Attributes["name"].Value;
                if (name.StartsWith("M:"))
                {
                    string methodName = name.Substring(name.IndexOf(':') + 1);
                    methodName = methodName.Split('(')[0];
                    methodName = methodName.Split('.').Last();
                    
                    // Null when there is no summary or returns element, which is why the lines
                    // below check with IsNullOrEmpty.
                    string summary = member.SelectSingleNode("summary")?.InnerText.Trim();
                    string returns = member.SelectSingleNode("returns")?.InnerText.Trim();
                    // Unlike the Markdown export, this uses the documented parameter names and
                    // descriptions rather than the types in the ID.
                    var paramNodes = member.SelectNodes("param");
                    
                    Console.WriteLine($"方法: {methodName}");
                    if (!string.IsNullOrEmpty(summary))
                        Console.WriteLine($"  描述: {summary}");
                    if (paramNodes != null && paramNodes.Count > 0)
                    {
                        Console.Write("  参数:");
                        foreach (XmlNode param in paramNodes)
                        {
                            // All parameters share one line, each followed by ", ".
                            Console.Write($"{param.Attributes["name"].Value} ({param.InnerText.Trim()}), ");
                        }
                        Console.WriteLine();
                    }
                    if (!string.IsNullOrEmpty(returns))
                        Console.WriteLine($"  返回值: {returns}");
                    // A blank line separates one method's block from the next.
                    Console.WriteLine();
                }
            }
        }
    }
}
