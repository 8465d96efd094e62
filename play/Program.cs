using System;

namespace Play
{
	/// <summary>Starts the game at the splash and plays the commands read from standard input.</summary>
	public static class Program
	{
		public static int Main()
		{
			Driver driver = new Driver();
			driver.Start();
			bool echo = Console.IsInputRedirected;
			string line;
			while (!driver.Quit && (line = Console.ReadLine()) != null)
			{
				if (echo && line.Trim().Length > 0)
					Console.WriteLine("> " + line.Trim());
				string output = driver.Run(line);
				if (output.Length > 0)
					Console.WriteLine(output);
			}
			return 0;
		}
	}
}
