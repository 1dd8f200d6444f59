// Stand-in for the platform's instrument definitions (NinjaTrader.Cbi): the values given by the start's
// options, no instrument database.
namespace NinjaTrader.Cbi
{
	public enum LogLevel { Information, Warning, Error, Alert }

	public class MasterInstrument
	{
		public string Name { get; set; }

		public double TickSize { get; set; }

		public double PointValue { get; set; }
	}

	public class Instrument
	{
		public Instrument(string fullName, double tickSize, double pointValue)
		{
			FullName = fullName;
			MasterInstrument = new MasterInstrument { Name = fullName.Split(' ')[0], TickSize = tickSize, PointValue = pointValue };
		}

		public string FullName { get; private set; }

		public MasterInstrument MasterInstrument { get; private set; }

		public override string ToString() { return FullName; }
	}
}
