/*
 * Fills an RTF report template embedded in the assembly with calculated HPLC and UHPLC values and
 * a gradient table, then writes the result to a file. The constructor loads the template and
 * splits it at a row marker: text before the marker is kept unchanged in strFirstPartOfBuffer, and
 * all edits work on strTemplateBuffer. Callers replace the public placeholder tokens through
 * ReplaceValue, call InsertGradientRows, then SaveReportAs, which joins the two parts again.
 * Gradient rows are built from two row templates held in the resources of ConverterForm.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;

namespace ScaleUpConverter
{
    class RtfEditor : IDisposable
    {
        /// <summary>
        /// Placeholder tokens looked up as plain substrings in the template; ReplaceValue swaps
        /// every occurrence of a token at once.
        /// </summary>
        public static string _HPLCColumnLength = "_0_1_1";
        public static string _HPLCColumnID = "_0_2_1";
        public static string _HPLCParticleSize = "_0_3_1";
        public static string _HPLCFlowRate = "_0_4_1";
        public static string _HPLCPressure = "_0_5_1";
        public static string _HPLCInjectionVolume = "_0_6_1";
        public static string _HPLCRunTime = "_0_7_1";
        public static string _HPLCColumnVoidVolume = "_0_8_1";
        public static string _HPLCEquilibrationTime = "_0_9_1";
        public static string _HPLCMassLoadScaling = "_0_10_1";
        public static string _HPLCEluentUsage = "_0_11_1";
        public static string _HPLCTimeUsage = "_0_12_1";
        public static string _HPLCSampleUsage = "_0_13_1";

        public static string _UHPLCColumnLength = "_0_1_2";
        public static string _UHPLCColumnID = "_0_2_2";
        public static string _UHPLCParticleSize = "_0_3_2";
        public static string _UHPLCFlowRate = "_0_4_2";
        public static string _UHPLCPressure = "_0_5_2";
        public static string _UHPLCInjectionVolume = "_0_6_2";
        public static string _UHPLCRunTime = "_0_7_2";
        public static string _UHPLCColumnVoidVolume = "_0_8_2";
        public static string _UHPLCEquilibrationTime = "_0_9_2";
        public static string _UHPLCMassLoadScaling = "_0_10_2";
        public static string _UHPLCEluentUsage = "_0_11_2";
        public static string _UHPLCTimeUsage = "_0_12_2";
        public static string _UHPLCSampleUsage = "_0_13_2";

        public static string _SavingEluent = "_0_11_3";
        public static string _SavingTime = "_0_12_3";
        public static string _SavingSample = "_0_13_3";
        public static string _PressureUnit = "_0_5_0";

        public static string _GradientSteps = "_0_15_0";
        public static string _GradientIndex = "_1_1_0";
        public static string _GradientHPLCTime = "_1_1_1";
        public static string _GradientHPLC_A = "_1_1_2";
        public static string _GradientHPLC_B = "_1_1_3";
        public static string _GradientUHPLCTime = "_1_1_4";
        public static string _GradientUHPLC_A = "_1_1_5";
        public static string _GradientUHPLC_B = "_1_1_6";

        /// <summary>
        /// Marker groups use the RTF ignorable-destination form, so they stay in the output without
        /// being shown.
        /// </summary>
        private static string _FirstGradientRow = "{\\*\\FirstGradientRow}";
        private static string _EndGradientRows = "{\\*\\EndGradientRows}";
        private static string _FirstHPLCRow = "{\\*\\FirstHPLCRow}";
        private static string _TemplateName = "ScaleUpConverter.Resources.MethodTransferTemplate.rtf";
        
        /// <summary>
        /// Template text before _FirstHPLCRow; no replacement or insertion ever touches it.
        /// </summary>
        public string strFirstPartOfBuffer;
        public string strTemplateBuffer;
        private string strOddRow;
        private string strEvenRow;

        /// <summary>
        /// Index of _FirstHPLCRow in the full template; used only while splitting it in the
        /// constructor.
        /// </summary>
        private int _StartSearchPosition;

        public RtfEditor()
        {
            Stream TemplateStream = Assembly.GetExecutingAssembly().
            GetManifestResourceStream(_TemplateName);
            StreamReader sr = new StreamReader(TemplateStream);
            strTemplateBuffer = sr.ReadToEnd();
            TemplateStream.Close();
            _StartSearchPosition = FindString(_FirstHPLCRow);
            // Without the marker, the first part is empty and the whole template stays editable.
            if (_StartSearchPosition < 0)
            {
                strFirstPartOfBuffer = "";
                return;
            }
            strFirstPartOfBuffer = strTemplateBuffer.Substring(0, _StartSearchPosition);
            // The editable buffer starts with the marker itself, so the marker ends up in the
            // saved file.
            strTemplateBuffer = strTemplateBuffer.Substring(_StartSearchPosition);
        }
        public int FindString(string searchStr)
        {
            return strTemplateBuffer.IndexOf(searchStr);
        }
        public int ReplaceValue(string searchStr, string repValue)
        {
            strTemplateBuffer = strTemplateBuffer.Replace(searchStr, repValue);
            // Returns the buffer length after replacement.
            return strTemplateBuffer.Length;
        }
        public int ReplaceValue(string searchStr, double repValue)
        {
            // Uses one decimal place by default.
            return ReplaceValue(searchStr, repValue, 1);
        }
        public int ReplaceValue(string searchStr, double repValue, int DecimalCount)
        {
            strTemplateBuffer = strTemplateBuffer.Replace(searchStr, 
                string.Format("{0:F"+DecimalCount.ToString()+"}", repValue));
            return strTemplateBuffer.Length;
        }
        public int ReplaceValue(string searchStr, int repValue)
        {
            strTemplateBuffer = strTemplateBuffer.Replace(searchStr, repValue.ToString());
            return strTemplateBuffer.Length;
        }
        public void InsertGradientRows(GradientTable GradientLines)
        {
            // StartPosition is the index right after the first-row marker; EndPosition is one
            // before the end marker.
            int StartPosition = FindString(_FirstGradientRow) + _FirstGradientRow.Length;
            int EndPosition = FindString(_EndGradientRows) - 1; 
            if ((StartPosition < 0) || (EndPosition < StartPosition))
            {
                Console.WriteLine("Wrong template!");
                return;
            }
            // Clears the sample rows between the markers. Example: StartPosition 100 and end
            // marker at 150 give EndPosition 149, so indices 100 to 148 go and the character at
            // 149 stays.
            strTemplateBuffer = strTemplateBuffer.Remove(StartPosition, EndPosition - StartPosition);

            // Row templates are read again from the resources on every call.
            strOddRow = GetResourceString("OddRow");
            strEvenRow = GetResourceString("EvenRow");
            string strInsertingTable = "";
            for (int i = 0; i < GradientLines.Count; i++)
            {
                double HPLCTime = GradientLines[i].HPLCTime;
                double UHPLCTime = GradientLines[i].UHPLCTime;
                double GradA = GradientLines[i].GradientA;
                double GradB = GradientLines[i].GradientB;
                string strResultRow = "";
                // Rows alternate, beginning with the EvenRow template for the first row (i = 0).
                if (i % 2 == 0)
                {
                    strResultRow = strEvenRow;
                }
                else
                {
                    strResultRow = strOddRow;
                }
                // The shown row number is 1-based.
                strResultRow = strResultRow.Replace(_GradientIndex, (i + 1).ToString());
                // "{0:F}" uses the culture's default decimal count; the A and B values below use
                // plain ToString and are the same in both the HPLC and UHPLC columns.
                strResultRow = strResultRow.Replace(_GradientHPLCTime, string.Format("{0:F}", HPLCTime));
                strResultRow = strResultRow.Replace(_GradientHPLC_A, GradA.ToString());
                strResultRow = strResultRow.Replace(_GradientHPLC_B, GradB.ToString());

                strResultRow = strResultRow.Replace(_GradientUHPLCTime, string.Format("{0:F}", UHPLCTime));
                strResultRow = strResultRow.Replace(_GradientUHPLC_A, GradA.ToString());
                strResultRow = strResultRow.Replace(_GradientUHPLC_B, GradB.ToString());

                strInsertingTable += strResultRow; 
            }
            // The whole table goes in directly after the first-row marker, in GradientLines order.
            strTemplateBuffer = strTemplateBuffer.Insert(StartPosition, strInsertingTable);
        }

        #region IDisposable Members

        /// <summary>
        /// Holds nothing to release, so it does no work.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
        public void SaveReportAs(string fileName)
        {
            // Creates or overwrites the file; the first part and the edited buffer are written one
            // after the other.
            StreamWriter sw = new StreamWriter(fileName);
            sw.Write(strFirstPartOfBuffer + strTemplateBuffer);
            sw.Close();
        }
        public static string GetResourceString(string resourceName)
        {
            // Reads strings from the resources compiled for ConverterForm; GetString returns null
            // when the name is not found.
            ComponentResourceManager ResManager = new ComponentResourceManager(typeof(ConverterForm));
            if (ResManager != null)
            {
                return ResManager.GetString(resourceName);
            }
            return "";
        }
    }
}
