using System;

public class MineInstance : BuildingInstance
{
	public float GetSecondsToDetonate() { throw new NotImplementedException(); }
	public float GetExplosionRadius() { throw new NotImplementedException(); }
	public float GetDamage() { throw new NotImplementedException(); }
}
