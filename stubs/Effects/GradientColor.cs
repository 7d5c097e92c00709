// Stand-in for the GradientColor UI effect (a two-colour vertical gradient): keeps its colours as
// plain state; enabled comes from Behaviour.
using UnityEngine;

public class GradientColor : MonoBehaviour
{
	public Color firstColor = Color.white;
	public Color secondColor = Color.black;
}
