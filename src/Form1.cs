/*
 * Drives the coefficient calculation from a window. The radio buttons set the shared
 * utilsSW.iCoeffMode, which picks the CSV column utilsSW reads, and opening a file enables
 * Calculate. Calculate finds that column's minimum and fits the reference value against the
 * column's offset from it. It then turns the x^2 and x coefficients into mantissa and exponent
 * pairs, optionally rescaled to one forced exponent. State passes through static fields of
 * utilsSW, so the mode must be set before a file is read.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace TempAmb
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
            // The designer checks rbEmitter before the handler is attached; mode 0 would fail every header.
            rbMode_CheckedChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Ignores the sender and reads all three buttons, so whichever CheckedChanged event comes
        /// last leaves the mode matching the checked button.
        /// </summary>
        private void rbMode_CheckedChanged(object sender, EventArgs e)
        {
            if (rbEmitter.Checked)
            {
                utilsSW.iCoeffMode = utilsSW.EMITTER_VOLTAGE;
            }
            else if (rbTemperature.Checked)
            {
                utilsSW.iCoeffMode = utilsSW.TEMPERATURE;
            }
            else if (rbAmbient.Checked)
            {
                utilsSW.iCoeffMode = utilsSW.AMBIENT_LIGHT;
            }
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            lblFile.Text = utilsSW.OpenFile();
            // An empty name keeps Calculate disabled, so no calculation runs without a named file.
            btnCalculate.Enabled = lblFile.Text != "";
        }

        private void btnCalculate_Click(object sender, EventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            // Must run first: min[0], the smallest value in the mode column, becomes the origin of
            // the fit, so E2 values 10 to 14 give x from 0 to 4.
            int[] min = utilsSW.Ambient_Minimums();
            utilsSW.iAmbRef = min[0];
            double[] coeffs = utilsSW.CalculateMatrixTerms(utilsSW.iAmbRef);
            int iExpOff = (int)nudExpOff.Value;
            // [0] is the x^2 and [1] the x coefficient as mantissa and exponent.
            int[] Reg2 = utilsSW.RegCoeffCalc(coeffs[0], iExpOff);
            int[] Reg1 = utilsSW.RegCoeffCalc(coeffs[1], iExpOff);

            sb.AppendLine("Data lines: " + utilsSW.iDataLines);
            sb.AppendLine("Minimum register value: " + min[0]);
            sb.AppendLine("Mean reference at minimum: " + min[1]);
            sb.AppendLine("x^2 coefficient: " + coeffs[0].ToString("G6"));
            sb.AppendLine("x coefficient: " + coeffs[1].ToString("G6"));
            sb.AppendLine("Constant: " + coeffs[2].ToString("G6"));
            sb.AppendLine("Line slope: " + coeffs[3].ToString("G6"));
            sb.AppendLine("Line intercept: " + coeffs[4].ToString("G6"));
            sb.AppendLine("x^2 mantissa: " + Reg2[0] + ", exponent: " + Reg2[1] + (utilsSW.Test_Exp(Reg2[1]) ? "" : " (out of range)"));
            sb.AppendLine("x mantissa: " + Reg1[0] + ", exponent: " + Reg1[1] + (utilsSW.Test_Exp(Reg1[1]) ? "" : " (out of range)"));

            if (chkForceExp.Checked)
            {
                int iForceExp = (int)nudForceExp.Value;
                int iMan2 = utilsSW.RegCoeffwExp(Reg2[0], Reg2[1], iForceExp);
                int iMan1 = utilsSW.RegCoeffwExp(Reg1[0], Reg1[1], iForceExp);
                // The mantissas are already rescaled, but the forced line is added only when this
                // check passes; otherwise the output simply ends without it.
                if (utilsSW.Test_Force_Exp(iForceExp, Reg2[1], Reg1[1]))
                {
                    sb.AppendLine("Forced exponent " + iForceExp + ": x^2 mantissa: " + iMan2 + ", x mantissa: " + iMan1);
                }
            }

            txtResults.Text = sb.ToString();
        }
    }
}
