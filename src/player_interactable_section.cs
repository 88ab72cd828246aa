using UnityEngine;
using UnityEngine.Rendering;

public class player_interactable_section : MonoBehaviour
{
    void Start()
    {
        
    }

    /// <summary>
    /// Called only if this object has a Renderer. Enables the collider once the object is seen.
    /// </summary>
    public void OnBecameVisible()
    {
        //when the game object is on screen, set the mask interactable

        GetComponent<BoxCollider2D>().enabled = true;
        print("is visible");

    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        // Matches only an object named exactly "mask". Leaving turns the collider into a trigger,
        // which no longer blocks but still notices the mask coming back.
        if (collision.name == "mask")
        {
            print("mask is overlapping " + transform.name);
            GetComponent<BoxCollider2D>().enabled = true;
            GetComponent<BoxCollider2D>().isTrigger = false;
        }

        
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.name == "mask")
        {
            print("mask is not overlapping " + transform.name);
            GetComponent<BoxCollider2D>().isTrigger = true;
        }
    }

    void Update()
    {
        
    }
}
