/*
 * Shows two team scores and moves the higher-scoring container to the front, with spacingTransform
 * placed right after it; a tie leaves the order unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.logic;
using ru.evrevex.spades.models;

public class ScoreInfoView : GameComponentBase, IGameComponent {
    public RectTransform[] containers;
    public RectTransform spacingTransform;

    public Text[] teamScoreText;

    public override event DLogicEvent OnResult;

    public void RefreshScoreInfo(params object[] args) {
        // The scores arrive wrapped: args[0] must be an object[] holding two boxed ints.
        args = args[0] as object[];

        teamScoreText[0].text = ((int)args[0]).ToString();
        teamScoreText[1].text = ((int)args[1]).ToString();

        if ((int)args[0] == (int)args[1]) return;

        if ((int)args[0] > (int)args[1])
        {
            containers[0].SetAsFirstSibling();
        }
        else {
            containers[1].SetAsFirstSibling();
        }

        spacingTransform.SetSiblingIndex(1);
    }
}
