// Stand-in for the localization library BGLib.Polyglot: Get reads the project's texts file, Localization.tsv.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BGLib.Polyglot
{
	public static class Localization
	{
		static readonly Dictionary<string, string> _texts = File.ReadLines(Path.Combine(AppContext.BaseDirectory, "Localization.tsv"))
			.Select(line => line.Split('\t')).ToDictionary(fields => fields[0], fields => fields[1]);

		public static string Get(string key) => _texts[key];
	}
}
