/*
 * Detects quick swipes on objects tagged MyHand: begin drag records the start point, Update times
 * the drag, and end drag classifies the motion. Only an upward swipe calls CardView.CardSwipe;
 * other directions only log.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SwipeCardController : MonoBehaviour, IEventSystemHandler, IBeginDragHandler, IEndDragHandler, IDragHandler
{
	private Vector2 fp;

	private Vector2 lp;

	private float dragDistance;

	private float dragTime;

	private bool dragging;

	public SwipeCardController()
	{
	}

	private void Start()
	{
		// Minimum distance is 15% of screen height in pixels, computed in integers first: 1080
		// gives 162.
		this.dragDistance = (float)(Screen.height * 15 / 100);
	}

	private void Update()
	{
		if (this.dragging)
		{
			this.dragTime += Time.deltaTime;
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (base.gameObject.tag == "MyHand")
		{
			Debug.Log("OnBeginDrag " + base.gameObject.name);
			this.fp = eventData.position;
			this.dragTime = 0f;
			this.dragging = true;
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (base.gameObject.tag == "MyHand")
		{
			Debug.Log("OnEndDrag " + base.gameObject.name);
			this.dragging = false;
			this.lp = eventData.position;
			// A swipe needs more than that distance on either axis within half a second; the
			// larger axis then decides the direction.
			if (Mathf.Abs(this.lp.x - this.fp.x) > this.dragDistance || Mathf.Abs(this.lp.y - this.fp.y) > this.dragDistance)
			{
				if (this.dragTime < 0.5f)
				{
					if (Mathf.Abs(this.lp.x - this.fp.x) > Mathf.Abs(this.lp.y - this.fp.y))
					{
						if (this.lp.x > this.fp.x)
						{
							Debug.Log("Right Swipe");
						}
						else
						{
							Debug.Log("Left Swipe");
						}
					}
					else if (this.lp.y > this.fp.y)
					{
						Debug.Log("Up Swipe");
						base.GetComponent<CardView>().CardSwipe();
					}
					else
					{
						Debug.Log("Down Swipe");
					}
				}
			}
		}
	}
}
