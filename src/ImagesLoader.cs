using UnityEngine;
using UnityEngine.UI;
using System.IO;
using UniTools;

/// <summary>
/// Loads avatar images through ImageService, which _Start creates with its coroutine executor, so
/// _Start must run before GetAvatar.
/// </summary>
public class ImagesLoader : AssignerBase, IAssigner
{
    private CoroutineExecuter ce;
    private ImageService imageService;

    public ImagesLoader() { }

    public override void _Start()
    {
        ce = new CoroutineExecuter();
        imageService = new ImageService(ce);
    }

    public void GetAvatar(string url, Image image)
    {
        imageService.DownloadOrLoadTexture(url, delegate(Texture2D texture)
        {
            // A missing texture or destroyed image skips the update; otherwise the whole texture
            // becomes a centred sprite.
            if (texture != null && image != null)
            {
                Rect rect = new Rect(0, 0, texture.width, texture.height);
                image.sprite = Sprite.Create(texture, rect, new Vector2(.5f, .5f));
            }
        });
    }
}
