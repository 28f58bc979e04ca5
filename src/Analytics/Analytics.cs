/*
 * Defines enumerations for event-recording outcomes, user gender and logging verbosity.
 */
namespace Analytics
{
	public enum EventRecordStatus
	{
		Failed,
		Recorded,
		UniqueCountExceeded,
		ParamsCountExceeded,
		LogCountExceeded,
		LoggingDelayed,
	}

	public enum UserGender
	{
		None,
		Male,
		Female,
	}

	public enum LogLevel
	{
		None,
		CriticalOnly,
		Debug,
		All
	}
}
