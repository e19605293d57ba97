using UnityEngine;

/// <summary>
/// Shows where the aim is: each frame the indicator sits at local position (cxx, cyy).
/// </summary>
public class Indicator : MonoBehaviour {
	public int cxx;
	public int cyy;

	void Update () {
		transform.localPosition = new Vector3 (cxx, cyy, transform.localPosition.z);
	}
}
