/*
 * Splits a platform sprite into a grid of coloured tiles, and the Section on each tile then sets
 * that tile's look and solidity every frame. Start runs the builders in order: it copies the
 * chosen colour into the bit mask, adds four offset outline sprites and a mask shaped like the
 * platform, and builds the grid. Only then does it collect every mask_controller in the scene into
 * allMasks, which each Section already holds by reference.
 */
using UnityEngine;
using System.Collections.Generic;

public class RenderPlatform : MonoBehaviour
{
    /// <summary>
    /// Values are bit masks with red 4, green 2 and blue 1, so mixed colours are sums: purple 5 is
    /// red plus blue, white 7 holds all three and black 0 holds none.
    /// </summary>
    public enum colours { black, blue, green, cyan, red, orange = 6, purple = 5, white = 7 }
    public colours colour = colours.white;
    public Sprite sectionSprite;
    public float resolution = 1f;

    private Section[,] sections;
    List<mask_controller> allMasks = new List<mask_controller>();

    public Transform sectionsparent;

    /// <summary>
    /// Overwritten from colour in Start, so a value set here in the Inspector does not last into
    /// play.
    /// </summary>
    public int colorMask = (int)colours.white;

    /// <summary>
    /// Maps each bit to a full channel, always fully opaque; for example 5 gives (1, 0, 1) and 6
    /// gives (1, 1, 0).
    /// </summary>
    private Color ColorFromMask(int mask)
    {
        float r = (mask & 4) != 0 ? 1f : 0f;
        float g = (mask & 2) != 0 ? 1f : 0f;
        float b = (mask & 1) != 0 ? 1f : 0f;
        return new Color(r, g, b, 1f);
    }
    void Start()
    {
        colorMask = (int)colour;

        CreateOutlines();
        CreateParentMask();

        CreateSections();
        mask_controller[] masksInScene = FindObjectsOfType<mask_controller>();
        allMasks.AddRange(masksInScene);
    }

    void CreateOutlines()
    {
        // Define corner offsets (relative to center)
        Vector2Int[] sectionCenterDirs = new Vector2Int[]
        {
            new Vector2Int(-4, -4), // bottom-left
            new Vector2Int(-4,  4), // top-left
            new Vector2Int( 4, -4), // bottom-right
            new Vector2Int( 4,  4)  // top-right
        };

        // Define the size of each section in world units
        float pixelsPerUnit = GetComponent<SpriteRenderer>().sprite.pixelsPerUnit;
        float sectionSizeInPixels = 1;
        // One sprite pixel in world units. With 16 pixels per unit, each outline sits 4 / 16 =
        // 0.25 units off centre on both axes, before the platform's own scale applies.
        float sectionSizeInWorld = sectionSizeInPixels / pixelsPerUnit;
        foreach (var dir in sectionCenterDirs)
        {

            // Create GameObject
            GameObject cornerGO = new GameObject("Outline");
            cornerGO.transform.SetParent(transform, false);
            cornerGO.transform.localScale = Vector3.one;
            // Set local position relative to parent
            cornerGO.transform.localPosition = new Vector3(
                dir.x * sectionSizeInWorld,
                dir.y * sectionSizeInWorld,
                0f
            );

            // Add SpriteRenderer
            SpriteRenderer sr = cornerGO.AddComponent<SpriteRenderer>();
            sr.sprite = sectionSprite;
            sr.color = ColorFromMask(colorMask);
            sr.sortingLayerName = "outlines";
            // Each copy is hidden wherever a SpriteMask whose range covers its sorting layer
            // overlaps it, such as the PlatformMask built next.
            sr.maskInteraction = SpriteMaskInteraction.VisibleOutsideMask;
            sr.enabled = true;
        }
    }

    void CreateParentMask()
    {
        SpriteRenderer parentrenderer = GetComponent<SpriteRenderer>();
        GameObject maskGO = new GameObject("PlatformMask");
        maskGO.transform.SetParent(transform, false);
        maskGO.transform.localPosition = Vector3.zero;
        maskGO.transform.localScale = Vector3.one;

        SpriteMask sm = maskGO.AddComponent<SpriteMask>();
        sm.sprite = parentrenderer.sprite;
        sm.isCustomRangeActive = true;
        sm.frontSortingLayerID = SortingLayer.NameToID("outlineMaskTop");
        sm.backSortingLayerID = SortingLayer.NameToID("outlineMaskBottom");
    }

    void CreateSections()
    {
        SpriteRenderer parentRenderer = GetComponent<SpriteRenderer>();
        if (parentRenderer == null)
        {
            Debug.LogError("RenderPlatform requires a SpriteRenderer!");
            return;
        }
        // The renderer is disabled before the sprite check, so a missing sectionSprite leaves the
        // platform hidden with no tiles.
        parentRenderer.enabled = false; // Disable the sprite renderer to hide the parent object since we are rendering the sections instead

        if (sectionSprite == null)
        {
            Debug.LogError("Please assign a sectionSprite in the inspector!");
            return;
        }

        Vector2 parentSize = parentRenderer.bounds.size;

        // Tile counts round up, and the tiles are then shrunk to fill the size exactly: a 3.2 by 1
        // sprite at resolution 1 gives 4 by 1 tiles of 0.8 by 1.
        int sectionsX = Mathf.CeilToInt(parentSize.x * resolution);
        int sectionsY = Mathf.CeilToInt(parentSize.y * resolution);

        sections = new Section[sectionsX, sectionsY];

        float sectionWidth = parentSize.x / sectionsX;
        float sectionHeight = parentSize.y / sectionsY;

        // The grid starts from this corner, so it lines up with the sprite only when the sprite's
        // bounds are centred on the transform.
        Vector3 bottomLeft = transform.position - (Vector3)(parentSize / 2f);

        for (int x = 0; x < sectionsX; x++)
        {
            for (int y = 0; y < sectionsY; y++)
            {
                Vector3 pos = bottomLeft + new Vector3(
                    sectionWidth * (x + 0.5f),
                    sectionHeight * (y + 0.5f),
                    0f
                );

                // Setting the parent after the position keeps the world position. The scale set
                // below is local, though, so tile sizes match only under a sectionsparent of unit
                // scale.
                GameObject sectionGO = new GameObject("Section")
                {
                    transform = { position = pos, parent = sectionsparent,}
                };

                sectionGO.transform.tag = "ground";

                sectionGO.gameObject.layer = LayerMask.NameToLayer("Ground");
                

                SpriteRenderer sr = sectionGO.AddComponent<SpriteRenderer>();
                sr.sprite = sectionSprite;

                // Scale based on sprite size
                float spriteWidth = sr.sprite.bounds.size.x;
                float spriteHeight = sr.sprite.bounds.size.y;
                sectionGO.transform.localScale = new Vector3(
                    sectionWidth / spriteWidth,
                    sectionHeight / spriteHeight,
                    1f
                );

                sr.color = ColorFromMask(colorMask);

                sr.sortingLayerName = "Sections";
                sr.enabled = false;

                
                sectionGO.gameObject.AddComponent<SpriteMask>();
                sectionGO.GetComponent<SpriteMask>().sprite = sr.sprite;
                
                SpriteMask sm = sectionGO.GetComponent<SpriteMask>();
                sm.isCustomRangeActive = true;
                // The mask's range uses sorting layers named after the colour, so a red platform
                // looks up redMaskTop and redMaskBottom.
                sm.frontSortingLayerID = SortingLayer.NameToID(((colours)colorMask).ToString() + "MaskTop");
                sm.backSortingLayerID = SortingLayer.NameToID(((colours)colorMask).ToString() + "MaskBottom");


                // Add collider
                BoxCollider2D col = sectionGO.AddComponent<BoxCollider2D>();
                sectionGO.GetComponent<Collider2D>().sharedMaterial = transform.GetComponent<Collider2D>().sharedMaterial;
                // The size is local, so the sprite's size, scaled as the sprite is, covers one tile.
                col.size = new Vector2(spriteWidth, spriteHeight);
                // Tiles start as triggers; Section makes a tile solid while the masks over it hold
                // its colour.
                col.isTrigger = true;

                // Add controller
                Section s = sectionGO.AddComponent<Section>();
                s.width = sectionWidth;
                s.height = sectionHeight;
                s.colorMask = colorMask;
                s.spriteRenderer = sr;
                // Every tile shares this one list rather than a copy, so the masks added to it
                // after the loop reach all of them.
                s.allMasks = allMasks;
                s.col = col;

                sections[x, y] = s;
            }
        }
    }
}
