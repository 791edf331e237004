using System;
using System.IO;

public class GetAttackDataLogic
{
	public class AttackResults
	{
		public AttackResults()
		{
		}

		public AttackResults(BinaryReader br, BaseData baseData) { throw new NotImplementedException(); }
		public void Write(BinaryWriter bw) { throw new NotImplementedException(); }
	}
}
