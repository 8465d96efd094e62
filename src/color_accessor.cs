using UnityEngine;

/// <summary>
/// Has no behaviour; Start is left empty.
/// </summary>
public class color_accessor : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
}
