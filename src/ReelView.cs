/*
 * Drives a vertical reel: Update lerps the content RectTransform toward a target and recycles a
 * small pool of SymbolView images along the strip. This lets _images.Length views cover count
 * slots. Spin runs a chain of stages after a 0.5s delay: 50 units up, 50 down, the long roll to
 * mainSize, then 50 down and 50 up. TransitionEnd starts each stage when the previous lerp
 * completes, and the last stage raises OnSpinEnd. InitIdle must run first to set symbols, Count
 * and the strip height.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;

public class ReelView : MonoBehaviour
{
    public Animation blick;

    /// <summary>
    /// Only ItemHeight is used for slot placement; each slot is centred at index * 226 + 113.
    /// </summary>
    int ItemHeight = 226;
    int ItemWidth = 226;

    public int mainSize;

    public int count;

    public float mainSpeed;

    enum ReelState { IDLE, START_UP, START_DOWN, ROLL, FINISH_DOWN, FINISH_UP}

    public event MainGameController.DChanged OnSpinEnd;

    void Start()
    {
        OnSpinEnd += delegate (object[] a) { };
    }
    

    int Top;

    int Spacing;

    public SymbolView[] _images;
    public RectTransform _content;

    /// <summary>
    /// Slot count copied from count in InitIdle; recycling never places an image at or past it.
    /// </summary>
    int Count { get; set; }
    /// <summary>
    /// Index of the slot Update last handled; InitIdle resets it to 0 so the first recycle happens
    /// at index 1.
    /// </summary>
    int _oldInd = -1;

    float _y;
    RectTransform _item;

    bool moving;
    /// <summary>
    /// Duration in seconds of the current lerp; every stage overwrites it before calling
    /// InitTransition.
    /// </summary>
    float smoothAnimation = 2;

    Vector3 startPosition;
    Vector3 endPosition;

    float f_position;

    ReelState state = ReelState.IDLE;

    public List<Sprite> symbols;

    public AudioSource reelStopSound;

    void Update() {
        if (moving)
        {
            Transition();

            // Example: right after InitIdle the content is at -322.9, so _y is -96.9 and nothing
            // is recycled until the content has moved a full slot further down.
            _y = _content.anchoredPosition.y + ItemHeight;

            if (_y > -ItemHeight) return;
            // Example: content at -800 gives _y -574 and ind 2.
            int ind = Mathf.FloorToInt(Mathf.Abs(_y / (ItemHeight)));

            if (_oldInd != ind)
            {
                if (ind > _oldInd)
                {
                    // With 5 images and ind 2, _move is 1 and symbolIndex is 6, so image 1 jumps
                    // to y 1469 and shows symbols[6]; when ind % length is 0, the wrap picks the
                    // last image.
                    int _move = ind % _images.Length;
                    _move--;
 
                    if (_move < 0) _move = (_images.Length - 1); 

                    int symbolIndex = ind + _images.Length - 1;
                    // symbols must hold at least Count sprites for this index to stay in range.
                    if (symbolIndex < Count) {
                        _item = _images[_move].GetComponent<RectTransform>();
                        Vector2 pos = _item.anchoredPosition;
                        pos.y = symbolIndex * ItemHeight + ItemHeight / 2;
                        _item.anchoredPosition = pos;
                        _images[_move].SetSymbol(symbols[symbolIndex]);
                    }
                                        
                }
                else {
                    int _move = ind % _images.Length;

                    _item = _images[_move].GetComponent<RectTransform>();
                    Vector2 pos = _item.anchoredPosition;
                    // Scrolling back puts the image back at its slot's centre, mirroring the
                    // forward placement.
                    pos.y = ind * ItemHeight+ItemHeight/2;
                    _item.anchoredPosition = pos;
                }

                _oldInd = ind;
            }
        }
    }

    

    /// <summary>
    /// Ignored while a transition runs. It resets the content to a fixed offset and stacks the
    /// images from y 113 upward with symbols[0] onward, so symbols needs at least _images.Length
    /// entries.
    /// </summary>
    public void InitIdle(List<Sprite> _symbols)
    {
        if (!moving)
        {
            symbols = _symbols;

            state = ReelState.IDLE;
            _oldInd = 0;
            Vector2 pos = _content.anchoredPosition;
            pos.y = -322.9f;
            _content.anchoredPosition = pos;
            Count = count;


            // Example: count 30 makes the strip 6780 units tall.
            float _h = (ItemHeight) * count * 1f;
            _content.sizeDelta = new Vector2(_content.sizeDelta.x, _h);

            int h = ItemHeight / 2;
            for (int i = 0; i < _images.Length; i++)
            {
                pos = _images[i].GetComponent<RectTransform>().anchoredPosition;
                pos.y = h;
                _images[i].GetComponent<RectTransform>().anchoredPosition = pos;
                h += ItemHeight;
                _images[i].SetSymbol(symbols[i]);
            }
        }
    }

    public void Spin() {

        

        // Ignored while any transition runs; a second call inside the 0.5s delay starts the
        // delay again instead of a second spin.
        if (!moving)
        {
            StopAllCoroutines();
            StartCoroutine(StartSpin_UP());
        }


        
    }

    /// <summary>
    /// Snapshots the current position as the start and sets moving, which hands the lerp to Update.
    /// </summary>
    void InitTransition(Vector3 end) {
        f_position = 0;
        startPosition = _content.anchoredPosition;
        endPosition = end;

        moving = true;
    }

    void Transition() {
        // Progress grows by deltaTime / duration; a 0.15s stage at 60 fps advances about 0.11 per
        // frame and ends in about nine frames.
        f_position += Time.deltaTime / smoothAnimation;
        if (f_position < 1)
        {
            _content.anchoredPosition = Vector3.Lerp(startPosition, endPosition, f_position);           
        }
        else {
            _content.anchoredPosition = Vector3.Lerp(startPosition, endPosition, 1);
            // moving is cleared before TransitionEnd, so the next stage's InitTransition can set
            // it again; after FINISH_UP it stays false, and Spin and InitIdle work again.
            moving = false;

            TransitionEnd();
        }

    }

    void TransitionEnd() {
        // IDLE has no case, so a completed transition in that state does nothing further.
        switch (state) {
            case ReelState.START_UP: StartSpin_Down(); break;
            case ReelState.START_DOWN: StartSpin_Roll(); blick.Play("ReelBlickAnim"); break;
            case ReelState.ROLL: FinishSpin_Down(); blick.Stop(); blick.GetComponent<Image>().enabled = false; break;
            case ReelState.FINISH_DOWN: reelStopSound.Play(); FinishSpin_UP(); break;
            case ReelState.FINISH_UP:
                
                state = ReelState.IDLE; OnSpinEnd(null); Debug.Log("FINISH ROLL"); break;
        }
    }

    IEnumerator StartSpin_UP() {
        yield return new WaitForSeconds(0.5f);
        smoothAnimation = 0.15f;
        Vector2 endPos = _content.anchoredPosition;
        endPos.y = endPos.y + 50;
        state = ReelState.START_UP;
        InitTransition(endPos);
    }

    void StartSpin_Down()
    {
        smoothAnimation = 0.05f;
        Vector2 endPos = _content.anchoredPosition;
        endPos.y = endPos.y - 50;
        state = ReelState.START_DOWN;
        InitTransition(endPos);
    }

    void StartSpin_Roll()
    {
        smoothAnimation = mainSpeed;
        Vector2 endPos = _content.anchoredPosition;
        // Unlike the other stages, which move ±50 from the current position, the roll targets the
        // absolute y mainSize.
        endPos.y = mainSize;
        state = ReelState.ROLL;
        InitTransition(endPos);
    }

    void FinishSpin_Down()
    {
        smoothAnimation = 0.05f;
        Vector2 endPos = _content.anchoredPosition;
        endPos.y = endPos.y - 50;
        state = ReelState.FINISH_DOWN;
        InitTransition(endPos);
    }

    void FinishSpin_UP()
    {
        smoothAnimation = 0.15f;
        Vector2 endPos = _content.anchoredPosition;
        endPos.y = endPos.y + 50;
        state = ReelState.FINISH_UP;
        InitTransition(endPos);
    }

    public void RewardBlink()
    {

        for (int i = 0; i < _images.Length; i++)
        {
            _images[i].DoBlink();
        }
    }
}
