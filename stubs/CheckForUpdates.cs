// Stand-in for CheckForUpdates of the maker's shared library (namespace BLSoft), which no package
// registry serves. The real class asks the maker's update service; this one reads the update database
// CheckForUpdates.txt beside the program: one line per product, "name|current version|installer URL".
using System;
using System.IO;

namespace BLSoft
{
	/// <summary>
	/// Looks products up in the update database.
	/// </summary>
	public static class CheckForUpdates
	{
		/// <summary>
		/// True when the product is listed and the given version is not older than the listed one.
		/// </summary>
		public static bool IsUpToDate(string product, string version)
		{
			string[] entry = Find(product);
			return entry != null && new Version(version) >= new Version(entry[1]);
		}

		/// <summary>
		/// The listed version of the product, or "" when it is not listed.
		/// </summary>
		public static string GetCurrentVersion(string product)
		{
			string[] entry = Find(product);
			return entry == null ? string.Empty : entry[1];
		}

		/// <summary>
		/// The address of the product's installer, or "" when it is not listed.
		/// </summary>
		public static string GetInstallerURL(string product)
		{
			string[] entry = Find(product);
			return entry == null ? string.Empty : entry[2];
		}

		/// <summary>
		/// The product's line of the update database split into its fields, or null.
		/// </summary>
		private static string[] Find(string product)
		{
			foreach (string line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CheckForUpdates.txt")))
			{
				string[] fields = line.Split('|');
				if (fields.Length == 3 && fields[0] == product)
					return fields;
			}
			return null;
		}
	}
}
