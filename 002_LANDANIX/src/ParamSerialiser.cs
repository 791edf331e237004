/*
 * Turns replay event parameters of five types into bytes and back; a type's id is its index in
 * g_types, from int as 0 to Vector3 as 4. For reading, CreateType makes a default value of the
 * id's type, and Read picks its reader from that value's runtime type.
 */
using System;
using System.IO;
using UnityEngine;

// An event parameter is written as its type id, then its value.
public class ParamSerialiser
{
	static readonly Type[] g_types = { typeof(int), typeof(float), typeof(bool), typeof(string), typeof(Vector3) };

	public object CreateType(byte typeId)
	{
		Type type = g_types[typeId];
		// string has no parameterless constructor, so it gets the empty string.
		return type == typeof(string) ? string.Empty : Activator.CreateInstance(type);
	}

	public object Read(BinaryReader br, object obj)
	{
		if (obj is int)
		{
			return br.ReadInt32();
		}
		if (obj is float)
		{
			return br.ReadSingle();
		}
		if (obj is bool)
		{
			return br.ReadBoolean();
		}
		if (obj is string)
		{
			return br.ReadString();
		}
		// Any value not matched above is read as three floats.
		return new Vector3(br.ReadSingle(), br.ReadSingle(), br.ReadSingle());
	}

	public int GetTypeID(Type type)
	{
		// A type that isn't listed gives -1.
		return Array.IndexOf(g_types, type);
	}

	public void Write(BinaryWriter bw, object obj)
	{
		if (obj is int)
		{
			bw.Write((int)obj);
		}
		else if (obj is float)
		{
			bw.Write((float)obj);
		}
		else if (obj is bool)
		{
			bw.Write((bool)obj);
		}
		else if (obj is string)
		{
			bw.Write((string)obj);
		}
		else
		{
			Vector3 v = (Vector3)obj;
			bw.Write(v.x);
			bw.Write(v.y);
			bw.Write(v.z);
		}
	}
}
