/*
 * Fades one loader segment from its current colour to a target colour over 0.1 seconds once
 * InitRecolor is called. Reset stops a fade in progress and leaves the colour where it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoaderPartView : MonoBehaviour
{
	public Image part;
	private bool recolor;
	private float f_color;
	private Color startColor;
	private Color endColor;

	void Start()
	{
		
	}

	void Update()
	{
		if(recolor)
			Recolor();
	}
	
	public void InitRecolor(Color c)
	{
		f_color = 0f;
		startColor = part.color;
		endColor = c;
		recolor = true;
	}
	
	private void Recolor()
	{
		// Progress reaches 1 after 0.1 seconds; at 60 frames per second that takes about six
		// frames.
		f_color += Time.deltaTime / 0.1f;
		if(f_color < 1f)
		{
			part.color = Color.Lerp(startColor, endColor, f_color);
		}
		else
		{
			// The final step snaps to the exact target colour before the fade stops.
			part.color = Color.Lerp(startColor, endColor, 1f);
			recolor = false;
		}
	}
	
	public void Reset()
	{
		recolor = false;
		f_color = 0f;
	}
}
