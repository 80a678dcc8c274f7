using UnityEngine;

public class UIpolygonButtonText : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void TextUIpolygonButton()
    {
        Debug.Log("TextUIpolygonButton success-----------------------------");
    }
}
