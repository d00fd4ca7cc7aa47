/*
 * Checks Calc's spectrum, correlation and response-spectrum results against values worked out by
 * hand for pure sines, so each expected number follows from a signal's amplitude, length and
 * frequency. Records come from the base class's MakeRecord and Sine. Each Calc call writes named
 * arrays into the record's DataList and peaks into PeakList, and later calls read them:
 * RelationAnalysis works on FourierAnalysis's results, and ResponseRatio and ResponseAnalysis2D
 * work on ResponseAnalysis's. A second call on the same record replaces what the first wrote, and
 * some tests rely on that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StrongMotion;
using Xunit;
using Record = StrongMotion.Record;

namespace Tests
{
    public class CalcTests : AcRecordTest
    {
        /// <summary>
        /// One pair, channel 0 against channel 1. The expected ratio of 2 for a second channel of
        /// amplitude 200 shows that ratios are channel 1 over channel 0.
        /// </summary>
        private static readonly List<int[]> Pair = new List<int[]> { new[] { 0, 1 } };

        // 1 Hz sine, amplitude 100, 16 s at 64 Hz (1 Hz on a frequency bin)
        private Record FourierRecord(double[] y)
        {
            // 1024 steps of 1/64 s make 16 s, so TimeLength 16 gives a frequency interval of 1/16
            // Hz and 1 Hz falls exactly on bin 16. ParzenWidth 0 leaves the spectrum unsmoothed,
            // so the peak keeps its full height.
            var rec = MakeRecord(64, new[] { "X", "Y" }, Sine(1024, 1.0 / 64, 100, 1), y);
            Calc.FourierAnalysis(rec, new FourSettings { TimeLength = 16, ParzenWidth = 0 });
            return rec;
        }

        [Fact]
        public void FourierAnalysis_SinePeaksAtHalfAT()
        {
            // A zero second channel keeps channel 0's results apart from any cross terms. The 512
            // frequencies are half of the 1024 steps.
            var rec = FourierRecord(new double[1024]);
            Assert.Equal(512, rec.Frequencies.Length);
            Assert.Equal(1.0 / 16, rec.FrequencyInterval, 1e-12);
            Assert.Equal(16, rec.PeakList["FspAmp"][0].At);
            // An unwindowed sine of amplitude A over T seconds peaks at A·T/2 = 100 × 16 / 2 =
            // 800. A sine lags a cosine by a quarter turn, so the whole peak lies on the negative
            // imaginary axis: phase -90 and imaginary part -800.
            Assert.Equal(800, rec.PeakList["FspAmp"][0].Value, 1.0);
            Assert.Equal(-90, rec.DataList["FspPhase"][0][16], 0.1);
            Assert.Equal(-800, rec.DataList["FspImag"][0][16], 1.0);
            // 2·|F|²/T = 2 × 800² / 16 = 80000, checked within 100.
            Assert.Equal(2 * 800 * 800 / 16.0, rec.DataList["Power"][0][16], 100.0);
            // A²/2 = 100²/2 = 5000 at lag 0. At lag 32 steps of 1/64 s, which is 0.5 s, the sine
            // is inverted, so the value is -5000.
            Assert.Equal(5000, rec.DataList["AutoCor"][0][0], 1.0);   // mean square
            Assert.Equal(-5000, rec.DataList["AutoCor"][0][32], 1.0);   // half a period

            // Running again with ParzenWidth 0.5 replaces the arrays. Smoothing keeps the peak at
            // bin 16 but lowers it below 700 and lifts its neighbours. The window is symmetric
            // about the peak, so bins 14 and 18 agree within 1.
            Calc.FourierAnalysis(rec, new FourSettings { TimeLength = 16, ParzenWidth = 0.5 });
            double[] amp = rec.DataList["FspAmp"][0];
            Assert.Equal(16, rec.PeakList["FspAmp"][0].At);
            Assert.InRange(amp[16], 100, 700);   // smoothed over neighbours
            Assert.InRange(amp[18], 50, amp[16]);
            Assert.Equal(amp[14], amp[18], 1.0);
        }

        [Fact]
        public void RelationAnalysis_CosineOverSine()
        {
            // Channel 1 has amplitude 200 and phase π/2, which makes it a cosine. Over channel 0's
            // sine, its transform is twice as large and a quarter turn ahead.
            var rec = FourierRecord(Sine(1024, 1.0 / 64, 200, 1, Math.PI / 2));
            Calc.RelationAnalysis(rec, new FourSettings { ParzenWidth = 0 }, Pair);
            // A ratio of 2 at +90 degrees is the complex number 2i: real part 0, imaginary part 2.
            Assert.Equal(2, rec.DataList["FspRatioAmp"][0][16], 1e-3);
            Assert.Equal(90, rec.DataList["FspRatioPhase"][0][16], 0.1);
            Assert.Equal(0, rec.DataList["FspRatioReal"][0][16], 1e-3);
            Assert.Equal(2, rec.DataList["FspRatioImag"][0][16], 1e-3);
            // The cross term at bin 16 is 2·|F0|·|F1|/T = 2 × 800 × 1600 / 16 = 160000. A single
            // unsmoothed record gives coherence 1 at that bin.
            Assert.Equal(2 * 800 * 1600 / 16.0, rec.DataList["Cross"][0][16], 100.0);
            Assert.Equal(1, rec.DataList["Coherence"][0][16], 1e-9);
            // A sine and a cosine do not correlate at lag 0. At 16 steps, which is 0.25 s, the
            // product averages -A·B/2 = -100 × 200 / 2 = -10000.
            Assert.Equal(0, rec.DataList["CrossCor"][0][0], 1.0);
            Assert.Equal(-10000, rec.DataList["CrossCor"][0][16], 2.0);   // quarter period lag
        }

        [Fact]
        public void RelationAnalysis_WithoutFourierOrPairs_DoesNothing()
        {
            // The channels have only 64 steps and the settings are defaults. The third call passes
            // null pairs after FourierAnalysis has run, and the record must still hold no ratio
            // arrays.
            var rec = MakeRecord(64, new[] { "X", "Y" }, Sine(64, 1.0 / 64, 1, 1), Sine(64, 1.0 / 64, 1, 1));
            Calc.RelationAnalysis(rec, new FourSettings(), Pair);
            Calc.FourierAnalysis(rec, new FourSettings());
            Calc.RelationAnalysis(rec, new FourSettings(), null);
            Assert.False(rec.DataList.ContainsKey("FspRatioAmp"));
        }

        // 1 Hz sine, amplitude 100, 20 s at 100 Hz; periods 0.5 - 2 s with 1 s at index 20
        private static RespSettings Rset() => new RespSettings { PeriodCount = 41, LowerPeriod = 0.5, UpperPeriod = 2, VeDampingRatio = 0 };

        [Fact]
        public void ResponseAnalysis_ResonanceOfSine()
        {
            // 2000 steps of 0.01 s make 20 s. Rset spreads 41 periods geometrically over a factor
            // of 4 in 40 steps, so index 20 is sqrt(0.5 × 2) = 1 s and index 10 is 0.5 × 4^(1/4) =
            // 0.5·√2.
            var rec = MakeRecord(100, new[] { "X" }, Sine(2000, 0.01, 100, 1));
            Calc.ResponseAnalysis(rec, Rset());
            Assert.Equal(1, rec.Periods[20], 1e-12);
            Assert.Equal(0.5 * Math.Sqrt(2), rec.Periods[10], 1e-12);
            double w = 2 * Math.PI;
            double sa = rec.DataList["Sa"][0][20];
            // Sa peaks at the 1 s oscillator. Its 1000 equals A/2h for h = 0.05, the value the
            // multi-damping test gets with its 0.05 ratio.
            Assert.Equal(20, rec.PeakList["Sa"][0].At);
            Assert.Equal(1000, sa, 30.0);   // A / 2h
            // Sv and Sd only have to be within 1 % of Sa/ω and Sa/ω², which is close for a lightly
            // damped oscillator at resonance. pSv is Sa/ω itself and so must match to 1e-9.
            Assert.Equal(sa / w, rec.DataList["Sv"][0][20], sa / w * 0.01);
            Assert.Equal(sa / (w * w), rec.DataList["Sd"][0][20], sa / (w * w) * 0.01);
            Assert.Equal(sa / w, rec.DataList["pSv"][0][20], 1e-9);
            // undamped input energy at resonance: velocity amplitude A t / 2
            Assert.Equal(1000, rec.DataList["Ve"][0][20], 20.0);
            // VepSv is Ve divided by pSv at each period. Index 5 checks this away from resonance.
            Assert.Equal(rec.DataList["Ve"][0][5] / rec.DataList["pSv"][0][5], rec.DataList["VepSv"][0][5], 1e-12);
            // far below resonance: rigid, plus the free vibration from the onset (A T / T0)
            Calc.ResponseAnalysis(rec, new RespSettings { PeriodCount = 2, LowerPeriod = 0.05, UpperPeriod = 0.1, DividesPeriodInGeo = false });
            // Periods 0.05 and 0.1 s, spaced linearly. At 0.05 s the oscillator follows the 1 s
            // input almost rigidly, so Sa is about 100, and the free vibration from the onset adds
            // up to 100 × 0.05 / 1 = 5.
            Assert.InRange(rec.DataList["Sa"][0][0], 100, 106);
        }

        [Fact]
        public void ResponseAnalysis_MultiDamping_OneChannelPerDamping()
        {
            // Channel 0 is all zeros and channel 1 is the sine. In multi-damping mode channel 1 is
            // analysed once per ratio, so Sa holds two arrays: 0.02 first, then 0.05.
            var rec = MakeRecord(100, new[] { "X", "Y" }, new double[2000], Sine(2000, 0.01, 100, 1));
            var rset = Rset();
            rset.IsMultiDamping = true;
            rset.MultiDampingChannel = 1;
            rset.MultiDampingRatios = new[] { 0.02, 0.05 };
            Calc.ResponseAnalysis(rec, rset);
            Assert.Equal(2, rec.DataList["Sa"].Count);
            Assert.Equal(1000, rec.DataList["Sa"][1][20], 30.0);
            // For h = 0.02 the steady A/2h is 2500, and the test asks only for more than 2000.
            Assert.True(rec.DataList["Sa"][0][20] > 2000);

            // With ordinary settings ResponseRatio adds RespRatio. A call with the multi-damping
            // settings leaves none, even though one was already there.
            Calc.ResponseRatio(rec, Rset(), Pair);
            Assert.True(rec.DataList.ContainsKey("RespRatio"));
            Calc.ResponseRatio(rec, rset, Pair);   // not for multi damping
            Assert.False(rec.DataList.ContainsKey("RespRatio"));
        }

        [Fact]
        public void ResponseAnalysis2D_AndResponseRatio()
        {
            // 1000 steps of 0.01 s, with channel 1 exactly twice channel 0.
            double[] x = Sine(1000, 0.01, 100, 1);
            var rec = MakeRecord(100, new[] { "X", "Y" }, x, x.Select(v => 2 * v).ToArray());
            Calc.ResponseRatio(rec, Rset(), Pair);   // no Sa yet
            Assert.False(rec.DataList.ContainsKey("RespRatio"));
            // Order matters here. ResponseAnalysis writes Sa and Sd for each channel,
            // ResponseAnalysis2D then combines the pair, and ResponseRatio divides channel 1's Sa
            // by channel 0's.
            Calc.ResponseAnalysis(rec, Rset());
            Calc.ResponseAnalysis2D(rec, Rset(), Pair);
            Calc.ResponseRatio(rec, Rset(), Pair);
            for (int i = 0; i < 41; i++)
            {
                // the vector of x and 2x is sqrt(5) x
                Assert.Equal(Math.Sqrt(5) * rec.DataList["Sa"][0][i], rec.DataList["Sa2D"][0][i], 1e-4 * rec.DataList["Sa2D"][0][i]);
                Assert.Equal(Math.Sqrt(5) * rec.DataList["Sd"][0][i], rec.DataList["Sd2D"][0][i], 1e-4 * rec.DataList["Sd2D"][0][i]);
                // The response to 2x is twice the response to x at every period, so the ratio is 2
                // over all 41 periods.
                Assert.Equal(2, rec.DataList["RespRatio"][0][i], 1e-3);
            }
            Calc.ResponseAnalysis2D(rec, Rset(), null);   // no pairs: kept
            // The 41 values written by the earlier call are still there.
            Assert.Equal(41, rec.DataList["Sa2D"][0].Length);
        }
    }
}
