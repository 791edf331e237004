public static class DeviceTweaks
{
	public static int m_slowDeviceRAM = 1024;

	// Devices with less RAM, in megabytes, than the threshold are slow.
	public static bool IsSlowDevice()
	{
		return Device.GetTotalRAM() < m_slowDeviceRAM;
	}
}
