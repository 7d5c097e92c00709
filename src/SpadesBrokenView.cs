/*
 * Plays the spades-broken effect as a chain driven partly by timers and partly by animation
 * callbacks. ShowSpadesBroken shows the main spade, then after one second the text and the sound.
 * OnAnimationTrigger reacts to named clips: the spade clip enables the piece images, and the text
 * clip hides the spade and starts the pieces. The pieces show for one second, then hide together
 * with the text, and EventEndShowSpadesBroken tells the logic the effect is over.
 */
using ru.evrevex.logic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SpadesBrokenView : GameComponentBase, IGameComponent
{

    public Animation mainSpadeAnim;
    public Animation mainTextAnim;
    public Animation[] piecesAnims;
    public Image[] piecesImages;
    public AudioSource soundFx;

    public override event DLogicEvent OnResult;

    public void ShowSpadesBroken(params object[] args)
    {
        Debug.Log("ShowSpadesBroken");
        StartCoroutine(Showing());
    }

    IEnumerator Showing()
    {
        mainSpadeAnim.Play("SpadesBroken_MainSpadeAnim_SHOW");
        yield return new WaitForSeconds(1f);
        mainTextAnim.Play("SpadesBroken_MainTextAnim_SHOW");
        soundFx.Play();
    }

    public void OnAnimationTrigger(params object[] args)
    {
        // The trigger name arrives as the first element of an object[] packed in args[0].
        args = args[0] as object[];
        var nameTrigger = (string)args[0];
        switch (nameTrigger)
        {
            case "SpadesBroken_MainTextAnim_SHOW":
                mainSpadeAnim.Play("SpadesBroken_MainSpadeAnim_HIDE");
                StartCoroutine(PiecesShow());
                break;
            case "SpadesBroken_MainSpadeAnim_SHOW":
                for (int i = 0; i < piecesImages.Length; i++)
                {
                    piecesImages[i].enabled = true;
                }
                break;
        }
    }

    IEnumerator PiecesShow()
    {
        for (int i = 0; i < piecesAnims.Length; i++)
        {
            // Clip names are 1-based, so element 0 plays SpadesBroken_Piece1Anim_SHOW. Each
            // Animation needs the clip that matches its position in the array.
            piecesAnims[i].Play("SpadesBroken_Piece" + (i + 1) + "Anim_SHOW");
        }

        yield return new WaitForSeconds(1f);

        for (int i = 0; i < piecesAnims.Length; i++)
        {
            piecesAnims[i].Play("SpadesBroken_Piece" + (i + 1) + "Anim_HIDE");
        }

        mainTextAnim.Play("SpadesBroken_MainTextAnim_HIDE");

        OnResult(this, new LogicEventArgs("EventEndShowSpadesBroken"));
    }

}
