/*
 * Types the text out character by character, showing the same growing prefix in both TextMesh
 * labels every frame.
 */
using UnityEngine;

public class Typing : MonoBehaviour
{
    [TextArea(3, 10)]
    public string text;
    public float speed = 0.5f;
    public TextMesh tm1;
    public TextMesh tm2;

    private void Start()
    {


    }

    void Update()
    {
        
    
   
        // With speed 0.5, Time.time 10 gives 5 characters.
        int length = (int)(Time.time * speed);

        if (length > text.Length)
        {
            length = text.Length;
        }

        string result = text.Substring(0, length);

        tm1.text = result;
        tm2.text = result;


    }


}
