/*
 * Decides each frame whether one platform tile is shown and solid, based on which coloured masks
 * overlap it. It ORs together the colour bits of every overlapping mask and requires all of its
 * own bits to be present. It then sets the sprite mask, layer, alpha and collider to match.
 */
using System.Collections.Generic;
using UnityEngine;

public class Section : MonoBehaviour
{
    [HideInInspector] public float width;
    [HideInInspector] public float height; 
    [HideInInspector] public int colorMask;
    [HideInInspector] public int inMasks;
    [HideInInspector] public SpriteRenderer spriteRenderer;
    [HideInInspector] public List<mask_controller> allMasks;
    [HideInInspector] public BoxCollider2D col;



    void Update()
    {
        UpdateMasks();
    }

    void UpdateMasks()
    {
        inMasks = 0;
        foreach (var mask in allMasks)
        {
            if (CheckOverlap(mask))
            {
                inMasks |= mask.colorMask;
            }
        }

        var spriteMask = GetComponent<SpriteMask>();
        // For example, a cyan tile (3) under only a green mask gets 3 & 2 = 2, not 3, and stays
        // hidden; adding a blue mask makes inMasks 3. A black tile (0) is always visible.
        bool visible =  (colorMask & inMasks) == colorMask;

        spriteMask.enabled = visible;
        spriteRenderer.enabled = true;

        gameObject.layer = LayerMask.NameToLayer(visible ? "Ground" : "Default");
        
        Color currentColor = spriteRenderer.color;
        spriteRenderer.color = new Color32((byte)(currentColor.r * 255), (byte)(currentColor.g * 255), (byte)(currentColor.b * 255), visible ? (byte)255 : (byte)0);
        col.isTrigger = !visible;
    }

    bool CheckOverlap(mask_controller mask)
    {
        SpriteRenderer maskRenderer = mask.GetComponent<SpriteRenderer>();
        Vector3 center = maskRenderer.bounds.center;
        // Treats the mask as a circle whose radius is half its bounds' width. A centre at (2, 0)
        // with radius 1 misses a 1 by 1 tile at the origin, because 1.5 squared is over 1.
        float radius = maskRenderer.bounds.extents.x;

        // Section bounds
        Vector3 min = transform.position - new Vector3(width/2, height/2, 0);
        Vector3 max = transform.position + new Vector3(width/2, height/2, 0);

        // Find closest point inside the rectangle to the circle center
        float closestX = Mathf.Clamp(center.x, min.x, max.x);
        float closestY = Mathf.Clamp(center.y, min.y, max.y);

        float dx = center.x - closestX;
        float dy = center.y - closestY;

        return (dx*dx + dy*dy) <= (radius * radius);
    }



}
