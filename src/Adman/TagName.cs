/*
 * Names eight tag kinds as enum values for the ad code.
 */
namespace Adman
{
	public enum TagName
	{
		CompanionAds,
		Duration,
		Impression,
		Creative,
		TrackingEvents,
		StaticResource,
		MediaFiles,
		Extensions
	}
}
