/*
 * Exercises utilsSW with small CSV files and hand-set static fields: header and line parsing, the
 * minimum search, the fit, the mantissa and exponent conversion, and finally Form1's buttons end
 * to end. Each test sets iCoeffMode itself because every value lives in static fields shared
 * between tests. The hex bytes are chosen so the results can be checked by hand.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;
using TempAmb;
using Xunit;

// utilsSW keeps its state in static fields.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TempAmb.Tests
{
    public class TempAmbTests
    {
        /// <summary>
        /// Every call overwrites the same temporary path and points utilsSW.InFile at it, so a test
        /// must read its file before another test writes one.
        /// </summary>
        private static void WriteCsv(params string[] lines)
        {
            string path = Path.Combine(Path.GetTempPath(), "tempamb_test.csv");
            File.WriteAllLines(path, lines);
            utilsSW.InFile.FileName = path;
        }

        [Fact]
        public void Calculate_ListsFitAndRegisterValues()
        {
            // E2 runs 10..14, the reference is 2x^2 + 3x + 400 with x = E2 - 10.
            WriteCsv("0xD8,0xD9,0xE1,0xE2,0xE3",
                     "01,90,33,0A,44", "01,95,33,0B,44", "01,9E,33,0C,44", "01,AB,33,0D,44", "01,BC,33,0E,44");
            using (Form1 form = new Form1())
            {
                // Shown so the controls can be selected, since PerformClick does nothing on a
                // control that cannot be selected.
                form.Show();
                ((RadioButton)form.Controls.Find("rbTemperature", true)[0]).PerformClick();
                ((NumericUpDown)form.Controls.Find("nudExpOff", true)[0]).Value = 10;
                ((CheckBox)form.Controls.Find("chkForceExp", true)[0]).Checked = true;
                ((NumericUpDown)form.Controls.Find("nudForceExp", true)[0]).Value = 7;
                Button calc = (Button)form.Controls.Find("btnCalculate", true)[0];
                calc.Enabled = true; // the file dialog that enables it cannot run here
                calc.PerformClick();

                Assert.Equal(utilsSW.TEMPERATURE, utilsSW.iCoeffMode);
                // Slope 11 and intercept 396 are the straight-line fit of references 400, 405,
                // 414, 427 and 444 against x = 0..4. Forcing exponent 7 from 5 halves each
                // mantissa twice: 64 to 16 and 96 to 24.
                Assert.Equal(new[] {
                    "Data lines: 5",
                    "Minimum register value: 10",
                    "Mean reference at minimum: 400",
                    "x^2 coefficient: 2",
                    "x coefficient: 3",
                    "Constant: 400",
                    "Line slope: 11",
                    "Line intercept: 396",
                    "x^2 mantissa: 64, exponent: 5",
                    "x mantissa: 96, exponent: 5",
                    "Forced exponent 7: x^2 mantissa: 16, x mantissa: 24",
                }, form.Controls.Find("txtResults", true)[0].Text.TrimEnd().Replace("\r", "").Split('\n'));
            }
        }

        [Fact]
        public void ParseDataLine_JoinsD8HighAndD9LowByte_AndDropsTrailingComma()
        {
            utilsSW.iHeaderFields = 3;
            utilsSW.iDataCol = new[] { 1, 2, 0 };
            // iDataCol holds the D8, D9 and mode column indexes in that order. Here D8 is 01 and
            // D9 is 2C, giving 0x012C = 300, and the mode value 0x10 comes first.
            Assert.Equal(new[] { 0x10, 300 }, utilsSW.ParseDataLine("10,01,2C,", 0));
            Assert.Equal(new[] { 0xFF, 0xFF00 }, utilsSW.ParseDataLine("FF,FF,00", 0));
        }

        [Fact]
        public void Header_StripsPrefix_AndPicksTheModesColumn()
        {
            string[] header = { "0xD8", "0xD9", "0xE1", "0xE2", "0xE3" };
            utilsSW.iCoeffMode = utilsSW.TEMPERATURE;
            // TestHeader returns the field count and strips the 0x prefix inside the given array,
            // which ParseHeader then reads.
            Assert.Equal(5, utilsSW.TestHeader(header));
            Assert.Equal("D8", header[0]);
            utilsSW.ParseHeader(header);
            // Temperature selects E2 at index 3, after D8 at 0 and D9 at 1.
            Assert.Equal(new[] { 0, 1, 3 }, utilsSW.iDataCol);

            utilsSW.iCoeffMode = utilsSW.AMBIENT_LIGHT;
            utilsSW.ParseHeader(new[] { "d9", "e3", "d8", "e1" });
            // File column order need not match and names match regardless of case: D8 is at 2, D9
            // at 0 and E3 at 1.
            Assert.Equal(new[] { 2, 0, 1 }, utilsSW.iDataCol);

            // Names with extra text find their columns; a trailing comma adds no field.
            utilsSW.iCoeffMode = utilsSW.TEMPERATURE;
            utilsSW.ReadHeader(new StreamReader(new MemoryStream(Encoding.ASCII.GetBytes("D8_hi,D9_lo,E1_v,E2_t,E3_a,\n"))));
            Assert.Equal(5, utilsSW.iHeaderFields);
            Assert.Equal(new[] { 0, 1, 3 }, utilsSW.iDataCol);
        }

        [Fact]
        public void AmbientMinimums_AveragesReferenceOverEqualMinima()
        {
            utilsSW.iCoeffMode = utilsSW.EMITTER_VOLTAGE;
            WriteCsv("D8,D9,E1", "00,50,07", "00,0A,03", "01,00,05", "00,15,03", "00,02,03");
            // Lines at the minimum 3 have references 10, 21 and 2: 33 / 3 = 11.
            Assert.Equal(new[] { 3, 11 }, utilsSW.Ambient_Minimums());
        }

        [Fact]
        public void CalculateMatrixTerms_FitsRelativeToReference()
        {
            utilsSW.iCoeffMode = utilsSW.EMITTER_VOLTAGE;
            // Reference 4(E1 - 20) + 50, with a straight line the quadratic term vanishes.
            WriteCsv("D8,D9,E1", "00,32,14", "00,36,15", "00,3E,17", "00,46,19");
            // 20 is the E1 minimum, so x runs 0, 1, 3 and 5 against references 50, 54, 62 and 70.
            double[] coeffs = utilsSW.CalculateMatrixTerms(20);
            Assert.Equal(0, coeffs[0], 6);
            Assert.Equal(4, coeffs[1], 6);
            Assert.Equal(50, coeffs[2], 6);
            Assert.Equal(4, coeffs[3], 6);
            Assert.Equal(50, coeffs[4], 6);
            Assert.Equal(4, utilsSW.iDataLines);
        }

        [Fact]
        public void RegCoeffCalc_SignGoesOnMantissa_OffsetStopsDoubling()
        {
            // 3 = 96 * 2^-5; the offset of 10 shifts the exponent to 5.
            Assert.Equal(new[] { -96, 5 }, utilsSW.RegCoeffCalc(-3.0, 10));
            // With offset 2 doubling stops at exponent -2: 3 = 12 * 2^-2.
            Assert.Equal(new[] { 12, 0 }, utilsSW.RegCoeffCalc(3.0, 2));
        }

        [Fact]
        public void RegCoeffwExp_HalvesMantissaPerExponentStep()
        {
            // Going from exponent 3 to 5 is two steps, so 100 is halved twice to 25.
            Assert.Equal(25, utilsSW.RegCoeffwExp(100, 3, 5));
        }

        [Fact]
        public void ExponentTests_AcceptAndReject()
        {
            Assert.True(utilsSW.Test_Exp(0));
            Assert.True(utilsSW.Test_Exp(19));
            Assert.False(utilsSW.Test_Exp(-1));
            Assert.False(utilsSW.Test_Exp(20));

            Assert.True(utilsSW.Test_Force_Exp(7, 5, 3));
            Assert.True(utilsSW.Test_Force_Exp(7, 3, 7));
            // A forced exponent below the larger ideal one is rejected without a message.
            Assert.False(utilsSW.Test_Force_Exp(4, 5, 3));
        }
    }
}
