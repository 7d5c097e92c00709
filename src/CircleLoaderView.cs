/*
 * Animates a ring loader by repainting its parts from a color list and shifting the pattern by one
 * part every 0.15 seconds until stopped.
 */
using UnityEngine;
using System.Collections;

public class CircleLoaderView : MonoBehaviour
{
    public LoaderPartView[] parts;
    public Color[] colors;

    private bool isLoading;

    public void StartLoader()
    {
        if(!isLoading)
        {
            isLoading = true;
            // Started by name so that StopLoader can end it by the same name; the isLoading check
            // prevents a second copy.
            StartCoroutine("RefreshColor");
        }
    }

    public void StopLoader()
    {
        isLoading = false;
        StopCoroutine("RefreshColor");
    }

    private IEnumerator RefreshColor()
    {
        int startIndex = parts.Length - 1;
        while (isLoading)
        {
            int index = startIndex;
            // Part i gets colors[(startIndex + i) % parts.Length], so colors needs at least as
            // many entries as there are parts.
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i].InitRecolor(colors[index]);
                index++;
                if (index >= parts.Length)
                {
                    index = 0;
                }
            }
            yield return new WaitForSeconds(0.15f);
            startIndex--;
            if (startIndex < 0)
            {
                startIndex = parts.Length - 1;
            }
        }
    }
}
