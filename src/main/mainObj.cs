/*
 * Command-line entry point: loads the single given project folder and prints its text form,
 * returning 1 on wrong usage or any exception.
 */
using System;
using project;

namespace main
{
	class mainObj
	{
		internal static int Main(string[] args) {
			if(args.Length != 1) {
				Console.Error.WriteLine("usage: projectLoader <project folder>");
				return 1;
			}
			try {
				projectObj prj = new projectObj(args[0]);
				Console.Out.Write(prj.toString());
			}
			catch(Exception e) {
				Console.Error.WriteLine(e.Message);
				return 1;
			}
			return 0;
		}
	}
}
