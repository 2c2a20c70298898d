/// <summary>
/// Collects shared numeric constants for default player height, the head-to-height offset,
/// controller position and rotation offset limits, per-axis room distance, and a 120 Hz framerate.
/// </summary>
public static class PredefinedSettings
{
	public const float kDefaultPlayerHeight = 1.8f;

	public const float kHeadPosToPlayerHeightOffset = 0.1f;

	public const float kControllersPositionOffsetLimit = 0.1f;

	public const float kControllersRotationOffsetLimit = 180.0f;

	public const float kMaxRoomDistanceFromCenterPerAxis = 4.0f;

	public const int kQuest120HzFramerate = 120;
}
