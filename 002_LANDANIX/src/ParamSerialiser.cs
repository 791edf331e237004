using System;
using System.IO;

public class ParamSerialiser
{
	public object CreateType(byte typeId) { throw new NotImplementedException(); }
	public object Read(BinaryReader br, object obj) { throw new NotImplementedException(); }
	public int GetTypeID(Type type) { throw new NotImplementedException(); }
	public void Write(BinaryWriter bw, object obj) { throw new NotImplementedException(); }
}
