/*
 * Loads a project folder: it checks that the Generators, Coordinator and Diagnosis subfolders and
 * the Coordinator/Interface/subsystem_idx.h file exist, and gathers every missing item into one
 * exception. It then treats each subfolder whose Definition folder holds all eight expected CSV
 * files as a subsystem, and passes that folder name with the project path to subsysObj, which
 * loads the subsystem's tables. toString joins their dumps. All loading runs in the constructor,
 * so a projectObj exists only if loading succeeded.
 */
using System;
using System.IO;
using System.Collections;
using subsys;

namespace project
{
	class projectObj : IDisposable
	{
		public string path;
		public subsys.subsysObj[] subsystems;

		public projectObj(string p) {
			path = p;
			load();
		}

		public string toString() {
			int i;
			string retVar = "";

			for(i=0; i < subsystems.Length; i++) {
				retVar += subsystems[i].subsysName.ToUpper() + "\n\n";
				retVar += subsystems[i].toString() + "\n\n\n\n";
			}
			return retVar;
		}


		private void load() {
			IEnumerator FoldersList;
			int i;
			string[] StructDir = new string[3] {"Generators", "Coordinator", "Diagnosis"};
			string errors = "";
			DirectoryInfo folderPath = new DirectoryInfo (path);
			DirectoryInfo[] allDirs = folderPath.GetDirectories();
			// One enumerator over subfolder names serves both the required-folder check and the
			// subsystem scan below.
			FoldersList = Array.ConvertAll(allDirs, d => d.Name).GetEnumerator();
			
			//controllo che non manchino cartelle
			for(i = 0; i < StructDir.Length; i++) {
				bool found = false;
				while(FoldersList.MoveNext()) {
					if(StructDir[i].ToLower() == FoldersList.Current.ToString().ToLower()) {
						found = true;
						break;
					}
				}
				if(!found) {
					errors += "Missing Folder --> " + Path.Combine(path, StructDir[i]) + "\n";
				}
				// Rewinds the enumerator so the next required name, and later the subsystem scan,
				// search from the first folder again.
				FoldersList.Reset();
			}

			//controllo esistenza file "subsystem_idx.h"
			StreamReader sr;
			try {
				sr = new StreamReader(Path.Combine(path, "Coordinator", "Interface", "subsystem_idx.h"));
				sr.Close();
			}
			catch(Exception) {
				errors += "Missing File --> " + Path.Combine(path, "Coordinator", "Interface", "subsystem_idx.h") + "\n";
			}

			if(errors != "") {
				errors = "--- Project Loading Error ---\n\n" + errors;
				throw new Exception(errors);
			}
			
			string[] dirSubsysNames;
			DirectoryInfo folderPathtmp;
			FileInfo[] allFilestmp;
			IEnumerator FilesListtmp;
			i = 0;
			// Holds up to 10000 names; valid ones fill it from index 0, and i counts them.
			dirSubsysNames = new string[10000];
			#region Kind of subsystem
			// Every subfolder is tested, including Generators, Coordinator and Diagnosis; expected
			// names come from the lowercased folder name, and listed file names are lowercased
			// before comparing, so matching ignores case.
			while(FoldersList.MoveNext()) {
				string definitionFolder = Path.Combine(path, FoldersList.Current.ToString(), "Definition");
				string[] filemap = new string[8];
				filemap[0] = FoldersList.Current.ToString().ToLower() + ".csv";
				filemap[1] = FoldersList.Current.ToString().ToLower() + "_dataclasses.csv";
				filemap[2] = FoldersList.Current.ToString().ToLower() + "_defaults.csv";
				filemap[3] = FoldersList.Current.ToString().ToLower() + "_defines.csv";
				filemap[4] = FoldersList.Current.ToString().ToLower() + "_descriptors.csv";
				filemap[5] = FoldersList.Current.ToString().ToLower() + "_display.csv";
				filemap[6] = FoldersList.Current.ToString().ToLower() + "_methods.csv";
				filemap[7] = FoldersList.Current.ToString().ToLower() + "_objects.csv";
				bool subsysValid = false;
				try {
					folderPathtmp = new DirectoryInfo(definitionFolder);
					allFilestmp = folderPathtmp.GetFiles();
					FilesListtmp = Array.ConvertAll(allFilestmp, f => f.Name).GetEnumerator();
					int j;
					for(j = 0; j < filemap.Length; j++){
						subsysValid = false;
						while (FilesListtmp.MoveNext()){
							if(filemap[j] == FilesListtmp.Current.ToString().ToLower()) {
								subsysValid = true;
								break;
							}
						}
						FilesListtmp.Reset();
						// Stops at the first expected file not found, which leaves subsysValid
						// false.
						if(!subsysValid)
							break;
					}
				}
				catch(Exception) {}
				// A missing Definition folder makes GetFiles throw before any match, so that
				// folder is skipped without an error.
				if(subsysValid){
					dirSubsysNames[i] = FoldersList.Current.ToString();
					i++;
				}
			}
			subsystems = new subsysObj[i];
			#endregion

			int k;
			for(k = 0; k < i; k++){
				// Each subsysObj loads its files while it is constructed, so any load error
				// escapes from this constructor.
				subsystems[k] = new subsys.subsysObj(path, dirSubsysNames[k]);
			}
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
