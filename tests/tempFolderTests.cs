/*
 * Gives each test instance a fresh temporary directory, which is deleted recursively on disposal.
 */
using System;
using System.IO;

namespace tests
{
	public abstract class tempFolderTests : IDisposable
	{
		protected readonly string dir = Directory.CreateTempSubdirectory().FullName;

		public void Dispose() {
			Directory.Delete(dir, true);
		}
	}
}
