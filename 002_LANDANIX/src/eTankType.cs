/// <summary>
/// Tank kinds; Artillery and RocketLauncher show no fire-rate stat.
/// </summary>
public enum eTankType
{
	Scout,
	Tank,
	HeavyTank,
	Artillery,
	RocketLauncher,
	AntiAir
}
