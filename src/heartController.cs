/*
 * Shows 1 to 5 hearts by swapping the Image sprite. GameManager picks the method that matches
 * playerLifes each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class heartController : MonoBehaviour
{
    public Sprite heart1;
    public Sprite heart2;
    public Sprite heart3;
    public Sprite heart4;
    public Sprite heart5;

    public void life5()
    {
        GetComponent<Image>().sprite = heart5;
    }

    public void life4()
    {
        GetComponent<Image>().sprite = heart4;
    }

    public void life3()
    {
        GetComponent<Image>().sprite = heart3;
    }

    public void life2()
    {
        GetComponent<Image>().sprite = heart2;
    }

    public void life1()
    {
        GetComponent<Image>().sprite = heart1;
    }
}
