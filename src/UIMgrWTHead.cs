/*
 * Header row that shows one user name, set through Init.
 */
using UnityEngine;

public class UIMgrWTHead : MonoBehaviour 
{
	public UILabel _lblUserName;

	public void Init( string name )
	{
		_lblUserName.text = name;
	}
}
