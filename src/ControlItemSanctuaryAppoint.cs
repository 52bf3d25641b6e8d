/*
 * Component whose Start and check-click handler have empty bodies.
 */
using UnityEngine;

public class ControlItemSanctuaryAppoint : MonoBehaviour {
	void Start () {
	}

	public void OnClickCheck() {
	}
}
