/*
 * Tracks whether this object is touching objects named "mask1" or "mask2". Each frame it makes its
 * box collider solid while either one is present, and a trigger otherwise. The flags are set on
 * trigger or collision entry but are cleared only on trigger exit.
 */
using UnityEngine;

public class small_box_mask : MonoBehaviour
{
    public bool ismask1;
    public bool ismask2;

    /// <summary>
    /// Collider whose isTrigger is switched in Update; it must be assigned.
    /// </summary>
    public BoxCollider2D box_collide;
    // Start is called before the first frame update
    void Start()
    {
       
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.name == "mask1")
        {
            ismask1 = true;
        }
        if (collision.transform.name == "mask2")
        {
            ismask2 = true;
        }
    }
    /// <summary>
    /// Once the collider is solid, contacts arrive here instead of as triggers.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.name == "mask1")
        {
            print("being masked");
            ismask1 = true;
        }
        if (collision.transform.name == "mask2")
        {
            ismask2 = true;
        }
    }
    public void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.transform.name == "mask1")
        {
            ismask1 = false;
        }
        if (collision.transform.name == "mask2")
        {
            ismask2 = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Either flag keeps the collider solid; with neither set, it becomes a trigger and other
        // objects pass through.
        if(ismask1==true)
        {
            box_collide.isTrigger = false;
        }
        else if(ismask2==true)
        {
            box_collide.isTrigger=false;
        }
        else
        {
            box_collide.isTrigger = true; 
        }

    }
}
