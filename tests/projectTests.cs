/*
 * Tests project and subsystem loading against a fake project tree built in the temporary folder.
 * The tree holds three required folders, an index header and, for each subsystem, eight Definition
 * CSV files. The tests check which folders count as subsystems, how missing or corrupted files are
 * reported, and what Main prints and returns.
 */
using System;
using System.IO;
using Xunit;
using project;
using subsys;

namespace tests
{
	public class projectTests : tempFolderTests
	{
		/// <summary>
		/// Each subsystem needs one CSV per suffix, named subsystem name plus suffix, so the empty
		/// suffix gives the plain-named file.
		/// </summary>
		static readonly string[] suffixes = {"", "_dataclasses", "_defaults", "_defines", "_descriptors", "_display", "_methods", "_objects"};

		string newProject() {
			Directory.CreateDirectory(Path.Combine(dir, "Generators"));
			Directory.CreateDirectory(Path.Combine(dir, "Diagnosis"));
			Directory.CreateDirectory(Path.Combine(dir, "Coordinator", "Interface"));
			File.WriteAllText(Path.Combine(dir, "Coordinator", "Interface", "subsystem_idx.h"), "");
			return dir;
		}

		/// <summary>
		/// Each file has three columns, one reserved row and two data rows whose values come from
		/// the name; for example, arm gives short name ARM_S. Suffixes listed in skip get no file.
		/// </summary>
		static string addSubsys(string p, string name, params string[] skip) {
			string d = Path.Combine(p, name, "Definition");
			Directory.CreateDirectory(d);
			foreach(string s in suffixes)
				if(Array.IndexOf(skip, s) < 0)
					File.WriteAllText(Path.Combine(d, name + s + ".csv"), "id;key;value\nR;" + name + ";v\n;name;" + name + "\n;short;" + name.ToUpper() + "_S\n");
			return d;
		}

		[Fact]
		public void mainPrintsEverySubsystemOrTheLoadingError() {
			string p = newProject();
			addSubsys(p, "motor");
			addSubsys(p, "arm");
			StringWriter output = new StringWriter();
			// Main writes to Console, so output is captured by redirecting it before the call.
			Console.SetOut(output);
			Assert.Equal(0, main.mainObj.Main(new[] {p}));
			foreach(string name in new[] {"MOTOR\n\nMAIN INFORMATION", "ARM\n\nMAIN INFORMATION"})
				Assert.Contains(name, output.ToString());
			// With two subsystems, each section heading must appear exactly twice.
			foreach(string section in new[] {"DATACLASSES", "DEFAULTS", "DEFINES", "DESCRIPTORS", "METHODS", "OBJETCS"})
				Assert.Equal(2, output.ToString().Split(section + "\n").Length - 1);

			// Removing a folder and a file together checks that both are listed in one error
			// message, each ending in a newline.
			Directory.Delete(Path.Combine(p, "Diagnosis"));
			File.Delete(Path.Combine(p, "Coordinator", "Interface", "subsystem_idx.h"));
			StringWriter error = new StringWriter();
			Console.SetError(error);
			Assert.Equal(1, main.mainObj.Main(new[] {p}));
			Assert.StartsWith("--- Project Loading Error ---", error.ToString());
			Assert.Contains("Missing Folder --> " + Path.Combine(p, "Diagnosis") + "\n", error.ToString());
			Assert.Contains("Missing File --> " + Path.Combine(p, "Coordinator", "Interface", "subsystem_idx.h") + "\n", error.ToString());
		}

		[Fact]
		public void onlyFoldersWithAllEightCsvAreSubsystems() {
			string p = newProject();
			addSubsys(p, "Motor");
			// Lacking its _display file, arm is skipped instead of failing the load, so only Motor
			// remains.
			addSubsys(p, "arm", "_display");
			projectObj prj = new projectObj(p);
			Assert.Single(prj.subsystems);
			Assert.Equal("Motor", prj.subsystems[0].subsysName);
			Assert.Equal("MOTOR_S", prj.subsystems[0].subsysShortName);
		}

		[Fact]
		public void subsysNamesEveryMissingCsv() {
			string p = newProject();
			string d = addSubsys(p, "arm", "_defaults", "_objects");
			Exception e = Assert.Throws<Exception>(() => new subsysObj(p, "arm"));
			Assert.Equal("Missing File --> " + Path.Combine(d, "arm_defaults.csv") + "\nMissing File --> " + Path.Combine(d, "arm_objects.csv"), e.Message);
		}

		[Fact]
		public void corruptedCsvFailsTheProjectLoad() {
			string p = newProject();
			string d = addSubsys(p, "arm");
			// Appending a two-field row to a three-column file corrupts it, and the error reaches
			// the projectObj caller.
			File.AppendAllText(Path.Combine(d, "arm_methods.csv"), ";x\n");
			Exception e = Assert.Throws<Exception>(() => new projectObj(p));
			Assert.StartsWith("Csv Corrupted: " + Path.Combine(d, "arm_methods.csv"), e.Message);
		}
	}
}
