/*
 * The playback states that the playback controls report and announce.
 */
namespace LanroRen
{
    public enum hkPlaybackControlModeEnum
    {
        Recording,
        WaitingToPlayOrScrubCache
    }
}
