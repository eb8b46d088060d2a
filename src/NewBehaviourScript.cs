using UnityEngine;

/// <summary>
/// Start and Update have empty bodies, so attaching this component adds no behaviour.
/// </summary>
public class NewBehaviourScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
