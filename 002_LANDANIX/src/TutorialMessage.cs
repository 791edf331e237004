/// <summary>
/// Only declares the four corner alignments a tutorial message can take.
/// </summary>
public class TutorialMessage
{
	public enum eAlign
	{
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight
	}
}
