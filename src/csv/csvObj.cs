using System;
using System.IO;

namespace csv
{
	/// <summary>
	/// Holds one semicolon-separated file as a header row, reserved rows and data rows. All of them
	/// share the header's column count.
	/// </summary>
	class csvObj : IDisposable
	{
		public string path;
		public string[] colName;
		public string[,] reservedData;
		public string[,] data;
		public int rowsReserved;
		public int rowsData;
		public int cols;

		//constructors
		public csvObj() {
			rowsData = 0;
			rowsReserved = 0;
		}

		public csvObj(string p) {
			path = p;
			rowsData = 0;
			rowsReserved = 0;
			load();
		}

		/// <summary>
		/// Prints the reserved rows, then the data rows. Fields are joined with ';' and rows with
		/// newlines, so nothing follows the last row of either block.
		/// </summary>
		public string toString() {
			int i, j;
			int ir=0;
			string retVar = "";
			retVar += "RESERVED\n";
			if(0 < rowsReserved) {
				do {
					j=0;
					if(0 < cols) {
						do {
							retVar += reservedData.GetValue(ir,j);
							if(j+1 != cols)
								retVar += ";";
							++j;
						}while(j < cols);
					}
					if(ir+1 != rowsReserved)
						retVar += "\n";
					++ir;
				}while(ir < rowsReserved);
			}

			i=0;
			retVar += "\n\nDATA\n";
			if(0 < rowsData) {
				do {
					j=0;
					if(0 < cols) {
						do {
							retVar += data.GetValue(i,j);
							if(j+1 != cols)
								retVar += ";";
							j++;
						}while(j < cols);
					}
					if(i+1 != rowsData)
						retVar += "\n";
					i++;
				}while(i < rowsData);
			}
			return retVar;
		}

		///<summary>
		///Scrive un file .csv a partire dai campi individuali
		///</summary>
		///<param name="path">filepath</param>
		///<param name="colName">array dei nomi delle colonne</param>
		///<param name="reservedData">matrice dati riservati</param>
		///<param name="data">matrice dati</param>
		///<param name="cols">numero di colonne</param>
		public static void write(string path, string[] colName, string[,] reservedData, string[,] data, int cols) {
			//varibili
			string line=null;
			int ir, irr, i, ic;

			StreamWriter sw = new StreamWriter(path);

			ic = 0;
			if(0 < cols) {
				do {
					line += colName[ic];
					if(ic+1 != cols)
						line += ";";
					ic++;
				}while(ic < cols);
			}
			sw.WriteLine(line);
			irr = 0;
			// The row count comes from the total element count. For example, a 4x3 array has
			// Length 12, and 12 / 3 gives 4 rows.
			if(0 < reservedData.Length / cols) {
				do {
					line = "";
					i=0;
					if(0 < cols) {
						do {
							line += reservedData.GetValue(irr, i);
							if(i+1 != cols)
								line += ";";
							i++;
						}while(i < cols);
					}
					sw.WriteLine(line);
					irr++;
				}while(irr < (reservedData.Length / cols));
			}

			ir=0;
			if(0 < data.Length / cols) {
				do {
					line = "";
					ic=0;
					if(0 < cols) {
						do {
							line +=  data.GetValue(ir, ic);
							if(ic+1 != cols)
								line += ";";
							ic++;
						}while(ic < cols);
					}
					sw.WriteLine(line);
					ir++;
				}while(ir < (data.Length / cols));
			}
			sw.Close();
		}

		/// <summary>
		/// A missing file is raised as NullReferenceException carrying the path. subsysObj catches
		/// that type to gather missing-file messages.
		/// </summary>
		private void load() {
			string line;
			string[] words;
			string[,] dataTMP;									//uso di variabili temporanee, perchè servono array di lunghezza indefinite
			string[,] reservedDataTMP;
			int ir, ic;
			int irr;
			StreamReader sr=null;
			char[] charSeparators = new char[] {';'};

			// varibili per la gestione degli indici
			ir=0;
			irr=0;
			ic=0;


			string error = "Missing File --> " + path;

			try {
				sr = new StreamReader(path);
			}
			catch(IOException) {
				throw new NullReferenceException(error);
			}

			try {

				//prima riga con titoli colonne
				line = sr.ReadLine();
				// Fields are split on every ';' with no quoting, so a value cannot contain the
				// separator.
				words = line.Split(charSeparators);

				//Inizializzazione Matrici per la gestione di grosse quantità di dati
				cols = words.Length;
				// Past 100 reserved rows or 10000 data rows, SetValue fails and the load stops
				// with an out-of-bounds message.
				reservedDataTMP = new string[100, cols];// POTENZIALE PROBLEMA IL NUMERO DI RIGHE DEL FILE .CSV DEVE ESSERE MINORE DI 100
				dataTMP = new string[10000, cols];				// POTENZIALE PROBLEMA IL NUMERO DI RIGHE DEL FILE .CSV DEVE ESSERE MINORE DI 10000

				//acquisizione colonne
				colName = new string[cols];
				while(ic < cols) {
					colName[ic] = words[ic];
					ic++;
				}

				while((line = sr.ReadLine()) != null) {
					words = line.Split(charSeparators);
					ic = 0;

					#region Misure Adottate Per il filtro di file .csv corrotti

					// Every row must have exactly as many fields as the header.
					if(words.Length != cols) {
						if(words.Length < cols)
							error = "Too few columns";
						else
							error = "Too much columns";

						throw new Exception("Csv Corrupted: " + path + "\n"
							+ "Error detected on row: " + (ir+irr+2) + "\n"
							+ "Diagnosis info: " + error);
					}
					#endregion

					// A non-empty first field marks a reserved row. Rows starting with ';' are
					// data rows.
					if(words[0] != "") {
						while(ic < cols) {
							try {
								reservedDataTMP.SetValue(words[ic], irr, ic);
							}
							catch(Exception) {
								throw new Exception("Temporany Reserved Data array out of bounds");
							}

							++ic;
						}
						++irr;
					}
					else {
						while(ic < cols) {
							try {
								dataTMP.SetValue(words[ic], ir, ic);
							}
							catch(Exception) {
								throw new Exception("Temporany Data array out of bounds");
							}

							++ic;
						}
						++ir;
					}
				}
				sr.Close();

				//trasferimento dati array temporaneo in array di misura preecisa
				rowsReserved = irr;
				rowsData = ir;
				// Copies into arrays sized to the rows actually read, so Length / cols gives the
				// real row count.
				reservedData = new string[irr, cols];
				ir = 0;
				while(ir < rowsReserved) {
					ic = 0;
					while(ic < cols) {
						reservedData.SetValue(reservedDataTMP.GetValue(ir, ic), ir, ic);
						++ic;
					}
					++ir;
				}
				data = new string[rowsData, cols];
				irr = 0;
				while(irr < rowsData) {
					ic = 0;
					while(ic < cols) {
						data.SetValue(dataTMP.GetValue(irr, ic), irr, ic);
						++ic;
					}
					++irr;
				}
			}
			catch(Exception e) {
				throw e;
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
