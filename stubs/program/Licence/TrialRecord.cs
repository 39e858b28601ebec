// Licence client stand-in (see NSY.cs): the client's own first-run record of a product, one small file per
// product in the user's application data. It holds when the trial started, the latest time the client saw
// (so that turning the clock back gives no time back) and the saved affiliate id.
using System;
using System.Globalization;
using System.IO;

namespace ZalriDor.Security.Client.Helpers
{
	internal class TrialRecord
	{
		/// <summary>A trial lasts seven days.</summary>
		public const int TrialMinutes = 7 * 24 * 60;

		private readonly string path;
		private DateTime started;
		private DateTime seen;

		public int Affiliate { get; set; }

		private TrialRecord(int productId)
		{
			path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VoiceChanger", "licence",
				"trial-" + productId.ToString(CultureInfo.InvariantCulture) + ".txt");
		}

		/// <summary>The product's record, its clock moved on to now; null when its trial never started.</summary>
		public static TrialRecord Load(int productId)
		{
			TrialRecord record = new TrialRecord(productId);
			if (!File.Exists(record.path))
			{
				return null;
			}
			try
			{
				string[] lines = File.ReadAllLines(record.path);
				record.started = new DateTime(long.Parse(lines[0], CultureInfo.InvariantCulture), DateTimeKind.Utc);
				record.seen = new DateTime(long.Parse(lines[1], CultureInfo.InvariantCulture), DateTimeKind.Utc);
				record.Affiliate = int.Parse(lines[2], CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				// A record that can't be read counts as a trial that has run out.
				record.started = DateTime.MinValue;
				record.seen = DateTime.UtcNow;
			}
			if (DateTime.UtcNow > record.seen)
			{
				record.seen = DateTime.UtcNow;
				record.Save();
			}
			return record;
		}

		/// <summary>Starts the product's trial now.</summary>
		public static TrialRecord Start(int productId)
		{
			TrialRecord record = new TrialRecord(productId);
			record.started = DateTime.UtcNow;
			record.seen = record.started;
			record.Save();
			return record;
		}

		public int MinutesLeft
		{
			get
			{
				double used = (seen - started).TotalMinutes;
				return used >= TrialMinutes ? 0 : (int)Math.Ceiling(TrialMinutes - used);
			}
		}

		public void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllLines(path, new[]
			{
				started.Ticks.ToString(CultureInfo.InvariantCulture),
				seen.Ticks.ToString(CultureInfo.InvariantCulture),
				Affiliate.ToString(CultureInfo.InvariantCulture)
			});
		}
	}
}
