/*
 * Draws a white rectangle outline in the Scene view, centred on this object and sized from a base
 * height and an aspect ratio.
 */
using UnityEngine;

public class UIScreenBorderGizmo : MonoBehaviour {

	public int aspectX = 3;
	public int aspectY = 2;
	public int baseHeight = 600;

	void OnDrawGizmos () {
		// The float casts prevent integer division (3/2 would give 1); with the defaults the
		// half-extents are 600*1.5*0.5=450 by 300.
		Vector3 halfF = new Vector3(baseHeight*((float)aspectX/(float)aspectY) *0.5f, baseHeight*0.5f, 0.1f);

		Gizmos.color = Color.white;

		Vector3 p0 = new Vector3(-halfF.x, halfF.y, 0);
		Vector3 p1 = new Vector3(halfF.x, halfF.y, 0);
		Vector3 p2 = new Vector3(-halfF.x, -halfF.y, 0);
		Vector3 p3 = new Vector3(halfF.x, -halfF.y, 0);

		// Local corners become world points, so the outline follows the object's position,
		// rotation and scale.
		p0 = this.transform.TransformPoint(p0);
		p1 = this.transform.TransformPoint(p1);
		p2 = this.transform.TransformPoint(p2);
		p3 = this.transform.TransformPoint(p3);
	
		Gizmos.DrawLine(p0, p1);
		Gizmos.DrawLine(p2, p3);
		Gizmos.DrawLine(p0, p2);
		Gizmos.DrawLine(p1, p3);
	}
}
