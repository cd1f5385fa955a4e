/*
 * Loads one subsystem's seven CSV tables from the folder path/name/Definition into csvObj fields,
 * and reads a short name from the main table. A missing file in any csvObj is collected so that a
 * single exception lists them all, while other failures, such as a corrupted CSV, end loading at
 * once. toString prints every table under a section heading and needs all seven tables loaded.
 */
using System;
using System.IO;
using csv;

namespace subsys
{
	class subsysObj : IDisposable
	{
		public string path;
		public string subsysName;
		public string subsysShortName;
		public csv.csvObj info;
		public csv.csvObj dataclasses;
		public csv.csvObj defaults;
		public csv.csvObj defines;
		public csv.csvObj descriptors;
		public csv.csvObj methods;
		public csv.csvObj objects;

		public subsysObj(string p, string n) {
			path = p;
			subsysName = n;
			load();
		}

		public string toString() {
			string retVar = "MAIN INFORMATION\n";
			retVar += info.toString() + "\n\n";
			retVar += "DATACLASSES\n";
			retVar += dataclasses.toString() + "\n\n";
			retVar += "DEFAULTS\n";
			retVar += defaults.toString() + "\n\n";
			retVar += "DEFINES\n";
			retVar += defines.toString() + "\n\n";
			retVar += "DESCRIPTORS\n";
			retVar += descriptors.toString() + "\n\n";
			retVar += "METHODS\n";
			retVar += methods.toString() + "\n\n";
			retVar += "OBJETCS\n";
			retVar += objects.toString() + "\n\n";
			return retVar;
		}

		private void load(){
			string errors = "";
			string parDir;
			// With path P and name Gen, Path.Combine gives P/Gen/Definition/Gen, so the main table
			// is that path plus .csv and the others add suffixes such as _methods.csv.
			parDir = Path.Combine(path, subsysName, "Definition", subsysName);

			//define all files path
			string csPath = parDir + ".csv";
			string csdcPath = parDir + "_dataclasses.csv";
			string csdePath = parDir + "_defaults.csv";
			string csdbPath = parDir + "_defines.csv";
			string csdsPath = parDir + "_descriptors.csv";
			string csmPath = parDir + "_methods.csv";
			string csoPath = parDir + "_objects.csv";

			#region Initialize All Files
			//csstudio load opening
			try {
				info = new csvObj(csPath);
				// Takes the third column of the second data row; an info table with fewer rows or
				// columns throws an index error that is not caught here.
				subsysShortName = (string)info.data.GetValue(1,2);
			}
			catch(NullReferenceException e) {
				errors += e.Message +"\n";
			}

			//csstudio csv dataclasses opening
			try {
				dataclasses = new csvObj(csdcPath);
			}
			catch(NullReferenceException e) {
				errors += e.Message +"\n";
			}

			//csdbcd csv defaults opening
			try {
				defaults = new csvObj(csdePath);
			}
			catch(NullReferenceException e) {
				errors += e.Message +"\n";
			}

			//csdbcd csv defines opening
			try {
				defines = new csvObj(csdbPath);
			}
			catch(NullReferenceException e) {
				errors += e.Message +"\n";
			}

			//csdsp csv descriptors opening
			try {
				descriptors = new csvObj(csdsPath);
			}
			catch(NullReferenceException e) {
				errors += e.Message +"\n";
			}

			//csdsp csv methods opening
			try {
				methods = new csvObj(csmPath);
			}
			catch(NullReferenceException e) {
				errors += e.Message +"\n";
			}

			//csdsp csv objects opening
			try {
				objects = new csvObj(csoPath);
			}
			catch(NullReferenceException e) {
				// The last message gets no trailing newline, so the collected text does not end
				// with one.
				errors += e.Message;
			}
			#endregion
			//throw exception if there are any errors
			if(errors != "")
				throw new Exception(errors);
		}

		#region IDisposable Members

		protected virtual void Dispose (bool disposing) {
			// if unmanaged resources exist, release them
			if (!disposing) {
				//free unmanaged resources
			}
		}

		public void Dispose () {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
