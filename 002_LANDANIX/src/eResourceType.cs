/// <summary>
/// Resource kinds, with NONE first so that it is the default value.
/// </summary>
public enum eResourceType
{
	NONE,
	METAL,
	OIL
}
