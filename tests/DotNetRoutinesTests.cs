using System;
using System.IO;
using Galdara.DotNetRoutines;
using Xunit;

namespace Galdara.Tests
{
    public class DotNetRoutinesTests
    {
        [Fact]
        public void DegreeConversions_RoundTrip()
        {
            // 0.5125 deg × 60 = 30.75 min, which splits into 30 min and 0.75 × 60 = 45 s.
            ConversionRoutines.ParseDD2DDMMSS(12.5125, out int d, out int m, out double s);
            Assert.Equal(12, d);
            Assert.Equal(30, m);
            Assert.Equal(45.0, s, 6);
            // Negative values floor the degrees: -1.5 = -2 deg + 30 min.
            ConversionRoutines.ParseDD2DDMMSS(-1.5, out d, out m, out s);
            Assert.Equal(-2, d);
            Assert.Equal(30, m);
            // The second output is total minutes: 30 + 45/60 = 30.75.
            ConversionRoutines.ConstructDDAndDDMM(12, 30, 45, out double dd, out double min);
            Assert.Equal(12.5125, dd, 9);
            Assert.Equal(30.75, min, 9);
        }

        [Fact]
        public void DeleteFilesByPattern_DeletesOnlyMatches()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            File.WriteAllText(Path.Combine(dir, "a.log"), "");
            File.WriteAllText(Path.Combine(dir, "b.txt"), "");
            File.WriteAllText(Path.Combine(dir, "sub", "c.log"), "");
            // Only the top folder is matched, so sub/c.log survives.
            IORoutines.DeleteFilesByPattern(dir, "*.log");
            Assert.False(File.Exists(Path.Combine(dir, "a.log")));
            Assert.True(File.Exists(Path.Combine(dir, "b.txt")));
            Assert.True(File.Exists(Path.Combine(dir, "sub", "c.log")));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ExceptionReport_IsAppendedToAnExistingLogOnly()
        {
            string log = Path.GetTempFileName();
            try { throw new InvalidOperationException("boom"); }
            catch (Exception ex) { ExceptionHandler.WriteSystemExceptionReport(ex, log); }
            string text = File.ReadAllText(log);
            Assert.Contains("System Exception", text);
            Assert.Contains("boom", text);
            File.Delete(log);
            // With the log deleted, the report is dropped rather than creating a new file.
            ExceptionHandler.WriteSystemExceptionReport(new Exception("x"), log);
            Assert.False(File.Exists(log));
        }
    }
}
