using UnityEngine;

/// <summary>
/// Codes carried by a card: param1 is a commander card's commander code (0..23), shogunCode is the
/// worker code of a task bar card.
/// </summary>
public class ShougunCard : MonoBehaviour
{
	public int param1;
	public int shogunCode;
}
