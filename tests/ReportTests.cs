/*
 * Checks with xUnit that the form and RtfEditor fill the report. Each field's value must land
 * where its token stood in the embedded template, a replacement must leave the title as it was,
 * and gradient rows must go between the markers with every second row shaded. A buffer without the
 * end marker must stay unchanged and print a console message. GradientRegion runs
 * InsertGradientRows on a new editor and returns the text between the two markers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ScaleUpConverter.Tests
{
    public class ReportTests
    {
        [Fact]
        public void FormSavesEachValueWhereItsTokenStood()
        {
            string FileName = Path.GetTempFileName();
            Dictionary<string, string> Values = new Dictionary<string, string>();
            using (ConverterForm Form = new ConverterForm())
            {
                foreach (FieldInfo Token in typeof(RtfEditor).GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    string Name = (string)Token.GetValue(null);
                    // The form has no box for the _Gradient tokens, and Find(...).Single() throws
                    // unless exactly one control carries each remaining token.
                    if (!Token.Name.StartsWith("_Gradient"))
                    {
                        // Distinct values "#10", "#11" and so on, so each one can be found in the
                        // report.
                        Values[Name] = "#" + (10 + Values.Count);
                        Form.Controls.Find(Name, true).Single().Text = Values[Name];
                    }
                }
                DataGridView Gradient = Form.Controls.OfType<DataGridView>().Single();
                Gradient.Rows.Add("3.5", "2.25", "95", "5");
                Gradient.Rows.Add("10", "4", "5", "95");
                Form.SaveReport(FileName);
            }
            string Report = File.ReadAllText(FileName);
            string Template = new StreamReader(typeof(RtfEditor).Assembly.GetManifestResourceStream("ScaleUpConverter.Resources.MethodTransferTemplate.rtf")).ReadToEnd();
            int Last = -1;
            // Sorting by token position in the template and requiring each value to appear after
            // the one before checks that each value replaced its own token.
            foreach (KeyValuePair<string, string> Value in Values.OrderBy(Pair => Template.IndexOf(Pair.Key)))
            {
                Assert.True(Report.IndexOf(Value.Value) > Last, Value.Key);
                Last = Report.IndexOf(Value.Value);
            }
            Assert.Contains("steps: 2\\par", Report);
            // The second row traced: step 2, HPLC time "10" as 10.00, 5 and 95, then UHPLC time
            // "4" as 4.00, 5 and 95.
            Assert.Contains("\\intbl 2\\cell 10.00\\cell 5\\cell 95\\cell 4.00\\cell 5\\cell 95\\cell", Report);
            Assert.DoesNotMatch("_[01]_[0-9]+_[0-9]", Report);
        }

        [Fact]
        public void ReplacementsLeaveTheTitleAsItWas()
        {
            string FileName = Path.GetTempFileName();
            using (RtfEditor Editor = new RtfEditor())
            {
                // "transfer" occurs in the title, yet the assertion below requires that the title
                // is unchanged.
                Editor.ReplaceValue("transfer", "X");
                Editor.SaveReportAs(FileName);
            }
            Assert.Contains("Method transfer report", File.ReadAllText(FileName));
        }

        [Fact]
        public void GradientRowsAlternateInTableOrder()
        {
            GradientTable Steps = new GradientTable();
            // An empty table leaves only a newline between the markers.
            Assert.Equal("\n", GradientRegion(Steps));
            for (int i = 0; i < 3; i++)
            {
                Steps.Add(new GradientLine { HPLCTime = i + 3.5, UHPLCTime = i, GradientA = 10 * i, GradientB = 100 - 10 * i });
            }
            // Three rows end in "\row", so splitting yields four parts, the last one following the
            // final row.
            string[] Rows = GradientRegion(Steps).Split(new string[] { "\\row" }, StringSplitOptions.None);
            Assert.Equal(4, Rows.Length);
            for (int i = 0; i < 3; i++)
            {
                // Only odd-indexed rows carry the \clcbpat cell shading.
                Assert.Equal(i % 2 == 1, Rows[i].Contains("\\clcbpat"));
                // For i = 0 this expects "\intbl 1\cell 3.50\cell 0\cell 100\cell 0.00\cell 0\cell
                // 100\cell".
                Assert.EndsWith(string.Format("\\intbl {0}\\cell {1}.50\\cell {2}\\cell {3}\\cell {4}.00\\cell {2}\\cell {3}\\cell",
                    i + 1, i + 3, 10 * i, 100 - 10 * i, i), Rows[i]);
            }
        }

        [Fact]
        public void GradientRowsNeedTheEndMarker()
        {
            StringWriter Output = new StringWriter();
            // Captures console output, where the message is expected.
            Console.SetOut(Output);
            using (RtfEditor Editor = new RtfEditor())
            {
                // The start marker alone, without {\*\EndGradientRows}.
                Editor.strTemplateBuffer = "{\\*\\FirstGradientRow} rows";
                Editor.InsertGradientRows(new GradientTable());
                Assert.Equal("{\\*\\FirstGradientRow} rows", Editor.strTemplateBuffer);
            }
            Assert.Contains("Wrong template!", Output.ToString());
        }

        /// <summary>
        /// The text that InsertGradientRows leaves between the gradient markers.
        /// </summary>
        private static string GradientRegion(GradientTable Steps)
        {
            using (RtfEditor Editor = new RtfEditor())
            {
                Editor.InsertGradientRows(Steps);
                // 21 is the length of the start marker, so Start points just past it.
                int Start = Editor.FindString("{\\*\\FirstGradientRow}") + 21;
                return Editor.strTemplateBuffer.Substring(Start, Editor.FindString("{\\*\\EndGradientRows}") - Start);
            }
        }
    }
}
