/*
 * Reads a CSV log of hex values through a file dialog, finds the d8, d9 and mode-selected register
 * column (e1, e2 or e3) in its header, and turns each data row into a pair: the register value and
 * a reference built from d8 as high byte and d9 as low byte. Static state links the steps.
 * OpenFile must run first, because later passes reopen InFile.FileName, and iCoeffMode must be set
 * before any header is read. Each pass calls ReadHeader, which refills iHeaderFields and iDataCol
 * for ParseDataLine. Ambient_Minimums finds the lowest register value, and CalculateMatrixTerms
 * fits quadratic and linear curves of the reference against register offset. The remaining methods
 * split fitted coefficients into a mantissa and a power-of-two exponent; read or format errors
 * show a message box and end the process.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace TempAmb
{
    /// <summary>
    /// All members are static, so one set of parsing and fitting state is shared by every caller.
    /// </summary>
    class utilsSW
    {
        /// <summary>
        /// The dialog keeps the full chosen path, which Ambient_Minimums and CalculateMatrixTerms
        /// reopen, so OpenFile must have returned a name before they run.
        /// </summary>
        public static OpenFileDialog InFile = new OpenFileDialog();
        // Standard stuff    
        private static string sFilename = "";
        /// <summary>
        /// Column indices set by ParseHeader: [0] for d8, [1] for d9, [2] for the register chosen
        /// by iCoeffMode.
        /// </summary>
        public static int[] iDataCol = new int[3];
        /// <summary>
        /// Values for iCoeffMode choosing e1, e2 or e3; the default of 0 matches none of them, so
        /// TestHeader rejects every header until the mode is set.
        /// </summary>
        public const byte EMITTER_VOLTAGE = 1;
        public const byte TEMPERATURE = 2;
        public const byte AMBIENT_LIGHT = 3;
        public static int iCoeffMode = 0;
        public static int iDataLines = 0;
        /// <summary>
        /// Field count of the header, which each data line must match in ParseDataLine.
        /// </summary>
        public static int iHeaderFields = 0;
        public static int iAmbRef = 0;
        public static double dAmbCorrSlope = 5.86;
        /// <summary>
        /// Returns the chosen file's name without its folder, or an empty string if the dialog is
        /// cancelled; an unreadable file ends the process.
        /// </summary>
        public static string OpenFile()
        {
            InFile.InitialDirectory = Directory.GetCurrentDirectory();
            InFile.Filter = "CSV files (*.csv)|*.csv|txt files (*.txt)|*.txt";
            if (InFile.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // Opening and at once closing the file checks that it can be read before any
                    // pass relies on it.
                    File.Open(InFile.FileName, FileMode.Open, FileAccess.Read).Dispose();
                }
                catch (IOException)
                {
                    MessageBox.Show("Cannot read file\nIt is not found or not readable", "Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
                    Environment.Exit(1);
                }

                sFilename = InFile.SafeFileName;
            }
            else
            {
                MessageBox.Show("Must choose a valid data file", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                sFilename = "";
            }

            return sFilename;
        }

        /// <summary>
        /// Consumes the first line, leaving the reader at the first data line, and fills
        /// iHeaderFields and iDataCol; a header without the required columns ends the process.
        /// </summary>
        public static void ReadHeader(StreamReader sr)
        {
            string[] record;
            byte j = 0;
            string line = sr.ReadLine() ?? ""; // First line of the csv file may be the header information?
            // A trailing comma is dropped as in ParseDataLine, so both count the same fields.
            if (line.EndsWith(","))
            {
                line = line.Substring(0, line.Length - 1);
            }
            record = line.Split(',');
            for (j = 0; j < record.Length; j++)
            {
                record[j] = record[j].Trim();
            }

            // TestHeader strips any "0x" prefix in this same array, so ParseHeader sees the
            // cleaned names.
            iHeaderFields = TestHeader(record);
            // Fewer than two fields means the header test failed, which ends the program.
            if (iHeaderFields < 2)
            {
                Environment.Exit(1);
            }
            ParseHeader(record);
        }

        /// <summary>
        /// Variant of the header check that skips Time and Int columns, requires every other field
        /// to parse as hex, and returns true or false instead of a count.
        /// </summary>
        public static bool TestHeader_Old(string[] sCols)
        {
            bool bStatus = true;
            bool bFlag1 = false;
            bool bFlag2 = false;
            bool bFlag3 = false;
            bool bFlag4 = false;
            bool bFlag5 = false;

            for (int i = 0; i <= sCols.Length - 1; i++)
            {
                if (sCols[i].StartsWith("0x"))
                {
                    sCols[i] = sCols[i].Substring(2);
                }

                if (sCols[i] == "Time" || sCols[i] == "Int") continue;
                if (sCols[i].Contains("d8") || sCols[i].Contains("D8"))
                {
                    bFlag1 = true;
                }
                else if ((sCols[i].Contains("d9") || sCols[i].Contains("D9")))
                {
                    bFlag2 = true;
                }
                else if (sCols[i].Contains("e1") || sCols[i].Contains("E1"))
                {
                    bFlag3 = true;
                }
                else if (sCols[i].Contains("e2") || sCols[i].Contains("E2"))
                {
                    bFlag4 = true;
                }
                else if (sCols[i].Contains("e3") || sCols[i].Contains("E3"))
                {
                    bFlag5 = true;
                }

                try
                {
                    // Only whether the parse throws matters; the parsed value is discarded.
                    Int32.Parse(sCols[i], System.Globalization.NumberStyles.HexNumber);
                }
                catch (FormatException)
                {
                    MessageBox.Show("File Header is not in a correct format.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    bStatus = false;
                    break;
                }
            }

            // Passes only if d8, d9 and the register for iCoeffMode are present; for example
            // TEMPERATURE mode needs an e2 column.
            if (!bFlag1 || !bFlag2 || !((iCoeffMode == utilsSW.EMITTER_VOLTAGE && bFlag3) || (iCoeffMode == utilsSW.TEMPERATURE && bFlag4) || (iCoeffMode == utilsSW.AMBIENT_LIGHT && bFlag5)))
            {
                MessageBox.Show("File Header does not contain required registers.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                bStatus = false;
            }
            return bStatus;
        }

        /// <summary>
        /// Returns the header field count when d8, d9 and the mode's register are all present,
        /// otherwise 0 after an error message; ReadHeader treats anything below 2 as failure.
        /// </summary>
        public static int TestHeader(string[] sCols)
        {
            bool bFlag1 = false;
            bool bFlag2 = false;
            bool bFlag3 = false;
            bool bFlag4 = false;
            bool bFlag5 = false;
            int HeaderFlag = sCols.Length;
            // The else-if chain lets each column raise at most one flag, so a name containing both
            // d8 and e1 counts only as d8; ParseHeader uses separate tests instead.
            for (int i = 0; i <= sCols.Length - 1; i++)
            {
                if (sCols[i].StartsWith("0x"))
                {
                    sCols[i] = sCols[i].Substring(2);
                }

                // Names are matched by substring, here and in ParseHeader.
                if (sCols[i].Contains("d8") || sCols[i].Contains("D8"))
                {
                    bFlag1 = true;
                }
                else if ((sCols[i].Contains("d9") || sCols[i].Contains("D9")))
                {
                    bFlag2 = true;
                }
                else if (sCols[i].Contains("e1") || sCols[i].Contains("E1"))
                {
                    bFlag3 = true;
                }
                else if (sCols[i].Contains("e2") || sCols[i].Contains("E2"))
                {
                    bFlag4 = true;
                }
                else if (sCols[i].Contains("e3") || sCols[i].Contains("E3"))
                {
                    bFlag5 = true;
                }

            }

            if (!bFlag1 || !bFlag2 || !((iCoeffMode == utilsSW.EMITTER_VOLTAGE && bFlag3) || (iCoeffMode == utilsSW.TEMPERATURE && bFlag4) || (iCoeffMode == utilsSW.AMBIENT_LIGHT && bFlag5)))
            {
                MessageBox.Show("File Header does not contain required registers.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                HeaderFlag = 0;
            }
            return HeaderFlag;
        }

        /// <summary>
        /// When several columns match a test, the last one wins. Example: header Time, 0xD8, 0xD9,
        /// 0xE2 in TEMPERATURE mode gives iDataCol = {1, 2, 3}.
        /// </summary>
        public static void ParseHeader(string[] sCols)
        {
            for (int i = 0; i <= sCols.Length - 1; i++)
            {
                if (sCols[i].Contains("d8") || sCols[i].Contains("D8"))
                {
                    iDataCol[0] = i;
                }
                if (sCols[i].Contains("d9") || sCols[i].Contains("D9"))
                {
                    iDataCol[1] = i;
                }
                if (iCoeffMode == EMITTER_VOLTAGE)
                {
                    if (sCols[i].Contains("e1") || sCols[i].Contains("E1"))
                    {
                        iDataCol[2] = i;
                    }
                }
                if (iCoeffMode == TEMPERATURE)
                {
                    if (sCols[i].Contains("e2") || sCols[i].Contains("E2"))
                    {
                        iDataCol[2] = i;
                    }
                }
                if (iCoeffMode == AMBIENT_LIGHT)
                {
                    if (sCols[i].Contains("e3") || sCols[i].Contains("E3"))
                    {
                        iDataCol[2] = i;
                    }
                }

            }
        }

        /// <summary>
        /// Returns {register value, d8 * 256 + d9} for one line; iRow is the zero-based data row,
        /// reported as iRow + 2 so the header counts as row 1.
        /// </summary>
        public static int[] ParseDataLine(string data_line, int iRow)
        {
            int[] state = new int[2];
            string line;
            string[] sCols;
            int i, dVal, dValT, dValV;

            if (data_line.EndsWith(","))
            {
                line = data_line.Substring(0, data_line.Length - 1);
            }
            else
            {
                line = data_line;
            }

            sCols = line.Split(',');
            dVal = 0;
            dValT = 0;
            dValV = 0;

            if (iHeaderFields != sCols.Length)
            {
                MessageBox.Show("Data length does not match header on line: " + (iRow + 2).ToString(), "Fatal Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.Exit(1);
            }

            for (i = 0; i <= sCols.Length - 1; i++)
            {
                if (iDataCol[0] == i)
                {
                    dValT = ConvertDataString(sCols[i].Trim(), i, iRow);
                }
                else if (iDataCol[1] == i)
                {
                    dValV = ConvertDataString(sCols[i].Trim(), i, iRow);
                }
                else if (iDataCol[2] == i)
                {
                    dVal = ConvertDataString(sCols[i].Trim(), i, iRow);
                }
                state[0] = dVal;
                // Example: d8 = 12 and d9 = 34 in hex give 0x12 * 256 + 0x34 = 4660.
                state[1] = (dValT * 256) + dValV;
            }

            return state;
        }


        /// <summary>
        /// Accepts at most two hex digits, so results lie in 0 to 255; anything else shows its
        /// spreadsheet-style cell and ends the process.
        /// </summary>
        public static int ConvertDataString(string sData, int iCol, int iRow)
        {
            int convertData = 0;
            int iAlphaCode = 0;
            string alphaCode = "";

            iRow += 2; // Account for 0 index and Header
            iCol += 1;

            // Longer fields are blanked, which the conversion rejects, so a value such as 100 is
            // reported as invalid.
            if (sData.Length > 2)
            {
                sData = "";
            }

            try
            {
                convertData = Convert.ToInt32(sData, 16);
            }
            catch
            {
                // Builds the column letter: column 3 gives C, and column 28 gives iAlphaCode 27,
                // so A then B, making AB.
                iAlphaCode = iCol - 1;
                if (iAlphaCode > 25)
                {
                    alphaCode += "A";
                    iAlphaCode -= 26;
                }
                iAlphaCode += 65;
                alphaCode += char.ConvertFromUtf32(iAlphaCode);

                string errString = "Invalid data found: column = " + iCol + " (" + alphaCode + "), row = " + iRow + ": " + sData;
                MessageBox.Show(errString, "Fatal Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.Exit(1);
            }

            return convertData;
        }

        /// <summary>
        /// Rereads the file and returns the smallest register value with the truncated mean
        /// reference over its rows. Example: values 12, 10, 10 with references 1000, 1100, 1200
        /// give {10, 1150}.
        /// </summary>
        public static int[] Ambient_Minimums()
        {
            int[] state = new int[2];
            string line;
            // Starts at 255, the largest two-digit hex value, so rows that are all 255 still count
            // as ties.
            int dVal = 255;
            int dRefSum = 0;
            int dLine = 0;
            int[] DataParams;
            int i;

            StreamReader sr = new StreamReader(InFile.FileName, Encoding.ASCII, false);
            ReadHeader(sr);

            i = 0;
            while (!sr.EndOfStream)
            {
                line = sr.ReadLine();
                // Reading stops at a line with no comma or starting with one, such as a blank
                // trailing line.
                if (line.IndexOf(',') < 1)
                {
                    break;
                }
                DataParams = ParseDataLine(line, i);
                // A new minimum restarts the sum and count; an equal value adds to them.
                if (DataParams[0] < dVal)
                {
                    dVal = DataParams[0];
                    dRefSum = DataParams[1];
                    dLine = 1;
                }
                else if (DataParams[0] == dVal)
                {
                    dRefSum += DataParams[1];
                    dLine += 1;
                }
                i++;
            }
            state[0] = dVal;
            // Integer division truncates the average; a file with no data lines ends the program.
            if (dLine == 0)
            {
                MessageBox.Show("No data lines found after the header.", "Fatal Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.Exit(1);
            }
            state[1] = (dRefSum / dLine);
            sr.Close();

            return state;
        }

        /// <summary>
        /// Fits y = coeffs[0]x^2 + coeffs[1]x + coeffs[2] by least squares, where x is the chosen
        /// register minus iXref and y is the d8/d9 reference.
        /// </summary>
        public static double[] CalculateMatrixTerms(int iXref)
        {
            int[] state;
            int k;
            // MT[1] to MT[4] sum x to the first through fourth power, MT[5] sums y, MT[6] sums x*y
            // and MT[7] sums x^2*y; the row count is kept in k.
            double[] MT = new double[8];
            double a, b, c, d, e, h, i, j, l, m, n, o, p, q, r, s, t, u, v;
            // Quadratic, linear and constant terms go in [0], [1], [2]; the straight-line slope
            // and intercept go in [3], [4].
            double[] coeffs = new double[5];
            string line;

            StreamReader sr = new StreamReader(InFile.FileName, Encoding.ASCII, false);
            ReadHeader(sr);
            k = 0;
            while (!sr.EndOfStream)
            {
                line = sr.ReadLine();
                if (line.IndexOf(',') < 1)
                {
                    break;
                }
                state = ParseDataLine(line, k);

                MT[1] = MT[1] + (state[0] - iXref);
                MT[2] = MT[2] + Math.Pow((state[0] - iXref), 2);
                MT[3] = MT[3] + Math.Pow((state[0] - iXref), 3);
                MT[4] = MT[4] + Math.Pow((state[0] - iXref), 4);
                MT[5] = MT[5] + state[1];
                MT[6] = MT[6] + ((state[0] - iXref) * state[1]);
                MT[7] = MT[7] + (Math.Pow((state[0] - iXref), 2) * state[1]);

                k++;
            }

            sr.Close();

            // coeffs[3] and coeffs[4] are the slope and intercept of a straight-line fit to the same
            // data, kept alongside the quadratic.
            coeffs[3] = ((MT[6] - MT[1] * MT[5] / k) / (MT[2] - Math.Pow(MT[1], 2) / k));
            // Intercept is (sum y - slope * sum x) / k; with no data rows k is 0 and both
            // straight-line terms are NaN.
            coeffs[4] = ((MT[5] - coeffs[3] * MT[1]) / k);

            iDataLines = k;

            // Where the magic happens...
            // hat{y}= ax^2 + bx + c = ~Y, calculated from Covariance Matrix

            a = k; b = MT[1]; h = b; c = MT[2]; i = c;
            // The normal-equation matrix [[a, b, c], [h, i, d], [j, l, e]] is [[k, Sx, Sx2], [Sx,
            // Sx2, Sx3], [Sx2, Sx3, Sx4]]; m to u are its cofactors and v, expanded along the
            // first row, is its determinant.
            j = c; d = MT[3]; l = d; e = MT[4]; m = i * e - d * l;
            n = -(h * e - d * j); o = h * l - i * j; p = -(b * e - c * l); q = a * e - c * j;
            r = -(a * l - b * j); s = b * d - c * i; t = -(a * d - c * h); u = a * i - b * h;
            v = a * m + b * n + c * o;

            // (AT)r=H
            m = m / v; n = n / v; o = o / v; p = p / v; q = q / v;
            // Dividing the cofactors by v gives the inverse; because the matrix is symmetric, no
            // transpose is needed. With fewer than three distinct x values the matrix is singular
            // and v is zero or nearly so.
            r = r / v; s = s / v; t = t / v; u = u / v;

            // The inverse times [Sy, Sxy, Sx2y] gives the constant, linear and quadratic terms,
            // stored in reverse order.
            coeffs[2] = (m * MT[5] + n * MT[6] + o * MT[7]);
            coeffs[1] = (p * MT[5] + q * MT[6] + r * MT[7]);
            coeffs[0] = (s * MT[5] + t * MT[6] + u * MT[7]);

            return coeffs;
        }

        /// <summary>
        /// Writes |dCurveCoeff| as mantissa times 2^iRegex, doubling the mantissa toward 64 to 127;
        /// the sign goes on the mantissa and the exponent is shifted by iExpOff. Example: 0.75 with
        /// iExpOff 10 gives {96, 3}, since 96 * 2^-7 = 0.75.
        /// </summary>
        public static int[] RegCoeffCalc(double dCurveCoeff, int iExpOff) // Just mantissa n exponent 
        {
            int[] Reg_Exponents = new int[2];
            int j;
            double dlogRegex = Math.Log(Math.Abs(dCurveCoeff), 2);
            // Truncation rounds toward zero, so for magnitudes below 1 the fraction is negative
            // and dRegman lies in (0.5, 1].
            int iRegex = (int)Math.Truncate(dlogRegex);

            double dmantissa = dlogRegex - iRegex;

            double dRegman = Math.Pow(2, dmantissa);

            j = 0;
            // Each pass keeps dRegman * 2^iRegex unchanged; the loop also stops when the shifted
            // exponent reaches 0 or after 14 passes.
            while ((dRegman < 63.5) && (iRegex > -iExpOff) && (j < 14))
            {
                dRegman = dRegman * 2;
                iRegex = iRegex - 1;
                j = j + 1;
            }

            if (dCurveCoeff < 0)
            {
                dRegman = -1 * dRegman;
            }

            Reg_Exponents[0] = (int)Math.Round(dRegman);
            Reg_Exponents[1] = iRegex + iExpOff;

            return Reg_Exponents;
        }

        /// <summary>
        /// Halves the ideal mantissa once per step the forced exponent exceeds the ideal one, then
        /// rounds; mantissa 96 at exponent 3 forced to 5 gives 24. A forced exponent below the
        /// ideal one returns 0.
        /// </summary>
        public static int RegCoeffwExp(int iIdealMan, int iIdealExp, int iExp)
        {
            int RegCoeff = 0;
            int j = 0;
            int iExpFrc = iExp - iIdealExp;

            double dRegCof = iIdealMan;
            while (j < iExpFrc)
            {
                dRegCof = dRegCof / 2;
                j = j + 1;
            }
            RegCoeff = (int)Math.Round(dRegCof);
            if (RegCoeff >= 128 && iIdealMan < 128)
            {
                MessageBox.Show("Forced exponent is too small.\r\nThe mantissa will become negative.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                RegCoeff = 0;
            }
            else if (iExpFrc < 0)
            {
                MessageBox.Show("Forced exponent is too small.\r\nIt must be greater or equal to the largest ideal value.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                RegCoeff = 0;
            }

            return RegCoeff;
        }

        /// <summary>
        /// The int cast truncates toward zero, so 6 gives about 0.585 and magnitudes below 1 give a
        /// negative fraction.
        /// </summary>
        public static double CalcLogRemainder(double dCurveCoeff)
        {
            double dlogRegex = Math.Log(Math.Abs(dCurveCoeff), 2);
            int iRegex = (int)dlogRegex;
            double dmantissa = dlogRegex - iRegex;

            return dmantissa;
        }

        /// <summary>
        /// True only when the forced exponent is at least the larger ideal exponent and below the
        /// smaller one plus 8; ideals 3 and 5 accept 5 through 10. Eight halvings leave a mantissa
        /// below 128 under 0.5, which rounds to 0.
        /// </summary>
        public static bool Test_Force_Exp(int iForce_exp, int i1ideal_exp, int i2ideal_exp)
        {
            bool Exp_test = false;
            //1st ideal exp must be smaller than force exp
            if (i1ideal_exp >= i2ideal_exp && i1ideal_exp <= iForce_exp)
            {
                Exp_test = true;
            }
            else if (i2ideal_exp >= i1ideal_exp && i2ideal_exp <= iForce_exp)
            {
                Exp_test = true;
            }
            if ((iForce_exp - 8) >= i2ideal_exp || (iForce_exp - 8) >= i1ideal_exp)
            {
                Exp_test = false;
                MessageBox.Show("Forced exponent is too large.\r\nOne of the mantissas has become 0.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return Exp_test;
        }

        public static bool Test_Exp(int iExp)
        {
            //Exponent between 0 up to 19 is valid
            if (iExp >= 0 && iExp < 20)
            {
                return true;
            }
            return false;
        }
    }
}
