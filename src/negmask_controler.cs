/*
 * Copies the object's rendered sprite into its SpriteMask so the mask takes the sprite's shape.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(SpriteRenderer), typeof(Collider2D))]
public class negmask_controler : MonoBehaviour
{
    public Camera cam;
    private bool isDragging = false;
    private Collider2D col;
    private SpriteRenderer sr;
    private Vector3 dragOffset;
    public SpriteMask mask;
    static negmask_controler activeDrag = null;

    void Start()
    {
        GetComponent<SpriteMask>().sprite = GetComponent<SpriteRenderer>().sprite;
    }

    /// <summary>
    /// Awake runs before Start, so the sprite is copied here first and again in Start.
    /// </summary>
    void Awake()
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        SpriteMask mask = GetComponent<SpriteMask>();
        mask.sprite = sr.sprite;
    }
}
