/*
 * A Unity MonoBehaviour with empty Start and Update methods. It does not derive from AssignerBase.
 */
using UnityEngine;

public class PPMyGiftsAssigner : MonoBehaviour
{
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
}
