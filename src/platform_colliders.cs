/*
 * Splits a platform into divisions equal child copies of sub_box, laid side by side across the
 * parent's local width.
 */
using UnityEngine;

public class platform_colliders : MonoBehaviour
{
    public BoxCollider2D reference_collider;
    public GameObject sub_box;

    public int divisions;

    void Start()
    {
        for(int i = 0; i < divisions; i++)
        {
            GameObject new_box = Instantiate(sub_box, transform);

            float widthPerDivision = 1f / divisions;

            // Centres fill the unit span from -0.5 to 0.5. With 4 divisions, each width is 0.25
            // and the centres are -0.375, -0.125, 0.125 and 0.375.
            float localX = -0.5f + i * widthPerDivision + widthPerDivision * 0.5f;
            new_box.transform.localPosition = new Vector3(localX, 0, 0);

            new_box.transform.localScale = new Vector3(widthPerDivision, 1, 1);
        }
    }

    void Update()
    {
        
    }
}
