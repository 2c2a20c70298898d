// Stand-in for the headset's platform helper: RefreshControllersReference only counts the refreshes.
public class HeadsetPlatformHelper : IVRPlatformHelper
{
	public int refreshCount { get; private set; }
	public void RefreshControllersReference() => this.refreshCount++;
}
