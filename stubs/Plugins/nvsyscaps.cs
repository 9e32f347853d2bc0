// Stand-in for NVIDIA's nvsyscaps plugin, a device query: the phone here is not a Tegra unless
// the host says so.
public static class nvsyscaps
{
	public enum Nv_TegraGpuFamily { NvTegra_Unknown, NvTegra_Tegra3, NvTegra_Tegra4 }

	public static Nv_TegraGpuFamily GpuFamily { get; set; }
}
