using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ScaleUpConverter
{
    /// <summary>
    /// The main window: the method parameters of both conditions, the savings, the pressure unit
    /// and the gradient steps, which Save report writes into the RTF report.
    /// </summary>
    public class ConverterForm : Form
    {
        /// <summary>
        /// A row a parameter: its label, then the tokens of its HPLC, UHPLC and saving boxes, null
        /// where it has none. Each box is named after its token.
        /// </summary>
        private static string[,] _Parameters =
        {
            { "Column length (mm)", RtfEditor._HPLCColumnLength, RtfEditor._UHPLCColumnLength, null },
            { "Column ID (mm)", RtfEditor._HPLCColumnID, RtfEditor._UHPLCColumnID, null },
            { "Particle size (µm)", RtfEditor._HPLCParticleSize, RtfEditor._UHPLCParticleSize, null },
            { "Flow rate (ml/min)", RtfEditor._HPLCFlowRate, RtfEditor._UHPLCFlowRate, null },
            { "Pressure", RtfEditor._HPLCPressure, RtfEditor._UHPLCPressure, null },
            { "Injection volume (µl)", RtfEditor._HPLCInjectionVolume, RtfEditor._UHPLCInjectionVolume, null },
            { "Run time (min)", RtfEditor._HPLCRunTime, RtfEditor._UHPLCRunTime, null },
            { "Column void volume (ml)", RtfEditor._HPLCColumnVoidVolume, RtfEditor._UHPLCColumnVoidVolume, null },
            { "Equilibration time (min)", RtfEditor._HPLCEquilibrationTime, RtfEditor._UHPLCEquilibrationTime, null },
            { "Mass load scaling", RtfEditor._HPLCMassLoadScaling, RtfEditor._UHPLCMassLoadScaling, null },
            { "Eluent usage (ml)", RtfEditor._HPLCEluentUsage, RtfEditor._UHPLCEluentUsage, RtfEditor._SavingEluent },
            { "Time usage (min)", RtfEditor._HPLCTimeUsage, RtfEditor._UHPLCTimeUsage, RtfEditor._SavingTime },
            { "Sample usage (µl)", RtfEditor._HPLCSampleUsage, RtfEditor._UHPLCSampleUsage, RtfEditor._SavingSample },
            { "Pressure unit", RtfEditor._PressureUnit, null, null }
        };

        private List<TextBox> _Fields = new List<TextBox>();
        private DataGridView _Gradient = new DataGridView();

        public ConverterForm()
        {
            Text = "Scale-up converter";
            ClientSize = new Size(560, 650);
            string[] Headers = { "HPLC", "UHPLC", "Saving" };
            for (int Column = 1; Column < 4; Column++)
            {
                Controls.Add(new Label { Text = Headers[Column - 1], Location = new Point(110 * Column + 100, 10) });
            }
            for (int Row = 0; Row < _Parameters.GetLength(0); Row++)
            {
                Controls.Add(new Label { Text = _Parameters[Row, 0], Location = new Point(10, 33 + 26 * Row), AutoSize = true });
                for (int Column = 1; Column < 4; Column++)
                {
                    if (_Parameters[Row, Column] != null)
                    {
                        TextBox Field = new TextBox { Name = _Parameters[Row, Column], Location = new Point(110 * Column + 100, 30 + 26 * Row) };
                        _Fields.Add(Field);
                        Controls.Add(Field);
                    }
                }
            }
            Controls.Add(new Label { Text = "Gradient steps", Location = new Point(10, 405), AutoSize = true });
            _Gradient.SetBounds(10, 425, 540, 180);
            foreach (string Header in new string[] { "HPLC time (min)", "UHPLC time (min)", "%A", "%B" })
            {
                _Gradient.Columns.Add(Header, Header);
            }
            Controls.Add(_Gradient);
            Button Save = new Button { Text = "Save report...", Location = new Point(10, 615), AutoSize = true };
            Save.Click += SaveClick;
            Controls.Add(Save);
        }

        private void SaveClick(object sender, EventArgs e)
        {
            SaveFileDialog Dialog = new SaveFileDialog { Filter = "RTF report (*.rtf)|*.rtf" };
            if (Dialog.ShowDialog(this) == DialogResult.OK)
            {
                SaveReport(Dialog.FileName);
            }
        }

        /// <summary>
        /// Writes the entered values, text as it stands, and the gradient steps into the report
        /// and saves it as fileName.
        /// </summary>
        public void SaveReport(string fileName)
        {
            GradientTable Steps = new GradientTable();
            foreach (DataGridViewRow Row in _Gradient.Rows)
            {
                if (!Row.IsNewRow)
                {
                    Steps.Add(new GradientLine
                    {
                        HPLCTime = CellValue(Row, 0),
                        UHPLCTime = CellValue(Row, 1),
                        GradientA = CellValue(Row, 2),
                        GradientB = CellValue(Row, 3)
                    });
                }
            }
            using (RtfEditor Editor = new RtfEditor())
            {
                foreach (TextBox Field in _Fields)
                {
                    Editor.ReplaceValue(Field.Name, Field.Text);
                }
                Editor.ReplaceValue(RtfEditor._GradientSteps, Steps.Count);
                Editor.InsertGradientRows(Steps);
                Editor.SaveReportAs(fileName);
            }
        }

        /// <summary>
        /// A gradient cell, which holds what the user typed as text, as a number in the current
        /// culture; 0 where it is empty or no number.
        /// </summary>
        private static double CellValue(DataGridViewRow Row, int Index)
        {
            double Value;
            double.TryParse(Convert.ToString(Row.Cells[Index].Value), out Value);
            return Value;
        }
    }
}
