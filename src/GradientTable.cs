using System.Collections.Generic;

namespace ScaleUpConverter
{
    /// <summary>
    /// The gradient steps of the report, in table order.
    /// </summary>
    class GradientTable : List<GradientLine>
    {
    }

    /// <summary>
    /// One gradient step: its time under both conditions and its eluent percentages.
    /// </summary>
    class GradientLine
    {
        public double HPLCTime;
        public double UHPLCTime;
        public double GradientA;
        public double GradientB;
    }
}
