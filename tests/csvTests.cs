/*
 * Xunit tests for csvObj that write CSV text into the per-test temporary folder and check parsing,
 * error messages, text output and a write-then-read round trip.
 */
using System;
using System.IO;
using Xunit;
using csv;

namespace tests
{
	public class csvTests : tempFolderTests
	{
		/// <summary>
		/// Random file names keep several CSV files in one test from overwriting each other.
		/// </summary>
		string tempFile(string text) {
			string p = Path.Combine(dir, Path.GetRandomFileName());
			File.WriteAllText(p, text);
			return p;
		}

		[Fact]
		public void readSplitsReservedAndDataRows() {
			// The first line gives column names. A row with a non-empty first field is reserved
			// and one starting with an empty field is data, so the interleaved rows split two and
			// two.
			csvObj c = new csvObj(tempFile("a;b;c\nr1;x;y\n;1;2\n;3;4\nr2;z;w\n"));
			Assert.Equal(new[] {"a", "b", "c"}, c.colName);
			Assert.Equal(3, c.cols);
			Assert.Equal(2, c.rowsReserved);
			Assert.Equal(new[,] {{"r1", "x", "y"}, {"r2", "z", "w"}}, c.reservedData);
			Assert.Equal(2, c.rowsData);
			Assert.Equal(new[,] {{"", "1", "2"}, {"", "3", "4"}}, c.data);
			Assert.Equal("RESERVED\nr1;x;y\nr2;z;w\n\nDATA\n;1;2\n;3;4", c.toString());
		}

		[Fact]
		public void rowWithOtherFieldCountIsCorrupted() {
			// Row numbers count the header as row 1, so the short third line is reported as row 3.
			string p = tempFile("a;b;c\n;1;2\n;3\n");
			Exception e = Assert.Throws<Exception>(() => new csvObj(p));
			Assert.Equal("Csv Corrupted: " + p + "\nError detected on row: 3\nDiagnosis info: Too few columns", e.Message);
			p = tempFile("a;b\nr;x\n;1;2\n");
			e = Assert.Throws<Exception>(() => new csvObj(p));
			Assert.Equal("Csv Corrupted: " + p + "\nError detected on row: 3\nDiagnosis info: Too much columns", e.Message);
		}

		[Fact]
		public void missingFileIsNamed() {
			string p = Path.Combine(dir, "none.csv");
			// A missing file is expected as a NullReferenceException whose message carries the
			// path.
			Exception e = Assert.Throws<NullReferenceException>(() => new csvObj(p));
			Assert.Equal("Missing File --> " + p, e.Message);
		}

		[Fact]
		public void writeThenReadGivesTheSame() {
			string p = Path.Combine(dir, "w.csv");
			string[,] reserved = {{"r1", "x"}, {"r2", "y"}};
			string[,] data = {{"", "1"}, {"", "2"}, {"", "3"}};
			csvObj.write(p, new[] {"a", "b"}, reserved, data, 2);
			csvObj c = new csvObj(p);
			Assert.Equal(new[] {"a", "b"}, c.colName);
			Assert.Equal(reserved, c.reservedData);
			Assert.Equal(data, c.data);
		}
	}
}
