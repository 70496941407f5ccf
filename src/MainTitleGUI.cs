/*
 * Empty component: Start and Update do nothing.
 */
using UnityEngine;

public class MainTitleGUI : MonoBehaviour
{
	void Start () {
	
	}
	
	void Update () {
	
	}
}
