// Stand-in for NGUI's UILabel: a label widget that holds its text. No picture.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}
