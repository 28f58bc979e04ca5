/*
 * Declares callback delegate types, an ad-source contract and the ad state enumeration.
 * IAdmanSource.Request returns nothing, so results reach subscribers only through its OnSuccess
 * event, which carries AdmanData, or its OnFail event, which carries a message string.
 */
namespace Adman
{
	public delegate void OnSuccessDelegate(AdmanData data);
	public delegate void OnErrorDelegate(string msg);

	public delegate void ChangeProgressDelegate(float position, float length);

	public delegate void StateChangedDelegate(AdmanState state);
	public delegate void BannerStringDelegate(string val);
	public delegate void BannerEmptyDelegate();

	///////////////////////////////////////////
	public interface IAdmanSource
	{
		void Request(AdmanId id, UserId userId, string preview);

		event OnErrorDelegate OnFail;
		event OnSuccessDelegate OnSuccess;
	}

	public enum AdmanState
	{
		Initial,
		FetchingInfo,
		FirstQuartile,
		Midpoint,
		SecondQuartile,
		ThirdQuartile,
		ReadyForPlayback,
		MissingAd,
		PlaybackAction,
		Playing,
		Rewind,
		Paused,
		Impression,
		PlaybackStarted,
		PlaybackResumed,
		PlaybackStopped,
		PlaybackCompleted,
		Error
	}
}
