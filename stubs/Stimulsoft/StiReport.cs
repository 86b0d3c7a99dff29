// Stand-in for the Stimulsoft Reports engine (Stimulsoft.Report.StiReport), not the original library.
// It reads a plain .mrt template (XML with a ReportName element), shows its text as the "designer"
// and shows the registered data in a plain preview window for printing.
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Stimulsoft.Report
{
    public class StiReport
    {
        private readonly List<KeyValuePair<string, object>> data = new List<KeyValuePair<string, object>>();

        public string ReportName { get; set; }
        public string TemplateText { get; private set; }

        public void Load(string path)
        {
            if (!File.Exists(path))
                throw new FileNotFoundException("报表模板不存在: " + path, path);
            TemplateText = File.ReadAllText(path);
            ReportName = null;
            try
            {
                var el = XDocument.Parse(TemplateText).Descendants("ReportName").FirstOrDefault();
                if (el != null && el.Value.Trim().Length > 0) ReportName = el.Value.Trim();
            }
            catch (System.Xml.XmlException) { }
            if (ReportName == null)
                ReportName = Path.GetFileNameWithoutExtension(path.Replace('\\', '/'));
        }

        public void RegData(string name, object dataSource)
        {
            data.RemoveAll(kv => kv.Key == name);
            data.Add(new KeyValuePair<string, object>(name, dataSource));
        }

        /// <summary>
        /// Shows the template as read-only text in a modal window, unlike Stimulsoft, whose Design
        /// opens the report designer for editing.
        /// </summary>
        public void Design()
        {
            using (var form = new Form { Text = "报表设计 - " + ReportName, Width = 700, Height = 500 })
            {
                var text = new TextBox
                {
                    Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false,
                    Dock = DockStyle.Fill, Text = TemplateText ?? ""
                };
                form.Controls.Add(text);
                form.Shown += (s, e) => text.Select(0, 0);
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Lists each registered table in a grid and ignores the template's layout, unlike
        /// Stimulsoft, whose Show renders the report from the template.
        /// </summary>
        public void Show()
        {
            var form = new Form { Text = ReportName ?? "报表", Width = 800, Height = 600 };
            var panel = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown,
                WrapContents = false, AutoScroll = true
            };
            foreach (var kv in data)
            {
                var tables = new List<DataTable>();
                if (kv.Value is DataTable) tables.Add((DataTable)kv.Value);
                else if (kv.Value is DataSet) tables.AddRange(((DataSet)kv.Value).Tables.Cast<DataTable>());
                foreach (var t in tables)
                {
                    string label = kv.Value is DataSet ? kv.Key + "." + t.TableName : kv.Key;
                    panel.Controls.Add(new Label { Text = label, AutoSize = true, Font = new Font(form.Font, FontStyle.Bold) });
                    panel.Controls.Add(new DataGridView
                    {
                        DataSource = t, ReadOnly = true, AllowUserToAddRows = false,
                        Width = 760, Height = 250
                    });
                }
            }
            form.Controls.Add(panel);
            form.Show();
        }
    }
}
