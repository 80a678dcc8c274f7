/*
 * An empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class EditorScene : MonoBehaviour 
{

	void Start () 
	{
		
	}
	
	void Update () 
	{
		
	}
}
