// Stand-in for the SoftShadow UI effect (a softened text shadow): keeps its colour as plain state.
using UnityEngine;

public class SoftShadow : MonoBehaviour
{
	public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
}
