/// <summary>
/// The headset's platform services that controller profiles use.
/// </summary>
public interface IVRPlatformHelper
{
	void RefreshControllersReference();
}
